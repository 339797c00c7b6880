/*
 * Runs the monster enhancement screen as a state machine. In MEMBER the player picks a base
 * monster, confirms it in SELECT_CONF, toggles materials in BUILD_UP, watches BUILD_UP_EFFECT, and
 * can open INFO for details. Button messages feed DiscButtonMessage_main, which calls SetState;
 * SetState swaps the per-state objects and rebuilds the box list. A build-up either applies its
 * changes locally through BuildUpRun (tutorial or debug) or applies them in ConnectStart and posts
 * them to the server. On success, _ConnectEndReflect calls BuildUpRun, which moves to the effect
 * state. baseMonsterCopy carries the pre-growth snapshot into the effect.
 */
using System;
using System.Text;
using System.Collections.Generic;

using UnityEngine;

using LitJson;
using protectWeb;

public class MenuMonsterBuildUpManager : UISubController
{
	private enum ST
	{
		MEMBER,			// メンバー
		SELECT_CONF,	// 選択コンビモンスター確認
		INFO,			// 情報　
		BUILD_UP,		// 強化
		BUILD_UP_EFFECT,// 強化エフェクト
		MAX,
	}

	private const int MAX_MATERIAL_MONSTER_COUNT = 5;

	private ST state = ST.MEMBER;
	private ST state_prev = ST.MEMBER;

	[SerializeField] private MonsterBoxListController boxCtrl;
	[SerializeField] private UIPageSeekObject pageSeekObj;

	[SerializeField] private GameObject objHeadSelect;		// 選択コンビモンスターのヘッド
	[SerializeField] private GameObject[] stateObj;			// ステート毎のオブジェクト

	[SerializeField] private UIScrollView[] stateBoxParent;	// ステートで使用する箱用の親
	[SerializeField] private UILabel labelHasNum;			// 所持数ラベル
	[SerializeField] private SortBtn sortBtn;				// ソートボタン
	[SerializeField] private UIButtonArgDelivery buttonCommonBack;	// 汎用戻るボタン
	
	[SerializeField] private Monsterbrief monsterbrief;				// ヘッド上部の情報
	[SerializeField] private BuildUpManager buildupManager;			// 強化ボタン
	
	public BuildUpManager get_buildupManager { get { return buildupManager; } }

	private List<CharacterParameter> materialMonster = null; // 選択中の素材
	private CharacterParameter baseMonsterCopy = null;
	public CharacterParameter baseMonster { get; private set; }		// 現在の選択コンビモンスター

	private CharacterParameter detailSelectMonster = null;		// 詳細表示用モンスター

	private MonsterDetailInfo monsterDetailInfo = null;

	private PopUPWindow popUpWindow = null;

	private int usePrice = 0;
	private int getExp = 0;
	
	public bool isMaterialSelect { get { return (state == ST.BUILD_UP); } }

	private bool isHighBuild = false;

	private PWWebConnect connect = null;
	private bool inAPIConnect = false;

	/// <summary>
	/// Percent rates reported in the horoscope JSON: both are 100 normally, and ConnectStart sets
	/// 130 and 70 when the divination rank is 1.
	/// </summary>
	private int usePrice_horo = 100;		// ホロスコープ判定での消費ゴールド係数
	private int getExp_horo = 100;			// ホロスコープ判定での獲得経験値係数

	// ---------------------
	// 基底
	// ---------------------
	protected override bool isTutorial { get { return isTutorialFlag; } }
	public static bool isTutorialFlag { get { return (isTutorial_Base || isTutorial_Material); } }
	public static bool isTutorial_Base {
		get {
			return (
				   Tutorial.instance.IsCurrentTutorial("t_SyntheticReady")
				|| Tutorial.instance.IsCurrentTutorial("t_SyntheticA")
				|| Tutorial.instance.IsCurrentTutorial("t_SyntheticB")
			);
		}
	}	// ベース選択チュートリアル中
	public static bool isTutorial_Material {
		get {
			return (
				   Tutorial.instance.IsCurrentTutorial("t_SyntheticC")
				|| Tutorial.instance.IsCurrentTutorial("t_SyntheticD")
				|| Tutorial.instance.IsCurrentTutorial("t_SyntheticE")
			);
		}
	}	// 合成素材選択チュートリアル

