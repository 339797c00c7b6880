/*
 * Compares the app's installed version, read from a native plugin, with the version a server
 * reports, and shows an update popup when the server's is newer. Awake keeps one instance across
 * scenes and requests the local version. Start triggers the push-token upload and then
 * ConnectStert, whose response travels through ConnectEndCallBack, ConnectEndGetErrorCode,
 * JsonDecode and ConnectEndReflect. Static properties carry the result, and isVersionCheck stays
 * true until a check completes, which WaitForVersionCheck polls. On completion the optional
 * eventTarget receives the EndVerCheck message.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;

using LitJson;
using Rensaren;
using protectWeb;

public class VersionCheckManager : MonoBehaviour {
	const string eventName = "EndVerCheck";

	void Awake () {
		// A second copy destroys itself and returns before adding a connection component, so only
		// the first keeps working.
		if (instance == null) {
			instance = this;
			DontDestroyOnLoad (gameObject);
			// The plugin answers asynchronously through GetNowVersion, which fills now_version.
			NativeGetVersionPlugin.GetVersionName(this.gameObject.name, "GetNowVersion");	/* バージョン */
		} else {
			Destroy (gameObject);
			return;
		}
		
		connect = gameObject.AddComponent<PWWebConnect> ();
	}

	void Start() {
		Debugger.PushLog ("PushNotification");
		if (PushNotification.Instance != null) {
			// Status 1 is sent with the saved user id, tutorial id and token, each included only
			// if non-empty.
			PushNotification.Instance.GetDeviceTokenAndUpdateAPI (
				Constants.URLs.API.push_update_url, 
				1,
				SaveUser.UserId.ToString (),
				SaveUser.TutorialId.ToString(),
				SaveUser.Token);
		}
		ConnectStert ();
	}

	void OnDestroy () {
		Debug.Log ("VersionCheck OK! - " + new_version + ", " + new_version_url);
		// Clears the static reference only if it still points here, so destroying a duplicate
		// leaves the live instance registered.
		if (instance == this) {
			instance = null;
		}
	}





	/// <summary>
	/// ポップアップウィンドウ
	/// </summary>
	PopUPWindow popup = null;

	/// <summary>
	/// ポップアップウィンドウ表示メソッド
	/// </summary>
	void CallPopUpWindow() {
		if (isTitle) {
			string title = Localization.Localize ("Version_Up_Text");
			string titleButton = Localization.Localize ("Btn_Ok");
			title = string.Format (title, app_page_name);
			// The store page name fills the placeholder of the Title text, while other scenes use
			// a second text without it; popups attach to the first UIPanel in the list.
			popup = PopUPManager.Single.CreateWindow (UIPanel.list [0].gameObject, gameObject, 
                PopUPType.VERSION, 
                PopUPTapAct.FUNC_TAP, 
                string.Empty, title, titleButton);
		} else {
			string desc = Localization.Localize ("Version_Up_Text2");
			string descButton = Localization.Localize ("Btn_Ok");
			popup = PopUPManager.Single.CreateWindow (UIPanel.list [0].gameObject, gameObject,
								PopUPType.VERSION, 
                PopUPTapAct.FUNC_TAP, string.Empty, desc, descButton);
		}
	}

	/// <summary>
	/// ポップアクション・YES
	/// </summary>
	public void PopButtonYes()
	{
		if (popup == null)
			return;
		// On Title the button opens the update page; elsewhere it sets NextSceneIndex to 0 and
		// loads DeleteScene.
		if (isTitle) {
			Application.OpenURL (new_version_url);	/* バージョンが古い場合はアップデートページを開く */
		} else {
			UserData.NextSceneIndex = 0;
			Application.LoadLevel("DeleteScene");
		}
	}

	/// <summary>
	/// 現在のバージョン取得CallBack
	/// </summary>
	/// <returns>常にtrue</returns>
	/// <param name="str">現在のバージョン</param>
	bool GetNowVersion (string str) {
		Debug.Log (str);
		now_version = str;
		return true;
	}



	/// <summary>
	/// イベント送信
	/// </summary>
	public MonoBehaviour eventTarget { get; set; }
	
	/// <summary>
	/// バージョンチェックを実行
	/// </summary>
	public static void VersionCheck(MonoBehaviour target = null) {
		isVersionCheck = true;
		if (instance == null) {
			// With no instance yet, a new object is created and its own Awake and Start run the
			// check; otherwise the existing instance reconnects.
			GameObject obj = new GameObject ("___VersionCheck___");
			VersionCheckManager instance = obj.AddComponent <VersionCheckManager> ();
			instance.eventTarget = target;
		} else {
			instance.eventTarget = target;
			instance.ConnectStert ();
		}
	}

	/// <summary>
	/// バージョンチェックを実行(戻り値:IEnumerator)
	/// </summary>
	/// <returns>The for version check.</returns>
	public static IEnumerator WaitForVersionCheck(MonoBehaviour target = null) {
		VersionCheck (target);
		// Polls each frame until ConnectStert or ConnectEndReflect clears the flag; on a non-zero
		// error code the flag stays set and this keeps waiting.
		while (isVersionCheck) {
			yield return null;
		}
	}

	/// <summary>
	/// バージョンチェックマネージャー
	/// </summary>
	public static VersionCheckManager instance { get; private set; }

	/// <summary>
	/// バージョン情報
	/// </summary>
	private string api_url = "http://203.0.113.10/eto/web/version/app_version_android.php";    /* バージョンチェック用URL */
	private string app_page_name = "Google Play";    /* アプリケーションのページ名 */
	public static string new_version { get; private set; }    /* 新バージョン */
	public static string now_version { get; private set; }    /* 現在のバージョン */
	public static string new_version_url { get; private set; }    /* 新バージョンのURL */
    public static bool isNewVersion { get; private set; }    /* 新バージョンの有無 */
	
	/// <summary>
	/// バージョンチェック情報取得
	/// </summary>
	public static bool isVersionCheck { get; private set; }
	
	bool isTitle {
		get { return Application.loadedLevelName.Equals ("Title"); }
	}
	
	PWWebConnect connect = null;

	void ConnectStert () {
        // Once a newer version is known, later checks skip the request and show the popup again
        // directly.
        if (!isNewVersion) {
            isVersionCheck = true;
            connect.Init (api_url, false, true);
            connect.AddCallBack (new PWEventDelegate (this, "ConnectEndCallBack"));
            connect.Connect ();
            Debug.Log (api_url);
        } else {
            CallPopUpWindow();
            isVersionCheck = false;
            if (eventTarget != null) {
                eventTarget.SendMessage (eventName);
            }
        }
	}
	
	public void ConnectEndCallBack (bool result, System.Object notice) {
		Debug.Log (result + ", " + notice);
		ConnectEndReflect (ConnectEndGetErrorCode(result, notice, JsonDecode));
	}
	
	/// <summary>
	/// エラーコードによって表示を分岐
	/// </summary>
	/// <returns>The end reflect.</returns>
	/// <param name="error_code">Error_code.</param>
	protected virtual void ConnectEndReflect(int error_code) {
		if (error_code == 0) {
			/* バージョンを比較する処理 */
			string[] versions = new_version.Split ('.');
			// Each part is weighted by 1000; for example, "1.2.3" gives 1*1000000 + 2*1000 + 3 =
			// 1002003. Both strings need at least three numeric parts, and parts above 999 would
			// overlap the next position.
			int new_version_num = int.Parse (versions[0]) * 1000000 + int.Parse (versions[1]) * 1000 + int.Parse (versions[2]);
			versions = now_version.Split ('.');
			int now_version_num = int.Parse (versions[0]) * 1000000 + int.Parse (versions[1]) * 1000 + int.Parse (versions[2]);
			/* バージョンが古い場合はポップアップウィンドウ表示 */
            if (new_version_num > now_version_num) {
                isNewVersion = true;
                CallPopUpWindow ();
            } else {
                isNewVersion = false;
            }
		} else {
			// Errors go to ErrorCodeCheck with the connection passed by reference, and the method
			// returns before the end event is sent.
			ErrorCodeCheck.instance.DrawPopUp (error_code, ref connect);
			return;
		}
		isVersionCheck = false;
		if (eventTarget != null) {
			eventTarget.SendMessage (eventName);
		}
	}
	
	/// <summary>
	/// エラーコード取得
	/// </summary>
	/// <returns>The end get error code.</returns>
	/// <param name="result">Result.</param>
	/// <param name="notice">Notice.</param>
	/// <param name="jsonDecodeAction">Json decode action.</param>
	protected virtual int ConnectEndGetErrorCode(bool result, System.Object notice, System.Func<string, int> jsonDecodeAction) {
		// Any failure before the body is parsed, whether no result, no WWW object or a transport
		// error, becomes -1.
		if (result && notice != null) {
			WWW www = notice as WWW;
			if (www != null) {
				if (string.IsNullOrEmpty (www.error)) {
					return jsonDecodeAction.Invoke (www.text);
				} else {
					return -1;
				}
			} else {
				return -1;
			}
		} else {
			return -1;
		}
	}
	
	/// <summary>
	/// エンコードされたJsonをデコードする
	/// </summary>
	/// <returns>エラーコード</returns>
	/// <param name="json">エンコードされたJson</param>
	protected virtual int JsonDecode (string json) {
		Debug.Log (json);
		JsonReader reader = new JsonReader (json);
		int error_code = 0;
		// Scans the tokens for property names "version" and "url" and reads the next token as the
		// value. error_code stays 0 in this loop, so any response that parses is reported as 0.
		while (reader.Read()) {
			/* バージョン情報取得 */
			string str = reader.Value != null ? reader.Value.ToString () : string.Empty;
			if (str.Equals ("version")) {
				reader.Read ();
				new_version = reader.Value.ToString ();
			}
			if (str.Equals ("url")) {
				reader.Read ();
				new_version_url = reader.Value.ToString ();
			}
		}
		Debug.Log ("error_code : " + error_code);
		return error_code;
	}
}
