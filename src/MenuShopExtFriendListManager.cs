/*
 * Runs the shop window that spends crystals to enlarge the friend list. It switches among three
 * windows (start, limit reached, result) that sit under one scaling tween. Start must first look
 * up the windows, buttons and labels; Init then picks the start or limit window and enables the
 * extend button only when UserData.Crystal covers useCrystal. Pressing extend posts a crystal-use
 * request through PWWebConnect. CallbackAPI then either opens an error popup or copies the
 * returned user status into UserData and shows the result window, while the Back and OK buttons
 * return to MenuShop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using protectWeb;

// LitJson
using LitJson;

/// <summary>
/// MenuShopのフレンドリスト拡張メニュー
/// </summary>
public class MenuShopExtFriendListManager : UISubController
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
		/// MAX is the window count: it sizes stateObj and bounds the SetState loop, so a new state
		/// has to be inserted before it.
		/// </summary>
		MAX	// 必ず最後に置く
	};

	private ST state;

	/// <summary>
	/// Indexed by (int)ST and filled in Start with WindowStart, WindowMax and WindowResult, one
	/// entry per state below MAX.
	/// </summary>
	GameObject [] stateObj;

	UILabel labelCrystalStart;
	UILabel labelCrystalResult;
	UILabel labelFriendStart;
	UILabel labelFriendResult;

	UITweener tScale;

	private PopUPWindow popUpWindow = null;

	private PWWebConnect connect = null;

	/// <summary>
	/// Crystal cost of one extension: Init disables the button and DiscButtonMessage skips the
	/// request when UserData.Crystal is below it.
	/// </summary>
	private int useCrystal = 1;
	private int addFriendListCnt = 1;
	/// <summary>
	/// Sent as add_max_friend in the request body built by AddExtFriendListAPI.
	/// </summary>
	private int addFriendNum = 5;

	void Awake()
	{
		// Only the array is made here; its entries stay null until Start runs, so SetState and
		// Init must not run before Start.
		stateObj = new GameObject[(int)ST.MAX];

		if( connect == null ) {
			connect = gameObject.AddComponent<PWWebConnect>();
		}
	}

	void Start()
	{
		// All three windows are children of this tweened base, so playing tScale scales whichever
		// window is currently active.
		tScale = transform.FindChild("AnchorTop/Base").GetComponent<UITweener>();

		stateObj[(int)ST.START] = tScale.transform.FindChild("WindowStart").gameObject;
		stateObj[(int)ST.MAX_INFO] = tScale.transform.FindChild("WindowMax").gameObject;
		stateObj[(int)ST.RESULT] = tScale.transform.FindChild("WindowResult").gameObject;

		// The button names wired here (BtnBack, BtnExtension, BtnOk) are the cases
		// DiscButtonMessage switches on.
		stateObj[(int)ST.START].transform.FindChild ("BtnBack").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		stateObj[(int)ST.START].transform.FindChild ("BtnExtension").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		stateObj[(int)ST.MAX_INFO].transform.FindChild ("BtnOk").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		stateObj[(int)ST.RESULT].transform.FindChild ("BtnOk").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		transform.FindChild ("AnchorTop/BtnBack").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;

		labelCrystalStart = stateObj[(int)ST.START].transform.FindChild("LabelCrystal").GetComponent<UILabel>();
		labelCrystalResult = stateObj[(int)ST.RESULT].transform.FindChild("LabelCrystal").GetComponent<UILabel>();
		labelFriendStart = stateObj[(int)ST.START].transform.FindChild("LabelFriendList").GetComponent<UILabel>();
		labelFriendResult = stateObj[(int)ST.RESULT].transform.FindChild("LabelFriendList").GetComponent<UILabel>();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	private void Init()
	{
		Debug.Log ("UserData.MaxAddFriendList : " + UserData.MaxAddFriendList);
		Debug.Log ("UserData.maximumAddFriendList : " + UserData.maximumAddFriendList);

		// Reaching the extension-count limit opens the limit window at once; the 100-friend cap is
		// checked only when the button is pressed.
		if( UserData.MaxAddFriendList >= (int)UserData.maximumAddFriendList ) {
			SetState( ST.MAX_INFO );
		}
		else {
			SetState( ST.START );
		}

		// Runs whichever state was chosen, because the button lives in the start window; with
		// useCrystal at 1 it is disabled only when the player holds no crystals.
		UIButton btn = stateObj[(int)ST.START].transform.FindChild("BtnExtension").GetComponent<UIButton>();
		if( btn != null ) {
			if( UserData.Crystal < useCrystal ) {
				btn.isEnabled = false;
			} else {
				btn.isEnabled = true;
			}
		}

		// Restarts the pop-in scale from its first frame each time the menu is initialised.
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
	/// Activates exactly the window for state and hides the rest, then refreshes that window's two
	/// labels from UserData; the limit window gets no label text. Each label is a localized
	/// caption, two spaces, then a count template with $1 replaced, e.g. Crystal 12 puts 12 where
	/// $1 stood.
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

			str = Localization.Localize("MenuShopEF_NowFriendList");
			str = str + "  " + Localization.Localize("Str_NumPeople").Replace ("$1",UserData.MaxFriend.ToString());
			labelFriendStart.text = str;
		} else if (state == ST.RESULT) {
			string str = Localization.Localize("Str_Crystal");
			str = str + "  " + Localization.Localize("Str_Num").Replace ("$1",UserData.Crystal.ToString());
			labelCrystalResult.text = str;

			str = Localization.Localize("MenuShopEF_NowFriendList");
			str = str + "  " + Localization.Localize("Str_NumPeople").Replace ("$1",UserData.MaxFriend.ToString());
			labelFriendResult.text = str;
		}

		this.state = state;
	}
	
	/// <summary>
	/// ボタンイベント登録用
	/// </summary>
	private void DiscButtonMessage( string str )
	{
		Debug.Log ("DiscButtonMessage:" + str);
		switch( str ) {
		case "BtnExtension":
			// Rechecks at press time: 100 friend slots or the extension-count limit both divert to
			// the limit window, and with too few crystals the press does nothing.
			if( UserData.MaxFriend >= 100 || UserData.MaxAddFriendList >= UserData.maximumAddFriendList ) {
				SetState( ST.MAX_INFO );
			} else {
				if( UserData.Crystal >= useCrystal ) {
					AddExtFriendListAPI();
				}
			}
			break;
		case "BtnBack":
			UIController.Instance.CallMenu( "MenuShop", 0, true, false, true, false );
			break;
		case "BtnOk":
			UIController.Instance.CallMenu( "MenuShop", 0, true, false, true, false );
			break;
		}
	}

	// クリスタルを使ってフレンド枠を拡張
	void AddExtFriendListAPI()
	{
		if( connect == null ) {
			connect = gameObject.AddComponent<PWWebConnect>();
		}

		// Request type for a friend-list extension; the monster box and stamina menus post other
		// values to the same URL.
		int use_type = 5;
		long use_crystals = (long)useCrystal;
		long use_crystals_free = 0;
		// Free crystals are spent first and any shortfall comes from the rest. Example: useCrystal
		// 1 and CrystalFree 0 leave use_crystals_free 1 and use_crystals 0, so the body below
		// carries use_crystals 1 and use_crystals_free 0.
		if( UserData.CrystalFree < use_crystals ) {
			use_crystals_free = use_crystals - UserData.CrystalFree;
			use_crystals = UserData.CrystalFree;
		}
		
		JsonData data = new JsonData();
		data["use_crystals"] = use_crystals_free;
		data["use_crystals_free"] = use_crystals;
		data["add_max_friend"] = addFriendNum;
		
		connect.Init( Constants.URLs.API.use_crystal_url, false, false );
		// The callback is bound by the method name string, so renaming CallbackAPI would detach
		// the response handling.
		connect.AddCallBack( new PWEventDelegate(this, "CallbackAPI") );
		connect.AddForm( "use_type", use_type.ToString(), false );
		connect.AddForm( "user_id", SaveUser.UserId, true );
		connect.AddForm( "update_data", data.ToJson(), true );
		// The token field is left out when no token is saved.
		if( string.IsNullOrEmpty( SaveUser.Token ) == false ) {
			connect.AddForm( "token", SaveUser.Token, true );
		}
		connect.Check();
		connect.Connect();
	}

	/// <summary>
	/// A failed connection, a WWW error or an error_code other than "0" each open the same popup
	/// and leave the current window unchanged. Only success updates UserData and moves to the
	/// result window.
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
					// Only the first user_status entry is applied; SetState below then reads the
					// updated Crystal and MaxFriend for its labels.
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
		
		SetState( ST.RESULT );
	}

	/// <summary>
	/// Closes the error popup opened by CallbackAPI and clears the reference; a second call does
	/// nothing.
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
		// Holds the scene root from leaving until CheckSceneOut sets the flag back to true.
		root.isSceneOut = false;
		
		SetScenePopAnm( false );
		
		StartCoroutine( CheckSceneOut( root ) );
	}
	
	/// <summary>
	/// isAnm is always false here, so after one frame the loop exits on its first pass and the
	/// scene may leave.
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
