/*
 * Runs the shop window that spends a crystal to refill stamina. It switches among start,
 * already-full and result windows under one scaling tween. Start resolves the windows, buttons and
 * crystal labels, which Init needs in order to choose between the full and start windows. Pressing
 * the recovery button posts a crystal-use request; on success CallbackAPI applies the returned
 * user status, sets Stamina to MaxStamina locally, then shows the result. Failures open an error
 * popup and keep the current window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using protectWeb;

// LitJson
using LitJson;

/// <summary>
/// MenuShopのスタミナ回復メニュー
/// </summary>
public class MenuShopStaminaRecoveryManager : UISubController
{
	//変数宣言
	/// <summary>
	/// 状態
	/// </summary>
	enum ST
	{
		START = 0,
		MAX_INFO,
		RESULT,
		/// <summary>
		/// MAX must remain last: it sizes stateObj and ends the SetState loop.
		/// </summary>
		MAX	// 必ず最後に置く
	};

	private ST state;

	/// <summary>
	/// Indexed by (int)ST; Start assigns WindowStart, WindowMax and WindowResult.
	/// </summary>
	GameObject [] stateObj;

	UILabel labelCrystalStart;
	UILabel labelCrystalResult;

	UITweener tScale;

	private PopUPWindow popUpWindow = null;

	private PWWebConnect connect = null;

	/// <summary>
	/// Checked in DiscButtonMessage before sending; Init and RecovoryStaminaAPI use the literal 1
	/// instead.
	/// </summary>
	private const int useCrystal = 1;

	void Awake()
	{
		// Entries are null until Start runs, so Init and SetState must come after it.
		stateObj = new GameObject[(int)ST.MAX];

		if( connect == null ) {
			connect = gameObject.AddComponent<PWWebConnect>();
		}
	}

	void Start()
	{
		tScale = transform.FindChild("AnchorTop/Base").GetComponent<UITweener>();

		stateObj[(int)ST.START] = tScale.transform.FindChild("WindowStart").gameObject;
		stateObj[(int)ST.MAX_INFO] = tScale.transform.FindChild("WindowMax").gameObject;
		stateObj[(int)ST.RESULT] = tScale.transform.FindChild("WindowResult").gameObject;

		stateObj[(int)ST.START].transform.FindChild ("BtnBack").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		stateObj[(int)ST.START].transform.FindChild ("BtnRecovery").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		stateObj[(int)ST.MAX_INFO].transform.FindChild ("BtnOk").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		stateObj[(int)ST.RESULT].transform.FindChild ("BtnOk").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		// The wired names BtnBack, BtnRecovery and BtnOk are the strings DiscButtonMessage
		// handles.
		transform.FindChild ("AnchorTop/BtnBack").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;

		labelCrystalStart = stateObj[(int)ST.START].transform.FindChild("LabelCrystal").GetComponent<UILabel>();
		labelCrystalResult = stateObj[(int)ST.RESULT].transform.FindChild("LabelCrystal").GetComponent<UILabel>();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Init()
	{
		// Full stamina shows the full window instead of the start window; the same test is
		// repeated when the button is pressed.
		if( UserData.Stamina >= UserData.MaxStamina ) {
			SetState( ST.MAX_INFO );
		}
		else {
			SetState( ST.START );
		}

		// Enabled only with at least one crystal, whichever window was chosen.
		UIButton btn = stateObj[(int)ST.START].transform.FindChild("BtnRecovery").GetComponent<UIButton>();
		if( btn != null ) {
			if( UserData.Crystal < 1 ) {
				btn.isEnabled = false;
			} else {
				btn.isEnabled = true;
			}
		}

		// Restarts the scale animation from its first frame on every Init.
		tScale.ResetToBeginning();
		tScale.PlayForward();

		GameObject footer = GameObject.Find("Footer");
		if(footer) {
			footer.BroadcastMessage("SetHeaderInfoStr",Localization.Localize("MenuShop_HeaderInfo"),SendMessageOptions.DontRequireReceiver);
		}
	}
	

	/// <summary>
	/// シーン移動時ポップアニメ開始･終了
	/// </summary>
	private void SetScenePopAnm( bool flg )
	{

	}

	/// <summary>
	/// Activates only the window for state and sets that window's crystal label, e.g. Crystal 8
	/// replaces $1 in Str_Num with 8; the full window gets no text.
	/// </summary>
	private void SetState( ST state )
	{
		for (int i = 0; i < (int)ST.MAX; i++) {
			stateObj[i].SetActive((i == (int)state));
		}

		if (state == ST.START) {
			string str = Localization.Localize("Str_Crystal");
			str = str + "  " + Localization.Localize("Str_Num").Replace ("$1",UserData.Crystal.ToString());
			labelCrystalStart.text = str;
		} else if (state == ST.RESULT) {
			string str = Localization.Localize("Str_Crystal");
			str = str + "  " + Localization.Localize("Str_Num").Replace ("$1",UserData.Crystal.ToString());
			labelCrystalResult.text = str;
		}

		this.state = state;
	}
	
	/// <summary>
	/// ボタンイベント登録用
	/// </summary>
	private void DiscButtonMessage( string str )
	{
		switch( str ) {
		case "BtnRecovery":
			// If stamina filled up since Init, the press switches to the full window; without
			// enough crystals it does nothing.
			if( UserData.Stamina >= UserData.MaxStamina ) {
				SetState( ST.MAX_INFO );
			} else {
				if( UserData.Crystal >= useCrystal ) {
					RecovoryStaminaAPI();
				}
			}
			break;
		case "BtnBack":
			// Back and OK both return to MenuShop with the same arguments.
			UIController.Instance.CallMenu( "MenuShop", 0, true, false, true, false );
			break;
		case "BtnOk":
			UIController.Instance.CallMenu( "MenuShop", 0, true, false, true, false );
			break;
		}
	}

	// クリスタルでスタミナ回復
	void RecovoryStaminaAPI()
	{
		if( connect == null ) {
			connect = gameObject.AddComponent<PWWebConnect>();
		}

		// Request type for stamina recovery; the box and friend menus post other values to the
		// same URL.
		int use_type = 1;
		long use_crystals = 1;
		long use_crystals_free = 0;
		// Free crystals go first. With CrystalFree 0, use_crystals_free becomes 1 and use_crystals
		// 0, so the body sends use_crystals 1 and use_crystals_free 0; no amount field is added
		// for stamina.
		if( UserData.CrystalFree < use_crystals ) {
			use_crystals_free = use_crystals - UserData.CrystalFree;
			use_crystals = UserData.CrystalFree;
		}
		
		JsonData data = new JsonData();
		data["use_crystals"] = use_crystals_free;
		data["use_crystals_free"] = use_crystals;
		
		connect.Init( Constants.URLs.API.use_crystal_url, false, false );
		// Looked up by the name string, so CallbackAPI must not be renamed.
		connect.AddCallBack( new PWEventDelegate(this, "CallbackAPI") );
		connect.AddForm( "use_type", use_type.ToString(), false );
		connect.AddForm( "user_id", SaveUser.UserId, true );
		connect.AddForm( "update_data", data.ToJson(), true );
		// Sends the token only when one is saved.
		if( string.IsNullOrEmpty( SaveUser.Token ) == false ) {
			connect.AddForm( "token", SaveUser.Token, true );
		}
		connect.Check();
		connect.Connect();
	}

	/// <summary>
	/// Any of three failures (flag false, WWW error, error_code not "0") opens the same popup and
	/// returns early. Success applies user_status[0], forces stamina full, then shows the result
	/// window.
	/// </summary>
	private void CallbackAPI( bool flg, object obj )
	{
		if( flg ) {
			using( WWW www = obj as WWW ) {
				if( string.IsNullOrEmpty(www.error) ) {
					Debug.Log( www.text );

					Dictionary<string, object> dict = LitJsonMapper.ToDictionary(www.text);
					string error_code = dict.GetSafeValue("error_code").ToString();
					if( error_code != "0" ) {
						popUpWindow = PopUPManager.Single.CreateWindow( gameObject, gameObject, 11, 0 );
						return;
					}

					List<Dictionary<string, object>> user_status = dict["user_status"] as List<Dictionary<string, object>>;
					// Only the first entry of user_status is applied.
					UserData.SetUserDataWithDictonary( user_status[0], false );

				} else {
					popUpWindow = PopUPManager.Single.CreateWindow( gameObject, gameObject, 11, 0 );
					return;
				}
			}
		} else {
			popUpWindow = PopUPManager.Single.CreateWindow( gameObject, gameObject, 11, 0 );
			return;
		}

		// Set after the server status is applied, so stamina shows full even if the returned
		// status carried a lower value.
		UserData.Stamina = UserData.MaxStamina;
		
		SetState( ST.RESULT );
	}

	/// <summary>
	/// Removes the error popup opened by CallbackAPI and clears the field; it does nothing when
	/// none is open.
	/// </summary>
	private void PopButtonYes(string other)
	{
		if( popUpWindow != null ) {
			popUpWindow = popUpWindow.DestroyPopUP();
			popUpWindow = null;
		}
	}
	
	private void ClosePopUp()
	{
		UIController.Instance.CloseMenu();
	}
	
	/// <summary>
	/// シーン移動確認
	/// </summary>
	private void SceneOutMessage( SceneRoot root )
	{
		// Reset to true by CheckSceneOut.
		root.isSceneOut = false;
		
		SetScenePopAnm( false );
		
		StartCoroutine( CheckSceneOut( root ) );
	}
	
	/// <summary>
	/// isAnm never becomes true, so the loop breaks at once and the root is released one frame
	/// after SceneOutMessage.
	/// </summary>
	private IEnumerator CheckSceneOut( SceneRoot root )
	{
		yield return 0;
		while(true) {
			bool isAnm = false;
			
			if( isAnm ) {
				// アニメ中なので次フレームで判定
				yield return 0;
			} else {
				break;
			}
		}
		
		root.isSceneOut = true;
	}
}
