/*
 * Keeps one persistent footer bar of six menu buttons and routes each press to a menu screen.
 * Awake wires child buttons named 0 to 5 so each press carries its index. DiscButtonMessage checks
 * purchase and tutorial state, stores the index in currentIndex, then either opens home directly
 * or starts a version check. EndVerCheck opens the menu for the stored index. Leaving party edit
 * first saves the party through ConnectPartyAPI, whose callback re-enters with a flag cleared so
 * the save runs once. ChangeHighLight marks the button of the current menu.
 */
using UnityEngine;
using System.Collections.Generic;

public class Footer : MonoBehaviour
{
	static private Footer single = null;
	static public Footer Single
	{
		get
		{
			return single;
		}
	}
	
	public GameObject objHback;
	
	/// <summary>
	/// True means the party-edit save in EndVerCheck still has to run; ReEndVerCheck clears it for
	/// its single re-entry.
	/// </summary>
	private bool isReCall_EndVerCheck = true;
	/// <summary>
	/// Menu ID for each button index, in the same order as the child buttons and objHighLight; a
	/// press whose ID equals the current menu is ignored.
	/// </summary>
	private readonly string[] menuKey = new string[]{
		"MenuHome",
		"MenuStage",
		"MenuMonster",
		"MenuShop",
		"MenuCapsuleToysPlay",
		"MenuFriend"
	};
	
	private UIButtonArgDelivery[] FooterButton;
	private int currentIndex;
	private float InfoLavelWidth;
	public UnityEngine.GameObject[] objHighLight;
	
	//CapsuleToysPlayable表示用
	public GameObject objCapsuleToysPlayable;
	public UILabel label_CapsuleToysPlayableAmount;
	public UISprite sp_CasuleToysPlayableOver;
	
	private Vector3 pos_transform;


	#region Monobehaviour methods.

	void Awake()
	{
		// The first footer to wake becomes the instance and survives scene loads; later copies
		// destroy themselves before wiring anything.
		if( null == single )
		{
			single = this;
			FooterButton = new UIButtonArgDelivery[6];
			for (int i = 0; i < 6; i++)
			{
				// Children named "0" to "5" must exist and carry UIButtonArgDelivery; index i is
				// the int posted back on press.
				FooterButton[i] = base.transform.FindChild(i.ToString()).GetComponent<UIButtonArgDelivery>();
				FooterButton[i].targetObject = gameObject;
				FooterButton[i].type = UIButtonArgDelivery.TYPE_LIST.Int;
				FooterButton[i].postInt = i;
			}
		}
		else
		{
			DestroyObject(gameObject);
			return;
		}
		DontDestroyOnLoad( gameObject );
	}

	void Start()
	{
		pos_transform = base.transform.localPosition;
	}
	
	// 入力フラグ（全部OFFにすればOK）.(ON Default)
	public void inputEnable( bool flg )
	{
		UIButton[] btns = base.transform.FindChild("Footer").GetComponentsInChildren<UIButton>();
		foreach (UIButton button in btns)
		{
			button.isEnabled = flg ? true : false;
		}
		// Buttons take flg while the footer's own collider takes the opposite state, so turning
		// input off turns the collider on.
		collider.enabled = !flg;
	}
	
	void Update()
	{
	}
	
	public void SetHeaderInfoStr(string str)
	{
	
		if( null != objCapsuleToysPlayable )
		{
			// The playable count is the friend point total divided by the value of
			// GachaTypeList[1], cast to int: 250 points over 100 gives 2. The str argument is not
			// read.
			int amoundPlayable = (int)(UserData.FriendPoint / UIController.Instance.GachaTypeList[1].value);
			
			if( 0 < amoundPlayable)
			{
				if( objCapsuleToysPlayable.activeInHierarchy == false )
				{
					objCapsuleToysPlayable.SetActive(true);
				}
				
				// Counts above 99 show 99 with the over sprite enabled.
				if( 99 < amoundPlayable )
				{
					label_CapsuleToysPlayableAmount.text = "99";
					sp_CasuleToysPlayableOver.enabled = true;
				}
				else
				{
					label_CapsuleToysPlayableAmount.text = amoundPlayable.ToString();
					sp_CasuleToysPlayableOver.enabled = false;
				}
			}
			else
			{
				if( objCapsuleToysPlayable.activeInHierarchy == true )
				{
					objCapsuleToysPlayable.SetActive(false);
				}
			}
		}
	}
	
	
	
	
	#endregion


