/*
 * Runs the monster box screen, where the player browses owned monsters and sells them one at a
 * time or as a selected batch. ST chooses which stateObj panel is active (list, single-sale
 * confirm, detail), and SALE chooses which sale board and pager are shown. UI buttons report back
 * by name into DiscButtonMessage, DialogButtonMessage and the popup handlers. A sale removes the
 * monsters from local stock, then posts the price, the sold list, the remaining box, the five
 * decks and the leader as JSON through the PWWebConnect added in Awake. Callback applies the
 * returned user status and redraws the list. inAPIConnect lets ClosePopUp send the request again
 * while a sale has not completed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using LitJson;
using protectWeb;

public class MenuMonsterBoxManager : UISubController
{
	// モンスター表示状態
	private enum ST
	{
		/// <summary>モンスター一覧
		/// </summary>
		MEMBER = 0,
		/// <summary>一体販売確認
		/// </summary>
		SELECT_CONF,
		/// <summary>モンスター詳細
		/// </summary>
		INFO,

		/// <summary>最大値
		/// </summary>
		MAX
	}

	// モンスター販売状態
	private enum SALE
	{
		/// <summary>一体販売
		/// </summary>
		SOLO = 0,
		/// <summary>一括販売
		/// </summary>
		BUNDLE,

		/// <summary>最大値
		/// </summary>
		MAX
	}

	// ポップアップID
	private struct POPUP_ID
	{
		/// <summary>モンスター販売
		/// </summary>
		public const int SALE_MONSTER = 1;
		/// <summary>レアモンスター販売確認
		/// </summary>
		public const int CONFIRM_SALE_RARE_MONSTER = 2;
		/// <summary>レアモンスターを含む一括販売確認
		/// </summary>
		public const int CONFIRM_SALE_RARE_MONSTER_BATCH = 3;
	}

	// ステータス表示関係
	[SerializeField]
	private	GameObject[]		stateObj;
	/// <summary>
	/// Index 0 is the single-sale board and index 1 the batch board, matching (int)SALE in SetSale
	/// and UpdateMonsterBox.
	/// </summary>
	[SerializeField]
	private	GameObject[]		saleBoardObj;
	[SerializeField]
	private	UIButton[]			underButton;

	// 一括販売ラベル関連
	[SerializeField]
	private UILabel				labelBundleTotalPrice;
	[SerializeField]
	private UILabel				labelBundleSelNum;
	[SerializeField]
	private UILabel				labelSoloHasNum;

	// モンスター詳細
	[SerializeField]
	private Monsterbrief		monsterbrief;
	
	// bottomボタン
	[SerializeField]
	private UIButtonArgDelivery	btnBackObj;
	
	// sortボタン
	[SerializeField]
	private SortBtn				sortBtn;

	// 一括売却ダイアログ
	[SerializeField]
	private GameObject			bundleSaleDlgObj;
	
	// モンスター一覧
	[SerializeField]
	private	MonsterBoxListController boxCtrl;
	/// <summary>
	/// The scroll view that UpdateList fills with icons.
	/// </summary>
	[SerializeField]
	private UIScrollView		boxParent;		/// モンスター一覧親

	// ページャー準備
	[SerializeField]
	private UIPageSeekObject[]	pageSeeks;
	/// <summary>
	/// The sell button on the single-sale confirm panel. SetState disables it for party members and
	/// favourites.
	/// </summary>
	[SerializeField]
	private UIButton			buttonBriefSelect;
	[SerializeField]
	private UIFlickPager		boxFlickPager;

	/// <summary>
	/// state is the current ST. stateOld is the state before the last SetState, which
	/// ClosedMonsterDetailInfo returns to after the detail view.
	/// </summary>
	private ST					state;
	private ST					stateOld;
	/// <summary>モンスター詳細
	/// </summary>
	private	MonsterDetailInfo	monsterDetailInfo;
	/// <summary>選択中のモンスター
	/// </summary>
	private CharacterParameter	selMonster;
	/// <summary>ポップアップ
	/// </summary>
	private PopUPWindow			popUpWindow;
	/// <summary>通信コネクタ
	/// </summary>
	private PWWebConnect		connect;
	/// <summary>通信処理中
	/// </summary>
	/// <c>ポップアップ</c>と<c>モンスター詳細画面</c>で利用
	private bool				inAPIConnect;

	/// <summary>モンスター販売状態
	/// </summary>
	private SALE				sale = SALE.BUNDLE;

	/// <summary>エラーコード
	/// </summary>
	private string				errorcode = string.Empty;
	/// <summary>エラーテキスト
	/// </summary>
	private string				errortext = string.Empty;

	/// <summary>今選択してるボックスのアイコンオブジェクトの名前.モンスター詳細のトリガとして利用
	/// </summary>
	/// <c>boxCtrl.FindIcon</c>で探す際の抽象
	private string				selectIconName = string.Empty;

	// 下部ボタン有効化判別用プロパティ
	private bool isUnderEnabled {
		// Write-only; null entries in underButton are skipped.
		set {
			for(int i = 0; i < underButton.Length; i++) {
				if(underButton[i] != null) underButton[i].isEnabled = value;
			}
		}
	}

	// 不可触判定
	private bool isNonSelect {
		// Looks up the icon last tapped by name, so selectIconName must already name an icon in
		// boxCtrl. Party members and favourites count as not selectable.
		get {
			MonsterIconFunc icon = boxCtrl.FindIcon(selectIconName);
			return (icon.isPartyMember || icon.Param.favorite) ? true : false;
		}
	}

	// モンスター販売状態
	public bool isBundleSale {
		// True while the batch sale mode is active.
		get { return (this.sale == SALE.BUNDLE); }
	}

	/// <summary>
	/// Points the back button, both sale boards and the dialog buttons at this object so their
	/// messages reach this component. The batch board's search includes inactive children; the
	/// dialog's search uses the default, which leaves inactive children out.
	/// </summary>
	void Awake() {
		if(connect == null) {
			connect = gameObject.AddComponent<PWWebConnect>();
		}
		btnBackObj.targetObject = this.gameObject;
		saleBoardObj[0].GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
		UIButtonArgDelivery[] carg = saleBoardObj[1].GetComponentsInChildren<UIButtonArgDelivery>(true);
		for(int i = 0; i < carg.Length; i++) {
			carg[i].targetObject = this.gameObject;
		}
		UIButtonArgDelivery[] dlgArg = bundleSaleDlgObj.GetComponentsInChildren<UIButtonArgDelivery>();
		for(int i = 0; i < dlgArg.Length; i++) {
			dlgArg[i].targetObject = gameObject;
		}
		sortBtn.SetCloseMsgTarget(this.gameObject);
		// ダイアログは不要にクリックされないように非表示
		bundleSaleDlgObj.SetActive(false);
	}

	/// <summary>
	/// Resets the screen: any detail window is destroyed, controls are enabled again and the
	/// single-sale list is shown.
	/// </summary>
	void Init()
	{
		// DestroyDetailInfo's return replaces the reference, and the next line clears it either
		// way.
		if(monsterDetailInfo != null) monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
		monsterDetailInfo = null;
		this.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		bundleSaleDlgObj.SetActive(false);
		sortBtn.button.isEnabled = true;
		isUnderEnabled = true;

		// モンスターボックス（一体販売）へ
		SetSale(SALE.SOLO);
		// SetSale above already drew page 0. The list redraw here keeps the current page, which is
		// therefore still 0.
		SetState(ST.MEMBER);

		// ヘッダーフッター関連をつくろわないと
		GameObject headerFooterObj = GameObject.Find("Footer");
		// The header text is only sent when an object named "Footer" exists. DontRequireReceiver
		// avoids an error if nothing handles it.
		if(headerFooterObj)
			headerFooterObj.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuMonsterBox_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Destroys any open detail window before closing the list controller.
	/// </summary>
	public override void Close() {
		if(monsterDetailInfo != null) monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
		boxCtrl.Close();
	}

	/// <summary>
	/// モンスターボックスの更新.mainthread.
	/// </summary>
	/// <param name="isPageZero">If set to <c>true</c> is page zero.</param>
	private void UpdateMonsterBox(bool isPageZero = true) {
		// Clears the batch toggles on every redraw, so switching mode, sorting or finishing a sale
		// drops any selection.
		boxCtrl.ToggleClear();

		// The batch list builds 15 icons per page and the single-sale list 20.
		bool isBundle = sale == SALE.BUNDLE;
		// 一体と一括で生成するPrefab数を変更
		//	生成数を各ページの表示モンスター数に固定
		int genSize = isBundle ? 15 : 20;
		//	現在のページが在庫無しor範囲外参照になった場合
		//	ページを1ページ目表示に切替える
		if (false == boxCtrl.UpdateList((isPageZero) ? 0 : boxCtrl.page, genSize, boxParent, gameObject, false, isBundle)) {
			// If the requested page has nothing to show or is out of range, the list is drawn
			// again from page 0.
			boxCtrl.UpdateList(0, genSize, boxParent, gameObject, false, isBundle);
		}
		// This check reads the stored state. During SetState that is still the previous state,
		// which is why SetState also sets the pagers itself.
		if(state == ST.MEMBER) {
			for (int i = 0; i < pageSeeks.Length; i++) {
				if ( i == (int)sale) {
					boxFlickPager.nextPageTarget = pageSeeks[i].gameObject;
					boxFlickPager.prevPageTarget = pageSeeks[i].gameObject;
					pageSeeks[i].SetEnable();
				} else {
					pageSeeks[i].SetDisable();
				}
			}
			// Shows only the board matching the current sale mode.
			for(int i = 0; i < 2; i++) {
				saleBoardObj[i].SetActive(i == (int)sale && state == ST.MEMBER );
			}
		}
	}
	// 販売ボードに関する情報の更新.mainthread.
	private void UpdateInfomation() {
		// In batch mode, adds up the sale value of every toggled monster: two picks worth 100 and
		// 250 show "350" and "2/" plus toggleSelectMax. The owned count label is refreshed in both
		// modes.
		List<CharacterParameter> strege = UserData.GetMonsterList();

		if(sale == SALE.BUNDLE) {
			List<CharacterParameter> sales = boxCtrl.toggleSelectParameter;
			int selCount = 0;
			int totalValue = 0;
			// 選択したモンスターの総数と、総売却額算出
			if(sales != null) {
				selCount = sales.Count;
				for(int i = 0; i < sales.Count; i++) {
					if(sales != null) totalValue += sales[i].sale;
				}
			}
			labelBundleTotalPrice.text = totalValue.ToString();
			labelBundleSelNum.text = selCount + "/" + boxCtrl.toggleSelectMax;
		}
		labelSoloHasNum.text = Localization.Localize("MenuMonsterBU_HasNum") + ":" + strege.Count + "/" + UserData.MaxMonster;
	}

	/// <summary>
	/// Activates only the first ST.MAX panels of stateObj, the one matching the new state.
	/// </summary>
	private void SetState(ST state) {
		for(int i = 0; i < (int)ST.MAX; i++) {
			stateObj[i].SetActive(i == (int)state);
		}
		// On the list, only the pager and board for the current sale mode are active. Any other
		// state turns all of them off.
		if(state == ST.MEMBER) {
			for (int i = 0; i < pageSeeks.Length; i++) {
				if ( i == (int)sale) {
					boxFlickPager.nextPageTarget = pageSeeks[i].gameObject;
					boxFlickPager.prevPageTarget = pageSeeks[i].gameObject;
					pageSeeks[i].SetEnable();
				} else {
					pageSeeks[i].SetDisable();
				}
			}
			for(int i = 0; i < 2; i++) {
				saleBoardObj[i].SetActive(i == (int)sale && state == ST.MEMBER );
			}
		} else {
			for (int i = 0; i < pageSeeks.Length; i++) {
				pageSeeks[i].SetDisable();
			}
			for(int i = 0; i < 2; i++) {
				saleBoardObj[i].SetActive(false);
			}
		}
		// Switches on the new state, while this.state still holds the old one until the end of
		// this method.
		switch(state) {
		case ST.MEMBER:
			sortBtn.UpdateBtnLabel();
			UpdateMonsterBox(false);
			break;
		case ST.INFO:
			// Opens a detail window for selMonster under the detail panel.
			monsterDetailInfo = MonsterDetailInfoManager.Single.CreateWindow(stateObj[(int)ST.INFO], this.gameObject, 0, selMonster, false);
			break;
		case ST.SELECT_CONF:
			monsterbrief.SetMonsterParam(selMonster, this.gameObject, string.Empty);
			monsterbrief.SetSelBtnStr(Localization.Localize("Btn_Sale"));
			// Uses isNonSelect, so selectIconName must be set by an icon tap before entering this
			// state.
			buttonBriefSelect.isEnabled = !isNonSelect;
			break;
		}
		// Records the outgoing state so the detail view can return to it.
		stateOld = this.state;
		this.state = state;
	}
	
	/// <summary>
	/// this.sale is assigned before the redraw because UpdateMonsterBox reads it to choose the page
	/// size and board. Redrawing from page 0 also clears toggles before the labels are recomputed.
	/// </summary>
	private void SetSale(SALE sale) {
		// モンスターボックス（販売時） 一体販売モードと一括販売モード表示切替え.mainthread.
		for(int i = 0; i < 2; i++) {
			saleBoardObj[i].SetActive(i == (int)sale);
		}
		this.sale = sale;
		UpdateMonsterBox(true);
		UpdateInfomation();
	}

	// 一括売却ダイアログ.mainthread.
	private void ShowBundleSaleDlg() {
		// 一括売却リストからデータをよみとり
		List<CharacterParameter> strgeLst = boxCtrl.toggleSelectParameter;
		// With no monsters toggled the dialog does not open and nothing changes.
		if(strgeLst == null || strgeLst.Count == 0) {
			return;
		}
		// 各ページャーを触れないように
		for(int i = 0; i < pageSeeks.Length; i++) {
			pageSeeks[i].SetDisable();
		}

		bundleSaleDlgObj.SetActive(true);
		// The dialog's parts are found by child name. A missing child makes the chained call fail.
		UISprite spBg = bundleSaleDlgObj.transform.FindChild("SpBg").GetComponent<UISprite>();
		GameObject objList = bundleSaleDlgObj.transform.FindChild("List").gameObject;
		GameObject goLabStr = bundleSaleDlgObj.transform.FindChild("LabelStr").gameObject;
		GameObject goLabLeah = bundleSaleDlgObj.transform.FindChild("LabelLeah").gameObject;
		GameObject btnYes = bundleSaleDlgObj.transform.FindChild("BtnYes").gameObject;
		GameObject btnNo = bundleSaleDlgObj.transform.FindChild("BtnNo").gameObject;

		Vector3 tmpV = objList.transform.localPosition;
		objList.transform.localPosition = tmpV;
		tmpV = goLabStr.transform.localPosition;
		tmpV.y = -70.0f;
		goLabStr.transform.localPosition = tmpV;
		tmpV = goLabLeah.transform.localPosition;
		tmpV.y = -1000.0f;
		goLabLeah.transform.localPosition = tmpV;
		tmpV = btnYes.transform.localPosition;
		btnYes.transform.localPosition = tmpV;
		tmpV = btnNo.transform.localPosition;
		btnNo.transform.localPosition = tmpV;
		
		// Builds icons for the selected monsters with the sort label off and colliders off, so
		// taps in the dialog do nothing.
		List<GameObject> icons = SetMonsterIconList(objList, strgeLst);
		foreach(GameObject obj in icons) {
			MonsterIconFunc icon = obj.GetComponent<MonsterIconFunc>();
			icon.IsSortShow = false;
			// 触れられないようにし、ソートボタンを無効化
			obj.collider.enabled = false;
		}
		// Sort and bottom buttons stay disabled until BtnNo or a successful Callback turns them
		// back on.
		sortBtn.button.isEnabled = false;
		isUnderEnabled = false;
	}

	/// <summary>
	/// BtnYes treats rank 2 and up as rare: ranks {1,2,3} give rareCnt 2 and open the batch
	/// confirmation instead of selling at once.
	/// </summary>
	private void DialogButtonMessage(string str) {
		switch(str) {
		case "BtnYes":
			List<CharacterParameter> sales = boxCtrl.toggleSelectParameter;
			// 選択されてるモンスターの中にレアが居れば確認する
			int rareCnt = sales.Where(param => param.rank >= 2).Count();
			if(rareCnt > 0) {
				popUpWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 0, 0, string.Empty, Localization.Localize("MenuMonsterBox_BundleSaleRareConf"), Localization.Localize("Btn_Yes"), Localization.Localize("Btn_No"), 0, POPUP_ID.CONFIRM_SALE_RARE_MONSTER_BATCH);
			} else {
				this.SaleMonsterBatch(sales);
			}
			break;
		// Closing the dialog turns the pagers and buttons back on but keeps the toggled selection.
		case "BtnNo":
			for(int i = 0; i < pageSeeks.Length; i++) {
				if ( i == (int)sale) {
					boxFlickPager.nextPageTarget = pageSeeks[i].gameObject;
					boxFlickPager.prevPageTarget = pageSeeks[i].gameObject;
					pageSeeks[i].SetEnable();
				} else {
					pageSeeks[i].SetDisable();
				}
			}
			bundleSaleDlgObj.SetActive(false);
			sortBtn.button.isEnabled = true;
			isUnderEnabled = true;
			break;
		}
	}
	
	// メッセージ表示.mainthread.
	private void DiscButtonMessage(string str) {
		// Handles the back button in order: the confirm panel returns to the list, and the detail
		// view destroys its window. In batch mode it returns to single sale; otherwise it leaves
		// for the MenuMonster menu.
		switch(str) {
		case "BtnBack":
			if(state == ST.SELECT_CONF) {
				SetState(ST.MEMBER);
			} 
			else if(state == ST.INFO) {
				monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
			}
			else if(sale == SALE.BUNDLE) {
				SetSale(SALE.SOLO);
			}
			else {
				UIController.Instance.CallMenu("MenuMonster", 0);
			}
			break;
		// Opens the batch dialog, which does nothing when nothing is toggled.
		case "BtnOk":
			ShowBundleSaleDlg();
			break;
		case "BundleSaleButton":
			// 一括販売へ切替え
			SetSale(SALE.BUNDLE);
			break;
		// Clears all toggles and refreshes the totals to zero.
		case "BundleSaleResetbutton":
			boxCtrl.ToggleClear();
			UpdateInfomation();
			break;
		// Opens the single-sale popup tagged SALE_MONSTER, which PopButtonYes uses to route the
		// answer.
		case "BtnSel":
			// 一体のみ。売却確認
			popUpWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 0, POPUP_ID.SALE_MONSTER);
			break;
		case "MonsterIcon":
		case "BtnInfo":
			SetState(ST.INFO);
			break;
		// Any other message is taken as an icon name. selMonster and selectIconName both come from
		// it.
		default:
			// モンスターアイコン選択
			MonsterIconFunc icon = boxCtrl.FindIcon(str);
			selMonster = icon.Param;
			selectIconName = str;
			switch(sale) {
			case SALE.SOLO:
				SetState(ST.SELECT_CONF);
				// ReSetTo
				monsterbrief.TweenScaleResetToPlay();
				break;
			case SALE.BUNDLE:
				// 1:不可触 2:触れるし隣の状態切替え 3:触れて一括販売ダイアログ切替え
				if(!isNonSelect) {
					bool tglResult = boxCtrl.IsToggleList(icon) == false;
					if(boxCtrl.ToggleCheck(tglResult, icon)) {
						// 状態が触れる直後だったので切り替え
						UpdateInfomation();
					} else {
						// 状態触ってたのでダイアログへ
						ShowBundleSaleDlg();
					}
				}
				break;
			}
			break;
		}
	}

	/// <summary>
	/// A long press sets selMonster from the name but leaves selectIconName unchanged.
	/// </summary>
	private void DiscButtonWaitMessage(string other) {
		// 長押し
		selMonster = boxCtrl.Find(other);
		// モンスター詳細へ
		SetState(ST.INFO);
	}

	// モンスター詳細が閉じられた
	private void ClosedMonsterDetailInfo() {
		// Returns to the state before the detail view and refreshes the labels.
		SetState(stateOld);
		UpdateInfomation();
	}

	// ソートダイアログが閉じた
	private void CloseSortDialog(bool isSort) {
		// The list is redrawn only when a sort was applied. That redraw resets to page 0 and
		// clears toggles.
		if(isSort) {
			// データをソートしたら、ボタン名も必然的に変える
			sortBtn.UpdateBtnLabel();
			UpdateMonsterBox();
			UpdateInfomation();
		}
	}

	/// <summary>
	/// Routes by the open popup's ID. A rare single sale replaces the first popup with a second
	/// confirmation. A single sale that is not rare, or a confirmed rare one, sells selMonster. A
	/// confirmed batch sells whatever is toggled at that moment.
	/// </summary>
	private void PopButtonYes(string other) {
		if(popUpWindow.popupID == POPUP_ID.SALE_MONSTER) {
			if(selMonster.rank >= 2) {
				// レアランク以上。売却確認ポップアップの呼び出し.
				PopUPManager.Single.ClosePopup(popUpWindow);
				popUpWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 0, 0, string.Empty, Localization.Localize("MenuMonsterBox_BundleSaleRareConf"), Localization.Localize("Btn_Yes"), Localization.Localize("Btn_No"), 0, POPUP_ID.CONFIRM_SALE_RARE_MONSTER);
			} else {
				if(popUpWindow != null) popUpWindow = popUpWindow.DestroyPopUP();
				SaleMonster();
			}
		} else if(popUpWindow.popupID == POPUP_ID.CONFIRM_SALE_RARE_MONSTER) {
			if(popUpWindow != null) popUpWindow = popUpWindow.DestroyPopUP();
			SaleMonster();
		} else if(popUpWindow.popupID == POPUP_ID.CONFIRM_SALE_RARE_MONSTER_BATCH) {
			if(popUpWindow != null) popUpWindow = popUpWindow.DestroyPopUP();
			SaleMonsterBatch(boxCtrl.toggleSelectParameter);
		}
	}

	/// <summary>
	/// Any No answer only closes the popup; selections stay as they were.
	/// </summary>
	private void PopButtonNo(string other) {
		if(popUpWindow != null) popUpWindow = popUpWindow.DestroyPopUP();
	}

	/// <summary>
	/// While a sale is still pending, closing a popup sends the same request again.
	/// </summary>
	public override void ClosePopUp() {
		if(inAPIConnect)
			connect.Connect();
	}

	/// <summary>販売処理
	/// </summary>
	private void SaleMonster() {
		// The monster leaves local stock before the request, so monster_list_have posts the box
		// without it.
		inAPIConnect = true;
		int salePrice = 0;
		salePrice += selMonster.sale;
		UserData.RemoveStockList(selMonster, true);
		connect.Init(Constants.URLs.API.monster_sell_url, false, false);
		connect.AddCallBack(new PWEventDelegate(this, "Callback"));
		connect.AddForm("user_id", SaveUser.UserId, true);
		JsonData tempData = new JsonData();
		tempData["get_money"] = salePrice.ToString();
		tempData["monster_list_sell"] = UserData.CreateCharacterListString(selMonster);
		// Along with the box, the five decks and the party's first monster as leader are sent in
		// the same update.
		tempData["monster_list_have"] = UserData.CreateCharacterListString(UserData.GetPostDBMonsterList());
		tempData["deck1"] = UserData.CreateCharacterListString(UserData.myParty.deckList[0]);
		tempData["deck2"] = UserData.CreateCharacterListString(UserData.myParty.deckList[1]);
		tempData["deck3"] = UserData.CreateCharacterListString(UserData.myParty.deckList[2]);
		tempData["deck4"] = UserData.CreateCharacterListString(UserData.myParty.deckList[3]);
		tempData["deck5"] = UserData.CreateCharacterListString(UserData.myParty.deckList[4]);
		tempData["leader_monster"] = UserData.CreateCharacterListString(UserData.myParty.monsters[0]);
		connect.AddForm("update_data", tempData.ToJson(), true);
		// The token is only sent when one exists.
		if(!string.IsNullOrEmpty(SaveUser.Token)) {
			connect.AddForm("token", SaveUser.Token, true);
		}
		// Check runs on the built request before Connect sends it.
		connect.Check();
		connect.Connect();
	}

	/// <summary>
	/// Adds up and removes each monster in one pass, so picks worth 100 and 250 post get_money
	/// "350". The posted box already excludes them.
	/// </summary>
	private void SaleMonsterBatch(List<CharacterParameter> selMonsterList) {
		int salePrice = 0;
		foreach(CharacterParameter param in selMonsterList) {
			salePrice += param.sale;
			UserData.RemoveStockList(param, true);
		}
		inAPIConnect = true;
		connect.Init(Constants.URLs.API.monster_sell_url, false, false);
		connect.AddCallBack(new PWEventDelegate(this, "Callback"));
		connect.AddForm("user_id", UserData.UserID.ToString(), true);
		JsonData tempData = new JsonData();
		tempData["get_money"] = salePrice.ToString();
		tempData["monster_list_sell"] = UserData.CreateCharacterListString(selMonsterList);
		tempData["monster_list_have"] = UserData.CreateCharacterListString(UserData.GetPostDBMonsterList());
		tempData["deck1"] = UserData.CreateCharacterListString(UserData.myParty.deckList[0]);
		tempData["deck2"] = UserData.CreateCharacterListString(UserData.myParty.deckList[1]);
		tempData["deck3"] = UserData.CreateCharacterListString(UserData.myParty.deckList[2]);
		tempData["deck4"] = UserData.CreateCharacterListString(UserData.myParty.deckList[3]);
		tempData["deck5"] = UserData.CreateCharacterListString(UserData.myParty.deckList[4]);
		tempData["leader_monster"] = UserData.CreateCharacterListString(UserData.myParty.monsters[0]);
		connect.AddForm("update_data", tempData.ToJson(), true);
		if(!string.IsNullOrEmpty(SaveUser.Token)) {
			connect.AddForm("token", SaveUser.Token, true);
		}
		connect.Check();
		connect.Connect();
	}

	// コールバック
	private void Callback(bool flg, object obj) {
		// A failed request or a WWW error shows the -1 popup and returns with inAPIConnect still
		// true, so ClosePopUp can send again. A nonzero error_code shows the popup for that code
		// instead.
		if(flg) {
			// The using block disposes the WWW when the block ends.
			using (WWW streamVideo = obj as WWW) {
				if (string.IsNullOrEmpty(streamVideo.error)) {
					Debug.Log(" 通信 : " + streamVideo.text);
					System.Collections.Generic.Dictionary<string, object> results = LitJsonMapper.ToDictionary(streamVideo.text);
					errorcode = results.GetSafeValue("error_code").ToString();
					errortext = results.GetSafeValue("error_text").ToString();
					if(errorcode != "0") {
						ErrorCodeCheck.instance.DrawPopUp(int.Parse(errorcode), ref connect);
						return;
					}

					// Only the first user_status entry is applied to the user data.
					List<Dictionary<string, object>> user_status = results["user_status"] as List<Dictionary<string, object>>;
					UserData.SetUserDataWithDictonary(user_status[0]);
				} else {
					ErrorCodeCheck.instance.DrawPopUp(-1, ref connect);
					return;
				}
			}
			// 更新
			UpdateMonsterBox();
			// The redraw just above cleared the batch toggles, so these totals show nothing
			// selected.
			UpdateInfomation();
			bundleSaleDlgObj.SetActive(false);
			sortBtn.button.isEnabled = true;
			isUnderEnabled = true;
			// Returns to the list from any panel after the sale.
			SetState(ST.MEMBER);
		} else {
			ErrorCodeCheck.instance.DrawPopUp(-1, ref connect);
			return;
		}
		// Cleared only after a successful sale, so no later popup close sends the request again.
		inAPIConnect = false;
	}
}