	/// <summary>
	/// Each material gives useExp × level, raised 25 points for a matching element and 25 more for
	/// a matching race, then rounded up. Example: useExp 10, level 3, same element only gives 10 ×
	/// 3 × 1.25 = 37.5, which becomes 38. Null inputs give 0.
	/// </summary>
	public static int GetMaterialExp(CharacterParameter baseParam ,List<CharacterParameter> paramList)
	{
		int getMaterialExp = 0;

		if(baseParam == null || paramList == null)
			return 0;
		
		// 素材の経験値を取得し、加算
		foreach(CharacterParameter param in paramList) {
			int getExp_percent = 100;
			
			if(baseParam.element == param.element) {
				getExp_percent += 25;
			}
			
			if(baseParam.race == param.race) {
				getExp_percent += 25;
			}
			
			getMaterialExp += (int)Mathf.Ceil(param.useExp * param.level * (getExp_percent / 100.0f));
		}
		
		return getMaterialExp;
	}
	
	/// <summary>
	/// Cost is base level × 100 × material count, with the count made positive. Example: level 5
	/// with 3 materials costs 1500. A count of 0 returns before baseParam is read.
	/// </summary>
	public static int GetBuildUpUseMoney(CharacterParameter baseParam, int materialNum)
	{
		int usePrice = 0;
		
		if(materialNum == 0)
			return 0;
		
		materialNum = Mathf.Abs(materialNum);
		
		usePrice = baseParam.level * 100 * materialNum;

		return usePrice;
	}

	// ---------------------
	// Unity上
	// ---------------------
	void Start()	{
		buttonCommonBack.targetObject = this.gameObject;
		sortBtn.SetCloseMsgTarget(this.gameObject);
		labelHasNum.text = string.Empty;
	}

	// ---------------------
	// public
	// ---------------------
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Init()	{
		// The web connector is added only once and reused on later opens. Any detail window left
		// open is destroyed before the screen resets to MEMBER.
		base.Init();
		if(connect == null) {
			connect = this.gameObject.AddComponent<PWWebConnect>();
		}

		if(monsterDetailInfo != null) {
			monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
		}
		this.monsterDetailInfo = null;


		// initialize UI
		{
			transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
			SetState(ST.MEMBER);
			
			GameObject obj = GameObject.Find("Footer");
			if (obj != null) {
				obj.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuMonsterBU_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
			}
		}

		SetTutorialDisableButton(isTutorial);
	}

	/// <summary>
	/// 終了
	/// </summary>
	public override void Close() {
		base.Close();

		if (monsterDetailInfo != null) {monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();}

		// Init moves the panel back to the origin, so this offset is undone on the next open.
		transform.localPosition = new Vector3( 0.0f, 1000.0f, 0.0f );
		boxCtrl.Close();
	}
	
	/// <summary>
	/// モンスターボックスリストの更新
	/// </summary>
	/// <param name="page">ページ.</param>
	private void SetMonsterBoxList(UIScrollView parent, int page = 0) {
		// Material selection shows 15 icons per page, other states 20. If the requested page
		// cannot be built, page 0 is tried instead. A null parent means the state has no list, so
		// the list is closed.
		const int MAX_GENERATE_MONSTER_COUNT = 20;
		const int MAX_GENERATE_MONSTER_COUNT_MATERIAL = 15;

		int maxGenerateMonsterCount = MAX_GENERATE_MONSTER_COUNT;
		bool matflag = (state == ST.BUILD_UP);

		if(matflag) {
			maxGenerateMonsterCount = MAX_GENERATE_MONSTER_COUNT_MATERIAL;
		}
		
		if(parent != null) {
			if(!boxCtrl.UpdateList(page, maxGenerateMonsterCount, parent, this.gameObject, true, matflag, false)) {
				boxCtrl.UpdateList(0, maxGenerateMonsterCount, parent, this.gameObject, true, matflag, false);
			}
		}else {
			boxCtrl.Close();
		}
	}
	
