/*
 * Drives the monster evolution menu: it switches between four panels (base selection,
 * confirmation, detail window, evolution), turns button taps into state changes, and sends the
 * evolution result to the server. SetState is the single switch point; it records the previous
 * state and activates only the panel whose index in menuParent equals the new state. ConnectAPI
 * starts a coroutine that updates local user data and posts it; a successful reply applies the
 * returned status and opens the evolution effect menu. StartEvolution sets isPrebEvoEffect and the
 * next Init reads it, so returning from the effect opens the evolved monster's detail view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class MenuMonsterEvolutionManager : UISubController {
	private const int ERROR_UNKNOWN = -1;
	private const int ERROR_FIND = -2;
	private const int ERROR_DATA = -3;

	/// <summary>
	/// Values double as indices into menuParent, so that array needs at least MAX (4) panels in
	/// this order.
	/// </summary>
	private enum ST : int {
		MEMBER_TOP = 0,
		SELECT_CONF = 1,
		INFO = 2,
		EVOLUTION = 3,
		MAX = 4,
	}

	ST state, stateOld;
	
	[SerializeField]
	private MenuEvolutionEffectManager evolutionEffectManager;

	[SerializeField]
	MenuPageBase[] menuParent;

	[SerializeField]
	UIButtonArgDelivery buttonCommonBack;

	[SerializeField]
	Monsterbrief monsterBrief;

	private MonsterDetailInfo monsterDetailInfo;

	private protectWeb.PWWebConnect connect;

	private bool inAPIConnect;

	[HideInInspector]
	public bool isPrebEvoEffect = false;	// 直前に起こった合成がモンスターの進化を伴うものだったか

	// Managers
	private EvolutionBaseSelectManager menuBaseSelect;
	private EvolutionManager menuEvolution;

	protected override bool isTutorial {
		get {
			return isTutorialFlag;
		}
	}

	/// <summary>
	/// True while any one of the six evolution tutorial steps is current; it blocks the detail
	/// buttons and is passed to SetTutorialDisableButton.
	/// </summary>
	public static bool isTutorialFlag {
		get{return Tutorial.instance.IsCurrentTutorial("t_EvolutionA") || Tutorial.instance.IsCurrentTutorial("t_EvolutionB")
				|| Tutorial.instance.IsCurrentTutorial("t_EvolutionC") || Tutorial.instance.IsCurrentTutorial("t_EvolutionD")
				|| Tutorial.instance.IsCurrentTutorial("t_EvolutionDetail") || Tutorial.instance.IsCurrentTutorial("t_EvolutionE"); }
	}
		

	/// <summary>
	/// 初期化時に呼ばれる
	/// </summary>
	protected override void Awake(){
		// 各コントローラーの初期化
		menuBaseSelect = menuParent [(int)ST.MEMBER_TOP] as EvolutionBaseSelectManager;
		// The as casts yield null if the panel at index 0 or 3 is of another type, and the
		// SetMenuManager calls below then throw.
		menuEvolution = menuParent [(int)ST.EVOLUTION] as EvolutionManager;

		menuBaseSelect.SetMenuManager (this);
		menuEvolution.SetMenuManager (this);

        //PW通信用
        if (connect == null)
        {
            // MonsterEvolutionRestore creates the component again only if it is still missing.
            connect = gameObject.AddComponent<protectWeb.PWWebConnect>();
        }
	}

	/// <summary>
	/// 呼び出し時に１回呼ばれる
	/// </summary>
	public override void Init(){
		if(monsterDetailInfo != null){
			monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
		}
		this.monsterDetailInfo = null;
		transform.localPosition = new Vector3(0f, 0f, 0f);
		// Runs before SetState and before the flag is cleared, because both it and the INFO branch
		// read isPrebEvoEffect.
		SetDetailToEvolutionAfter ();

		// 進化後のモンスターを見たらチュートリアル終了
		if(isPrebEvoEffect && !Tutorial.instance.IsTutorialEnd("t_EvolutionDetail"))
			Tutorial.instance.TutorialStart("t_EvolutionDetail");

		// 進化エフェクトから戻った段階か、否かで初期状態を設定
		SetState((isPrebEvoEffect) ? ST.INFO : ST.MEMBER_TOP);
		// Cleared only after SetState, since the last CreateWindow argument depends on it.
		isPrebEvoEffect = false;
		if (GameObject.Find ("Footer")) {
			GameObject.Find("Footer").BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuMonsterEV_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
		}

		SetTutorialDisableButton (isTutorial);
	}

	/// <summary>
	/// 終了時に呼ばれます
	/// </summary>
	public override void Close(){
		if(monsterDetailInfo != null){
			monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
		}
	}

	/// <summary>
	/// メニューから詳細画面へ
	/// </summary>
	void SetDetailToEvolutionAfter(){
		if(isPrebEvoEffect)
		{
			// Points the detail view at the evolved monster; setting state to MEMBER_TOP makes
			// SetState store MEMBER_TOP as stateOld, so leaving the detail window returns to base
			// selection.
			menuBaseSelect.detailSelectMonster = menuEvolution.afterMonster;
			state = ST.MEMBER_TOP;
		}
	}

	/// <summary>
	/// はい
	/// </summary>
	/// <param name="other">送る値</param>
	private void PopButtonYes(string other){
		if(null != popup){ popup = popup.DestroyPopUP(); }
	}

	/// <summary>
	/// iいいえ
	/// </summary>
	/// <param name="other">送る値</param>
	private void PopButtonNo(string other){
		if(null != popup){ popup = popup.DestroyPopUP(); }
	}

	private void SetState(ST state_l){
		// stateOld lets ClosedMonsterDetailInfo return to the screen that opened the detail
		// window.
		stateOld = state;
		state = state_l;
		// Per-state setup runs before the activation loop, so menuEvolution receives its base
		// monster before its panel's Init is called.
		switch (state_l) {
		case ST.MEMBER_TOP:	// モンスター選択
			break;
		case ST.SELECT_CONF:	// 配合モンスター選択
			menuBaseSelect.detailSelectMonster = menuBaseSelect.baseMonster;
			monsterBrief.SetMonsterParam(menuBaseSelect.baseMonster, gameObject, string.Empty);
			break;
		case ST.INFO:		// モンスター詳細
			// The final flag is true only when showing an evolution result after every tutorial
			// has ended.
			monsterDetailInfo = MonsterDetailInfoManager.Single.CreateWindow(
				menuParent[(int)ST.INFO].gameObject, gameObject, 0, 
				menuBaseSelect.detailSelectMonster, isPrebEvoEffect && Tutorial.instance.IsEndTutorialAll());
			break;
		case ST.EVOLUTION:	// 配合
			menuEvolution.Init(menuBaseSelect.baseMonster);
			break;
		default:
			break;
		}
		// One panel is active afterwards: the one whose index equals the new state gets Init,
		// every other one gets Close, even if it was already inactive.
		for (int i = 0; i < (int)ST.MAX; i++) {
			bool act = (i == (int)state_l) ? true : false;
			menuParent [i].gameObject.SetActive (act);
			if (act) {
				menuParent [i].Init ();
			} else {
				menuParent [i].Close ();
			}
		}
	}

	public void SetState_SelectConf(){
		SetState (ST.SELECT_CONF);
	}
	public void SetState_Info(){
		SetState (ST.INFO);
	}
	public void SetState_Evolution(){
		SetState (ST.EVOLUTION);
	}

	public void DestroyMonsterDetailInfo(){
		if(monsterDetailInfo != null){
			monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
		}
	}

	/// <summary>
	/// ボタンをタップした時に反応
	/// </summary>
	/// <param name="str">ボタンの名前</param>
	private void DiscButtonMessage(string str){
		DiscButtonMessage_main(str);
	}
	
	/// <summary>
	/// ボタンをタップした時に反応
	/// </summary>
	/// <param name="other">ボタンのゲームオブジェクト</param>
	private void DiscButtonMessage(GameObject other){
		DiscButtonMessage_main(other.name);
	}

	/// <summary>
	/// ボタン処理
	/// </summary>
	/// <param name="str">ボタンの名前</param>
	private void DiscButtonMessage_main(string str){
		switch (str) {
		case "BtnSel":	// 配合へ
			// During tutorial step B this button does not open the evolution panel; it grants one
			// unit of each ID in evIDs and ends that step.
			if (Tutorial.instance.isTutorial && Tutorial.instance.IsCurrentTutorial("t_EvolutionB"))
			{
				// 配合対象を全てリストに追加
				for (int i = 0; i < menuBaseSelect.baseMonster.evIDs.Length; i++)
					UserData.AddPossessUnits(menuBaseSelect.baseMonster.evIDs [i], 1, 1, false);
				// 配合チュートリアル終了
				Tutorial.instance.TutorialEnd (null);
			}
			else
				SetState (ST.EVOLUTION);
			break;
		case "BtnBack":
			// Back walks one level up: SELECT_CONF to MEMBER_TOP, EVOLUTION to SELECT_CONF, and
			// from MEMBER_TOP it leaves for the MenuMonster menu.
			if(state == ST.SELECT_CONF){
				SetState(ST.MEMBER_TOP);
			}else if(state == ST.INFO){
				// In INFO the state is not changed here; the window is destroyed, unless the
				// detail step has ended and step E has not, in which case step E starts and the
				// window stays.
				if(Tutorial.instance.IsTutorialEnd("t_EvolutionDetail") && !Tutorial.instance.IsTutorialEnd("t_EvolutionE"))	// 進化後モンスター直接表示
				{
					Tutorial.instance.TutorialStart("t_EvolutionE");
				}
				else if(monsterDetailInfo != null){
					monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
				}
			}else if(state == ST.EVOLUTION){
				SetState(ST.SELECT_CONF);
			}else{
				UIController.Instance.CallMenu("MenuMonster", 0, true, false, true, false);
			}
			break;
		case "MonsterIcon":	// モンスター詳細へ
			// Detail view is blocked while an evolution tutorial is active; BtnOk has no such
			// check.
			if (!isTutorial)
				SetState (ST.INFO);
			break;
		case "BtnInfo":	// モンスター詳細へ
			if (!isTutorial)
				SetState (ST.INFO);
			break;
		case "BackButton":	// モンスター選択へ
			SetState (ST.MEMBER_TOP);
			break;
		case "BtnOk":	// モンスター詳細へ
			SetState (ST.INFO);
			break;
		default:
			break;
		}
	}

	// 見た目だけの演出
	public void StartEvolution_Tutorial()
	{
		// Applies the evolution locally with no server call; the full evMoney is deducted with no
		// rank discount, unlike MonsterEvolutionRestore.
		StartEvolution ();
		UserData.AddPictureBook (menuEvolution.afterMonster.monsterID);
		UserData.Money -= menuBaseSelect.baseMonster.evMoney;
		UserData.EvolutionUnitReRegistationParty (menuBaseSelect.baseMonster, menuEvolution.afterMonster);
		menuEvolution.RemoveBoxToMaterialList ();
	}

	// 進化演出開始
	private void StartEvolution()
	{
		// エフェクトへ遷移
		isPrebEvoEffect = true;
		// EvolutionEffect初期化
		evolutionEffectManager.SetMonster(menuBaseSelect.baseMonster, menuEvolution.afterMonster, menuEvolution.listMaterial.Count);
		// Because isPrebEvoEffect is already true, the next Init of this menu opens on the evolved
		// monster's detail view.
		UIController.Instance.CallMenu("MenuMonsterEvolutionEffect", 0, true, false, true, false);
	}

	/// <summary>
	/// モンスター詳細画面を閉じた時に呼ぶ
	/// </summary>
	private void ClosedMonsterDetailInfo(){
		SetState(stateOld);
	}

	//-----------------------API送信-------------------------

	public void ConnectAPI()
	{
		// Started by name as a coroutine; the request itself is sent at its end.
		StartCoroutine("MonsterEvolutionRestore");
	}

	/// <summary>
	///  本番用の通信
	/// </summary>
	///<return> 色々</return>
	private IEnumerator MonsterEvolutionRestore(){
		Debug.Log("MonsterEvolutionRestore");
		yield return null;

		int usePrice_raw = menuBaseSelect.baseMonster.evMoney;
		int usePrise = usePrice_raw;
		int usePrice_rate = 100;
		// Rank 1 pays 70 percent, truncated: evMoney 1000 gives 700, 999 gives 699 (699.3 cut
		// off). Raw price and rate are also sent in horoscope_data.
		if (SOLNERENDivination.user_rankID == 1) {
			usePrise = (int)((float)usePrise * 0.7f);
			usePrice_rate = 70;
		}

		// Local data changes before the request, and the snapshots depend on order:
		// monster_list_use is taken before RemoveBoxToMaterialList, monster_list_have after it,
		// and the picture book list after the evolved monster is added.
		UserData.EvolutionUnitReRegistationParty(menuBaseSelect.baseMonster, menuEvolution.afterMonster);

		// UpdateData
		JsonData updatedata = new JsonData();
		updatedata["use_money"] = usePrise;
		updatedata["monster_base"] = UserData.CreateCharacterListString(menuBaseSelect.baseMonster);
		updatedata["monster_base_after"] = UserData.CreateCharacterListString(menuEvolution.afterMonster);
		updatedata["monster_list_use"] = UserData.CreateCharacterListString(menuEvolution.listMaterial);
		menuEvolution.RemoveBoxToMaterialList ();
		updatedata["monster_list_have"] = UserData.CreateCharacterListString (UserData.GetPostDBMonsterList ());
		UserData.AddPictureBook (menuEvolution.afterMonster.monsterID);
		updatedata ["monster_list_picture_books"] = UserData.CreateCommaSplitString (UserData.myPictureBookList);
		// Assumes at least five decks and a leader at monsters[0].
		updatedata["deck1"] = UserData.CreateCharacterListString(UserData.myParty.deckList[0]);
		updatedata["deck2"] = UserData.CreateCharacterListString(UserData.myParty.deckList[1]);
		updatedata["deck3"] = UserData.CreateCharacterListString(UserData.myParty.deckList[2]);
		updatedata["deck4"] = UserData.CreateCharacterListString(UserData.myParty.deckList[3]);
		updatedata["deck5"] = UserData.CreateCharacterListString(UserData.myParty.deckList[4]);
		updatedata["leader_monster"] = UserData.CreateCharacterListString (UserData.myParty.monsters[0]);

		string strUserID = UserData.UserID.ToString();

		JsonData horoData = new JsonData();
		horoData ["rank"] = SOLNERENDivination.user_rankID;
		horoData ["use_money_raw"] = usePrice_raw;
		horoData ["use_money_rate"] = usePrice_rate;

        if (connect == null)
        {
            connect = gameObject.AddComponent<protectWeb.PWWebConnect>();
        }

		// Stays true until a reply is handled; while true, ClosePopUp sends the prepared request
		// again.
		inAPIConnect = true;
		connect.Init(Constants.URLs.API.evolution_result_url, false , false );
		connect.AddCallBack(new protectWeb.PWEventDelegate(this, "ConnectRestore" ) );
		connect.AddForm("user_id", UserData.UserID.ToString(),true);
		connect.AddForm("update_data", updatedata.ToJson(),true);
        if (!string.IsNullOrEmpty(SaveUser.Token))
        {
            connect.AddForm("token",SaveUser.Token,true);
        }

		connect.AddForm("horoscope_data", horoData.ToJson(), true);

		Debug.Log("aaaaaaaaaaaaaaaaaaaaaaaaa");

		connect.Check();
		connect.Connect();
	}
	
    /// <summary>
    /// ConnectRestore
    /// </summary>
    /// <param name="result">結果</param>
    /// <param name="notice">返し値</param>
    private void ConnectRestore( bool result , object notice )
    {
		Debug.Log("set");
        // A failed call or missing payload shows the generic error popup and returns with
        // inAPIConnect still true, so a later ClosePopUp resends.
        if (!result || notice == null)
        {
			ErrorCodeCheck.instance.DrawPopUp(ERROR_UNKNOWN,ref connect, false, false, true);
            return;
        }
		using (WWW data = notice as WWW) {
			Debug.Log (data.text);
			if (string.IsNullOrEmpty(data.error)) {
				Debug.Log("1");
				int error = 0;
				Dictionary<string,object> datas =  LitJsonMapper.ToDictionary (data.text);
				// Any nonzero error_code is shown through ErrorCodeCheck and, like the other error
				// paths, leaves the request pending.
				error = int.Parse( datas.GetSafeValue( "error_code" ).ToString() );
				if( error != 0 ){
					ErrorCodeCheck.instance.DrawPopUp( error , ref connect , false, false, true);
					return;
				}

				// Only when user_status is present is the server state applied and the effect
				// started; otherwise the reply is accepted with no visible change.
				Dictionary<string,object> dx = LitJsonMapper.GetDictonaryData (datas, "user_status", 0);
				if( dx != null ){
					Debug.Log("演出スタート.");
					// API送信後、内容を反映させる
					UserData.SetUserDataWithDictonary (dx, false);
					// 演出スタート
					StartEvolution();
					menuEvolution.ClearMaterialList();
				}
				
			}
			// エラー
			else {
				Debug.Log("2");
				ErrorCodeCheck.instance.DrawPopUp( ERROR_UNKNOWN , ref connect , false, false, true);
				return;
			}
        }
		inAPIConnect = false;
	}

	public override void ClosePopUp(){
		// Resends the same prepared request while a connection is still pending.
		if(inAPIConnect){
			connect.Connect();
		}
		base.ClosePopUp();
	}
}
