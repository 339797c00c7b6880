/*
 * Runs the shop window that spends crystals to add monster box slots. It follows the same
 * three-window flow as the friend-list menu, with a fixed cap of 600 slots deciding when the limit
 * window appears. Start must first resolve the windows, buttons and labels. After that, Init picks
 * a window and gates the extend button on UserData.Crystal. A successful crystal-use response
 * refreshes UserData before the result window shows the new crystal and box counts; any failure
 * opens an error popup instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using protectWeb;
using LitJson;

/// <summary>
/// MenuShopのモンスターBOX拡張メニュー
/// </summary>
public class MenuShopExtMonsterBoxManager : UISubController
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
		/// MAX must stay last because it is the array length and the loop bound in SetState.
		/// </summary>
		MAX	// 必ず最後に置く
	};
	
	private ST state;
	
	/// <summary>
	/// One window per state, indexed by (int)ST and assigned in Start.
	/// </summary>
	GameObject [] stateObj;
	
	UILabel labelCrystalStart;
	UILabel labelCrystalResult;
	UILabel labelBoxStart;
	UILabel labelBoxResult;
	
	UITweener tScale;
	
	private PopUPWindow popUpWindow = null;
	
	private PWWebConnect connect = null;
	
	/// <summary>
	/// Cost checked against UserData.Crystal before the button is enabled and before the request is
	/// sent.
	/// </summary>
	private int useCrystal = 1;
	/// <summary>
	/// Slots requested per purchase, sent as add_max_monster.
	/// </summary>
	private int addBoxNum = 5;
	
	void Awake()
	{
		// Entries remain null until Start fills them, so Init and SetState depend on Start having
		// run.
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
		stateObj[(int)ST.START].transform.FindChild ("BtnExtension").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		stateObj[(int)ST.MAX_INFO].transform.FindChild ("BtnOk").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		stateObj[(int)ST.RESULT].transform.FindChild ("BtnOk").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		// Only the button names wired here reach the switch in DiscButtonMessage: BtnBack,
		// BtnExtension and BtnOk.
		transform.FindChild ("AnchorTop/BtnBack").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		
		labelCrystalStart = stateObj[(int)ST.START].transform.FindChild("LabelCrystal").GetComponent<UILabel>();
		labelCrystalResult = stateObj[(int)ST.RESULT].transform.FindChild("LabelCrystal").GetComponent<UILabel>();
		// The child is named LabelMonstarBox in the hierarchy, so the lookup string must match
		// that spelling.
		labelBoxStart = stateObj[(int)ST.START].transform.FindChild("LabelMonstarBox").GetComponent<UILabel>();
		labelBoxResult = stateObj[(int)ST.RESULT].transform.FindChild("LabelMonstarBox").GetComponent<UILabel>();
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void Init()
	{
		// At 600 or more slots the limit window replaces the start window; the same cap is checked
		// again on the button press.
		if( UserData.MaxMonster >= 600 ) {
			SetState( ST.MAX_INFO );
		}
		else {
			SetState( ST.START );
		}
		
		// Set regardless of the chosen state; with useCrystal 1, a player with 0 crystals sees the
		// button disabled.
		UIButton btn = stateObj[(int)ST.START].transform.FindChild("BtnExtension").GetComponent<UIButton>();
		if( btn != null ) {
			if( UserData.Crystal < useCrystal ) {
				btn.isEnabled = false;
			} else {
				btn.isEnabled = true;
			}
		}
		
		// Replays the scale-in from its beginning on every Init.
		tScale.ResetToBeginning();
		tScale.PlayForward();
		
		GameObject footer = GameObject.Find("Footer");
		if(footer) {
			footer.BroadcastMessage("SetHeaderInfoStr",Localization.Localize("MenuShop_HeaderInfo"),SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
	}
	
	/// <summary>
	/// シーン移動時ポップアニメ開始･終了
	/// </summary>
	private void SetScenePopAnm( bool flg )
	{
		
	}
	
	/// <summary>
	/// Shows only the window for state, then fills its labels from UserData. For example,
	/// MaxMonster 300 replaces $1 in the Str_Num template with 300 after the
	/// MenuShopEM_NowMonsterBox caption. The limit window keeps its labels untouched.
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
			
			str = Localization.Localize("MenuShopEM_NowMonsterBox");
			str = str + "  " + Localization.Localize("Str_Num").Replace ("$1",UserData.MaxMonster.ToString());
			labelBoxStart.text = str;
		} else if (state == ST.RESULT) {
			string str = Localization.Localize("Str_Crystal");
			str = str + "  " + Localization.Localize("Str_Num").Replace ("$1",UserData.Crystal.ToString());
			labelCrystalResult.text = str;
			
			str = Localization.Localize("MenuShopEM_NowMonsterBox");
			str = str + "  " + Localization.Localize("Str_Num").Replace ("$1",UserData.MaxMonster.ToString());
			labelBoxResult.text = str;
		}
		
		this.state = state;
	}
	
	/// <summary>
	/// ボタンイベント登録用
	/// </summary>
	private void DiscButtonMessage( string str )
	{
		switch( str ) {
		case "BtnExtension":
			// When below the cap but short of crystals, the press does nothing, matching the
			// disabled button.
			if( UserData.MaxMonster >= 600 ) {
				SetState( ST.MAX_INFO );
			} else {
				if( UserData.Crystal >= useCrystal ) {
					AddMonsterBoxAPI();
				}
			}
			break;
		case "BtnBack":
			// Back and OK both return to MenuShop with identical arguments.
			UIController.Instance.CallMenu( "MenuShop", 0, true, false, true, false );
			break;
		case "BtnOk":
			UIController.Instance.CallMenu( "MenuShop", 0, true, false, true, false );
			break;
		}
	}
	
	// クリスタルを使ってモンスター枠を拡張
	void AddMonsterBoxAPI()
	{
		if( connect == null ) {
			connect = gameObject.AddComponent<PWWebConnect>();
		}
		
		// Request type for the box extension; the friend and stamina menus use other values on the
		// same URL.
		int use_type = 4;
		long use_crystals = (long)useCrystal;
		long use_crystals_free = 0;
		// Free crystals are taken first. With CrystalFree 0, use_crystals_free becomes 1 and
		// use_crystals 0, so the body carries use_crystals 1 and use_crystals_free 0. With
		// CrystalFree 3, the body carries use_crystals 0 and use_crystals_free 1.
		if( UserData.CrystalFree < use_crystals ) {
			use_crystals_free = use_crystals - UserData.CrystalFree;
			use_crystals = UserData.CrystalFree;
		}
		
		JsonData data = new JsonData();
		data["use_crystals"] = use_crystals_free;
		data["use_crystals_free"] = use_crystals;
		data["add_max_monster"] = addBoxNum;
		
		connect.Init( Constants.URLs.API.use_crystal_url, false, false );
		// Bound by name, so CallbackAPI must keep this exact name.
		connect.AddCallBack( new PWEventDelegate(this, "CallbackAPI") );
		connect.AddForm( "use_type", use_type.ToString(), false );
		connect.AddForm( "user_id", SaveUser.UserId, true );
		connect.AddForm( "update_data", data.ToJson(), true );
		// No token field is sent when none is saved.
		if( string.IsNullOrEmpty( SaveUser.Token ) == false ) {
			connect.AddForm( "token", SaveUser.Token, true );
		}
		connect.Check();
		connect.Connect();
	}
	
	/// <summary>
	/// Each failure path (connection flag false, WWW error, error_code other than "0") opens one
	/// popup and returns early; only full success reaches SetState(ST.RESULT).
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
					
					// Only the first element is used; its values must be in UserData before
					// SetState reads them for the result labels.
					List<Dictionary<string, object>> user_status = dict["user_status"] as List<Dictionary<string, object>>;
					// UserDataの更新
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
	/// Destroys the error popup and drops the reference; it is a no-op when no popup is open.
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
		// Cleared here and set back to true by CheckSceneOut.
		root.isSceneOut = false;
		
		SetScenePopAnm( false );
		
		StartCoroutine( CheckSceneOut( root ) );
	}
	
	/// <summary>
	/// With isAnm fixed to false, this waits one frame and then releases the scene root.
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
