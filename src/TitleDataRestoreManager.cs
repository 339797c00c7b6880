/*
 * Runs a restore screen. The game ID is typed into three inputs and a password into a fourth. OK
 * validates the password with MenuEtcDataRestoreManager.PasswordCheck, then posts user_id, game_id
 * and lp to the game-ID login URL through a PWWebConnect. ConnectEndRestore parses the JSON reply.
 * On error_code "0" it wipes the local user data and save, logs out of Facebook, resets the
 * tutorial, applies the trimmed user_status, stores any token and reloads the Title scene. Any
 * other code shows a popup.
 */
using Rensaren.Localization;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using UnityEngine;
using Elements;

public class TitleDataRestoreManager : UISubController
{

	//エラーコード
	private const int ERROR_UNKNOWN = -1;		// システムエラー
	private const int ERROR_FIND = -2;			// ゲームIDなし
	private const int ERROR_DATA = -3;			// サーバとゲームの端末情報が異なる

	//入力欄
	public UIInput box1_label;
	public UIInput box2_label;
	public UIInput box3_label;
	public UIInput passwd_lavel;

	//戻るボタンと決定ボタン
	public UIButton ok_btn;
	public UIButton back_btn;

	//通常タイトル画面参照
	public GameObject titleRoot;
	//タイトルマネージャー参照
	public TitleManager titleManger;

	private protectWeb.PWWebConnect connect;

	void Awake()
	{
		// The connector is created in Awake so it exists before any button press can reach
		// ConnectWebRestore.
		connect = gameObject.AddComponent<protectWeb.PWWebConnect>();
	}

	private void Start()
	{
		// The handlers are bound by method name, so the strings must match the private method
		// names exactly.
		ok_btn.onClick.Add( new EventDelegate(this, "OK_Btn_Event") );
		back_btn.onClick.Add( new EventDelegate(this, "back_btn_Event") );
	}

	/// <summary>
	/// 入力データを初期化する
	/// </summary>
	public void Init()
	{
		box1_label.value = string.Empty;
		box2_label.value = string.Empty;
		box3_label.value = string.Empty;
		passwd_lavel.value = string.Empty;
	}

	private void back_btn_Event()
	{
		Debug.Log ("back_btn_Event");

		// Clearing manager_restoredata lets the title objects switch their sprites back to normal
		// color.
		titleManger.manager_restoredata = false;
		this.gameObject.SetActive(false);
	}

	private void OK_Btn_Event()
	{
		Debug.Log ("OK_Btn_Event");

		if( MenuEtcDataRestoreManager.PasswordCheck(  passwd_lavel.value ) == true )
		{
			Debug.Log ("問題のない");
			CoroutineRestore();
		}
		else
		{
			Debug.Log ("問題あり");
			// A failed password check shows the password-rules text in a popup with a single OK
			// button, and no request is sent.
			popup = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, 0, string.Empty,  Localization.Localize("MenuEtcDR_PassResetTerms1") + "\n\n" + Localization.Localize("MenuEtcDR_PassResetTerms2"), Localization.Localize("Btn_Ok"), string.Empty, 1, 0);		// ポップアップ生成

		}
	}

	private string GetgameID()
	{
		string gameID = string.Empty;
		// The three boxes are joined with no separator. For example, "123", "456" and "789" become
		// "123456789".
		gameID = box1_label.value + box2_label.value + box3_label.value;
		return gameID;
	}

	private void DiscButtonMessage(string text)
	{
		Debug.Log(text);
	}

	private void CoroutineRestore()
	{
		string gameID = GetgameID();
		string pass = passwd_lavel.value;
		ConnectWebRestore(gameID,pass);
	}

	private void ConnectEndRestore(bool result, object notice)
	{
		// A transport failure is reported with the generic ERROR_UNKNOWN code.
		if( result == false )
		{
			// 通信エラーダイアログ.
			ErrorCodeCheck.instance.DrawPopUp(ERROR_UNKNOWN, ref connect);
		}
		else
		{
			// The WWW response is disposed once the reply has been handled.
			using (WWW wc = notice as WWW)
			{
				var dic = LitJsonMapper.ToDictionary(wc.text);

				Debug.Log( wc.text );

				// error_code is compared as a string, so only the text "0" counts as success.
				if(dic["error_code"].ToString() == "0")
				{
					Dictionary<string, object> status = (dic["user_status"] as List<Dictionary<string, object>>)[0];
					UserData.Clear();
					SaveData.Delete();

					if(Rensaren.Singleton<SNSFacebookManager>.Instance.isSessionValid){
						//FBのセッションが生きているかをチェックし、保険をかけてログアウト
						Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.Logout();
					}
					if(Tutorial.instance != null) {
						Tutorial.instance.ResetData();
					}
					SaveUser.IsUserAgreement = true;
					// These keys are removed from the server's first user_status entry, so
					// SetUserDataWithDictonary does not apply them.
					status.Remove("area_id");
					status.Remove("use_deck");
					status.Remove("deck1");
					status.Remove("deck2");
					status.Remove("deck3");
					status.Remove("deck4");
					status.Remove("deck5");
					status.Remove("leader_monster");
					status.Remove("monster_list_picture_books");
					status.Remove("monster_list_have");
					UserData.SetUserDataWithDictonary(status, true);
					UserData.RecoverStamina();
					// チュートリアル復元.
					UserData.TutorialID = 0;
					SaveUser.TutorialId = string.Empty;
					UserData.TutorialNum = 100;
					UserData.TutorialText = string.Empty;

					if(dic.ContainsKey("token")){
						SaveUser.Token = dic["token"].ToString();
					}
					// Saved before LoadLevel restarts the Title scene, so the restored state
					// survives the reload.
					SaveUser.Single.SaveOnly();
					UnityEngine.Application.LoadLevel("Title");
				}
				else
				{
					int error_code = int.Parse( dic["error_code"].ToString() );

					// Codes 30000 to 39999 get one generic restore-failed popup. For example,
					// 30001 goes here, while 40000 goes to ErrorCodeCheck.
					if(error_code > 29999 && error_code < 40000)
					{
						popup = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, 0, string.Empty, Localization.Localize("MenuEtcDR_RestoreNgStr"), Localization.Localize("Btn_Ok"), string.Empty, 1, 0);
					}
					else
					{
						ErrorCodeCheck.instance.DrawPopUp(error_code, ref connect);
					}
					return;
				}
			}
		}
	}

	private void ConnectWebRestore(string gameID, string pass)
	{
		// Form data and callbacks are cleared first, so repeated OK presses don't stack handlers
		// or send fields twice.
		connect.Clear();
		connect.ClearCallback();
		
		connect.Init(Constants.URLs.API.login_gameid_url);
		connect.AddCallBack(new protectWeb.PWEventDelegate(this, "ConnectEndRestore"));
		
		Debug.Log(gameID);
		// The device's current user ID is sent along with the entered game ID and password.
		connect.AddForm( "user_id", UserData.UserID.ToString(), true );
		connect.AddForm( "game_id", gameID, true );
		connect.AddForm( "lp", pass, true );
		
		connect.Connect();
	}
}
