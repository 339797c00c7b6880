/*
 * Drives a data-restore screen with five panels: a button list, a game ID and password display, a
 * password reset form, a restore form and a wait panel. Button clicks arrive as name strings in
 * DiscButtonMessage, which switches panels through CoroutineSetState, checks input, and starts
 * either the restore request or the password update on the one shared PWWebConnect. Each request
 * ends in a callback looked up by method name; the callback reports on the wait panel, updates
 * UserData and SaveUser, and leaves restoreFailed and passwordSetting for the wait panel's button
 * to read. Start must run before Init, because Init uses the panels and labels that Start looks
 * up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using protectWeb;
using System.Text.RegularExpressions;

public class MenuEtcDataRestoreManager : UISubController {

	#region ステート定義
	/// <summary>
	/// Panel indices, which also index stateObj; ST_MAX sizes both stateObj and btnObj, and Start
	/// expects exactly that many buttons.
	/// </summary>
	const int					ST_MENU_BTN_LIST = 0;
	const int					ST_GAME_ID = 1;
	const int					ST_PASSWORD_RESET = 2;
	const int					ST_DATA_RESTORE = 3;
	const int					ST_RESTORE_WAIT = 4;
	const int					ST_MAX = 5;
	#endregion

	/// <summary>
	/// ERROR_FIND is set when the password response has a non-empty error_text, and ERROR_UNKNOWN
	/// is passed to the error popup when the password request itself fails.
	/// </summary>
	const int					ERROR_UNKNOWN = -1;
	const int					ERROR_FIND    = -2;
	const int					ERROR_DATA    = -3;
	/// <summary>
	/// Values for connect_number, which records the outstanding request and is set back to
	/// CONNECT_NONE at the end of each callback.
	/// </summary>
	const int					CONNECT_NONE    = 0;
	const int					CONNECT_RESTORE = 1;
	const int					CONNECT_PSWDSET = 2;

	/// <summary>
	/// Index of the visible panel; it starts at 0 (ST_MENU_BTN_LIST) and is changed only inside
	/// CoroutineSetState.
	/// </summary>
	int							state;

	GameObject[]				stateObj;
	GameObject[]				btnObj;

	TweenPosition[]				btnTweenPos;
	/// <summary>
	/// Indexed by state - 1, so panels 1..4 map to entries 0..3; the button list uses btnTweenPos
	/// instead.
	/// </summary>
	UITweener[]					stTween;

	UILabel						labGameIDNow;
	UILabel						labPassNow;
	UILabel						labPassSet;

	UILabel[]					labGameIDRes;
	UIInput						labPassRes;
	UIInput						passSet;

	public UILabel				labResetCoutuneA;
	public UILabel				labResetCoutuneB;

	GameObject					restorBackButton;
	UILabel						restoreTextLabel;
	PopUPWindow					popupWindow;

	PWWebConnect				connect;
	int							connect_number;

	/// <summary>
	/// restoreFailed decides whether the wait panel's button loads the Title scene, and
	/// passwordSetting sends that button back to the password form instead.
	/// </summary>
	bool						restoreFailed;
	bool						passwordSetting;


	string						pass_word = "dommy_14_pass";

	/// <summary>
	/// Returns one asterisk per character currently in labPassNow, for example six characters give
	/// "******". Callers first put the real password in the label and then overwrite it with this
	/// mask.
	/// </summary>
	private string				asPasswordNow
	{
		get
		{
			StringBuilder sb = new StringBuilder();
			int cnt = labPassNow.text.Length;
			for (int i = 0; i < cnt; i++) {
				sb.Append("*");
			}
			return sb.ToString();
		}
	}

	/// <summary>
	/// Arrays are sized before Start fills them, and the connection component added here serves
	/// both the restore and the password requests.
	/// </summary>
	void Awake() {
		stateObj = new GameObject[ST_MAX];
		btnObj = new GameObject[ST_MAX];
		btnTweenPos = new TweenPosition[2];
		stTween = new UITweener[4];
		labGameIDRes = new UILabel[3];

		connect = gameObject.AddComponent<PWWebConnect>();
	}

	// Use this for initialization
	void Start () {
		// Routes messages from the shared back button to this object's DiscButtonMessage.
		GameObject.Find("BtnBack").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;

		stateObj[ST_MENU_BTN_LIST]		= transform.FindChild("AnchorTop/MenuBtnList").gameObject;
		stateObj[ST_GAME_ID]			= transform.FindChild("AnchorTop/GameId").gameObject;
		stateObj[ST_PASSWORD_RESET]		= transform.FindChild("AnchorTop/PasswordReset").gameObject;
		stateObj[ST_DATA_RESTORE]		= transform.FindChild("AnchorTop/DataRestore").gameObject;
		stateObj[ST_RESTORE_WAIT]		= transform.FindChild("AnchorTop/RestoreWait").gameObject;
		restorBackButton				= stateObj[ST_RESTORE_WAIT].transform.FindChild("Btn").gameObject;
		restoreTextLabel				= stateObj[ST_RESTORE_WAIT].transform.FindChild("LabelInfo").GetComponent<UILabel>();
		stTween[0] = stateObj[ST_GAME_ID].GetComponent<UITweener>();
		stTween[1] = stateObj[ST_PASSWORD_RESET].GetComponent<UITweener>();
		stTween[2] = stateObj[ST_DATA_RESTORE].GetComponent<UITweener>();
		stTween[3] = stateObj[ST_RESTORE_WAIT].GetComponent<UITweener>();

		// Entries 0 and 1 are the list buttons, whose names "0" and "1" are the strings
		// DiscButtonMessage matches; the loop below binds all five to this object.
		btnObj[0] = transform.FindChild("AnchorTop/MenuBtnList/0").gameObject;
		btnObj[1] = transform.FindChild("AnchorTop/MenuBtnList/1").gameObject;
		btnObj[2] = transform.FindChild("AnchorTop/GameId/BtnResetPassword").gameObject;
		btnObj[3] = transform.FindChild("AnchorTop/PasswordReset/BtnEnter").gameObject;
		btnObj[4] = transform.FindChild("AnchorTop/DataRestore/BtnDataRestore").gameObject;
		btnTweenPos[0] =  btnObj[0].GetComponentInChildren<TweenPosition>();
		btnTweenPos[1] =  btnObj[1].GetComponentInChildren<TweenPosition>();

		for (int i = 0; i < ST_MAX; i++) {
			btnObj[i].GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		}

		// Every panel starts hidden; only CoroutineSetState makes one visible.
		for (int i = 0; i < ST_MAX; i++) {
			stateObj[i].SetActive(false);
		}

		labGameIDNow					= stateObj[ST_GAME_ID].transform.FindChild("SpTextBoxGameId/Label")		.GetComponent<UILabel>();
		labPassNow						= stateObj[ST_GAME_ID].transform.FindChild("SpTextBoxPassword/Label")	.GetComponent<UILabel>();

		labPassSet						= stateObj[ST_PASSWORD_RESET].transform.FindChild("SpTextBoxPassword/Label")		.GetComponent<UILabel>();
		passSet							= stateObj[ST_PASSWORD_RESET].transform.FindChild("SpTextBoxPassword")				.GetComponent<UIInput>();
		
		labGameIDRes[0]					= stateObj[ST_DATA_RESTORE].transform.FindChild("SpTextBoxGameId1/Label")	.GetComponent<UILabel>();
		labGameIDRes[1]					= stateObj[ST_DATA_RESTORE].transform.FindChild("SpTextBoxGameId2/Label")	.GetComponent<UILabel>();
		labGameIDRes[2]					= stateObj[ST_DATA_RESTORE].transform.FindChild("SpTextBoxGameId3/Label")	.GetComponent<UILabel>();
		labPassRes						= stateObj[ST_DATA_RESTORE].transform.FindChild("SpTextBoxPassword")		.GetComponent<UIInput>();
	}

	/// <summary>
	/// Returns to the button list and fills the game ID label and the masked password label from
	/// UserData.
	/// </summary>
	void Init() {
		Debug.Log("MenuEtcDataRestoreManager Init()");

		StartCoroutine(CoroutineSetState(ST_MENU_BTN_LIST));

		labGameIDNow.text				= UserData.GetStrPlayerID();
		labPassNow.text					= UserData.Password;
		labPassNow.text					= asPasswordNow;

		GameObject obj					= GameObject.Find("Footer");
		if(obj)
		{
			obj.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuEtcDR_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Switches panels across frames. The outgoing panel is tidied first: leaving the password form
	/// clears its typed text, and leaving the game ID panel reloads the ID and masked password. The
	/// coroutine then waits a frame, hides the old panel, waits again, shows the new panel and
	/// restarts its tween. CoroutineRestore and PasswordSet yield on it, so the wait panel is
	/// visible before their request is sent.
	/// </summary>
	IEnumerator CoroutineSetState( int st ) {

		// back button
		if( state == ST_PASSWORD_RESET ) {
			labPassSet.text				= string.Empty;
		} else if( state == ST_GAME_ID ) {
			labGameIDNow.text			= UserData.GetStrPlayerID();
			labPassNow.text				= UserData.Password;
			labPassNow.text				= asPasswordNow;
		}
		yield return 0;

		// hide state
		stateObj[state].SetActive(false);

		// next frame
		yield return 0;

		// show state
		state							= st;
		stateObj[state].SetActive(true);
		RePlayTween();

		yield return 0;
	}

	/// <summary>
	/// Back moves up one level: from the password form to the game ID panel, from any other panel
	/// to the list, and from the list to the MenuEtc menu.
	/// </summary>
	void DiscButtonMessage( string str ) {
		if( str.Equals("BtnBack") ) {
			if( state == ST_MENU_BTN_LIST ) {
				UIController.Instance.CallMenu("MenuEtc", 0, true, false, true, false);
			} else if( state == ST_PASSWORD_RESET ) {
				StartCoroutine ( CoroutineSetState( ST_GAME_ID ) );
			} else {
				StartCoroutine ( CoroutineSetState( ST_MENU_BTN_LIST ) );
			}
		} else if( str.Equals("0") ) {
			StartCoroutine ( CoroutineSetState( ST_GAME_ID ) );
		} else if( str.Equals("1") ) {
			StartCoroutine ( CoroutineSetState( ST_DATA_RESTORE ) );
		} else if( str.Equals("BtnResetPassword") ) {
			StartCoroutine ( CoroutineSetState( ST_PASSWORD_RESET ) );
		} else if( str.Equals("BtnDataRestore") ) {
			// The restore starts only when each of the three ID boxes holds exactly 3 characters
			// and a password has been typed; otherwise the tap is ignored.
			if( labGameIDRes[0].text.Length == 3 && labGameIDRes[1].text.Length == 3 && labGameIDRes[2].text.Length == 3 && !string.IsNullOrEmpty(labPassRes.value) ) {
				StartCoroutine("CoroutineRestore");
			} else {
				// 入力不足
			}
		} else if( str.Equals("BtnRestoreWait") ) {
			// After a password update the wait panel leads back to the password form. After a
			// restore it leads to the restore form, and on success it also loads the Title scene.
			if( passwordSetting ) {
				StartCoroutine( CoroutineSetState( ST_PASSWORD_RESET ) );
				return;
			}
			StartCoroutine( CoroutineSetState( ST_DATA_RESTORE ) );
			if( !restoreFailed ) {
				// リストアが正しい場合は、タイトルに戻る
				Application.LoadLevel("Title");
			}
		} else if( str.Equals("BtnEnter") ) {
			// A valid password that differs from the label text is sent to the server, and the
			// label is then masked. Otherwise the screen simply returns to the game ID panel. An
			// invalid password opens one popup built from the two public labels; the null check
			// stops repeated taps from stacking windows.
			if( PasswordCheck( passSet.value ) ) {
				// OK
				if(!labPassNow.text.Equals(passSet.value)) {
					StartCoroutine( PasswordSet( passSet.value ) );
					labPassNow.text = labPassSet.text;
					labPassNow.text = asPasswordNow;
				} else {
					StartCoroutine ( CoroutineSetState( ST_GAME_ID ) );
				}
			} else {
				// NG
				if (popupWindow == null){
					popupWindow					 = PopUPManager.Single.CreateWindow(gameObject, gameObject, 1, 0);
					popupWindow.SetUPData(gameObject,string.Empty,(labResetCoutuneA.text + "\n\n" + labResetCoutuneB.text),"OK",string.Empty,0.0f,0.0f );
					popupWindow.popTextSize = 18;
					popupWindow.SetUp_Yes();
				}
			}
		}
	}

	/// <summary>
	/// Called by the popup's OK button; clearing the field lets the next invalid entry open a new
	/// popup.
	/// </summary>
	public void PopButtonYes(string msg) {
		popupWindow						= popupWindow.DestroyPopUP();
		popupWindow						= null;
	}

	/// <summary>
	/// The list panel replays both button slide-ins; every other panel replays its own tween at
	/// stTween[state - 1], so ST_GAME_ID uses entry 0 and ST_RESTORE_WAIT uses entry 3.
	/// </summary>
	void RePlayTween() {
		if( state == ST_MENU_BTN_LIST ) {
			for (int i = 0; i < 2; i++) {
				btnTweenPos[i].ResetToBeginning();
				btnTweenPos[i].PlayForward();
			}
		} else {
			stTween[state - 1].ResetToBeginning();
			stTween[state - 1].PlayForward();
		}
	}

	/// <summary>
	/// Joins the three boxes in order, for example "123" + "456" + "789" gives "123456789"; the
	/// success callback parses this string as a ulong.
	/// </summary>
	string GetGameID() {
		return (labGameIDRes[0].text + labGameIDRes[1].text + labGameIDRes[2].text);
	}

	/// <summary>
	/// Accepts only strings of 6 to 32 characters that match the regex class and contain at least
	/// one digit and two ASCII letters. For example, "ab1234" passes, "a12345" fails with one
	/// letter, and "abcdef" fails with no digit.
	/// </summary>
	public static bool PasswordCheck( string pass ) {
		// 未入力チェック
		if( string.IsNullOrEmpty( pass ) ) {
			return false;
		}

		// 文字数チェック
		int len							= pass.Length;
		if( len < 6 || len > 32 ) {
			return false;
		}

		// 半角英数字チェック
		if( !Regex.Match( pass, @"^[a-zA-Z0-9-_]+$" ).Success ) {
			return false;
		}

		// 数字を１文字以上、英字を２文字以上含む
		char[] charArray				= pass.ToCharArray();
		int digCnt						= 0;
		int letCnt						= 0;
		// Each character is tested on its own; characters that are neither digits nor letters
		// count toward neither total.
		for (int i = 0; i < charArray.Length; i++) {
			string c					= charArray[i].ToString();
			if( Regex.Match( c, @"^[0-9]+$" ).Success ) {
				digCnt++;
			} else if( Regex.Match( c, @"^[a-zA-Z]+$" ).Success ) {
				letCnt++;
			}
		}
		if( digCnt < 1 || letCnt < 2 ) {
			return false;
		}

		return true;
	}

	/// <summary>
	/// リストア処理（ゲーム開始）
	/// </summary>
	/// <returns></returns>
	private IEnumerator CoroutineRestore() {
		// Clears passwordSetting so the wait panel's button follows the restore path.
		passwordSetting = false;
		connect_number = CONNECT_NONE;
		yield return null;

		// Hides the wait panel's button while the request is outstanding; every branch of
		// CollbackRestore shows it again.
		restorBackButton.SetActive(false);

		yield return StartCoroutine( CoroutineSetState( ST_RESTORE_WAIT ) );

		restoreTextLabel.text			= Localization.Localize("Title_DataCheck");

		string gameID					= GetGameID();
		string pass						= labPassRes.value;
		connect_number					= CONNECT_RESTORE;
		ConnectRestoreAPI(connect, this, gameID, pass);
	}

	/// <summary>
	/// Sets up the shared connection for the game-ID login endpoint and sends the current UserID,
	/// the typed game ID and the password. The callback is registered by name, so eventTarget must
	/// define CollbackRestore.
	/// </summary>
	public static void ConnectRestoreAPI(PWWebConnect connect, MonoBehaviour eventTarget, string gameID, string password) {

		// read user data
		connect.Init( Constants.URLs.API.login_gameid_url, false, false );
		connect.AddCallBack(new PWEventDelegate(eventTarget, "CollbackRestore"));

		Debug.Log(gameID);

		connect.AddForm("user_id",		UserData.UserID.ToString(),	true );
		connect.AddForm("game_id",		gameID,						true );
		connect.AddForm("lp",			password,					true );
		connect.Connect();
	}

	/// <summary>
	/// ゲームIDチェック ＆ リストア処理
	/// </summary>
	/// <param name="result"></param>
	/// <param name="notice"></param>
	private void CollbackRestore(bool result, object notice) {
		// A failed connection and a response with an error string are handled alike: the wait
		// panel shows the network error, the back button returns and restoreFailed is set.
		if( result )
		{
			using( WWW data = notice as WWW )
			{
				if( string.IsNullOrEmpty(data.error) ) {
					Debug.Log(data.text);

					int errCode				= 0;
					restoreTextLabel.text	= Localization.Localize("Title_DataDownload");
					string gameID			= GetGameID();

					Dictionary<string, object> dic = LitJsonMapper.ToDictionary(data.text);
					// The error_code from the JSON selects the outcome. A value of 0 restores the
					// account, 30000 to 39999 shows the restore-failed text on the wait panel, and
					// any other value is passed to the shared error popup.
					errCode = int.Parse(dic.GetSafeValue("error_code").ToString());

					if (errCode == 0) {
						restoreTextLabel.text = Localization.Localize("MenuEtcDR_RestoreOkStr");
						// Local user data and save data are wiped first, then rebuilt from the
						// response's user_status. The player ID comes from the typed game ID and
						// the token from the response. The tutorial fields are set to fixed
						// values, and the result is saved.
						UserData.Clear();
						SaveData.Delete();

						SaveUser.IsUserAgreement	= true;
						Dictionary<string, object> userJson = LitJsonMapper.GetDictonaryData(dic, "user_status", 0);
						UserData.SetUserDataWithDictonary(userJson, false);
						UserData.PlayerID = ulong.Parse(gameID);
						SaveUser.PlayerId = gameID;
						SaveUser.Token = dic["token"].ToString();
						UserData.TutorialID			= 0;
						SaveUser.TutorialId			= string.Empty;
						UserData.TutorialNum		= 100;
						UserData.TutorialText		= string.Empty;
						UserData.ReCalcNextExp();
						UserData.RecoverStamina();
						SaveUser.Single.Save();
						restoreFailed = false;
					} else if (errCode > 29999 && errCode < 40000 ) {
						// エラー文発行
						restoreFailed = true;
						restoreTextLabel.text = Localization.Localize("MenuEtcDR_RestoreNgStr");
					} else {
						// エラー文発行
						restoreFailed = true;
						ErrorCodeCheck.instance.DrawPopUp(errCode, ref connect, false, false, true);
					}
					// Reached by every parsed response, so the user can always leave the wait
					// panel.
					restorBackButton.SetActive(true);
				} else {
					// エラー発行
					restoreTextLabel.text = Localization.Localize("Err_NetworkErr");
					restorBackButton.SetActive(true);
					restoreFailed = true;
				}
			}
		}
		else
		{
			// エラー発行
			restoreTextLabel.text			= Localization.Localize("Err_NetworkErr");
			restorBackButton.SetActive(true);
			restoreFailed = true;
		}

		connect_number			= CONNECT_NONE;
	}

	/// <summary>
	/// Follows the same steps as CoroutineRestore but posts the new password to the update
	/// endpoint. The saved token is added only when one exists.
	/// </summary>
	private IEnumerator PasswordSet( string pass ) {
		passwordSetting			= true;
		connect_number			= CONNECT_NONE;
		yield return null;

		restorBackButton.SetActive(false);

		yield return StartCoroutine( CoroutineSetState( ST_RESTORE_WAIT ) );

		restoreTextLabel.text	= Localization.Localize("Title_DataCheck");

		connect.Init(Constants.URLs.API.np_update_url, false, false);
		connect.AddCallBack(new PWEventDelegate(this, "CollbackPasswordSet"));

		connect.AddForm("user_id", UserData.UserID.ToString(), true );
		connect.AddForm("np", pass, true );
		if (!string.IsNullOrEmpty(SaveUser.Token)) {
			connect.AddForm("token", SaveUser.Token, true );
		}
		connect.Connect();

		connect_number			= CONNECT_PSWDSET;
	}

	private void CollbackPasswordSet(bool result, object notice) {
		// On success the new password is stored and the screen returns to the game ID panel with
		// the back button still hidden. On a response error string the network error text is
		// shown. If the request itself fails, the error popup opens with ERROR_UNKNOWN.
		if( result )
		{
			using( WWW data = notice as WWW )
			{
				Debug.Log(data.text);
				if( string.IsNullOrEmpty(data.error) ) {

					int errCode				= 0;
					restoreTextLabel.text	= Localization.Localize("Title_DataDownload");

					// Walks the JSON token by token. A non-empty error_text ends the scan with
					// ERROR_FIND (-2), which falls through to the popup branch. An error_code
					// other than "0" is parsed, so for example "31000" leads to the network-error
					// branch.
					var reader = new LitJson.JsonReader(data.text);
					while (reader.Read()) {
						// Property names and values both arrive through reader.Value; after a
						// matching name, the next Read moves onto its value.
						string val = (reader.Value != null) ? reader.Value.ToString() : string.Empty;
						if (val.Equals("error_text")) {
							reader.Read();
							if (!string.IsNullOrEmpty(reader.Value.ToString())) {
								errCode = ERROR_FIND;
								break;
							}
						}
						if (val.Equals("error_code")) {
							reader.Read();
							if (reader.Value.ToString() != "0") {
								errCode = int.Parse(reader.Value.ToString());
							}
						}
					}

					if (errCode == 0) {
						UserData.Password		= passSet.value;
						StartCoroutine ( CoroutineSetState( ST_GAME_ID ) );
					} else if (errCode > 29999 && errCode < 40000 ) {
						// エラー発行
						restoreTextLabel.text = Localization.Localize("Err_NetworkErr");
						restorBackButton.SetActive(true);
					} else {
						// エラー文発行
						ErrorCodeCheck.instance.DrawPopUp(errCode, ref connect, false, false, true);
					}
				} else {
					// エラー発行
					restoreTextLabel.text = Localization.Localize("Err_NetworkErr");
					restorBackButton.SetActive(true);
				}
			}
		}
		else
		{
			// エラー発行
			ErrorCodeCheck.instance.DrawPopUp(ERROR_UNKNOWN, ref connect, false, false, true);
		}

		connect_number			= CONNECT_NONE;
	}
}
