/*
 * Drives the capsule-toy result screen. It shows one egg or a row of eggs for the monsters in
 * UserData.lottery_chche, opens them when the screen is touched, and then offers OK and sharing
 * buttons. Update turns decorative objects and then calls the step delegate that SetUpdateFunction
 * last stored; SetUpdateFunction also resets the shared timer and isFirstframe so each step can do
 * one-time setup. UpdateNone lays out the eggs and records new monsters in the picture book, and
 * TouchScreen then moves to UpdateOpenEgg for one play or UpdateOpenEggs for several, which opens
 * the eggs one at a time in coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Monster;
using Rensaren;
using Rensaren.Ntsp;
using UnityEngine;

public class MenuCapsuleToysResultManager : UISubController
{
	public UIAnchor anc_center;

	/// <summary>
	/// Shared instance set by Awake; only the first instance to wake is kept, and OnDestroy clears
	/// it only when that same instance goes away.
	/// </summary>
	private static MenuCapsuleToysResultManager single;

	public BoxCollider screenCollider;

	/// <summary>
	/// Current per-frame step called from Update; change it only through SetUpdateFunction so timer
	/// and isFirstframe are reset with it.
	/// </summary>
	private Action update;

	private ParticleSystem particle;

	private UISprite spImage;

	public GameObject objMonsterSolo;

	public GameObject objMagicMarker;

	public MonsterIconFunc MonsterIconSolo;

	public FacebookPostingButton facebookButton;

	public UISprite spEgg;

	public ParticleSystem MonsterOpenParticle;

	public ParticleSystem MonsterRealityParticle;

	public GameObject objRarelityFontParent;

	public GameObject[] objRarelityFontobj;

	/// <summary>
	/// Guards the single-egg opening so its sound, particle and scale tween start once, not on
	/// every frame after 0.2 seconds.
	/// </summary>
	private bool isParticle_played_soro;

	public GameObject objTouchSpriteParent;

	public GameObject objMonsterListParent;

	public GameObject[] objMonstersParent;

	public MonsterIconFunc[] MonsterListIcon;

	public FacebookPostingButton[] facebookButtons;

	public UISprite[] spEggList;

	public ParticleSystem[] MonsterListOpenParticle;

	public ParticleSystem[] MonsterListRarityParticle;

	/// <summary>
	/// One flag per multi-draw slot, sized 10 by Init, so each egg's opening effects play once.
	/// </summary>
	private bool[] isParticle_played;

	public GameObject[] rareParticles;

	public UISprite[] objMonstersNew;

	public UISprite objMonsterSoloNew;

	public UIButton button_OK;

	public UIButton open_Egg;

	private MonsterDetailInfo monsterDetailInfo;

	private bool isInput;

	private float timer;

	private int funcID;

	/// <summary>
	/// True on the first call of a step after SetUpdateFunction; each step clears it once its setup
	/// is done.
	/// </summary>
	private bool isFirstframe;

	private bool isOpenEgg;

	private bool isFinalDone;

	private bool isExist_rarefont;

	/// <summary>
	/// Set by OpenEggWaitScale when an icon's scale tween finishes; IEOpenEggCast waits for it and
	/// multiRareWaitScale, and IEOpenEggMulti clears both before each egg.
	/// </summary>
	private bool multiEggWaitScale;

	private bool multiRareWaitScale;

	private Vector2 gameSize = Vector2.one;

	/// <summary>
	/// Rotation speed in degrees per second, applied each frame to the magic marker and to any
	/// active rare particle.
	/// </summary>
	private float rot = 20f;

	private int tutorialID = -1;

	private float rare_size = 20f;

	private List<CharacterParameter> giftDataList = new List<CharacterParameter>();

	/// <summary>
	/// Only this class can assign the backing field and it never does after this initializer, so
	/// isCapsuleToysEffect always reports false.
	/// </summary>
	private static bool _isCapsuleToysEffect = false;
	public static bool isCapsuleToysEffect => _isCapsuleToysEffect;

	public static MenuCapsuleToysResultManager Single => single;

	private void Awake()
	{
		if (single == null)
		{
			single = this;
		}
	}

	private void Start()
	{
		// Starting in UpdateNone with isFirstframe true makes the first Update lay out the eggs.
		SetUpdateFunction(UpdateNone);
	}

	/// <summary>
	/// Hides every egg, icon, particle and button, resets the played flags and rarity text, and
	/// re-enables the touch collider. The loop indexes the parallel arrays by objMonstersParent's
	/// length, so they need at least that many entries, and objMonstersParent may hold at most 10
	/// because isParticle_played has 10.
	/// </summary>
	private void Init()
	{
		isParticle_played = new bool[10];
		for (int i = 0; i < isParticle_played.Length; i++)
		{
			isParticle_played[i] = false;
		}
		isParticle_played_soro = false;
		MonsterIconSolo.gameObject.SetActive(false);
		spEgg.gameObject.SetActive(false);
		facebookButton.gameObject.SetActive(false);
		for (int j = 0; j < objMonstersParent.Length; j++)
		{
			MonsterListIcon[j].gameObject.SetActive(false);
			objMonstersParent[j].gameObject.SetActive(false);
			MonsterListOpenParticle[j].gameObject.SetActive(false);
			MonsterListRarityParticle[j].gameObject.SetActive(false);
			isParticle_played[j] = false;
			facebookButtons[j].gameObject.SetActive(false);
		}
		button_OK.gameObject.SetActive(false);
		objMonsterSolo.SetActive(false);
		objMonsterListParent.SetActive(false);
		objRarelityFontParent.SetActive(false);
		// Rewinding this tween lets UpdateOpenEgg wait for it to reach 1 again on the next
		// opening.
		objRarelityFontParent.GetComponent<TweenScale>().tweenFactor = 0f;
		foreach (GameObject fontObj in objRarelityFontobj)
		{
			fontObj.SetActive(false);
		}
		foreach (GameObject rareParticle in rareParticles)
		{
			rareParticle.SetActive(false);
		}
		SetUpdateFunction(UpdateNone);
		UIController.Instance.objHeaderFooter.SetActive(false);
		UIController.Instance.StartFade(false);
		screenCollider.enabled = true;
		isExist_rarefont = false;
	}

	private void SetUpdateFunction(Action func)
	{
		update = func;
		// Zeroing timer lets the new step measure time from the switch.
		timer = 0f;
		isFirstframe = true;
	}

	private void Update()
	{
		// Runs before the step so the decoration keeps turning in every state, even when update is
		// null.
		objMagicMarker.transform.Rotate(0f, 0f, rot * Time.deltaTime);
		foreach (GameObject rareParticle in rareParticles)
		{
			if (rareParticle.activeSelf)
			{
				rareParticle.transform.Rotate(0f, 0f, rot * Time.deltaTime);
			}
		}
		if (update != null)
		{
			update();
		}
	}

	/// <summary>
	/// Lays out the unopened result on its first call and does nothing on later calls, since list
	/// is only filled then. For several plays it uses capToyPlayNum slots, so the slot arrays need
	/// that many entries; otherwise it uses lottery_chche slot 0.
	/// </summary>
	private void UpdateNone()
	{
		List<int> list = new List<int>();
		if (isFirstframe)
		{
			if (UserData.capToyPlayNum > 1)
			{
				for (int i = 0; i < UserData.capToyPlayNum; i++)
				{
					objMonsterListParent.SetActive(true);
					objMonstersParent[i].SetActive(true);
					// Restarting the rotation tween makes the waiting eggs wobble until
					// IEOpenEggCast stops it and resets their rotation.
					objMonstersParent[i].GetComponent<TweenRotation>().tweenFactor = 0f;
					objMonstersParent[i].GetComponent<TweenRotation>().enabled = true;
					spEggList[i].gameObject.SetActive(true);
					// The new badge is checked against the book as it was before this draw, so a
					// monster drawn twice shows as new on both eggs and its ID goes into list
					// twice.
					if (UserData.myPictureBookList.IndexOf(UserData.lottery_chche[i].monsterID) < 0)
					{
						objMonstersNew[i].gameObject.SetActive(true);
						list.Add(UserData.lottery_chche[i].monsterID);
					}
					else
					{
						objMonstersNew[i].gameObject.SetActive(false);
					}
					// Egg tier from rank: 0 or below gives lv1, 1 gives lv2, 2 gives lv3, 3 to 4
					// give lv4, 5 to 6 give lv5. For example, rank 4 gives rank+1 = 5, which fails
					// the first three tests and picks egg_lv4. Rank 7 or more matches no branch
					// and keeps the earlier sprite.
					if (UserData.lottery_chche[i].rank + 1 <= 1)
					{
						spEggList[i].spriteName = "egg_lv1";
					}
					else if (UserData.lottery_chche[i].rank + 1 <= 2)
					{
						spEggList[i].spriteName = "egg_lv2";
					}
					else if (UserData.lottery_chche[i].rank + 1 <= 3)
					{
						spEggList[i].spriteName = "egg_lv3";
					}
					else if (UserData.lottery_chche[i].rank + 1 <= 5)
					{
						spEggList[i].spriteName = "egg_lv4";
					}
					else if (UserData.lottery_chche[i].rank + 1 <= 7)
					{
						spEggList[i].spriteName = "egg_lv5";
					}
					MonsterListOpenParticle[i].gameObject.SetActive(true);
					MonsterListIcon[i].Param = UserData.lottery_chche[i];
					// The glow threshold depends on capToyKind: kind 2 needs rank 4 or more and
					// kind 1 needs rank 2 or more. Any other kind leaves the particle's active
					// state unchanged.
					if (UserData.capToyKind == 2)
					{
						if (MonsterListIcon[i].Param.rank + 1 >= 5)
						{
							MonsterListRarityParticle[i].gameObject.SetActive(true);
						}
						else
						{
							MonsterListRarityParticle[i].gameObject.SetActive(false);
						}
					}
					else if (UserData.capToyKind == 1)
					{
						if (MonsterListIcon[i].Param.rank + 1 >= 3)
						{
							MonsterListRarityParticle[i].gameObject.SetActive(true);
						}
						else
						{
							MonsterListRarityParticle[i].gameObject.SetActive(false);
						}
					}
				}
			}
			else
			{
				if (UserData.myPictureBookList.IndexOf(UserData.lottery_chche[0].monsterID) < 0)
				{
					objMonsterSoloNew.gameObject.SetActive(true);
					list.Add(UserData.lottery_chche[0].monsterID);
				}
				else
				{
					objMonsterSoloNew.gameObject.SetActive(false);
				}
				spEgg.gameObject.SetActive(true);
				// Gives the same tiers as the multi-egg chain for ranks 0 to 6, tested from the
				// top down; rank 7 or more also gets egg_lv5 here.
				if (UserData.lottery_chche[0].rank + 1 >= 6)
				{
					spEgg.spriteName = "egg_lv5";
				}
				else if (UserData.lottery_chche[0].rank + 1 >= 4)
				{
					spEgg.spriteName = "egg_lv4";
				}
				else if (UserData.lottery_chche[0].rank + 1 >= 3)
				{
					spEgg.spriteName = "egg_lv3";
				}
				else if (UserData.lottery_chche[0].rank + 1 >= 2)
				{
					spEgg.spriteName = "egg_lv2";
				}
				else
				{
					spEgg.spriteName = "egg_lv1";
				}
				objMonsterSolo.SetActive(true);
				// Single draws use lower glow thresholds than multi draws: kinds 2 and 0 need rank
				// 3 or more, and kind 1 needs rank 1 or more.
				if (UserData.capToyKind == 2 || UserData.capToyKind == 0)
				{
					if (UserData.lottery_chche[0].rank + 1 >= 4)
					{
						MonsterRealityParticle.gameObject.SetActive(true);
					}
					else
					{
						MonsterRealityParticle.gameObject.SetActive(false);
					}
				}
				else if (UserData.capToyKind == 1)
				{
					if (UserData.lottery_chche[0].rank + 1 >= 2)
					{
						MonsterRealityParticle.gameObject.SetActive(true);
					}
					else
					{
						MonsterRealityParticle.gameObject.SetActive(false);
					}
				}
				MonsterOpenParticle.gameObject.SetActive(true);
				// Collapsing the icon to zero scale and rewinding its tween makes it grow from
				// nothing when UpdateOpenEgg plays the tween.
				MonsterIconSolo.GetComponent<TweenScale>().tweenFactor = 0f;
				MonsterIconSolo.transform.localScale = new Vector3(0f, 0f, 1f);
				MonsterIconSolo.Param = UserData.lottery_chche[0];
			}
			objTouchSpriteParent.SetActive(true);
			isFirstframe = false;
		}
		for (int j = 0; j < list.Count; j++)
		{
			UserData.AddPictureBook(list[j]);
		}
	}

	/// <summary>
	/// Opens the single egg in stages over several frames. After 0.2 seconds it plays the sound and
	/// particle, hides the egg and grows the icon. When the icon's scale tween reaches 1 it shows
	/// the rarity text, and when that text's tween also reaches 1 it shows OK, plus Facebook if the
	/// tutorials are over and the raw rank is 3 or more.
	/// </summary>
	private void UpdateOpenEgg()
	{
		timer += Time.deltaTime;
		if (isFirstframe)
		{
			Debug.Log("UpdateOpenEgg was called.");
			MonsterIconSolo.gameObject.SetActive(true);
			isFirstframe = false;
		}
		if (timer > 0.2f && !isParticle_played_soro)
		{
			SoundUtil.instance.PlayOnShot("Sp_02");
			isParticle_played_soro = true;
			MonsterOpenParticle.Play();
			spEgg.gameObject.SetActive(false);
			MonsterIconSolo.GetComponent<TweenScale>().PlayForward();
		}
		if (MonsterIconSolo.GetComponent<TweenScale>().tweenFactor == 1f && !isFirstframe && !isExist_rarefont)
		{
			objRarelityFontParent.SetActive(true);
			// Rarity text from rank: 6 or more picks entry 2, 4 to 5 picks entry 1, and 2 to 3
			// picks entry 0. Below 2 no text shows, but the parent still appears and its tween
			// plays, so the OK stage can still begin.
			if (UserData.lottery_chche[0].rank + 1 >= 7)
			{
				objRarelityFontobj[2].SetActive(true);
			}
			else if (UserData.lottery_chche[0].rank + 1 >= 5)
			{
				objRarelityFontobj[1].SetActive(true);
			}
			else if (UserData.lottery_chche[0].rank + 1 >= 3)
			{
				objRarelityFontobj[0].SetActive(true);
			}
			isExist_rarefont = true;
			objRarelityFontParent.GetComponent<TweenScale>().PlayForward();
		}
		else if (MonsterIconSolo.GetComponent<TweenScale>().tweenFactor == 1f && !isFirstframe && isExist_rarefont && objRarelityFontParent.GetComponent<TweenScale>().tweenFactor == 1f)
		{
			button_OK.gameObject.SetActive(true);
			if (Tutorial.instance.IsEndTutorialAll() && MonsterIconSolo.Param.rank >= 3)
			{
				facebookButton.InitSetting(MonsterIconSolo.Param);
				facebookButton.gameObject.SetActive(true);
			}
		}
	}

	private void UpdateOpenEggs()
	{
		if (isFirstframe)
		{
			StartCoroutine("IEOpenEggMulti");
			isFirstframe = false;
		}
	}

	/// <summary>
	/// Opens capToyPlayNum eggs in order, finishing each IEOpenEggCast before the next. It then
	/// hides the rarity text objects, shows Facebook buttons for ranks of 3 or more once the
	/// tutorials are over, and shows OK.
	/// </summary>
	private IEnumerator IEOpenEggMulti()
	{
		yield return null;
		for (int j = 0; j < UserData.capToyPlayNum; j++)
		{
			rareParticles[j].SetActive(false);
		}
		yield return null;
		timer += Time.deltaTime;
		int i = 0;
		while (i < UserData.capToyPlayNum)
		{
			multiEggWaitScale = false;
			multiRareWaitScale = false;
			objRarelityFontParent.SetActive(false);
			yield return new WaitForFixedUpdate();
			// Yielding the nested coroutine makes this loop wait for it, including its closing
			// 0.25 second pause.
			yield return StartCoroutine("IEOpenEggCast", i);
			i++;
		}
		isExist_rarefont = true;
		yield return new WaitForFixedUpdate();
		objRarelityFontobj[2].SetActive(false);
		objRarelityFontobj[1].SetActive(false);
		objRarelityFontobj[0].SetActive(false);
		yield return new WaitForFixedUpdate();
		for (int k = 0; k < UserData.capToyPlayNum; k++)
		{
			if (Tutorial.instance.IsEndTutorialAll() && MonsterListIcon[k].Param.rank >= 3)
			{
				facebookButtons[k].InitSetting(MonsterListIcon[k].Param);
				facebookButtons[k].gameObject.SetActive(true);
			}
		}
		button_OK.gameObject.SetActive(true);
		isFirstframe = false;
		yield return null;
	}

	/// <summary>
	/// Opens egg slot i: it stops the wobble, shows the icon at zero scale, hooks OpenEggWaitScale
	/// to the scale tween and grows the icon. This method sets multiRareWaitScale itself, so only
	/// the tween's finish callback holds the polling loop.
	/// </summary>
	private IEnumerator IEOpenEggCast(int i)
	{
		objMonsterListParent.SetActive(true);
		objMonstersParent[i].SetActive(true);
		objMonstersParent[i].GetComponent<TweenRotation>().enabled = false;
		objMonstersParent[i].GetComponent<TweenRotation>().tweenFactor = 0f;
		objMonstersParent[i].transform.localRotation = Quaternion.identity;
		MonsterListIcon[i].gameObject.SetActive(true);
		MonsterListIcon[i].GetComponent<TweenScale>().tweenFactor = 0f;
		// Clearing before adding leaves exactly one OpenEggWaitScale callback on the tween.
		MonsterListIcon[i].GetComponent<TweenScale>().onFinished.Clear();
		MonsterListIcon[i].GetComponent<TweenScale>().onFinished.Add(new EventDelegate(this, "OpenEggWaitScale"));
		MonsterListIcon[i].transform.localScale = new Vector3(0f, 0f, 1f);
		MonsterListOpenParticle[i].gameObject.SetActive(true);
		MonsterListIcon[i].Param = UserData.lottery_chche[i];
		if (!isParticle_played[i])
		{
			SoundUtil.instance.PlayOnShot("Sp_02");
			isParticle_played[i] = true;
			MonsterListOpenParticle[i].Play();
			spEggList[i].gameObject.SetActive(false);
			MonsterListIcon[i].GetComponent<TweenScale>().PlayForward();
		}
		multiRareWaitScale = true;
		yield return new WaitForFixedUpdate();
		while (!multiEggWaitScale || !multiRareWaitScale)
		{
			yield return new WaitForFixedUpdate();
		}
		// This glow test uses the raw rank, 2 or more, whatever capToyKind is.
		if (MonsterListIcon[i].Param.rank >= 2)
		{
			rareParticles[i].SetActive(true);
		}
		// Removing the callback stops a later replay of this icon's tween from releasing the wait
		// for another egg.
		MonsterListIcon[i].GetComponent<TweenScale>().onFinished.Clear();
		MonsterListIcon[i].GetComponent<TweenScale>().onFinished.Clear();
		if (objRarelityFontobj[0].activeSelf)
		{
			objRarelityFontobj[0].GetComponent<TweenAlpha>().onFinished.Clear();
		}
		if (objRarelityFontobj[1].activeSelf)
		{
			objRarelityFontobj[1].GetComponent<TweenAlpha>().onFinished.Clear();
		}
		if (objRarelityFontobj[2].activeSelf)
		{
			objRarelityFontobj[2].GetComponent<TweenAlpha>().onFinished.Clear();
		}
		objRarelityFontParent.GetComponent<TweenScale>().onFinished.Clear();
		Debug.Log("end number : " + i);
		yield return new WaitForSeconds(0.25f);
	}

	private void OpenEggWaitScale()
	{
		Debug.Log("OpenEggWaitScale");
		multiEggWaitScale = true;
	}

	private void ViewRareWaitScale()
	{
		Debug.Log("ViewRareWaitScale");
		multiRareWaitScale = true;
	}

	/// <summary>
	/// Starts opening, using the coroutine path for more than one play. Disabling the collider
	/// stops further touches from restarting the step and its timer.
	/// </summary>
	public void TouchScreen()
	{
		Debug.Log("TouchScreen");
		Debug.Log("capToyPlayNum :: " + UserData.capToyPlayNum);
		if (UserData.capToyPlayNum > 1)
		{
			SetUpdateFunction(UpdateOpenEggs);
		}
		else
		{
			SetUpdateFunction(UpdateOpenEgg);
		}
		screenCollider.enabled = false;
		objTouchSpriteParent.SetActive(false);
	}

	/// <summary>
	/// In the tutorial, opens the detail window for the single monster; otherwise returns to the
	/// play menu with normal background, header, footer and music. Either way the temporary lottery
	/// list is cleared.
	/// </summary>
	public void PushOKButton()
	{
		if (MenuCapsuleToysPlayManager.Single.isTutorialFlag)
		{
			CallMonsterDetail_Soro();
			UserData.SetTempLotteryList(null);
			return;
		}
		UIController.Instance.CallMenu("MenuCapsuleToysPlay");
		UIController.Instance.BackGroundSprite.spriteName = "bg";
		UIController.Instance.objHeaderFooter.SetActive(true);
		UserData.SetTempLotteryList(null);
		Singleton<SoundManager>.Instance.PlayBGM("Field_Menu");
	}

	/// <summary>
	/// Hides the center anchor first, so an index outside MonsterListIcon leaves it hidden with no
	/// window opened.
	/// </summary>
	private void CallMonsterDetail(int index)
	{
		anc_center.gameObject.SetActive(false);
		if (index >= 0 && index < MonsterListIcon.Length)
		{
			UIController.Instance.BackGroundSprite.spriteName = "bg";
			monsterDetailInfo = MonsterDetailInfoManager.Single.CreateWindow(base.gameObject, base.gameObject, 0, MonsterListIcon[index].Param);
		}
	}

	private void CallMonsterDetail_Soro()
	{
		if (Tutorial.instance.IsCurrentTutorial("t_GatyaB"))
		{
			Tutorial.instance.TutorialEnd();
		}
		anc_center.gameObject.SetActive(false);
		UIController.Instance.BackGroundSprite.spriteName = "bg";
		monsterDetailInfo = MonsterDetailInfoManager.Single.CreateWindow(base.gameObject, base.gameObject, 0, MonsterIconSolo.Param);
	}

	/// <summary>
	/// Shows the center anchor again. In the tutorial it also ends the tutorial and restores the
	/// menu background, header, footer and music; otherwise it restores the gacha background.
	/// </summary>
	public void ClosedMonsterDetailInfo()
	{
		anc_center.gameObject.SetActive(true);
		if (MenuCapsuleToysPlayManager.Single.isTutorialFlag)
		{
			Tutorial.instance.TutorialEnd();
			UIController.Instance.BackGroundSprite.spriteName = "bg";
			UIController.Instance.objHeaderFooter.SetActive(true);
			Singleton<SoundManager>.Instance.PlayBGM("Field_Menu");
		}
		else
		{
			UIController.Instance.BackGroundSprite.spriteName = "bg_gacha";
		}
	}

	public void CloseMonsterDetail()
	{
		if (monsterDetailInfo != null)
		{
			// Stores whatever DestroyDetailInfo returns, so a repeat call acts on that value.
			monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
		}
	}

	private void OnDestroy()
	{
		if (single == this) single = null;
	}
}