	/// <summary>
	/// 画面の状態を変更
	/// </summary>
	/// <param name="state_l">状況.</param>
	private void SetState( ST state_l ) {
		// The previous state is what ClosedMonsterDetailInfo returns to after the INFO window
		// closes.
		this.state_prev = this.state;
		this.state = state_l;
		
		if(state_l == ST.BUILD_UP) {
			// buildupManager is reinitialised with the current base on every entry to BUILD_UP,
			// before the list is rebuilt.
			buildupManager.Init(this.baseMonster, this.boxCtrl);
		}
		
		// stateObj and stateBoxParent are indexed by state, so each needs at least ST.MAX (5)
		// entries.
		for(int i = 0; i < (int)ST.MAX; ++i ) {
			stateObj[i].SetActive((int)state_l == i );
		}
		
		SetMonsterBoxList(stateBoxParent[(int)state_l], 0);
		
		switch(state_l) {
		case ST.MEMBER:
			sortBtn.UpdateBtnLabel();
			labelHasNum.text = UserData.GetMonsterList().Count + "/" + UserData.MaxMonster;
			objHeadSelect.SetActive( true );
			
			if(!isTutorial) {
				pageSeekObj.SetEnable();	// ページ送り操作可
			}else {
				pageSeekObj.SetDisable();	// ページ送り操作不可
			}
			
			break;
		case ST.SELECT_CONF:
			this.detailSelectMonster = baseMonster;

			monsterbrief.SetMonsterParam( baseMonster, this.gameObject, string.Empty );
			objHeadSelect.SetActive( false );
			
			pageSeekObj.SetDisable();	// ページ送り操作不可
			
			break;
		case ST.BUILD_UP:
			objHeadSelect.SetActive( true );
			
			if(!isTutorial) {
				pageSeekObj.SetEnable();	// ページ送り操作可
			}else {
				pageSeekObj.SetDisable();	// ページ送り操作不可
			}
			
			break;
		case ST.BUILD_UP_EFFECT:
			// Without a snapshot from a build-up, the live base monster is shown. The snapshot is
			// cleared after the effect starts, so each one is used once.
			if(baseMonsterCopy == null) {
				baseMonsterCopy = baseMonster;
			}

			stateObj[(int)ST.BUILD_UP_EFFECT].GetComponent<BuildUpEffectManager>().StartEffect(this.gameObject, this.baseMonsterCopy, getExp, this.isHighBuild);

			objHeadSelect.SetActive( false );
			
			pageSeekObj.SetDisable();	// ページ送り操作不可
			baseMonsterCopy = null;
			break;
		case ST.INFO:
			this.monsterDetailInfo = MonsterDetailInfoManager.Single.CreateWindow(
				stateObj[(int)ST.INFO], this.gameObject, 0, detailSelectMonster,
				false
			);

			objHeadSelect.SetActive( false );
			
			pageSeekObj.SetDisable();	// ページ送り操作不可
			
			break;
		}
	}
	
	public void GoToBuildUpPage() {
		this.SetState(ST.BUILD_UP);
	}

	/// <summary>
	/// 強化ボタン
	/// </summary>
	private void BuildUp() {
		// The current toggle selection in the box list becomes the material set. An empty
		// selection does nothing.
		materialMonster = boxCtrl.toggleSelectParameter;
		
		if(materialMonster.Count <= 0) {
			return;
		}

		// 紫モンスターの存在チェック
		foreach(CharacterParameter param in materialMonster) {
			// Any material of rank 4 or higher first needs the Yes/No popup; PopButtonYes then
			// continues with StartBuildUp.
			if(param.rank >= 4) {
				popUpWindow = PopUPManager.Single.CreateWindow(
					this.gameObject, this.gameObject, // 親子設定
					0, 0, string.Empty,
					Localization.Localize("MenuMonsterBU_RareConf"),
					Localization.Localize("Btn_Yes"),
					Localization.Localize("Btn_No"),
					3, 0
				);
				return;
			}
		}
		
		StartBuildUp();
	}

	private void StartBuildUp() {
		// Price and experience come from buildupManager's current totals. The tutorial step
		// t_SyntheticE and debug mode apply the result locally; otherwise the server request is
		// sent.
		usePrice = buildupManager.use_price;
		getExp = buildupManager.get_exp;

		if(Tutorial.instance.isTutorial && Tutorial.instance.IsCurrentTutorial("t_SyntheticE")) {
			BuildUpRun(true);
			Tutorial.instance.TutorialEnd();
		}else if(isDebug) {
			BuildUpRun();
		}else {
			ConnectStart();
		}
	}