	#region Button messages
	private void DiscButtonMessage( int value )
	{
		// エクスプロイトチェック
		if( true == MenuShopBuyCrystalManager.isWaitBuy ) return;
		// Presses are ignored until TutorialNum is 100 and the tutorial reports it is fully
		// finished.
		if( UserData.TutorialNum != 100)return;

		Tutorial.instance.LoadData();
		if (!Tutorial.instance.IsEndTutorialAll())
		{
			Rensaren.Debugger.PushLog("Tutorial is not yet finished.");
			return;
		}
		
		// Stored before the same-menu check so EndVerCheck later routes by this index.
		currentIndex = value;
		if( UIController.Instance.CurrentStringID == menuKey[value] ) return;

		if (value == 0)
		{
			// First pass from party edit: save the party and come back through
			// ReDiscButtonMessage_0. On that re-entry the flag is false, so the else branch
			// restores it to true and the menu call runs. If the sub controller is not a
			// MenuMonsterPartyEditManager, home opens without saving.
			if (UIController.Instance.CurrentStringID == "MenuMonsterPartyEdit" && isReCall_DiscButtonMessage_0)
			{
				MenuMonsterPartyEditManager con = UIController.Instance.currentSubCtrl as MenuMonsterPartyEditManager;
				if (con != null)
				{
					con.ConnectPartyAPI(ReDiscButtonMessage_0);
					return;
				}
			}
			else
			{
				isReCall_DiscButtonMessage_0 = true;
			}
			
			UIController.Instance.CallMenu( "MenuHome", 0, true, false, true, false);
		}
		else
		{
			// Indices 1 to 5 go through VersionCheckManager before any menu opens.
			VersionCheckManager.VersionCheck( this );
		}
	}

	private bool isReCall_DiscButtonMessage_0 = true;
	private void ReDiscButtonMessage_0 ()
	{
		isReCall_DiscButtonMessage_0 = false;
		DiscButtonMessage(0);
	}

	void EndVerCheck()
	{
		// Nothing opens once a newer version has been found.
		if (VersionCheckManager.isNewVersion)
			return;

		// Same one-time party save as for index 0, re-entering through ReEndVerCheck.
		if (UIController.Instance.CurrentStringID == "MenuMonsterPartyEdit" && isReCall_EndVerCheck)
		{
			MenuMonsterPartyEditManager con = UIController.Instance.currentSubCtrl as MenuMonsterPartyEditManager;
			if (con != null)
			{
				con.ConnectPartyAPI(ReEndVerCheck);
				return;
			}
		}
		else
		{
			isReCall_EndVerCheck = true;
		}

		switch (currentIndex)
		{
			case 0:
				if( UIController.Instance.CurrentStringID != "MenuHome")
					UIController.Instance.CallMenu( "MenuHome", 0, true, false, true, false);
				break;
			case 1:
				if( UIController.Instance.CurrentStringID != "MenuStage")
				{
					// Stage and capsule toys (case 4) open MenuMonsterBoxOver instead once the
					// monster list has reached MaxMonster.
					if (UserData.GetMonsterList().Count >= UserData.MaxMonster)
						UIController.Instance.CallMenu("MenuMonsterBoxOver", 0, true, false, true, false);
					else
						UIController.Instance.CallMenu("MenuStage", 0, true, false, true, false);
				}

				break;
			case 2:
				if( UIController.Instance.CurrentStringID != "MenuMonster")
					UIController.Instance.CallMenu("MenuMonster", 0, true, false, true, false);
				break;
			case 3:
				if( UIController.Instance.CurrentStringID != "MenuShop")
					UIController.Instance.CallMenu("MenuShop", 0, true, false, true, false);
				break;
			case 4:
				if( UIController.Instance.CurrentStringID != "MenuCapsuleToysPlay")
				{
					if (UserData.GetMonsterList().Count >= UserData.MaxMonster)
						UIController.Instance.CallMenu("MenuMonsterBoxOver", 0, true, false, true, false);
					else
						UIController.Instance.CallMenu("MenuCapsuleToysPlay", 0, true, false, true, false);
				}
			   break;
			case 5:
				if( UIController.Instance.CurrentStringID != "MenuFriend")
					UIController.Instance.CallMenu("MenuFriend", 0, true, false, true, false);
				break;
		}
	}

	void ReEndVerCheck()
	{
		isReCall_EndVerCheck = false;
		EndVerCheck();
	}
	#endregion
	
	
	public void ChangeHighLight()
	{
		// Turns every highlight off, then on for the matching index; party edit shares index 2
		// with MenuMonster, and any other menu leaves the highlights as they were.
		switch( UIController.Instance.CurrentStringID )
		{
		case "MenuHome":
			foreach (GameObject HighLight in objHighLight)
			{
				HighLight.SetActive (false);
			}
			objHighLight [0].SetActive (true);
			break;
		case "MenuStage":
			foreach (GameObject HighLight in objHighLight)
			{
				HighLight.SetActive (false);
			}
			objHighLight [1].SetActive (true);
			break;
		case "MenuMonsterPartyEdit":
		case "MenuMonster":
			foreach (GameObject HighLight in objHighLight)
			{
				HighLight.SetActive (false);
			}
			objHighLight [2].SetActive (true);
			break;
		case "MenuShop":
			foreach (GameObject HighLight in objHighLight)
			{
				HighLight.SetActive (false);
			}
			objHighLight [3].SetActive (true);
			break;
		case "MenuCapsuleToysPlay":
			foreach (GameObject HighLight in objHighLight)
			{
				HighLight.SetActive (false);
			}
			objHighLight [4].SetActive (true);
			break;
		case "MenuFriend":
			foreach (GameObject HighLight in objHighLight)
			{
				HighLight.SetActive (false);
			}
			objHighLight [5].SetActive (true);
			break;
	}
	}
	void OnDestroy()
	{
		// Only the live instance clears the static, so a destroyed duplicate cannot unset it.
		if( single == this )
			single = null;
	}

}
