/*
 * Runs a crystal shop screen. Item rows are built in IEStart once AccountManager reports its setup
 * is done, and a row press goes through buyFunc and CoroutineShopBuyFunc to AccountManager.Buy.
 * The result handlers registered in Start show a popup, and the static isWaitBuy flag blocks
 * buttons and further purchases until PopButtonYes, ClosePopUp or TimeOutProduct clears it. A
 * second path starts a native billing call, or posts a web form and parses the JSON reply in
 * TakeMyCardAddCrystal to credit crystals and pick a popup. Both paths check a 9999 crystal cap
 * before starting.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class MenuShopBuyCrystalManager : UISubController{

	public GameObject btnBackObj;
	public GameObject prefabItem;
	public GameObject itemListRootObj;
	/// <summary>
	/// Row GameObjects created by IEStart, kept in the same order as itemList. Close destroys them
	/// and empties both lists, which lets Init or Start build the rows again.
	/// </summary>
	private List<UnityEngine.GameObject> itemObjList;

	//アイテム課金パラメータ
	public class ItemInfo{
		//アイテム名
		public string name = string.Empty;
		//アイテム個数
		public int num;
		//アイテム金額
		public string price = string.Empty;
		
		public ItemInfo()
		{	
			//アイテム名
			name = string.Empty;
			//アイテム個数
			num = 0;
			//アイテム金額
			price = string.Empty;			
		}
		
		public ItemInfo(string _name, int _num, string _price)
		{
			//アイテム名
			name = _name;
			//アイテム個数
			num = _num;
			//アイテム金額
			price = _price;		
		}
	}
	/// <summary>
	/// Display data per row. Its index matches the postInt given to each row's button, and
	/// BuyButton uses that index to pick the item.
	/// </summary>
	private List<ItemInfo> itemList;

	
	public GameObject btnMyCardBuyObj;
	public GameObject btnMyCardUpdateObj;
	public GameObject bgMyCardObj;
	private bool MyCardState; //仮
		
	//PopUpWindow
	private PopUPWindow popUpWindow;
	/// <summary>
	/// Set when the 9999 cap popup is shown, so ClosePopUp returns to MenuShop. Only IEStart resets
	/// it.
	/// </summary>
	private bool IsCrystalMaxPopUp;

	//UILoadingIndicator
	public GameObject uiIndicatorObj;
	private UILoadingIndicator uiIndicator;



	// 次画面を格納しておく配列のIndex
	int mIndex;
	/// <summary>
	/// Static, so it is shared by every instance. It is true from the AccountManager.Buy call until
	/// PopButtonYes, ClosePopUp or TimeOutProduct resets it. While it is true, DiscButtonMessage
	/// ignores buttons and CoroutineShopBuyFunc starts no second purchase.
	/// </summary>
	public static bool isWaitBuy { get; set; }
	
	//ContinueBuy
	public ContinueManager continueManager;
	
	//CrystalTweeeeen
	public GameObject btnCloseObj;
	public UIScrollView scroll;

	/// <summary>
	/// Added in Awake when not assigned in the inspector, then reused for every MyCardUpdate
	/// request.
	/// </summary>
	public protectWeb.PWWebConnect connect;
	/// <summary>
	/// True after a failed web reply. It makes PopButtonYes and ClosePopUp also run the base-class
	/// handlers.
	/// </summary>
	bool isErrorPopOk;
	/// <summary>
	/// Crystal count from get_crystal, reset to 0 on every reply. A value of 0 selects the generic
	/// popup 14 instead of the count text.
	/// </summary>
	int mycard_GetCrystal;

	IndicatorManager indicator;

//--------------------------------------------------
//初期化
//--------------------------------------------------
	void Awake ()
	{
		// The lists are created here, before Start, so Close and the Count checks in Start and
		// Init never see null.
		itemList = new List<ItemInfo>();
		itemObjList = new List<UnityEngine.GameObject>();
		MyCardState = false;
		mIndex = 0;
		IsCrystalMaxPopUp = false;
		isWaitBuy = false;
		
		if(connect == null)
			connect = gameObject.AddComponent<protectWeb.PWWebConnect>();
		
		indicator = FindObjectOfType<IndicatorManager>();
	}

	void Start () 
	{
		Debug.Log("MenuShopBuyCrystalManager::Start");
		
		// Each reference falls back to a child path lookup when it is not set in the inspector. If
		// the path does not exist, the .gameObject access throws NullReferenceException.
		if (btnBackObj == null) {
			btnBackObj = gameObject.transform.FindChild("BtnBack").gameObject;
		}
		btnBackObj.GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
		
		if (btnMyCardBuyObj == null) {
			btnMyCardBuyObj = gameObject.transform.FindChild ("MyCardButton/MyCardBuyButton").gameObject;
		}
		
		btnMyCardBuyObj.GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
		
		if (btnMyCardUpdateObj == null) {
			btnMyCardUpdateObj = gameObject.transform.FindChild ("MyCardButton/MyCardUpdateButton").gameObject;
		}
		
		btnMyCardUpdateObj.GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
		
		if (bgMyCardObj == null) {
			bgMyCardObj = gameObject.transform.Find ("MyCardButton/background").gameObject;
		}
		
		if (uiIndicatorObj == null) {
			uiIndicatorObj = gameObject.transform.FindChild("KuruKuru").gameObject;	
		}
		
		if(btnCloseObj != null)
			btnCloseObj.GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
		
		uiIndicator = uiIndicatorObj.GetComponent<UILoadingIndicator>();

		//アイテム情報格納
		if (itemListRootObj == null) {
			itemListRootObj = gameObject.transform.FindChild("AnchorTop/ItemArea/ItemList").gameObject;
		}
		
		// The strings name the private result handlers below, so renaming those methods means
		// changing these strings too.
		AccountManager.instance.SetOKEvent(this, "OkProduct");
		AccountManager.instance.SetNGEvent(this, "NgProduct");
		AccountManager.instance.SetMISSEvent(this, "MissProduct");
		
		// On Start, rows are built only in FieldScene; Init covers other cases. Stopping by name
		// first keeps two builds from adding duplicate rows.
		if (Application.loadedLevelName == "FieldScene" && itemObjList.Count == 0) {
			Debug.Log("IEStart");
			StopCoroutine("IEStart");
			StartCoroutine("IEStart");
		}
	}
	
	IEnumerator IEStart()
	{
		// After Initialize, the loop polls isInitSetting every fixed update with no timeout, so
		// rows appear only once it turns true.
		AccountManager.instance.Initialize(true);
		yield return null;
		Debug.Log("IEStart::1");
		Debug.Log ("a_in_isInce : " + AccountManager.instance.isIncentory);
		Debug.Log ("a_in_isBill : " + AccountManager.instance.isBillingSupported);
		Debug.Log ("a_in_isInit : " + AccountManager.instance.isInitSetting);
		while (!AccountManager.instance.isInitSetting) {
			yield return new WaitForFixedUpdate();
		}
		Debug.Log("IEStart::2");
		mIndex = 0;
		IsCrystalMaxPopUp = false;
		// Number of rows to build. info is read at indices 0 to itemNum-1.
		int itemNum = AccountManager.instance.accountingItemsValue;
		
		Debug.Log ("itemNum : " + itemNum);
		for(int i=0; i<itemNum; i++)
		{
			
			var item = new ItemInfo(Localization.Localize(string.Empty), 
			                         AccountManager.instance.info[i].num,
			                        AccountManager.instance.info[i].RealPrice);
			UnityEngine.GameObject obj = Instantiate(prefabItem) as UnityEngine.GameObject;
			obj.SetActive(true);
			// The object name and postInt both carry the row index i, matching the index BuyButton
			// reads from itemList.
			obj.name = i.ToString();
			obj.transform.parent = itemListRootObj.transform;
			obj.transform.localScale = UnityEngine.Vector3.one;
			// Rows start at the origin; grid.Reposition after the loop lays them out.
			obj.transform.localPosition = UnityEngine.Vector3.zero;
			obj.GetComponentInChildren<UIButtonArgDelivery>().targetObject = this.gameObject;
			obj.GetComponentInChildren<UIButtonArgDelivery>().postInt = i;
			
			UILabel labelName = obj.transform.FindChild("LabelName").GetComponent<UILabel>();
			UILabel labelNum = obj.transform.FindChild("LabelNameNum").GetComponent<UILabel>();
			UILabel labelPrice = obj.transform.FindChild("LabelPriceNum").GetComponent<UILabel>();
			
			labelName.text =  item.name;
			labelNum.text = item.num.ToString();
			labelPrice.text = item.price;
			
			itemList.Add(item);
			itemObjList.Add(obj);
		}
		Debug.Log("IEStart::3");
		UIGrid grid = itemListRootObj.GetComponent<UIGrid>();
		grid.Reposition();
		
		Debug.Log("IEStart::4");
		if (scroll != null) {
			scroll.ResetPosition();
		}
		Debug.Log("IEStart::5");
	}
	
	public override void Close ()
	{
		// Destroys rows in reverse and then clears both lists, so the next Count == 0 check
		// triggers a rebuild.
		for(int i= itemObjList.Count-1; i>=0; i--)
		{
			UnityEngine.GameObject o = itemObjList[i];
			UnityEngine.Object.Destroy(o);
		}
		itemObjList.Clear();
		itemList.Clear();
	}

	
	//起動時の外部参照関数
	private void Init()
	{
		//フッターのヘッダメッセージを変える
		var footer = UnityEngine.GameObject.Find ("Footer");
		if (footer) {
			footer.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuShop_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
		}

		//仮ーーーーー！！！
		MyCardState = true;
		if(MyCardState){
			// Init places the label at y 64 while SetMyCardButton uses 45; otherwise both methods
			// show the same buy, update and background objects.
			labels[0].text = Localization.Localize ("MenuShopBuyCrystal_MyCard");
			labels[0].transform.localPosition = UnityEngine.Vector3.up * 64;
			if(btnMyCardBuyObj.gameObject.activeSelf == false){
				btnMyCardBuyObj.SetActive (true);
			}
			if(btnMyCardUpdateObj.gameObject.activeSelf == false){
				btnMyCardUpdateObj.SetActive (true);
			}
			if(bgMyCardObj.gameObject.activeSelf == false){
				bgMyCardObj.SetActive (true);
			}
		}else{
			labels[0].text = Localization.Localize ("MenuShopBuyCrystal_MyCard_NonMyCard");
			labels[0].transform.localPosition = UnityEngine.Vector3.up * 26;
			if(btnMyCardBuyObj.gameObject.activeSelf == true){
				btnMyCardBuyObj.SetActive (false);
			}
			if(btnMyCardUpdateObj.gameObject.activeSelf == true){
				btnMyCardUpdateObj.SetActive (false);
			}
		}
		// Rebuilds the rows if Close emptied them since the last build.
		if (itemObjList.Count == 0) {
			Debug.Log("IEStart");
			StopCoroutine("IEStart");
			StartCoroutine("IEStart");
		}
	}
	
	//ボタンの配置を調整する仮関数
	public void SetMyCardButton(){
		
		Debug.Log ("MenuShopBuyCrystalManager SetMyCardButton");
		
		//仮ーーーーー！！！
		MyCardState = true;
		if(MyCardState){
			labels[0].text = Localization.Localize ("MenuShopBuyCrystal_MyCard");
			labels[0].transform.localPosition = UnityEngine.Vector3.up * 45	;
			if(btnMyCardBuyObj.gameObject.activeSelf == false){
				btnMyCardBuyObj.SetActive (true);
			}
			if(btnMyCardUpdateObj.gameObject.activeSelf == false){
				btnMyCardUpdateObj.SetActive (true);
			}
			if(bgMyCardObj.gameObject.activeSelf == false){
				bgMyCardObj.SetActive (true);
			}
		}else{
			labels[0].text = Localization.Localize ("MenuShopBuyCrystal_MyCard_NonMyCard");
			labels[0].transform.localPosition = UnityEngine.Vector3.up * 7;
			if(btnMyCardBuyObj.gameObject.activeSelf == true){
				btnMyCardBuyObj.SetActive (false);
			}
			if(btnMyCardUpdateObj.gameObject.activeSelf == true){
				btnMyCardUpdateObj.SetActive (false);
			}
		}

	}

//--------------------------------------------------
//外部参照関数
//--------------------------------------------------
	//----------------
	//課金処理
	//をコール
	//----------------
	private bool buyFunc(ItemInfo item, int id)
	{
		Debug.Log ("buyFunc:" + item.price);

		// Rejects a purchase that would pass the cap. Example: Crystal 9990 plus num 20 gives
		// 10010, which is over 9999, so the cap popup opens and nothing is bought.
		if(UserData.Crystal + item.num > 9999)
		{
			// ポップアップ生成
			popUpWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 
			                                               0, 0, string.Empty, Localization.Localize("MenuShopBC_HasCrystalMax"),
			                                               Localization.Localize("Btn_Ok"), string.Empty,
			                                               1, 0);
			IsCrystalMaxPopUp = true;
			return false;
		}
		// Mode 1 turns the forced indicator on; every result handler and TimeOutProduct pass 0 to
		// turn it off.
		indicator.ChangeForcedIndicator(1);

		StartCoroutine(CoroutineShopBuyFunc(item, id));
		
		return true;
	}

	IEnumerator CoroutineShopBuyFunc(ItemInfo item, int id)
	{
		yield return new WaitForFixedUpdate();
		// Polls isIncentory each fixed update. Once more than 30 seconds of Time.time pass,
		// TimeOutProduct runs and the coroutine ends without buying.
		float startTime = Time.time;
		float TimeOutTime = 30f;
		
		
		while (!AccountManager.instance.isIncentory) 
		{
			if(Mathf.Abs(startTime - Time.time) > TimeOutTime)
			{
				TimeOutProduct();
				yield break;
			}
			
			
			yield return new WaitForFixedUpdate();
		}
	
		// Buy is called only when no purchase is pending. mIndex records the id for AddCrystal.
		if(isWaitBuy == false)
		{
			// 購入プロダクトの名前を登録
			mIndex = id;
			
			AccountManager.instance.Buy(id);
			isWaitBuy = true;
		}
		yield return 0;
	}
	
	public void AddCrystal()
	{
		// Reads the count of the item last passed to Buy, via mIndex. Example: num 50 replaces
		// "$1" in the localized text with "50".
		int addValue = AccountManager.instance.info[mIndex].num;
		//クリスタル獲得ポップアップ生成
		string popupCaption = Localization.Localize("MenuShopBC_BuyCrystalStr");
		popupCaption = popupCaption.Replace("$1", addValue.ToString());
		
		// ポップアップ生成
		popUpWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 
		                                               0, 0, string.Empty, popupCaption,
		                                               Localization.Localize("Btn_Ok"), string.Empty,
		                                               1, 0);
	}
	//----------------
	//課金処理
	//リザルト
	//----------------
	private void OkProduct()
	{
		// Only the popup is shown here; this method makes no change to UserData.
		indicator.ChangeForcedIndicator(0);
		//プロダクトの取得が出来た場合の処理
		AddCrystal();
	}
	
	//プロダクトの取得が失敗した時の処理
	private void NgProduct()
	{
		// NgProduct and MissProduct show the same Purchase_failure text.
		indicator.ChangeForcedIndicator(0);
		string popupCaption = Localization.Localize("Purchase_failure");
		// ポップアップ生成
		popUpWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 
		                                               0, 0, string.Empty, popupCaption,
		                                               Localization.Localize("Btn_Ok"), string.Empty,
		                                               1, 0);
	}
	
	//プロダクトの取得の結果が返ってこない場合の処理
	private void MissProduct()
	{
		indicator.ChangeForcedIndicator(0);
		string popupCaption = Localization.Localize("Purchase_failure");
		// ポップアップ生成
		popUpWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 
		                                               0, 0, string.Empty, popupCaption,
		                                               Localization.Localize("Btn_Ok"), string.Empty,
		                                               1, 0);
		
	}
	
	
	//プロダクトの取得の時間が一定時間過ぎても完了しない場合の処理
	private void TimeOutProduct()
	{
		indicator.ChangeForcedIndicator(0);
		// Cleared here because no Buy call was made, so no result popup will follow to clear it.
		isWaitBuy = false;
		bool result = false;
		// The caption comes from the popup manager's Text table, entry 11.
		string popupCaption = PopUPManager.Single.GetStringValue("Text", 11, ref result);

		// ポップアップ生成
		popUpWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 
		                                               0, 0, string.Empty, popupCaption,
		                                               Localization.Localize("Btn_Ok"), string.Empty,
		                                               1, 0);
	}
	
	
	//----------------
	//ボタン操作
	//----------------
	private void DiscButtonMessage(string str)
	{
		// Every button, including BtnBack, is ignored while a purchase is pending.
		if(isWaitBuy)
		{
			return;
		}
		Debug.Log ("MenuShopBuyCrystalManager DiscButtonMessage : " + str);
		switch(str)
		{
		case "BtnBack":
			// Close runs first so the rows are destroyed before returning to MenuShop.
			this.Close();
			UIController.Instance.CallMenu("MenuShop", 0, true, false, true, false);
			break;
		case "MyCardBuy":
			//登録入口
			MyCardStart();
			break;
		case "MyCardUpdate":
			//Web
			MyCardUpdate();
			break;
		case "BtnClose":
			//仮
			if (continueManager != null) {
				continueManager.BuyWait = false;
				Debug.Log ("continueManager is false");
			}
			break;
		}
	}
	
	private void BuyButton(int id)
	{
		// An id outside itemList throws ArgumentOutOfRangeException.
		buyFunc(itemList[id], id);
	}
	
	//----------------
	//ポップアップメッセージ
	//----------------
	private void SetScenePopAnm(bool flg)
	{
	}
	
	
	//----------------
	//シーンアウト
	//----------------
	private void SceneOutMessage(SceneRoot root)
	{
		root.isSceneOut = false;
		SetScenePopAnm(false);
		// isSceneOut stays false until CheckSceneOut sets it back to true on a later frame.
		StartCoroutine(CheckSceneOut(root));
	}
	
	//アニメーション終了後切り替える
	IEnumerator CheckSceneOut(SceneRoot root)
	{
		yield return 0;
		
		while (true) 
		{
			bool isAnm = false;
			if (isAnm) 
			{
				// 終了するまで待つ
				yield return 0;
			} 
			else 
			{
				break;
			}
		}
		root.isSceneOut = true;
	}
	
	//ポップアップ実装部
	
	private void PopButtonYes(string other)
	{
		if(popUpWindow != null)
		{
			popUpWindow = popUpWindow.DestroyPopUP();
			popUpWindow = null;
		}
		// The base-class handling runs only for popups that follow a failed web reply.
		if (isErrorPopOk) {
			base.PopButtonYes ();			
		}
		
		isWaitBuy = false;
	}
	
	private void ClosePopUp()
	{
		// After the cap popup, this returns to MenuShop. IsCrystalMaxPopUp is not reset here.
		if(IsCrystalMaxPopUp == true)
		{
			//クリスタルがMAXの時のポップアップ
			UIController.Instance.CallMenu("MenuShop", 0, true, false, true, false);
		}
		if (isErrorPopOk) {
			base.ClosePopUp ();
			isErrorPopOk = false;
		}

		isWaitBuy = false;
	}
 
	//----------------
	//MyCard 登録入口
	//----------------
	private void MyCardStart ()
	{
		// When offline, popup 11 opens and no billing starts.
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			
			popUpWindow = PopUPManager.Single.CreateWindow (this.gameObject, this.gameObject, 
			                                                11, 0);
		}else{
			// Uses >= 9999 because this path has no item amount to add before the check.
			if(UserData.Crystal >= 9999){
				popUpWindow = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 
				                                               0, 0, string.Empty, Localization.Localize("MenuShopBC_HasCrystalMax"),
				                                               Localization.Localize("Btn_Ok"), string.Empty,
				                                               1, 0);
				IsCrystalMaxPopUp = true;
				return;
			}
			
			// Uses the Android Java bridge to get the current activity and call the static
			// startBilling with the player ID and two fixed strings.
			AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
			AndroidJavaClass mycardClass = new AndroidJavaClass("com.jaldarex.fantacygirl.StartBilling");
			
			if (mycardClass != null) 
			{
				
				Debug.Log ("Mycard Plugin Start");
				string itemList = "MFG";
				string userId = UserData.PlayerID.ToString();
				string gData = "1_oookk";

				mycardClass.CallStatic("startBilling",activity, userId, itemList, gData);
			}

		}

	}
	//----------------
	//MyCard 領収書名の更新&&Webクリスタル追加処理
	//----------------
	private void MyCardUpdate ()
	{
		Debug.Log ("MyCardAddCrystal");
		// Cleared before the request so that TakeMyCardAddCrystal starts from a known state.
		isErrorPopOk = false;

		// Posts user_id, plus token when one is saved; the reply arrives in TakeMyCardAddCrystal.
		connect.Init(Constants.URLs.API.mycard_update_url,false, false);
		connect.AddCallBack(new protectWeb.PWEventDelegate(this, "TakeMyCardAddCrystal"));
		connect.AddForm("user_id",UserData.UserID.ToString(), true);
		if(string.IsNullOrEmpty(SaveUser.Token) == false)
		{
			connect.AddForm("token", SaveUser.Token, true);
		}
		connect.Connect();
	}
	
	private void TakeMyCardAddCrystal(bool result, object notice)
	{
		isErrorPopOk = false;
		mycard_GetCrystal = 0;

		if(result)
		{
			// The using block disposes the WWW after parsing.
			using(WWW www = notice as WWW)
			{
				if(string.IsNullOrEmpty(www.error))
				{
					Debug.Log("MyCard : "+ www.text);
					var dic = LitJsonMapper.ToDictionary(www.text);
					// Any error_code other than "0" marks an error. Example: "0" with get_crystal
					// 30 leads to a popup whose "$1" becomes 30.
					string response = dic.GetSafeValue("error_code").ToString();
					if(response != "0")
					{
						isErrorPopOk = true;
					}else{
						if(dic.ContainsKey("get_crystal"))
						{
							// int.Parse throws if get_crystal is not an integer string.
							mycard_GetCrystal = int.Parse(dic["get_crystal"].ToString());
						}
						// Only the first user_status entry is applied to UserData.
						var userStatus = dic["user_status"] as List<Dictionary<string, object>>;
						UserData.SetUserDataWithDictonary(userStatus[0], false);
					}
				}else{
					isErrorPopOk = true;
				}
			}
		}
		else{
			isErrorPopOk = true;
		}
		// Every branch, success or error, ends in MyCardCrystalPopUp.
		MyCardCrystalPopUp ();
			
		return;
	}
	
	//----------------
	//購入失敗のポップアップ
	//----------------
	public void CrystalPurchaseFailed()
	{
		
		popUpWindow = PopUPManager.Single.CreateWindow (this.gameObject, this.gameObject, 
		                                                13, 0);
	}
	
	public void StartLoadingIndicator()
	{
		uiIndicator.Play();
	}
	
	public void EndLoadingIndicator()
	{
		// Stop is called only while the indicator is playing.
		if(uiIndicator.IsPlaying())
		{
			uiIndicator.Stop();
		}
	}

	public void MyCardCrystalPopUp()
	{
		if (isErrorPopOk) {
			CrystalPurchaseFailed();
		} else {
			// A positive count shows the count text; otherwise popup 14 opens.
			if (mycard_GetCrystal > 0) {
				string str = Localization.Localize ("MyCard_Update_AddCrystal");
				str = str.Replace ("$1", mycard_GetCrystal.ToString ());
				popUpWindow = PopUPManager.Single.CreateWindow (this.gameObject, this.gameObject, 
				                                                0, 0, string.Empty, str,
				                                                Localization.Localize ("Btn_Ok"), string.Empty,
				                                                1, 0);
			} else {
				popUpWindow = PopUPManager.Single.CreateWindow (this.gameObject, this.gameObject, 
				                                                14, 0);
			}
		}
	}
}