	/// <summary>
	/// 強化実行
	/// </summary>
	private void BuildUpRun(bool isTutorial = false) {
		// Only the local paths change data here. On the server path, ConnectStart has already
		// removed the materials, taken the snapshot and added the experience, so this call just
		// moves to the effect.
		if(isDebug == true || isTutorial == true) {
			Debug.Log("BuildUpStart");
			foreach(CharacterParameter param in materialMonster) {
				UserData.RemoveStockList(param);
			}
			UserData.Money -= usePrice;

			baseMonsterCopy = new CharacterParameter(-1, 0);
			baseMonsterCopy.SetCopyCharacterParameter(baseMonster);
			baseMonster.AddExp(getExp);
		}

		materialMonster = null;
		
		SetState(ST.BUILD_UP_EFFECT);
	}


	// ---------------------
	// 通知系
	// ---------------------
	private void DiscButtonWaitMessage( string str ) {
		if (!isTutorial) {	// 情報チュートリアル中は変更できないように
			// The icon name identifies which monster's details to open.
			detailSelectMonster = boxCtrl.Find( str );

			SetState( ST.INFO );
		}
	}

	private void DiscButtonMessage(string str) {
		DiscButtonMessage_main(str);
	}

	private void DiscButtonMessage(GameObject other) { DiscButtonMessage_main(other.name); }

	private void DiscButtonMessage_main(string str) {
		switch( str ) {
		case "BtnBuildUp":
			BuildUp();
			break;
		case "BtnSel":		// OK
			if(Tutorial.instance.isTutorial && Tutorial.instance.IsCurrentTutorial("t_SyntheticB")) {	// チュートリアル中
				Tutorial.instance.TutorialEnd();
				UserData.AddPossessUnits(TableTutorialSetting.GetSynMonsterID(), 1, 1, true);
			} else {
				this.SetState(ST.BUILD_UP);
			}
			break;
		case "BtnInfo":
			if (!isTutorial) {	// 情報チュートリアル中は変更できないように
				detailSelectMonster = baseMonster;

				SetState(ST.INFO);
			}
			break;
		case "BtnBack":

			// In INFO only the window is destroyed here; the state is not changed in this branch.
			if(state == ST.SELECT_CONF) {
				SetState(ST.MEMBER);
			} else if(state == ST.INFO) {
				if(monsterDetailInfo != null) { monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo(); }
			} else if(state == ST.BUILD_UP) {
				SetState(ST.SELECT_CONF);
			} else if(state == ST.BUILD_UP_EFFECT) {
				SetState(ST.MEMBER);
			} else {
				// state:0
				UIController.Instance.CallMenu("MenuMonster");
			}
			break;
		case "BackButton":
			SetState(ST.MEMBER);
			break;
		// Any other string is an icon name from the box list.
		default:
			// チュートリアル中で所定以外のモンスターが選択されたら終了させる
			if(Tutorial.instance.isTutorial && Tutorial.instance.IsCurrentTutorial("t_SyntheticA")) {
				Tutorial.instance.TutorialEnd();
			}

			// 画面によって挙動を変える
			if(state == ST.MEMBER) {
				Debug.Log("touch : " + str);
				// ベースの選択
				baseMonster = boxCtrl.Find( str );

				// もう育たない場合次に進ませない
				if(baseMonster.level < baseMonster.levelMax) {
					SetState( ST.SELECT_CONF );
				}
				
			} else if(state == ST.BUILD_UP) {
				MonsterIconFunc iconFunc = boxCtrl.FindIcon(str);

				// The base itself, favourites and party members cannot be materials. Other icons
				// toggle: selected ones are removed, and others are added if buildupManager
				// accepts them.
				bool flag = (baseMonster == iconFunc.Param);

				flag |= iconFunc.Param.favorite;
				flag |= iconFunc.isPartyMember;

				if(!flag) {
					if(boxCtrl.IsToggleList(iconFunc)) {
						buildupManager.RemoveMaterial(iconFunc);
					}else {
						if(buildupManager.AddMaterial(iconFunc)) {
							if(Tutorial.instance.isTutorial && Tutorial.instance.IsCurrentTutorial("t_SyntheticD")) {	// チュートリアル中
								Tutorial.instance.TutorialEnd();
							}
						}
					}
				}
			}
			
			break;
		}
	}
	
