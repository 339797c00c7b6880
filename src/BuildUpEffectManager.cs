/*
 * Plays the result animation after a monster is strengthened with experience. StartEffect stores
 * the monster parameter and the gained amount, fills the "before" labels, then starts a coroutine
 * that counts the experience into the bar frame by frame and pauses on each level-up. When
 * counting ends, or when the skip button stops it early, SetResultShow applies the experience to
 * the parameter through AddExp, writes the final values and, if AddExp returned true, shows the
 * "after" panel with gains measured against the starting level, HP and attack. It then fades that
 * panel out. isEffect is true only while counting runs, and the end button acts only when it is
 * false.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BuildUpEffectManager : UISubController
{
	/// <summary>
	/// Indexes into the three label arrays. MAX is used as the array length, so new entries must go
	/// before it.
	/// </summary>
	enum ST
	{
		LV = 0,
		HP,
		ATK,
		EXP,
		EXP_AFTER,
    	MAX,
	};

	//Monster's
	private UILabel[] labelStatus;
	private UILabel[] labelStatusAfter;
	/// <summary>
	/// Labels in the after panel that keep the values from before strengthening. Its EXP and
	/// EXP_AFTER entries point at the same labels as labelStatusAfter.
	/// </summary>
	private UILabel[] labelStatusAfterB;
	private GameObject baseObj;
	private GameObject monsterIconObj;
	private GameObject monsterIconAfterObj;
	private GameObject afterObj;
	private GameObject levelupObj;
	private GameObject addParticleObj;
	private GameObject msgTarget = null;
	private GameObject btnSkipObj;
	private CharacterParameter baseParam;
	private CharacterParameter afterParam;
	private int showExp = 0;
	private int showNextExp = 0;
	private int nextExp = 0;
	private int getExp = 0;
	private bool isBonus = false;
	private UISlider baseExpSlider;
	private UISlider afterExpSlider;
	private PopUPWindow popUpWindow = null;

	//強化前のパラメータ
	private int baseLevel = 0;
	private int baseHp = 0;
	private int baseAtk = 0;
    bool isEffect = false;			//エフェクト中かを示す。

	void Awake()
	{
		labelStatus = new UILabel[(int)ST.MAX];
		labelStatusAfter = new UILabel[(int)ST.MAX];
		labelStatusAfterB = new UILabel[(int)ST.MAX];

		// Every path must exist under this object. A child that is not found leaves nothing to
		// take .gameObject or GetComponent from, and setup fails.
		baseObj = transform.FindChild("Base").gameObject;
		afterObj = transform.FindChild("After").gameObject;

		monsterIconObj = transform.FindChild("Base/Monster/MonsterIcon").gameObject;
		monsterIconAfterObj = transform.FindChild("After/Monster/MonsterIcon").gameObject;

		btnSkipObj = transform.FindChild("BtnSkip").gameObject;
		btnSkipObj.SetActive(true);

		levelupObj = transform.FindChild("Levelup").gameObject;
		levelupObj.SetActive(false);

		addParticleObj = afterObj.transform.FindChild("Particle").gameObject;

		baseExpSlider = transform.FindChild("Base/Exp/Slider").GetComponent<UISlider>();
		afterExpSlider = transform.FindChild("After/Exp/Slider").GetComponent<UISlider>();

		//Base
		labelStatus[(int)ST.LV] = transform.FindChild("Base/Monster/LabelLv").GetComponent<UILabel>();
		labelStatus[(int)ST.HP] = transform.FindChild("Base/Monster/LabelHp").GetComponent<UILabel>();
		labelStatus[(int)ST.ATK] = transform.FindChild("Base/Monster/LabelAtk").GetComponent<UILabel>();
		labelStatus[(int)ST.EXP] = transform.FindChild("Base/Exp/LabelExp").GetComponent<UILabel>();
		labelStatus[(int)ST.EXP_AFTER] = transform.FindChild("Base/Exp/LabelAfterExp").GetComponent<UILabel>();

		//アフター
		labelStatusAfter[(int)ST.LV] = transform.FindChild("After/Monster/LabelLv").GetComponent<UILabel>();
		labelStatusAfter[(int)ST.HP] = transform.FindChild("After/Monster/LabelHp").GetComponent<UILabel>();
		labelStatusAfter[(int)ST.ATK] = transform.FindChild("After/Monster/LabelAtk").GetComponent<UILabel>();
		labelStatusAfter[(int)ST.EXP] = transform.FindChild("After/Exp/LabelExp").GetComponent<UILabel>();
		labelStatusAfter[(int)ST.EXP_AFTER] = transform.FindChild("After/Exp/LabelAfterExp").GetComponent<UILabel>();

		//ベース（記憶用）
		labelStatusAfterB[(int)ST.LV] = transform.FindChild("After/Monster/LabelLvB").GetComponent<UILabel>();
		labelStatusAfterB[(int)ST.HP] = transform.FindChild("After/Monster/LabelHpB").GetComponent<UILabel>();
		labelStatusAfterB[(int)ST.ATK] = transform.FindChild("After/Monster/LabelAtkB").GetComponent<UILabel>();
		labelStatusAfterB[(int)ST.EXP] = transform.FindChild("After/Exp/LabelExp").GetComponent<UILabel>();
		labelStatusAfterB[(int)ST.EXP_AFTER] = transform.FindChild("After/Exp/LabelAfterExp").GetComponent<UILabel>();

		// The after panel stays hidden until SetResultShow decides to show it.
		afterObj.SetActive(false);
	}

	void Start()
	{
	}

	/// <summary>
	/// SetMonsterParam must run before the coroutine starts, because it sets baseParam, which the
	/// coroutine reads straight away.
	/// </summary>
	public void StartEffect(GameObject msgTarget, CharacterParameter param, int getExp, bool isBonus)
	{
		this.msgTarget = msgTarget;
		SetMonsterParam(param);
		this.isBonus = isBonus;
		this.getExp = getExp;
		//如何によらずアフターは非表示に
		afterObj.SetActive(false);

		// The coroutine is started by name so that DiscButtonMessage can stop it with
		// StopCoroutine using the same string.
		StartCoroutine("CoroutineEffect");
	}

	IEnumerator CoroutineEffect()
	{
        isEffect = true;

		btnSkipObj.SetActive(true);

		// The bonus shake moves the base panel by a random offset of up to ±20 on each axis. It
		// does this 40 times at 0.02 s each, about 0.8 s in total, then puts the panel back at its
		// saved position.
		if(isBonus == true)
		{
			Vector3 pos1 = baseObj.transform.localPosition;
			Vector3 pos2 = baseObj.transform.localPosition;

			for(int i=0; i<40; i++)
			{
				pos2.x = pos1.x+UnityEngine.Random.Range(-20.0f, 20.0f);
				pos2.y = pos1.y+UnityEngine.Random.Range(-20.0f, 20.0f);
				baseObj.transform.localPosition = pos2;
				yield return new WaitForSeconds(0.02f);
			}

			baseObj.transform.localPosition = pos1;
		}

		//アニメーション処理
		//レベルアップの数
		int cntLvUp = 0;

		int lv = baseParam.level;
		int nextValue =  baseParam.GetNextLevelExp(lv);
		// Each frame moves a fiftieth of the level requirement, so a level fills in about 50
		// frames. For example, a requirement of 1000 moves 20 per frame. A requirement under 50
		// gives 0, which is raised to 1 further down.
		int moveExp = nextValue/50;
		// 燃やす経験値
		int putGetExp = getExp;

		showNextExp = nextValue - baseParam.exp;
		showExp = baseParam.exp;

		labelStatus[(int)ST.EXP].text = showExp.ToString();
		labelStatus[(int)ST.EXP_AFTER].text = showNextExp.ToString();
		float		p;		//	経験値バー

		//	現レベルの経験値
		p = nextValue == 0 ? 0f : (float)showExp / (float)nextValue;
		baseExpSlider.value = p;

		if(moveExp <= 0) moveExp = 1;

		//減っている経験値がある間
		while(putGetExp > 0) 
		{
			int addExp = 0;

			//目標分を減らして使用できるなら、減らす
			if(showNextExp-moveExp > 0) 
			{
				addExp = moveExp;
				showNextExp  -= moveExp;
			}
			//使うと超えちゃうときは、ビッタリあわす
			else 
			{
				addExp = Mathf.Min(nextValue - showExp, putGetExp);
				showNextExp -= addExp;
			}

			showExp += addExp;
			putGetExp -= addExp;

			labelStatus[(int)ST.EXP].text = showExp.ToString();
			labelStatus[(int)ST.EXP_AFTER].text = showNextExp.ToString();

			//	現レベルの経験値
			p = nextValue == 0 ? 0f : (float)showExp / (float)nextValue;
			baseExpSlider.value = p;

			// Waits one frame so the count is visible.
			yield return (object)0;

			//超えた
			if(showNextExp == 0) 
			{
				//レベルアップ
				SoundUtil.instance.PlayOnShot("LevelUp", -1, -1, -1);
				Debug.Log("lv:" + cntLvUp + " -> lv:" + (cntLvUp+1));
				cntLvUp++;

				nextValue =  baseParam.GetNextLevelExp(lv + cntLvUp);
				showNextExp = nextValue;
				showExp = 0;
				moveExp = nextValue/50;

				if(moveExp <= 0) moveExp = 1;

				labelStatus[(int)ST.EXP].text = showExp.ToString();
				labelStatus[(int)ST.EXP_AFTER].text = nextValue.ToString();

				// HP and attack are interpolated linearly with integer division: lv1 + (max − lv1)
				// × (newLevel − 1) / (levelMax − 1). Example: lv1HP 100, lvMaxHP 1100, levelMax
				// 11, new level 6 gives 100 + 1000 × 5 / 10 = 600. The check below skips this when
				// levelMax is 1.
				int UpHP = baseParam.lvMaxHP - baseParam.lv1HP;
				int UpAtk = baseParam.lvMaxAtk - baseParam.lv1Atk;

				int hitpoint = baseParam.lv1HP;
				int atkpoint = baseParam.lv1Atk;

				if(baseParam.levelMax-1 > 0)
				{
					hitpoint += UpHP * (baseParam.level+cntLvUp-1) / (baseParam.levelMax-1);
					atkpoint += UpAtk * (baseParam.level+cntLvUp-1) / (baseParam.levelMax-1);
				}

				labelStatus[(int)ST.LV].text = (baseParam.level+cntLvUp).ToString();
				labelStatus[(int)ST.HP].text = hitpoint.ToString();
				labelStatus[(int)ST.ATK].text = atkpoint.ToString();

				//Levelup演出
				levelupObj.SetActive(true);
				yield return new WaitForSeconds(2.0f);
				levelupObj.SetActive(false);
			}

			// Counting stops at the level cap, and any leftover experience is not animated.
			if(baseParam.level + cntLvUp >= baseParam.levelMax) break;
		}

        isEffect = false;

		SetResultShow();
	}

	/// <summary>
	/// Waits two seconds, plays the particle, then fades the after panel's alpha from 1 to 0 in
	/// 0.01 steps. That takes 100 frames, so the duration depends on the frame rate.
	/// </summary>
	IEnumerator CoroutineAddEffect()
	{
		yield return new WaitForSeconds(2.0f);
		UIPanel panel = afterObj.GetComponent<UIPanel>();

		addParticleObj.particleSystem.Play();
		float t = 0.0f;

		while(t < 1.0f)
		{
			t += 0.01f;
			if(t >= 1.0f) t = 1.0f;
			panel.alpha = Mathf.Lerp(1.0f, 0.0f, t);
			yield return (object)0;
		}
	}

	/// <summary>
	/// Reached either when counting ends or from the skip button. AddExp here is the only place
	/// this class changes the parameter's experience, so running this twice would apply the
	/// experience twice.
	/// </summary>
	private void SetResultShow()
	{
		//チュートリアル
		if(Tutorial.instance.IsTutorialEnd(Tutorial.TutorialAcceptKey.t_SyntheticE)
			&& ! Tutorial.instance.IsTutorialEnd(Tutorial.TutorialAcceptKey.t_EvolutionReady))
		{
			Tutorial.instance.TutorialStart(Tutorial.TutorialAcceptKey.t_EvolutionReady);
		}

		btnSkipObj.SetActive(false);
		levelupObj.SetActive(false);

		// The return value of AddExp alone decides whether the after panel is shown.
		bool isAfterShow = baseParam.AddExp(getExp);

		if(isAfterShow == true && afterObj != null)
		{
			afterObj.SetActive(true);
			SetAfterParam();
		}

		// These values come from the parameter after AddExp and replace the interpolated values
		// the animation showed.
		labelStatus[(int)ST.LV].text = baseParam.level.ToString();
		labelStatus[(int)ST.HP].text = baseParam.hitpoint.ToString();
		labelStatus[(int)ST.ATK].text = baseParam.atkpoint.ToString();
		labelStatus[(int)ST.EXP].text = baseParam.exp.ToString();
		labelStatus[(int)ST.EXP_AFTER].text = (baseParam.nextExpValue - baseParam.exp).ToString();

		float f = 0.0f;

		//level 100だった場合、nextExpValueは0になる
		//バーが反転するのを防ぐため
		if(baseParam.nextExpValue == 0 || baseParam.exp == 0)
		{
			f = 0.0f;
		}
		else
		{
			f = (float)baseParam.exp 
				/ (float)baseParam.nextExpValue;
		}

		baseExpSlider.value = f;

		// Started on every result, whether or not the after panel was activated.
		StartCoroutine("CoroutineAddEffect");
	}

	/// <summary>
	/// 強化したモンスターの情報取得
	/// </summary>
	private void SetMonsterParam(CharacterParameter param)
	{
		// Level, HP and attack are recorded here, before any experience is applied.
		baseParam = param;
		UISprite icon = monsterIconObj.GetComponentInChildren<UISprite>();
		
		MonsterSprite.ChangeIconSprite(ref icon, param, new Vector2(1.0f, 1.0f));

		baseLevel = param.level;
		baseHp = param.hitpoint;
		baseAtk = param.atkpoint;

		showExp = param.exp;
		nextExp =  param.GetNextLevelExp(param.level);
		showNextExp = nextExp - param.exp;

		labelStatus[(int)ST.LV].text =  baseLevel.ToString();
		labelStatus[(int)ST.HP].text = baseHp.ToString();
		labelStatus[(int)ST.ATK].text = baseAtk.ToString();
		labelStatus[(int)ST.EXP].text = showExp.ToString();
		labelStatus[(int)ST.EXP_AFTER].text = showNextExp.ToString();

		// This first bar shows the remaining share of the level. The coroutine overwrites it with
		// the filled share once counting starts.
		float f = param.nextExpValue == 0 ? 0f : (float)(param.GetNextLevelExp(param.level) - param.exp) 
				/ (float)param.nextExpValue;

		baseExpSlider.value = f;
	}

	/// <summary>
	/// 強化後のパラメータ管理
	/// </summary>
	public void SetAfterParam()
	{
		UISprite icon = monsterIconAfterObj.GetComponentInChildren<UISprite>();
		MonsterSprite.ChangeIconSprite(ref icon, baseParam, new Vector2(1.0f, 1.0f));

		int level = baseParam.level - baseLevel;
		int hp = baseParam.hitpoint - baseHp;
		int power = baseParam.atkpoint - baseAtk;

		labelStatusAfter[(int)ST.LV].text = "+" + level;
		labelStatusAfter[(int)ST.HP].text = "+" + hp;
		labelStatusAfter[(int)ST.ATK].text = "+" + power;

		labelStatusAfter[(int)ST.EXP].text = baseParam.exp.ToString();
		labelStatusAfter[(int)ST.EXP_AFTER].text = (baseParam.nextExpValue - baseParam.exp).ToString();

		// Shows the starting values next to the gains.
		labelStatusAfterB[(int)ST.LV].text = baseLevel.ToString();
		labelStatusAfterB[(int)ST.HP].text = baseHp.ToString();
		labelStatusAfterB[(int)ST.ATK].text = baseAtk.ToString();

		float f = 0.0f;

		//level 100だった場合、nextExpValueは0になる
		//バーが反転するのを防ぐため
		if(baseParam.nextExpValue == 0 || baseParam.exp == 0)
		{
			f = 0.0f;
		}
		else
		{
			f = (float)baseParam.exp 
				/ (float)baseParam.nextExpValue;
		}

		afterExpSlider.value = f;
	}

	private void DiscButtonMessage(string str)
	{
		switch(str)
		{
		//スキップ
		case "BtnSkip":
			// The isEffect check makes skip work only once, and only while counting. This keeps
			// SetResultShow from running a second time after the coroutine has already called it.
			if(isEffect == true)
			{
				StopCoroutine("CoroutineEffect"); //効果停止
				SetResultShow(); //終了まで移動
                isEffect = false;
			}
			break;

		//終了
		case "BtnEnd":
			if(isEffect == false)
			{
				//レベルMAX
				if(baseParam.level >= baseParam.levelMax)
				{
					popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, -480, string.Empty, Localization.Localize("MenuMonsterBU_LvMaxStr"), Localization.Localize("Btn_Ok"), string.Empty, 1);
				}
				else if(msgTarget != null)
				{
					msgTarget.SendMessage("CloseEffectMessage", SendMessageOptions.DontRequireReceiver);
				}
			}
			break;
		}
	}

	private void PopButtonYes(string other)
	{
		if(popUpWindow != null)
		{
			// The field takes whatever DestroyPopUP returns, so a later press acts on that result.
			popUpWindow = popUpWindow.DestroyPopUP();
		}
	}

	/// <summary>
	/// Sends the same close message that the end button sends below the level cap.
	/// </summary>
	void ClosePopUp()
    {
		if(msgTarget != null)
		{
			msgTarget.SendMessage("CloseEffectMessage", SendMessageOptions.DontRequireReceiver);
		}
    }

    /// <summary>
    /// このクラスが画面遷移中かを返す。
    /// falseが返ってきたときに、オブジェクトの非表示処理を行うようにする。
    /// </summary>
    public bool Build_Up_Effect() { return isEffect; }
}
