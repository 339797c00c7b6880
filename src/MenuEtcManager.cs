/*
 * Runs a menu screen of ten buttons found under "MenuEtc/AnchorTop/BtnList". It keeps each
 * button's object, transform, position tween and message relay in parallel arrays indexed 0 to 9,
 * and Update animates the buttons every frame. A tap arrives as the index string and opens another
 * menu, a confirmation popup or a Facebook login. Login runs the SDK Login, then OnGetMeComplete,
 * then a post to the login API, whose is_change answer either stores the Facebook ID or asks to
 * switch accounts; switching posts to a second API and reloads the Title scene. The single
 * popUpWindow and the single connect component are shared by all of these steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rensaren;

/// <summary>
/// メニューその他マネージャー
/// </summary>
public class MenuEtcManager : UISubController {
	/// <summary>
	/// The popup dialogs are created with these popupID values, which PopButtonYes and PopButtonNo
	/// read back; the three link popups use 0, which lands in the branch that opens infoUrl.
	/// </summary>
	public struct PopupID {
		public const int CONTACT_OFFICIAL = 6;
		public const int CONFIRM_FACEBOOK_CHANGE_ACCOUNT = 10;
		public const int CONFIRM_FACEBOOK_LOGOUT = 11;
	}
	/// <summary>
	/// Cases 7 to 9 of DiscButtonMessage set this, and a Yes tap opens it; it keeps the last value
	/// assigned, so the URL opened is that of the most recent link popup.
	/// </summary>
	public string							infoUrl = "";
	/// <summary>
	/// Only one popup is tracked; creating another replaces this reference, and the Yes/No handlers
	/// act on its popupID.
	/// </summary>
	PopUPWindow				popUpWindow;
	
	/// <summary>
	/// Start looks up children named "0" to "9", so the button list must have this many children
	/// named that way.
	/// </summary>
	private const int 						MenuNum = 10;		// ボタン数
	/// <summary>
	/// Buttons 2 to 9 move up or down by this distance when button 1 is hidden or shown.
	/// </summary>
	private const float						buttonCellHight = 82.0f;

	GameObject[]							objButton;			// ボタンオブジェクト
	TweenPosition[]							tweenUIButton;		// ボタン座標移動トゥイーン
	Transform[]								traUIButton;		// ボタン座標移動トランスフォーム

	/// <summary>
	/// Update passes each flag to PopMovement; Init sets all to true, and SetScenePopAnm(false)
	/// clears them when the scene is left.
	/// </summary>
	bool[]									bUIButtonPop;		// ボタンをポップするか

	UIButtonArgDelivery[]					ButtonMessage;		// ボタンメッセージ

	private protectWeb.PWWebConnect			connect;

	private UIButton buttonFacebookLogin;
	private UIButton buttonFacebookLogout;
	private UIButton buttonDataRestore;

	private UIScrollView scrollView;

	/// <summary>
	/// Stops case "2" from starting a second login while one is still pending.
	/// </summary>
	private bool isProcessFacebookLogin;

	/// <summary>
	/// Both API requests send this as app_type, giving "0".
	/// </summary>
	private readonly string appType = 0.ToString();

	private string bgm = "Sound/BGM/BGM02";

	/// <summary>
	/// The arrays are created here so that Start can fill them; connect is added to this object so
	/// the web callbacks, named by string, find their methods on this component.
	/// </summary>
	void Awake() {
		objButton = new GameObject[MenuNum];
		tweenUIButton = new TweenPosition[MenuNum];
		traUIButton = new Transform[MenuNum];
		ButtonMessage = new UIButtonArgDelivery[MenuNum];

		bUIButtonPop = new bool[MenuNum];

		GameObject obj = Resources.Load("Prefab/FaceBookSearch") as GameObject;
		GameObject go = Instantiate(obj) as GameObject;
		go.transform.parent = GameObject.Find("UI Root/UIController/MenuSystem/MenuEtc/AncherCenter").transform;
		go.name = "FaceBookSearch";

		connect = this.gameObject.AddComponent<protectWeb.PWWebConnect>();

		isProcessFacebookLogin = false;
	}

	void Start() {
		// Each button's relay gets this object as its target so its messages reach this component,
		// and each tween is disabled until PopMovement drives it.
		for (int i = 0; i < MenuNum; i++) {
			bUIButtonPop[i] = false;
			objButton[i] = GameObject.Find("MenuEtc/AnchorTop/BtnList/" + i);
			traUIButton[i] = objButton[i].transform;
			tweenUIButton[i] = traUIButton[i].GetComponent<TweenPosition>();
			tweenUIButton[i].enabled = false;
			ButtonMessage[i] = objButton[i].GetComponent<UIButtonArgDelivery>();
			ButtonMessage[i].targetObject = this.gameObject;
		}

		UILabel labelFacebookLogin = objButton[2].transform.FindChild("Label").GetComponent<UILabel>();
		labelFacebookLogin.text = Localization.Localize("MenuEtc_FacebookOut");

		UILabel labelfacebookLogout = objButton[3].transform.FindChild("Label").GetComponent<UILabel>();
		labelfacebookLogout.text = Localization.Localize("FacebookLogout");

		// Fixed indices are relied on throughout: 1 is data restore, 2 is Facebook login and 3 is
		// Facebook logout.
		buttonDataRestore = objButton[1].GetComponent<UIButton>();
		buttonFacebookLogin = objButton[2].GetComponent<UIButton>();
		buttonFacebookLogout = objButton[3].GetComponent<UIButton>();
		scrollView = GameObject.Find("MenuEtc/AnchorTop/BtnList").GetComponent<UIScrollView>();
	}
	
	/// <summary>
	/// 初期化処理
	/// </summary>
	void Init() {
		// ボタンの配置を固定します
		for (int i = 0; i < MenuNum; i++) {
			tweenUIButton[i].Toggle();		// !
			tweenUIButton[i].Toggle();		// TweenPositionをTOGGLE状態にしてResetToBeginning()で初期化することで
			tweenUIButton[i].ResetToBeginning();		// tweenFactorが0になりTweenPosition.enabledがtrueになることを防ぐ

			Vector3 pos = traUIButton[i].localPosition;
			pos.Set(480.0f, traUIButton[i].localPosition.y, traUIButton[i].localPosition.z);

			// With every flag true, the next Update starts popping all buttons in.
			bUIButtonPop[i] = true;
		}
		GameObject footer = GameObject.Find("Footer");
		if (footer) {
			footer.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuEtc_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
		}

		// Exactly one of login and logout is enabled: with a valid session the restore button is
		// hidden and only logout works; otherwise restore is shown and only login works.
		if (SNSFacebookManager.Instance.isSessionValid) {
			HideDataRestoreButton();
			buttonFacebookLogin.isEnabled = false;
			buttonFacebookLogout.isEnabled = true;
		} else {
			ShowDataRestoreButton();
			buttonFacebookLogin.isEnabled = true;
			buttonFacebookLogout.isEnabled = false;
		}

		// The scroll position is reset after the restore button may have been shown or hidden,
		// which changes the layout of buttons 2 to 9.
		scrollView.ResetPosition();
		if (!SNSFacebookManager.Instance.gameObject.activeSelf) {
			SNSFacebookManager.Instance.gameObject.SetActive(true);
		}
	}

	void OnEnable() {
		Debugger.PushLog("MenuEtcManager: add callback event to e_f_OnGetMeComplete");
	}

	void OnDisable() {
		if (SNSFacebookManager.Instance.facebook != null) {
			Debug.Log("OnDisable: add OnGetMeComplete event");
			// This unsubscribes in case the screen is disabled while a login is still pending. It
			// also resets isProcessFacebookLogin below.
			SNSFacebookManager.Instance.facebook.OnGetMeComplete -= this.OnGetMeComplete;
			SNSFacebookManager.Instance.facebook.LoginFailedEvent -= this.OnFacebookLoginFailed;
		}
		isProcessFacebookLogin = false;
		Debugger.PushLog("MenuEtcManager: remove callback event from e_f_OnGetMeComplete");
	}
	
	/// <summary>
	/// Update関数
	/// </summary>
	void Update() {
		// ボタンポップ
		for (int i = 0; i < MenuNum; i++) PopMovement(tweenUIButton[i], bUIButtonPop[i]);
	}
	
	/// <summary>
	/// ボタン配置を固定します
	/// </summary>
	/// <param name='flg'>
	/// Flg.
	/// </param>
	void SetScenePopAnm(bool flg) {
		// With flg true each tween is reset to its start and the button is marked to pop; with
		// false only the flags are cleared and the tweens are left as they are for PopMovement.
		for (int i = 0; i < MenuNum; i++) {
			if (flg) {
				tweenUIButton[i].Toggle();		// !
				tweenUIButton[i].Toggle();		// TweenPositionをTOGGLE状態にしてResetToBeginning()で初期化することで
				tweenUIButton[i].ResetToBeginning();		// tweenFactorが0になりTweenPosition.enabledがtrueになることを防ぐ
				
				Vector3 pos = traUIButton[i].localPosition;
				pos.Set(480.0f, traUIButton[i].localPosition.y, traUIButton[i].localPosition.z);
			}
			bUIButtonPop[i] = flg;
		}
	}
	
	/// <summary>
	/// ボタン押下
	/// </summary>
	/// <param name='str'>
	/// String.
	/// </param>
	void DiscButtonMessage(string str) {
		// str is the button index as text; any value other than "0" to "9" reaches default and
		// does nothing.
		Debug.Log("DiscButtonMessage:" + str);
		switch (str) {
			case "0":		// お知らせ
				UIController.Instance.CallMenu(UIController.TYPE.MenuEtcInfo);
				MenuHomeManager.Single.SaveInformationID();
				break;
			case "1":		// データ引き継ぎ
				UIController.Instance.CallMenu(UIController.TYPE.MenuEtcDataRestore);
				break;
			case "2":		// Facebookログイン
				// The flag blocks a second tap from starting another login and subscribing the
				// handlers twice. It is cleared by OnGetMeComplete, OnFacebookLoginFailed or OnDisable.
				if (isProcessFacebookLogin)
					return;

				isProcessFacebookLogin = true;

				// While the login is pending the screen shows the logged-out state. Both handlers
				// are subscribed before Login is called, so an event raised during that call still
				// reaches them.
				ShowDataRestoreButton();
				buttonFacebookLogin.isEnabled = true;
				buttonFacebookLogout.isEnabled = false;
				SNSFacebookManager.Instance.facebook.OnGetMeComplete += OnGetMeComplete;
				SNSFacebookManager.Instance.facebook.LoginFailedEvent += OnFacebookLoginFailed;
				SNSFacebookManager.Instance.facebook.Login();
				break;
			case "3":		// Facebookログアウト
				// Logout needs confirmation: Yes logs out in PopButtonYes, and No only closes the
				// popup.
				popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, 0, "", Localization.Localize("FacebookLogoutConfirmation"), Localization.Localize("Btn_Yes"), Localization.Localize("Btn_No"), 0, PopupID.CONFIRM_FACEBOOK_LOGOUT);
				break;
			case "4":		// シリアルコード
				UIController.Instance.CallMenu(UIController.TYPE.MenuSerialcode);
				break;
			case "5":		// ヘルプ
				UIController.Instance.CallMenu(UIController.TYPE.MenuEtcHelp);
				break;
			case "6":		// お問合せ
				// The contact popup shows the localized text followed by the support address;
				// PopButtonYes only destroys it.
				popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, 0, "", Localization.Localize("Mail_of_an_inquiry") + "support@mail.publisher.example", Localization.Localize("Btn_Ok"), "", 1, PopupID.CONTACT_OFFICIAL);
				break;
			case "7":		// 利用規約
				// Cases 7 to 9 open the same link confirmation with ID 0 and differ only in the
				// infoUrl assigned after it.
				popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, 0, "", Localization.Localize("External_Links"), Localization.Localize("Btn_Yes"), Localization.Localize("Btn_No"), 0, 0);
				infoUrl = "http://203.0.113.10/eto/web/view/terms/Terms_01.html";
				break;
			case "8":		// 公式HP
				popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, 0, "", Localization.Localize("External_Links"), Localization.Localize("Btn_Yes"), Localization.Localize("Btn_No"), 0, 0);
				infoUrl = "http://apps.publisher.example/mfg";
				break;
			case "9":		// 公式Facebook
				popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, 0, "", Localization.Localize("External_Links"), Localization.Localize("Btn_Yes"), Localization.Localize("Btn_No"), 0, 0);
				infoUrl = "https://www.facebook.com/ExampleGamePage";
				break;
			default:
				break;
		}
	}
	
	/// <summary>
	/// ポップアップウィンドウ YESメッセージ
	/// </summary>
	void PopButtonYes(string other) {
		// For example, after tapping button 8 the popup has ID 0, so Yes falls to the else branch
		// and opens that button's URL. The contact popup returns early because it has already been
		// destroyed.
		if (popUpWindow.popupID == PopupID.CONFIRM_FACEBOOK_LOGOUT) {
			ShowDataRestoreButton();
			buttonFacebookLogin.isEnabled = true;
			buttonFacebookLogout.isEnabled = false;
			LogoutFacebook();
			Debugger.PushLog("FBLogout");
		} else if (popUpWindow.popupID == PopupID.CONFIRM_FACEBOOK_CHANGE_ACCOUNT) {
			LoginFacebookAccountChange();
		} else if (popUpWindow.popupID == PopupID.CONTACT_OFFICIAL) {
			popUpWindow = popUpWindow.DestroyPopUP();
			return;
		} else {
			Application.OpenURL(infoUrl);
		}

		if (popUpWindow != null) {
			popUpWindow = popUpWindow.DestroyPopUP();
		}
	}
	
	/// <summary>
	/// ポップアップウィンドウ NOメッセージ
	/// </summary>
	void PopButtonNo(string other) {
		// Declining the account switch logs out of Facebook and restores the logged-out buttons;
		// any other popup's No only closes it.
		if (popUpWindow.popupID == PopupID.CONFIRM_FACEBOOK_CHANGE_ACCOUNT) {
			ShowDataRestoreButton();
			buttonFacebookLogin.isEnabled = true;
			buttonFacebookLogout.isEnabled = false;
			LogoutFacebook();
		}

		if (popUpWindow != null) {
			popUpWindow = popUpWindow.DestroyPopUP();
		}
	}

	
	/// <summary>
	/// シーンアウトメッセージ
	/// </summary>
	/// <param name='root'>
	/// Root.
	/// </param>
	private void SceneOutMessage(SceneRoot root) {
		// isSceneOut stays false while the buttons animate out, and CheckSceneOut sets it true
		// once they have finished.
		root.isSceneOut = false;
		SetScenePopAnm(false);
		StartCoroutine(CheckSceneOut(root));
	}
	
	/// <summary>
	/// After one frame it checks every frame until all ten tweenFactor values are exactly 0.0,
	/// yielding again whenever any of them is not.
	/// </summary>
	private IEnumerator CheckSceneOut(SceneRoot root) {
		// 最低一回は move をチェック
		yield return 0;
		while (true) {
			bool isAnm = false;
			for (int i = 0; i < MenuNum; i++) {
				if (tweenUIButton[i].tweenFactor != 0.0f) {
					isAnm = true;
					break;
				}
			}
			if (isAnm) {
				yield return 0;
			} else {
				break;
			}
		}
		root.isSceneOut = true;
	}

	/// <summary>
	/// The session is now established: the logged-in buttons are shown, the guard flag is cleared,
	/// both handlers are removed so the next login subscribes once, and the server login is posted.
	/// </summary>
	public void OnGetMeComplete() {
		HideDataRestoreButton();
		buttonFacebookLogin.isEnabled = false;
		buttonFacebookLogout.isEnabled = true;

		isProcessFacebookLogin = false;
		SNSFacebookManager.Instance.facebook.OnGetMeComplete -= OnGetMeComplete;
		SNSFacebookManager.Instance.facebook.LoginFailedEvent -= OnFacebookLoginFailed;
		LoginFacebookApi();
	}

	/// <summary>
	/// Failure restores the logged-out buttons and performs the same cleanup, without calling the
	/// API.
	/// </summary>
	public void OnFacebookLoginFailed(FBResult obj) {
		ShowDataRestoreButton();
		buttonFacebookLogin.isEnabled = true;
		buttonFacebookLogout.isEnabled = false;

		isProcessFacebookLogin = false;
		SNSFacebookManager.Instance.facebook.OnGetMeComplete -= OnGetMeComplete;
		SNSFacebookManager.Instance.facebook.LoginFailedEvent -= OnFacebookLoginFailed;
		Debugger.PushLog("OnFacebookLoginFailed");
	}
	
	/// <summary>
	/// Login Facebook API
	/// </summary>
	private void LoginFacebookApi() {

		// connect is reused for both requests, so its callbacks and form are cleared before Init
		// to keep the previous request's data out.
		connect.ClearCallback();

		connect.Clear();

		connect.Init(Constants.URLs.API.login_facebook_url);
		// The callback is looked up by this string, which must match CallbackLoginFacebookApi
		// exactly.
		connect.AddCallBack(new protectWeb.PWEventDelegate(this, "CallbackLoginFacebookApi"));
		
		connect.AddForm("scene", "1");
		connect.AddForm("user_id", UserData.UserID.ToString(), true);
		connect.AddForm("fbid", SNSFB_SDK.user.id, true);
		connect.AddForm("app_type", appType);
		connect.AddForm("app_version", VersionCheckManager.now_version.ToString());
		
		// A token is sent only when one has been saved and it is not empty.
		if (!string.IsNullOrEmpty(SaveUser.Token))
		{
			Debugger.PushLog("MenuEtcManger: token attached");
			connect.AddForm("token", SaveUser.Token, true);
		}
		
		Debugger.PushLog("MenuEtcManger:LoginFacebookApi");

		connect.Connect();
	}
	
	/// <summary>
	/// Login Facebook Api コールバック
	/// </summary>
	/// <param name='result'>
	/// Result.
	/// </param>
	/// <param name='notice'>
	/// Notice.
	/// </param>
	void CallbackLoginFacebookApi(bool result, object notice) {
		// A failed connection, or a notice that is not a WWW, goes to the error handler with -1
		// and leaves the buttons unchanged.
		if (!result) {
			Debug.Log("Connection error");
			ErrorCodeCheck.instance.CheckErrorCode(-1, ref connect);
			return;
		}
		
		Dictionary<string, object> json = null;
		using (WWW www = notice as WWW) {
			if (www == null) {
				Debug.Log("Response error");
				ErrorCodeCheck.instance.CheckErrorCode(-1, ref connect);
				return;
			}
			json = LitJsonMapper.ToDictionary(www.text);
			Debug.Log("json:" + www.text);
		}
		
		// The response must contain error_code and error_text; any nonzero code logs out of
		// Facebook, restores the logged-out buttons and shows the server error.
		int errorCode = int.Parse(json["error_code"].ToString());
		string errorText = json["error_text"].ToString();
		
		if (errorCode != 0) {
			ShowDataRestoreButton();
			buttonFacebookLogin.isEnabled = true;
			buttonFacebookLogout.isEnabled = false;
			LogoutFacebook();
			ErrorCodeCheck.instance.DrawPopUp(errorCode, ref connect, false, false, false);
			return;
		}

		// When the server returns a token, it replaces the saved one.
		if (json.ContainsKey("token")) {
			SaveUser.Token = json["token"].ToString();
			Debug.Log("token updated");
		}

		// Confirm to change account
		int is_change = int.Parse(json["is_change"].ToString());
		Debugger.PushLog("is_change : " + is_change);

		if (is_change == 1) {
			popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 17, PopupID.CONFIRM_FACEBOOK_CHANGE_ACCOUNT);
		} else if (is_change == 0) {
			SaveUser.FacebookID = SNSFB_SDK.user.id;
			UserData.FaceBookID = long.Parse(SaveUser.FacebookID);
		}
	}
	
	/// <summary>
	/// This acts only while button 1 is active, so calling it twice does not shift twice. It moves
	/// the from, to and current position of buttons 2 to 9 up one cell, so a button at y -246 ends
	/// at -164. ShowDataRestoreButton is the exact inverse with the opposite guard.
	/// </summary>
	void HideDataRestoreButton() {
		GameObject buttonDataRestore = objButton[1];
		if (buttonDataRestore.activeSelf) {
			buttonDataRestore.SetActive(false);
			for (int i = 2; i < MenuNum; i ++) {
				tweenUIButton[i].from += new Vector3(0, buttonCellHight);
				tweenUIButton[i].to += new Vector3(0, buttonCellHight);
				objButton[i].transform.localPosition += new Vector3(0, buttonCellHight);
			}
		}
	}

	void ShowDataRestoreButton() {
		GameObject buttonDataRestore = objButton[1];
		if (!buttonDataRestore.activeSelf) {
			buttonDataRestore.SetActive(true);
			for (int i = 2; i < MenuNum; i ++) {
				tweenUIButton[i].from -= new Vector3(0, buttonCellHight);
				tweenUIButton[i].to -= new Vector3(0, buttonCellHight);
				objButton[i].transform.localPosition -= new Vector3(0, buttonCellHight);
			}
		}
	}

	/// <summary>
	/// It builds the same form as LoginFacebookApi, adds is_change=1 and posts to the
	/// account-change URL.
	/// </summary>
	private void LoginFacebookAccountChange() {
		connect.ClearCallback();
		connect.Clear();
		connect.Init(Constants.URLs.API.login_facebook_account_change_url);
		
		connect.AddForm("scene", "1");
		connect.AddForm("is_change", "1");
		connect.AddForm("user_id", UserData.UserID.ToString(), true);
		connect.AddForm("fbid", SNSFB_SDK.user.id, true);
		connect.AddForm("app_type", appType);
		connect.AddForm("app_version", VersionCheckManager.now_version.ToString());
		
		connect.AddCallBack(new protectWeb.PWEventDelegate(this, "CallBackLoginFacebookAccountChange"));

		if (!string.IsNullOrEmpty(SaveUser.Token)) {
			connect.AddForm("token", SaveUser.Token, true);
		}
		
		connect.Connect();
	}

	/// <summary>
	/// Here connection and response failures go through DrawPopUp, unlike in the login callback.
	/// </summary>
	void CallBackLoginFacebookAccountChange(bool result, object notice) {
		Debugger.PushLog("MenuEtcManger:CallbackLoginFacebookAccountChange");
		if (!result) {
			Debug.Log("Connection error");
			ErrorCodeCheck.instance.DrawPopUp(-1, ref connect, false, false, true);
			return;
		}
		
		Dictionary<string, object> json = null;
		using (WWW www = notice as WWW) {
			if (www == null) {
				Debug.Log("Response error");
				ErrorCodeCheck.instance.DrawPopUp(-1, ref connect, false, false, true);
				return;
			}
			json = LitJsonMapper.ToDictionary(www.text);
		}

		string error_code = json["error_code"].ToString();
		string error_text = json["error_text"].ToString();

		// Here the error code is compared as the string "0"; on failure it is parsed for the error
		// popup.
		if (error_code != "0") {
			Debug.Log("error code : " + error_code + "\n" + error_text);
			ShowDataRestoreButton();
			buttonFacebookLogin.isEnabled = true;
			buttonFacebookLogout.isEnabled = false;
			LogoutFacebook();
			ErrorCodeCheck.instance.DrawPopUp(int.Parse(error_code), ref connect, false, false, false);
			return;
		}

		bool is_end_tutorial = false;
		// If is_end_tutorial is missing, user data, tutorial state and stamina are all left
		// untouched.
		if (json.ContainsKey("is_end_tutorial")) {
			is_end_tutorial = json["is_end_tutorial"].ToString() == "1" ? true : false;
			if (is_end_tutorial) {
				// For a finished tutorial the first user_status entry is loaded and the tutorial
				// fields are set to their completed values, such as TutorialNum 100.
				var user_status = json["user_status"] as List<Dictionary<string, object>>;
				Dictionary<string, object> user = user_status[0];
				UserData.SetUserDataWithDictonary(user);
				// チュートリアルは既にクリアされている
				UserData.TutorialID = 0;
				SaveUser.TutorialId = "";
				UserData.TutorialNum = 100;
				UserData.TutorialText = "";
			} else {
				// Otherwise local save data is deleted and the user is reset to ID 0 and saved;
				// tutorial state then comes from the first user_registration entry.
				var user_status = json["user_registration"] as List<Dictionary<string, object>>;
				Dictionary<string, object> user = user_status[0];
			
				string appVer = user["app_version"].ToString();
				string appType = user["app_type"].ToString();

				SaveData.Delete();
				UserData.Clear();
				Tutorial.instance.ResetData();

				UserData.UserID = 0u;
				SaveUser.UserId = "0";
				SaveUser.Single.Save();

				UserData.TutorialText = user["tutorial_text"].ToString();
				SaveUser.TutorialId = user["id"].ToString();
				UserData.TutorialID = long.Parse(SaveUser.TutorialId);
				UserData.TutorialNum = long.Parse(user["tutorial_num"].ToString());
				UserData.GetTutorialText();
			}
			// スタミナ回復
			UserData.RecoverStamina();
		}
		
		if (json.ContainsKey("token")) {
			SaveUser.Token = json["token"].ToString();
		}

		// Every success reaches this point: the Facebook ID is stored and saved, and Title is
		// reloaded so the switched account takes effect.
		SaveUser.FacebookID = SNSFB_SDK.user.id;
		UserData.FaceBookID = long.Parse(SaveUser.FacebookID);
		SaveUser.Single.Save();
		Application.LoadLevel("Title");
	}
	
	/// <summary>
	/// The stored ID is cleared and saved before the SDK logout.
	/// </summary>
	private void LogoutFacebook() {
		UserData.FaceBookID = 0;
		SaveUser.FacebookID = "";
		SaveUser.Single.Save();
		SNSFacebookManager.Instance.facebook.Logout();
	}
}