	/// <summary>
	/// エフェクト終了時
	/// </summary>
	private void CloseEffectMessage() {
		SetState(ST.MEMBER);
	}
	
	/// <summary>
	/// 詳細情報を閉じる
	/// </summary>
	private void ClosedMonsterDetailInfo() {
		SetState(this.state_prev);
	}

	private void CloseSortDialog(bool isSort) {
		// After a sort, material selection is cleared and the list is rebuilt from page 0.
		if(isSort) {
			if(state == ST.BUILD_UP) {
				buildupManager.ClearMaterial();
			}

			if(stateBoxParent[(int)state] != null)
			SetMonsterBoxList(stateBoxParent[(int)state], 0);
		}
	}

	/// <summary>
	/// Confirm_PopUpで使用
	/// </summary>
	/// <param name="other">Other.</param>
	private void PopButtonYes(string other) {
		// Yes clears any base-class popup first. If the rare-material confirmation is open, the
		// build-up proceeds and that window is then destroyed.
		if(popup != null) popup = popup.DestroyPopUP();
		
		if(popUpWindow != null) {
			StartBuildUp();			
			popUpWindow = popUpWindow.DestroyPopUP();
		}

	}
	
	/// <summary>
	/// Confirm_PopUpで使用
	/// </summary>
	/// <param name="other">Other.</param>
	private void PopButtonNo(string other) {
		if(popup != null) popup = popup.DestroyPopUP();
		
		if(popUpWindow != null) {
			popUpWindow = popUpWindow.DestroyPopUP();
		}
	}

	// ---------------------
	// サーバー接続系
	// ---------------------
	/// <summary>
	/// 通信
	/// </summary>
	private void ConnectStart() {
		// 確率でエクストラ
		isHighBuild = MathEX.JudgeToProbability(10, 100);
		// Extra success doubles the experience, e.g. 200 becomes 400. The static copies keep these
		// values before horoscope scaling for the raw fields.
		if(isHighBuild) { getExp += getExp; }
		int static_getExp = getExp;
		int static_usePrice = usePrice;

		// Rank 1 scales experience by 1.3 and price by 0.7, truncating both; e.g. 400 becomes 520
		// and 1500 becomes 1050. use_money sends the scaled price.
		if(SOLNERENDivination.user_rankID == 1) {
			getExp = (int)(getExp * 1.3f);
			getExp_horo = 130;

			usePrice = (int)(usePrice * 0.7f);
			usePrice_horo = 70;
		}else {
			getExp_horo = 100;
			usePrice_horo = 100;
		}

		// データ作成
		JsonEncodeData useMoney = new JsonEncodeData("use_money", usePrice.ToString());

		JsonEncodeData base_b = new JsonEncodeData("monster_base", UserData.CreateCharacterListString(baseMonster));
		StringBuilder sb = new StringBuilder(base_b.value.ToString());
		sb.Remove(sb.Length-1, 1);	// 最後の ] を削除
		base_b.value = sb.ToString();
		sb.Remove(0, sb.Length);
		
		// monster_base is serialised before the experience is added and monster_base_after after
		// it, so the request carries both states. The snapshot feeds the effect.
		baseMonsterCopy = new CharacterParameter(-1, 0);
		baseMonsterCopy.SetCopyCharacterParameter(baseMonster);
		baseMonster.AddExp(getExp);

		JsonEncodeData base_a = new JsonEncodeData("monster_base_after", UserData.CreateCharacterListString(baseMonster));
		sb.Append(base_a.value.ToString());
		sb.Remove(sb.Length-1, 1);	// 最後の ] を削除
		base_a.value = sb.ToString();
		sb.Remove(0, sb.Length);

		JsonEncodeData use_m = new JsonEncodeData("monster_list_use", UserData.CreateCharacterListString(materialMonster));
		
		// リストからの削除
		for(int i = 0; i < materialMonster.Count; ++i) {
			// Materials leave the stock before monster_list_have is built, so that list reflects
			// the stock after use.
			UserData.RemoveStockList(materialMonster[i]);
		}

		JsonEncodeData stock_m = new JsonEncodeData("monster_list_have", UserData.CreateCharacterListString(UserData.GetPostDBMonsterList()));

		// 編成情報の書き込み
		JsonEncodeData deck1 = new JsonEncodeData("deck1", UserData.CreateCharacterListString(UserData.myParty.deckList[0]));
		JsonEncodeData deck2 = new JsonEncodeData("deck2", UserData.CreateCharacterListString(UserData.myParty.deckList[1]));
		JsonEncodeData deck3 = new JsonEncodeData("deck3", UserData.CreateCharacterListString(UserData.myParty.deckList[2]));
		JsonEncodeData deck4 = new JsonEncodeData("deck4", UserData.CreateCharacterListString(UserData.myParty.deckList[3]));
		JsonEncodeData deck5 = new JsonEncodeData("deck5", UserData.CreateCharacterListString(UserData.myParty.deckList[4]));

		JsonEncodeData leaderMonster = new JsonEncodeData("leader_monster", UserData.CreateCharacterListString(UserData.myParty.monsters[0]));
		sb.Append(leaderMonster.value.ToString());
		sb.Remove(sb.Length-1, 1);	// 最後の ] を削除
		leaderMonster.value = sb.ToString();
		sb.Remove(0, sb.Length);

		// データ書き込み
		string json = GetEncodeJson(new JsonEncodeData[] {
			useMoney,
			base_b, base_a, use_m, stock_m,
			deck1, deck2, deck3, deck4, deck5, leaderMonster
		});

		//送信
		Debug.Log("build update json : " + json);

		// inAPIConnect stays true until a successful reply, so ClosePopUp resends the same request
		// after an error popup is dismissed.
		inAPIConnect = true;
		connect.Init(Constants.URLs.API.strength_result_url, false);
		connect.AddCallBack(new PWEventDelegate(this, "_ConnectEndCallBack"));
		connect.AddForm("user_id", UserData.UserID.ToString());
		connect.AddForm("update_data", json);
		if(string.IsNullOrEmpty(SaveUser.Token) == false) connect.AddForm ("token", SaveUser.Token);

		// ホロスコープ情報
		connect.AddForm("horoscope_data", GetHoroscopeJson(static_getExp, static_usePrice));

		connect.Connect();
	}

