/*
 * Shares a character picture to Facebook from a button and links the player's Facebook account
 * with the game server. The first TapFacebookButton opens a confirmation popup. A yes answer sets
 * isPost, and ClosePopUp then calls TapFacebookButton again while popup is still set, which either
 * renders and posts the picture or starts a Facebook login. PostingComplete or PostingError
 * unsubscribe the handlers, free the rendered texture and clear the static isPosting guard. A
 * finished login sends the Facebook ID to the server through the shared PWWebConnect, and the
 * answer can lead to an account change that resets local data and reloads the Title scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using Facebook;
using protectWeb;

public class FacebookPostingButton : MonoBehaviour {
	/// <summary>
	/// ポップアップページ番号
	/// </summary>
	const int POPUP_QUESTION = 1;
	const int POPUP_COMPLETE = 2;
	const int POPUP_ERROR = 3;

	/// <summary>
	/// Popup for the share flow: the question first, then the complete or error result; its popupID
	/// decides what PopButtonYes does.
	/// </summary>
	private PopUPWindow popup;

	/// <summary>
	/// ポスティングするキャラクターパラメータ
	/// </summary>
	private CharacterParameter param;

	/// <summary>
	/// 投稿するか
	/// </summary>
	private bool isPost = false;

	/// <summary>
	/// 最後に投稿したテクスチャ
	/// ポスティングに成功した際に消去する
	/// </summary>
	private Texture2D lastPostTexture;

	/// <summary>
	/// 2重ポスティング防止
	/// </summary>
	private static bool isPosting = false;

	private IndicatorManager _loading = null;
	/// <summary>
	/// Looks the indicator up lazily, so a null reference, or a destroyed one (Unity's == null is
	/// true for destroyed objects), triggers a fresh scene search on the next read.
	/// </summary>
	private IndicatorManager loading
	{
		get
		{
			if( _loading == null ) {
				_loading = FindObjectOfType<IndicatorManager>();
			}
			return _loading;
		}
		set { _loading = value; }
	}
	private PWWebConnect connect;
	/// <summary>
	/// Popup for the account prompt created by the server callback; PopButtonYes and PopButtonNo
	/// act on its popupID.
	/// </summary>
	private PopUPWindow popUpWindow;

	/// <summary>
	/// Set while a Facebook login is pending so repeated taps don't subscribe the login handlers
	/// twice; both login handlers clear it.
	/// </summary>
	private bool isFacebookLogining;
	/// <summary>
	/// Sent as app_type in both server requests.
	/// </summary>
	private readonly string appType = 0.ToString();

	private void Awake() {
		// One PWWebConnect component is added to this GameObject and reused for every server
		// request.
		if ( connect == null ) {
			connect = gameObject.AddComponent<PWWebConnect>();
		}
	}

	void Start() {
		loading = FindObjectOfType<IndicatorManager>();
	}

	/// <summary>
	/// とりあえずパラメータを初期化
	/// </summary>
	/// <param name="param"></param>
	public void InitSetting(CharacterParameter param) {
		this.param = param;
	}

	public void TapFacebookButton() {
		// The guard is static, so it is shared by every instance and no button can start a second
		// post until PostingComplete or PostingError runs.
		if( isPosting ) { return; }
		// A null popup means a first tap, so the question is shown; a set popup means ClosePopUp
		// is calling back after a yes, so the share goes ahead.
		if( popup == null ) {
			string str	= Localization.Localize("FacebookPostingConfirmation");
			string yes	= Localization.Localize("Share_button");
			string cancel = Localization.Localize("Btn_Cancel");
			// If the localized text doesn't take one format argument, the unformatted text is
			// shown instead.
			try {
				str		= string.Format(str, param.name);
			} catch {
				Rensaren.Debugger.PushLog("string.Format is Exception! ( TapFacebookButton )", true);
			}
			popup		= PopUPManager.Single.CreateWindow(UIController.Instance.gameObject,
				gameObject, 0, 0, string.Empty, str, yes, cancel, 0, 0 );
			popup.popupID = POPUP_QUESTION;

			// Prepares the renderer now so the later Rendering call draws this character.
			MonsterDetailRenderer.instance.SetMonster(param);
		} else {
			if( this.param == null ) { Debug.Log("Dont posting to \"Facebook\"!!"); ; return; }
			if ( Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.inLogin ) {
				isPosting = true;
				// The rotating indicator stays until a posting handler sets it back to Normal.
				loading.ChangeForcedIndicator( Indicator.ANIMATION_MODE.Rotation );
				// 投稿する
				MonsterDetailRenderer.instance.Rendering(ToPosting);
			} else {
				// A successful login leads to the server link in OnGetMeComplete, not to a post.
				if ( !isFacebookLogining ) {
					Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.OnGetMeComplete += OnGetMeComplete;
					Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.LoginFailedEvent += LoginFailedEvent;
					Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.Login();
					isFacebookLogining = true;
				} else {
					Debug.Log( "now logining" );
				}
			}
		}
	}
	

	/// <summary>
	/// ポップアップはい
	/// </summary>
	public void PopButtonYes(string str) {
		// The share popup is handled first and returns, so popUpWindow is left alone while both
		// exist.
		if( popup != null ) {
			// ダイアログを閉じる
			popup.DestroyPopUP();
			// Only the question popup sets isPost; yes on the complete or error popup just closes
			// it, and ClosePopUp then clears popup.
			if( popup.popupID == POPUP_QUESTION ) {
				// 投稿確認メッセージの時は投稿するようにする
				isPost	= true;
			}
			return;
		}
		if( popUpWindow != null ) {
			// popupID 11 logs out, 10 runs the account change, 6 only closes, and any other ID
			// opens the game's Facebook page before closing.
			if( popUpWindow.popupID == 11 ) {
				LogoutFacebook();
				Debug.Log("FBLogout");
			} else if( popUpWindow.popupID == 10 ) {
				LoginFacebookAccountChange();
			} else if( popUpWindow.popupID == 6 ) {
				popUpWindow = popUpWindow.DestroyPopUP();
				return;
			} else {
				Application.OpenURL("https://www.facebook.com/ExampleGamePage");
			}
			popUpWindow = popUpWindow.DestroyPopUP();
		}
	}
	
	/// <summary>
	/// ポップアップいいえ
	/// </summary>
	public void PopButtonNo(string str) {
		// Unlike PopButtonYes, both popups are handled in one call; a no on popUpWindow ID 10
		// declines the account change and logs out of Facebook.
		if( popup != null ) {
			popup.DestroyPopUP();
			isPost	= false;
		}
		if( popUpWindow != null ) {
			if( popUpWindow.popupID == 10 ) {
				LogoutFacebook();
			}
			popUpWindow = popUpWindow.DestroyPopUP();
		}
	}

	public void ClosePopUp() {
		if( popup != null ) {
			// TapFacebookButton must run before popup is cleared below, since a non-null popup is
			// what sends it into the post or login branch.
			if( popup.popupID == POPUP_QUESTION && isPost ) {
				TapFacebookButton();
			}
		}
		// 消す前に投稿するかの確認をする
		if( popup != null ) {
			popup	= null;
			isPost	= false;
		}
	}

	/// <summary>
	/// Receives the texture from MonsterDetailRenderer.Rendering. The handlers are added for this
	/// post only, and each result handler removes both.
	/// </summary>
	private void ToPosting(Texture2D renderTex_detail) {
		string str_post		= GetPostingString();
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.PostPictureComplete += PostingComplete;
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.PostPictureError += PostingError;
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.PostPicture(str_post, renderTex_detail);

		// 2重開放禁止用に格納
		lastPostTexture = renderTex_detail;
	}

	/// <summary>
	/// 投稿用文字列を返す
	/// </summary>
	/// <returns>投稿用文字列</returns>
	private string GetPostingString() {
		// Format arguments are {0} player name, {1} character name, {2} player ID text and {3}
		// store URL; on a format exception the raw localized text is posted.
		string name1		= UserData.PlayerName;
		string name2		= UserData.GetStrPlayerID();
		string str_url		= Constants.URLs.android_market_url;
		string name3		= this.param.name;
		string str			= Localization.Localize("Facebookpostingcontent");
		try {
			str = string.Format( str, new object[]{name1, name3, name2, str_url} );
		} catch {
			Rensaren.Debugger.PushLog("string.Format is Exception! ( GetPostString )", true);
		}
		return str;
	}

	/// <summary>
	/// ポスティング完了
	/// </summary>
	/// <param name="result"></param>
	private void PostingComplete(object result) {
		// Shows a one-button result popup, removes both posting handlers, restores the indicator
		// and destroys the rendered texture, and only then lifts the posting guard.
		string str			= Localization.Localize("FacebookPostingpopup");
		string ok			= Localization.Localize("Btn_Yes");
		popup				= PopUPManager.Single.CreateWindow(UIController.Instance.gameObject,
			gameObject, 0, 0, string.Empty, str, ok, string.Empty, 1, 0);
		popup.popupID		= POPUP_COMPLETE;
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.PostPictureComplete -= PostingComplete;
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.PostPictureError -= PostingError;
		loading.ChangeForcedIndicator( Indicator.ANIMATION_MODE.Normal );

		// 開放
		if( lastPostTexture != null ) {
			DestroyImmediate( lastPostTexture );
			lastPostTexture = null;
		}

		isPosting = false;
	}

	private void PostingError(string error) {
		// Mirrors PostingComplete with the failure text and POPUP_ERROR, and also logs the SDK's
		// error string.
		string str			= Localization.Localize("FacebookPostsfailure");		// メッセージは別で用意
		string ok			= Localization.Localize("Btn_Yes");
		popup				= PopUPManager.Single.CreateWindow(UIController.Instance.gameObject,
			gameObject, 0, 0, string.Empty, str, ok, string.Empty, 1, 0);
		popup.popupID		= POPUP_ERROR;

		Rensaren.Debugger.PushLog( "Posting Error : " + error );

		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.PostPictureComplete -= PostingComplete;
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.PostPictureError -= PostingError;
		loading.ChangeForcedIndicator( Indicator.ANIMATION_MODE.Normal );

		// 開放
		if( lastPostTexture != null ) {
			DestroyImmediate( lastPostTexture );
			lastPostTexture = null;
		}

		isPosting = false;
	}

	public void LoginFailedEvent( FBResult obj ) {
		// Removes both login handlers whichever one fires, so a later login subscribes cleanly.
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.OnGetMeComplete -= this.OnGetMeComplete;
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.LoginFailedEvent -= this.LoginFailedEvent;
		isFacebookLogining = false;
		Debug.Log( "LoginFailedEvent" );
	}

	public void OnGetMeComplete() {
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.OnGetMeComplete -= this.OnGetMeComplete;
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.LoginFailedEvent -= this.LoginFailedEvent;
		isFacebookLogining = false;
		Debug.Log( "OnGetMeComplete" );
		// Once the Facebook user is known, its ID is sent to the server.
		LoginFacegbookApi();
	}

	private void LoginFacegbookApi() {
		// Callbacks and form data from any earlier request are cleared before the shared
		// connection is set up again.
		connect.ClearCallback();
		connect.Clear();
		connect.Init( Constants.URLs.API.login_facebook_url, false, false );
		// The callback is passed by method name, so renaming CallbackLoginFacebookApi also needs
		// this string changed.
		connect.AddCallBack( new PWEventDelegate( this, "CallbackLoginFacebookApi" ) );
		connect.AddForm( "scene", "1", false );
		connect.AddForm( "user_id", UserData.UserID.ToString(), true );
		connect.AddForm( "fbid", SNSFB_SDK.user.id, true );
		connect.AddForm( "app_type", appType, false );
		connect.AddForm( "app_version", VersionCheckManager.now_version.ToString(), false );
		// The saved token is sent only when one is present.
		if( !string.IsNullOrEmpty( SaveUser.Token ) ) {
			Rensaren.Debugger.PushLog( "MenuEtcManger: token set" );
			connect.AddForm( "token", SaveUser.Token, true );
		}
		Rensaren.Debugger.PushLog( "MenuEtcManger:LoginFacebookApi" );
		connect.Connect();
	}

	private void CallbackLoginFacebookApi( bool result, object notice ) {
		// A transport failure and a response that isn't a WWW both go to the error checker with
		// code -1.
		if( !result ) {
			Debug.Log( "Connection error" );
			ErrorCodeCheck.instance.CheckErrorCode( -1, ref connect );
			return;
		}
		Dictionary<string, object> dic = null;
		using( WWW www = notice as WWW ) {
			if( www == null ) {
				Debug.Log( "Response error" );
				ErrorCodeCheck.instance.CheckErrorCode( -1, ref connect );
				return;
			}

			// パースする
			dic = LitJsonMapper.ToDictionary( www.text );
			Debug.Log( "json:" + www.text );
		}

		// Any nonzero error_code logs out of Facebook before the error popup is shown.
		int error_code = int.Parse( dic["error_code"].ToString() );
		string error_text = dic["error_text"].ToString();
		if( error_code != 0 ) {
			LogoutFacebook();
			ErrorCodeCheck.instance.DrawPopUp( error_code, ref connect, false, false, false );
			return;
		}
		// A returned token replaces the saved one before is_change is read.
		if( dic.ContainsKey("token") ) {
			SaveUser.Token = dic["token"].ToString();
			Debug.Log("token received");
		}
		int is_change = int.Parse( dic["is_change"].ToString() );
		Rensaren.Debugger.PushLog( "is_change : " + is_change );
		// A value of 1 asks the player about switching accounts, and popUpWindow then goes through
		// PopButtonYes and PopButtonNo; 0 records the Facebook ID; other values change nothing.
		if( is_change == 1 ) {
			popUpWindow = PopUPManager.Single.CreateWindow( UIController.Instance.gameObject, gameObject, 17, 10 );
			return;
		}
		if( is_change == 0 ) {
			SaveUser.FacebookID = SNSFB_SDK.user.id;
			UserData.FaceBookID = long.Parse( SaveUser.FacebookID );
			return;
		}
	}

	/// <summary>
	/// Same form as LoginFacegbookApi plus is_change=1, sent to the account-change URL.
	/// </summary>
	private void LoginFacebookAccountChange() {
		connect.ClearCallback();
		connect.Clear();
		connect.Init( Constants.URLs.API.login_facebook_account_change_url, false, false );
		connect.AddForm( "scene", "1", false );
		connect.AddForm( "is_change", "1", false );
		connect.AddForm( "user_id", UserData.UserID.ToString(), true );
		connect.AddForm( "fbid", SNSFB_SDK.user.id, true );
		connect.AddForm( "app_type", appType, false );
		connect.AddForm( "app_version", VersionCheckManager.now_version.ToString(), false );
		connect.AddCallBack( new PWEventDelegate( this, "CallBackLoginFacebookAccountChange" ) );
		if( !string.IsNullOrEmpty( SaveUser.Token ) ) {
			connect.AddForm( "token", SaveUser.Token, true );
		}
		connect.Connect();
	}

	private void CallBackLoginFacebookAccountChange( bool result, object notice ) {
		Rensaren.Debugger.PushLog( "MenuEtcManger:CallbackLoginFacebookAccountChange" );

		// Failures here show their popup through DrawPopUp with code -1 rather than through
		// CheckErrorCode.
		if( !result ) {
			Debug.Log( "Connection error" );
			ErrorCodeCheck.instance.DrawPopUp( -1, ref connect, false, false, true );
			return;
		}
		Dictionary<string, object> dic = null;
		using( WWW www = notice as WWW ) {
			if( www == null ) {
				Debug.Log( "Response error" );
				ErrorCodeCheck.instance.DrawPopUp( -1, ref connect, false, false, true );
				return;
			}

			// パースする
			dic = LitJsonMapper.ToDictionary( www.text );
		}

		// 一応エラーチェック
		string error_code	= dic["error_code"].ToString();	// エラーコード
		string error_text	= dic["error_text"].ToString(); // エラーメッセージ
		// error_code is compared as text, so only "0" counts as success; int.Parse runs only on
		// the error path.
		if( error_code != "0" ) {
			// エラーがあるとき
			Debug.Log( "error code : " + error_code + "\n" + error_text );
			LogoutFacebook();
			ErrorCodeCheck.instance.DrawPopUp( int.Parse( error_code ), ref connect, false, false, false );
			return;
		}
		bool isEndTutorial = false;
		// Without is_end_tutorial neither branch runs and stamina isn't recovered, but the token
		// and Facebook ID are still saved.
		if( dic.ContainsKey("is_end_tutorial") ) {
			isEndTutorial = dic["is_end_tutorial"].ToString() == "1" ? true : false;
			// For a finished tutorial, user status comes from the first user_status entry and the
			// tutorial fields are set to their finished values.
			if ( isEndTutorial ) {
				//既にチュートリアルは終了済み
				//user_statusの情報を更新
				var user_status = dic["user_status"] as List<Dictionary<string, object>>;
				UserData.SetUserDataWithDictonary(user_status[0], false);
				UserData.TutorialID = 0;
				SaveUser.TutorialId = string.Empty;
				UserData.TutorialNum = 100;
				UserData.TutorialText = string.Empty;
			} else {
				// 再チュートリアル
				var user_reg = dic["user_registration"] as List<Dictionary<string, object>>;
				string user_app_ver = user_reg[0]["app_version"].ToString();
				string user_app_type = user_reg[0]["app_type"].ToString();
				// ユーザー情報初期化////////////////////////////////////////////////////////////////
				SaveData.Delete();
				UserData.Clear(); // ユーザー情報以外も全てクリアする
				Tutorial.instance.ResetData(); // チュートリアルデータ
				UserData.UserID = 0; // ユーザーIDをクリア
				// ユーザーID保存
				SaveUser.UserId = "0";
				SaveUser.Single.Save();

				// チュートリアル用データをセット ///////////////////////////////////////////////////
				UserData.TutorialText = user_reg[0]["tutorial_text"].ToString();
				SaveUser.TutorialId = user_reg[0]["id"].ToString();
				UserData.TutorialID = long.Parse( SaveUser.TutorialId );
				UserData.TutorialNum = long.Parse( user_reg[0]["tutorial_num"].ToString() );
				UserData.GetTutorialText();
			}
			// スタミナ回復
			UserData.RecoverStamina();
		}

		// トークンを保存
		if( dic.ContainsKey("token") ) {
			SaveUser.Token = dic["token"].ToString();
		}
		// FacebookID取得
		SaveUser.FacebookID = SNSFB_SDK.user.id;
		// long.Parse needs a numeric Facebook ID; these values are saved before the Title scene
		// loads with the switched account.
		UserData.FaceBookID = long.Parse( SaveUser.FacebookID );
		SaveUser.Single.Save();
		Application.LoadLevel( "Title" );
	}

	private void LogoutFacebook() {
		// Clears the ID in memory and in saved data, persists that, then logs out of the SDK.
		UserData.FaceBookID = 0;
		SaveUser.FacebookID = string.Empty;
		SaveUser.Single.Save();
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.Logout();
	}
}
