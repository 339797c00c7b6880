/*
 * Lists SNS friends who can be invited, ten per page, with left and right paging buttons, and
 * sends an invite for the tapped entry. Init clears the state and asks SNSFacebookManager for
 * invitable friends; on completion, CreateObject builds the first page from
 * SNSFB_SDK.invitable_friends. Entries are stored in invite_grid_obj_list, keyed by their index in
 * that list, and each is also named with that index. Tapping an entry stores the index in
 * invitable_index and opens a request dialog. On success, GraphComplete shows a popup and reports
 * the invite to the server through InviteUpdateAPI. CallbackAPI reads a server reply carrying
 * invite_fbid_list and, on code "0", starts the same invitable-friends request.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
using System;
using protectWeb;
using Facebook.MiniJSON;
using Facebook;

public class MenuFriendSNSRequestManager : UISubController {


	#region Fields

	/// <summary>
	/// Lower bound that OnClickLeft clamps pageNo to.
	/// </summary>
	private const int minPageNo = 0;

	private PopUPWindow window;

	/// <summary>
	/// Popup.
	/// </summary>
	public GameObject popupObj;
	/// <summary>
	/// Grid.
	/// </summary>
	public GameObject grid;

	/// <summary>
	/// No Label.
	/// </summary>
	public UILabel noFriendLabel;

	/// <summary>
	/// Invite to API.
	/// </summary>
	private List<string> invite_fbid_list = new List<string>();

	/// <summary>
	/// List.
	/// </summary>
	private Dictionary<int, GameObject> invite_grid_obj_list = new Dictionary<int, GameObject>();

	/// <summary>
	/// Mini Window.
	/// </summary>
	private int invitable_index = -1;

	/// <summary>
	/// Connect.
	/// </summary>
	private PWWebConnect connect;

	/// <summary>
	/// List Prefub.
	/// </summary>
	private GameObject listPrefub;

	/// <summary>
	/// Obj Number.
	/// </summary>
	private int createObjNum = 10;

	/// <summary>
	/// Page Number.
	/// </summary>
	private int pageNo;

	/// <summary>
	/// Left Change Button.
	/// </summary>
	public UIButton leftChangeObj;

	/// <summary>
	/// Right Change Button.
	/// </summary>
	public UIButton RightChangeObj;

	/// <summary>
	/// Scroll Bar.
	/// </summary>
	public UIScrollBar scrollBar;


	public int DebugFriendNum = 1;

	#endregion

	#region MonoBehaviour methods

	void Awake () {

		// Adds the web connection component only once, even if Awake were to run on an object that
		// already set it.
		if (connect == null)
		{
			connect = base.gameObject.AddComponent<PWWebConnect>();
		}

		// The public fields used here must be assigned on the object before Awake runs.
		noFriendLabel.text = string.Empty;

		noFriendLabel.enabled = false;

		leftChangeObj.onClick.Add (new EventDelegate(this, "OnClickLeft"));
		RightChangeObj.onClick.Add (new EventDelegate(this, "OnClickRight"));

		GameObject btnReObj = gameObject.transform.FindChild("AncherTop/BtnRequest/Label").gameObject;
		btnReObj.GetComponent<UILabel>().text = Localization.Localize("Btn_Request");
		
		GameObject btnSeachObj = gameObject.transform.FindChild("AncherTop/BtnSearch/Label").gameObject;
		btnSeachObj.GetComponent<UILabel>().text = Localization.Localize("Btn_Search");

	}
	#endregion


	/// <summary>
	/// Init this instance.
	/// </summary>
	public override void Init()
	{
		//クリア
		if (invite_fbid_list.Count > 0) 
		{
			invite_fbid_list.Clear();
		}

		// Destroys entries left over from a previous visit before the list is requested again.
		if (invite_grid_obj_list.Count != 0)
		{
			ClearListObjects();
		}
		
		pageNo = 0;

		// Both paging buttons stay hidden until CreateObject or the paging handlers decide which
		// ones apply.
		leftChangeObj.gameObject.SetActive(false);
		RightChangeObj.gameObject.SetActive (false);

		invitable_index = -1;
		
		//招待できるSNSフレンドをリクエスト
		InvitableFriendsRequest();
	}

	public override void Close()
	{
		ClearListObjects();
		invitable_index = -1;
	}

	#region API Network

	/// <summary>
	/// API List.
	/// </summary>
	private void ConnectAPIList()
	{
		// Clear comes before Init here and in InviteUpdateAPI, because both reuse the single
		// connect component.
		connect.Clear();
		
		// リクエストの作成

		connect.Init (Constants.URLs.API.invite_facebook_list_url, false, false);
		connect.AddCallBack(new PWEventDelegate(this, "CallbackAPI"));
		
		connect.AddForm ("user_id", UserData.UserID.ToString());					//ユーザID
		connect.AddForm ("token", SaveUser.Token );									//セッショントークン
		connect.AddForm ("fbid", SNSFB_SDK.user.id );								//自FBのID

		connect.Connect();
	}

	/// <summary>
	/// Calls back.
	/// </summary>
	/// <param name="result">Result.</param>
	/// <param name="notice">Notice.</param>
	private void CallbackAPI(bool result, object notice)
	{
		if (result) {
			using (WWW www = notice as WWW) {
				if (string.IsNullOrEmpty(www.error)) {
					
					Debug.Log ( www.text );

					string error_code = string.Empty;

					// Walks the JSON token by token. A key token is recognised by its string
					// value, and the next Read moves to that key's value. For example,
					// {"error_code":0,"invite_fbid_list":["a","b"]} gives error_code "0" and a
					// list of a and b.
					JsonReader reader = new JsonReader(www.text);
					while (reader.Read())
					{
						JsonToken token = reader.Token;

						string key = reader.Value != null ? ( reader.Value ).ToString() : string.Empty;
						
						if (key == "error_code")
						{
							// Moves to the value token so it can be read as the error code.
							reader.Read();
							error_code = ( reader.Value ).ToString();
							
						}
						else if (key == "error_text")
						{
							// Skips past the error_text value so it is not mistaken for a key.
							reader.Read();
										
						}
						else if (key == "invite_fbid_list")		//申請中一覧
						{
							Rensaren.Debugger.PushLog("invite_fbid_list");
							
							// Reads until the first ArrayEnd or ObjectEnd. An ArrayStart or
							// ObjectStart starts a fresh list, and every other token's value is
							// added as a string.
							while (reader.Read())
							{
								
								token = reader.Token;

								if (token == JsonToken.ArrayStart)
								{
									invite_fbid_list = new List<string>();
								}
								else if (token == JsonToken.ArrayEnd)
								{
									break;						
								}
								else if (token == JsonToken.ObjectStart)
								{
									invite_fbid_list = new List<string>();
								}
								else if (token == JsonToken.ObjectEnd)
								{
									break;						
								}
								else
								{
									if (invite_fbid_list != null)
									{
										Rensaren.Debugger.PushLog( ( reader.Value ).ToString() );
										invite_fbid_list.Add((reader.Value).ToString());
									}
									
								}
							}
						}
					}


					//0 == 通信成功
					if (error_code == "0") {
							
						InvitableFriendsRequest();
							
					}else {
						// 不正な通信
						ErrorCodeCheck.instance.DrawPopUp(int.Parse(error_code),ref connect,false,false,true);		
					}
					

				} else {
					// WWW関係はエラーコード-1
					ErrorCodeCheck.instance.DrawPopUp(-1,ref connect,false,false,true);
				}
			}
		}else{
			// WWW関係はエラーコード-1
			ErrorCodeCheck.instance.DrawPopUp(-1,ref connect,false,false,true);
		}
		
	}
	
	#endregion
	
	#region Invitable Callback

	/// <summary>
	/// Invitables the friends request.
	/// </summary>
	private void InvitableFriendsRequest()
	{
		// Clears the manager before registering this class's handlers by method name.
		// InvitableFriendsComplete then receives the result.
		Rensaren.Singleton<SNSFacebookManager>.Instance.Clear();
		Rensaren.Singleton<SNSFacebookManager>.Instance.getInvitableFriendsCompleteEvent = new SNSFacebookManager.SNSFacebookEvent(this, "InvitableFriendsComplete");
		Rensaren.Singleton<SNSFacebookManager>.Instance.getInvitableFriendsErrorEvent = new SNSFacebookManager.SNSFacebookEvent(this, "InvitableFriendsError");

		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.getInvitableFriendList ();
	}

	/// <summary>
	/// Invitables the friends complete.
	/// </summary>
	private void InvitableFriendsComplete()
	{
		Rensaren.Debugger.PushLog ("invitable_friends : " + SNSFB_SDK.invitable_friends.Count );

		//取得したSNSフレンドを生成
		CreateObject(0);
	}
	
	/// <summary>
	/// Invitables the friends error.
	/// </summary>
	/// <param name="result">Result.</param>
	private void InvitableFriendsError(object result)
	{
		
	}
	#endregion
	
	#region AppRequests
	/// <summary>
	/// Apps the requests.
	/// </summary>
	private void AppRequests(string ids)
	{
		Rensaren.Singleton<SNSFacebookManager>.Instance.Clear();
		Rensaren.Singleton<SNSFacebookManager>.Instance.dialogComplete = new SNSFacebookManager.SNSFacebookEvent(this, "GraphComplete");
		Rensaren.Singleton<SNSFacebookManager>.Instance.dialogFailed = new SNSFacebookManager.SNSFacebookEvent(this, "GraphError");
		
		string message = "Here is a new Requests dialog...";

		Dictionary<string,string> query = new Dictionary<string,string>(){
			{"app_id", FB.AppId},
			{"message", message},
			{"to", ids},
		};

		// ids holds the single user ID passed by OnPushInvitable. GraphComplete or GraphError is
		// called when the dialog ends.
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.InivitableRequest (string.Empty, message, ids);
	}
	
	/// <summary>
	/// Graphs the complete.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void GraphComplete (object obj)
	{

		// Finds the tapped entry through invitable_index, which OnPushInvitable set before the
		// dialog opened.
		SNSFriendsMiniWindow _window = invite_grid_obj_list[invitable_index].GetComponent<SNSFriendsMiniWindow>();

		Rensaren.Debugger.PushLog (_window.publicData.userID);
		
		OpenPopup (_window.publicData);
		
		// Sends the friend's user name, which is posted as invite_fbname.
		InviteUpdateAPI (_window.publicData.userName);

		invitable_index = -1;
	}
	
	/// <summary>
	/// Graphs the error.
	/// </summary>
	/// <param name="obj">Object.</param>
	private void GraphError (object obj)
	{
		invitable_index = -1;
	}

	#endregion

	#region Update API Data
	private void InviteUpdateAPI(string target_fbid)
	{

		Rensaren.Debugger.PushLog ("target_fbid : " + target_fbid);

		connect.Clear();
		
		// リクエストの作成

		connect.Init (Constants.URLs.API.invite_facebook_update_url, false, false);
		connect.AddCallBack(new PWEventDelegate(this, "CallbackAPIUpdate"));
		
		connect.AddForm ("user_id", UserData.UserID.ToString());					//ユーザID
		connect.AddForm ("token", SaveUser.Token );									//セッショントークン
		connect.AddForm ("fbid", SNSFB_SDK.user.id );								//自FBのID
		connect.AddForm ("invite_fbname", target_fbid );

		connect.Connect();

	}

	private void CallbackAPIUpdate(bool result, object notice)
	{
		if (result) {
			using (WWW www = notice as WWW) {
				if (string.IsNullOrEmpty(www.error)){
					int nResult;			
					Dictionary<string, object> response = LitJsonMapper.ToDictionary(www.text);
					// GetSafeValue result is parsed as an int; code 0 needs no further action.
					nResult = int.Parse(response.GetSafeValue("error_code").ToString());
					
					//0 == 通信成功
					if (nResult == 0){

					}
					else{
						ErrorCodeCheck.instance.DrawPopUp(nResult,ref connect,false,false,true);
					}
				}
				else
				{
					// WWW関係はエラーコード-1
					ErrorCodeCheck.instance.DrawPopUp(-1,ref connect,false,false,true);	
				}
			}
		}else{
			// WWW関係はエラーコード-1
			ErrorCodeCheck.instance.DrawPopUp(-1,ref connect,false,false,true);
		}
	}

	#endregion
	
	/// <summary>
	/// Push.
	/// </summary>
	/// <param name="objName">Object name.</param>
	void OnPushInvitable (string objName)
	{
		long value;
				
		// objName is the entry's object name, which CreateObject set to its friend index. Names
		// that are not numbers are ignored.
		if (long.TryParse(objName, out value))
		{
			int index = int.Parse (objName);
			
			Rensaren.Debugger.PushLog ("index : " + index);
			
			// Indexes not on the current page are not in the dictionary, so presses for them do
			// nothing.
			if (invite_grid_obj_list.ContainsKey(index))
			{
				SNSFriendsMiniWindow _window = invite_grid_obj_list[index].GetComponent<SNSFriendsMiniWindow>();
				
				invitable_index = index;
				
				AppRequests (_window.publicData.userID);
			}
		}
	}
	
	/// <summary>
	/// Builds entries startNum through startNum + 9 that exist in invitable_friends. For example,
	/// with 23 friends and startNum 20, only entries 20, 21 and 22 are created.
	/// </summary>
	void CreateObject(int startNum)
	{
		listPrefub = Resources.Load ("Prefab/SNSFriendsMiniWindow") as GameObject;

		int createMax = createObjNum + startNum;

		for (int i = startNum; i < createMax; i++)
		{

			if (SNSFB_SDK.invitable_friends.Count > i)
			{
				Facebook.FriendData friendData = SNSFB_SDK.invitable_friends[i];

				GameObject listObj = Instantiate(listPrefub, new Vector3(), new Quaternion()) as GameObject;
				listObj.transform.parent = grid.transform;
				listObj.transform.localPosition = new Vector3();
				listObj.transform.localScale = Vector3.one;
				listObj.name = i.ToString();
			
				SNSFriendsMiniWindow _window = listObj.GetComponent<SNSFriendsMiniWindow>();
				_window.Init(friendData, this);
			
				invite_grid_obj_list.Add (i, listObj);

			}

		}


		//右を表示
		if (SNSFB_SDK.invitable_friends.Count > createMax && pageNo == 0)
		{
			leftChangeObj.gameObject.SetActive (false);
			RightChangeObj.gameObject.SetActive (true);
		}


		SortObject ();
	}

	
	/// <summary>
	/// After the grid's own layout, places entries 100 units apart from the top in key order. For
	/// example, page 1's keys 10–19 get y = 0, -100, … -900.
	/// </summary>
	void SortObject()
	{
		
		UIGrid _grid = grid.GetComponent<UIGrid> ();
		_grid.repositionNow = true;
		_grid.Reposition ();
		
		int value = 100;
		int startValue = 0;
		for (int i = 0; i <= SNSFB_SDK.invitable_friends.Count; i++)
		{
			if (invite_grid_obj_list.ContainsKey (i))
			{
				invite_grid_obj_list[i].transform.localPosition = new Vector3(0, startValue, 0);
				startValue -= value;
			}		
		}

		scrollBar.value = 0.0f;
	}
	
	void ClearListObjects()
	{
		if (invite_grid_obj_list.Count > 0)
		{
			foreach(GameObject obj in invite_grid_obj_list.Values)
			{
				// Unity's Destroy takes effect at the end of the frame; the dictionary is emptied
				// at once so new entries can reuse the same keys.
				Destroy(obj);
			}
			
			invite_grid_obj_list.Clear();
		}

		scrollBar.value = 0.0f;
	}
	
	void DiscButtonMessage (string str)
	{
		// The two checks are independent; a name matching neither does nothing.
		if (str.Equals ("BtnBack"))
		{
			UIController.Instance.CallMenu("MenuFriendSearchMain", 0, true, false, true, false);
		}
		if (str.Equals ("BtnRequest"))
		{
			UIController.Instance.CallMenu("MenuFriendRequest", 0, true, false, true, false);
		}
		
	}

	/// <summary>
	/// Raises the click right event.
	/// </summary>
	private void OnClickRight(){

		pageNo++;
		
		// Index of the first entry on the new page, after the increment.
		int createMax = pageNo * createObjNum;
		
		ClearListObjects ();
		
		Rensaren.Debugger.PushLog ("(createMax + createObjNum) : " + (createMax + createObjNum));
		Rensaren.Debugger.PushLog ("SNSFaceBook.invitable_friends : " + SNSFB_SDK.invitable_friends.Count);
		
		// Hides the right button when this page reaches the end. With 25 friends, page 1 (10–19)
		// keeps it shown because 20 < 25. Page 2 gives 30 ≥ 25, so it is hidden. With exactly 20
		// friends, page 1 already hides it.
		if (createMax + createObjNum >= SNSFB_SDK.invitable_friends.Count)
		{
			leftChangeObj.gameObject.SetActive (true);
			RightChangeObj.gameObject.SetActive (false);
		}
		else
		{
			leftChangeObj.gameObject.SetActive (true);;
			RightChangeObj.gameObject.SetActive (true);
		}

		scrollBar.value = 0.0f;
		
		UIGrid _grid = grid.GetComponent<UIGrid> ();
		_grid.repositionNow = true;
		_grid.Reposition ();
		
		CreateObject (createMax);
	}

	/// <summary>
	/// Raises the click left event.
	/// </summary>
	private void OnClickLeft()
	{
		pageNo--;

		// Stops at page 0, where only the right button is shown. The left button is visible only
		// on later pages, so more pages exist.
		if (pageNo <= minPageNo)
		{
			pageNo = minPageNo;

			leftChangeObj.gameObject.SetActive (false);
			RightChangeObj.gameObject.SetActive (true);
		}
		else
		{
			leftChangeObj.gameObject.SetActive (true);
			RightChangeObj.gameObject.SetActive (true);
		}
		
		int createMax = pageNo * createObjNum;
		
		ClearListObjects ();

		scrollBar.value = 0.0f;

		UIGrid _grid = grid.GetComponent<UIGrid> ();
		_grid.repositionNow = true;
		_grid.Reposition ();
		
		CreateObject (createMax);
	}


	void OpenPopup (Facebook.FriendData data)
	{
		
		string msg = Localization.Localize("Invitationconfirmation");
		// The localized text is a format string; {0} receives the friend's user name.
		string message = string.Format (msg, data.userName);
		
		string btnText = Localization.Localize ("Version_Up_Text");
		string yesText = Localization.Localize ("Btn_Ok");
		
		window = PopUPManager.Single.CreateWindow(base.gameObject, base.gameObject, 0, 0, string.Empty,
		                                          message, yesText, string.Empty, 1, 0);
		
		// The grid stays hidden while the popup is open; PopButtonYes shows it again.
		grid.SetActive (false);
		
	}

	
	/// <summary>
	/// Pops the button yes.
	/// </summary>
	public void PopButtonYes()
	{
		// Does nothing if no popup has been opened through OpenPopup.
		if (window != null)
		{
			grid.SetActive (true);
			
			window.DestroyPopUP ();
			
		}
	}


}