	/// <summary>
	/// ホロスコープ情報のJSON作成
	/// </summary>
	private string GetHoroscopeJson(int getExp_raw, int usePrice_raw) {
		// get_exp is the final experience; the raw values include any extra-success doubling but
		// no horoscope rate.
		JsonEncodeData rank = new JsonEncodeData("rank", SOLNERENDivination.user_rankID);
		JsonEncodeData useMoneyRaw = new JsonEncodeData("use_money_raw", usePrice_raw);
		JsonEncodeData useMoneyRate = new JsonEncodeData("use_money_rate", usePrice_horo);
		JsonEncodeData getExpData = new JsonEncodeData("get_exp", getExp);
		JsonEncodeData getExpRaw = new JsonEncodeData("get_exp_raw", getExp_raw);
		JsonEncodeData getExpRate = new JsonEncodeData("get_exp_rate", getExp_horo);

		return GetEncodeJson(new JsonEncodeData[] {
			rank, useMoneyRaw, useMoneyRate,
			getExpData, getExpRaw, getExpRate
		});
	}

	protected override void _ConnectEndReflect(int error_code) {
		// On success BuildUpRun is called outside debug mode, so it only clears the materials and
		// starts the effect.
		if(error_code == 0) {
			inAPIConnect = false;
			BuildUpRun();
		}else {
			ErrorCodeCheck.instance.DrawPopUp(error_code, ref connect, false, false, true);
			Debug.Log("API BuildUp Error : " + error_code);
		}
	}
	
	protected override int _JsonDecode(string json) {
		Debug.Log(json);
		int error = 0;
		Dictionary<string, object> jobj = LitJsonMapper.ToDictionary(json);
		// A nonzero error_code is returned before user_status is read. Otherwise the first status
		// entry replaces the user data.
		error = int.Parse(DictionaryExtensions.GetSafeValue(jobj, "error_code").ToString());
		if(error != 0) { return error; }
		
		List<Dictionary<string, object>> status_json = jobj["user_status"] as List<Dictionary<string, object>>;
		UserData.SetUserDataWithDictonary(status_json[0], false);

		return error;
	}

	public override void ClosePopUp() {
		if(inAPIConnect) {
			connect.Connect();
		}

		base.ClosePopUp();
	}
}
