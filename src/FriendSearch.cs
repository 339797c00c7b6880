/*
 * Runs the friend search and friend request flow for one user ID. FriendRestoreMainGame stores a
 * search ID, and FriendRequestAPI is called from the request dialog. Both only record in nextAPI
 * which request EndVerCheck should send after VersionCheckManager.VersionCheck. EndVerCheck posts
 * the form through the shared PWWebConnect, and the response comes back by method name to
 * ConnectSearch or ConnectRequest. Those methods parse the JSON into fields shared by the class,
 * then cbSearch or cbRequest choose an error popup or a FriendDlg. Dialog buttons that end the
 * flow set friend_restore, which FriendRestoreEnd then counts down so a polling caller can tell
 * when the flow is over.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class FriendSearch : UISubController{
		 

	/**************************************************************
	 * 
	 * シーン名　　：フレンド
	 * クラス名　　：フレンド検索
	 * 
	 **************************************************************/
	#region 定数
		private const int ERROR_UNKNOWN = -1;
		/// <summary>
		/// Negative codes are client-side failure states kept in errorcode_search and
		/// errorcode_request: -1 when the connection result is false, -2 when the WWW reports an
		/// error or the body is not a JSON object, and -3 when the server returns a non-zero
		/// error_code. A value of 0 means no failure.
		/// </summary>
		private const int ERROR_FIND = -2;
		private const int ERROR_DATA = -3;
		#endregion 定数

		#region イベント
		/// <summary>
		/// Factory for the FriendDlg windows; each dialog is created as a child of this GameObject.
		/// </summary>
		public FriendDlgManager friendDlgManager;
		#endregion

		#region プライベートメンバ関数
		
		/// <summary>
		/// The ID typed by the player, sent as search_id by the search request.
		/// </summary>
		private string searchID;
		/// <summary>
		/// User ID of the found player, taken from friend_status or passed to
		/// FriendRestoreMainUser; it is sent as friend_id by the request.
		/// </summary>
		private string getuserID;
		
		/// <summary>
		/// login_datetime and now_datetime hold raw server strings and are parsed only when
		/// Time_Get builds the elapsed-login text.
		/// </summary>
		string login_datetime = string.Empty; 
		/// <summary>
		/// Comma-separated leader data passed unchanged to the request dialog;
		/// FriendRestoreMainUser builds it with the monster ID in the second of seven fields.
		/// </summary>
		string leader_monster = string.Empty;
		string player_name = string.Empty;
		string now_datetime = string.Empty;
		
		private int level;
		
		private protectWeb.PWWebConnect connect;
		private bool btn_flag = true;
		
		/// <summary>
		/// Set when a dialog that ends the flow is dismissed; FriendRestoreEnd does nothing until
		/// it is true.
		/// </summary>
		private bool friend_restore = false;
		/// <summary>
		/// Number of FriendRestoreEnd calls still to wait for; set to 10 when a search is sent.
		/// </summary>
		private int friend_pop_end;
		/// <summary>
		/// When set by FriendRestoreKenSet, the OK button of the application dialog also calls
		/// MenuFriendManager.Single.ConnectGotoRequests; the flag is cleared after that one use.
		/// </summary>
		private bool ken_flag = false;
		
		/// <summary>
		/// Tells EndVerCheck which request to send; it is reset to None once EndVerCheck has run.
		/// </summary>
		private ApiMethod nextAPI = ApiMethod.None;
		/// <summary>
		/// errorcode_search decides whether cbSearch opens the request dialog, and
		/// errorcode_request decides whether cbRequest shows a generic popup before it reads any
		/// server code.
		/// </summary>
		private int errorcode_search;
		private int errorcode_request;
		
		/// <summary>
		/// Last server error_code from the search response; codes in the range 27000–27999 and
		/// maintenance codes are shown by cbSearch rather than ConnectSearch.
		/// </summary>
		private int error27000 = 0;
		/// <summary>
		/// Last server error_code from the request response, mapped to dialog types in cbRequest.
		/// </summary>
		private int error29000 = 0;
		#endregion
	
		
		private static FriendSearch single = null;

		public static FriendSearch Single{
			get{ 
				return single;
			}
		}
		

		/// <summary>
		/// The first instance becomes Single and adds its own PWWebConnect component; any later
		/// instance destroys only this component and leaves its GameObject in place.
		/// </summary>
		private void Awake(){
			if(single == null){
				single = this;
				connect = base.gameObject.AddComponent<protectWeb.PWWebConnect>();
			}else{
				UnityEngine.Object.Destroy (this);
			}
		}
		

		// Use this for initialization
		void Start(){
		}

		void Init(){
		}
		
		void Update(){
		}
		
		
		public void FriendRestoreKenSet(){
				
				ken_flag = true;
				
		}
		
		/// <summary>
		/// Skips the server search by using data the caller already has, and opens the request
		/// dialog at once with an empty elapsed-time string.
		/// </summary>
		public void FriendRestoreMainUser(string user_id,string monster_id,int lv,string name){
		
				getuserID = user_id;
				leader_monster = "0," + monster_id + ",0,0,0,0,0";
				level = lv;
				player_name = name;
					
				cbSearch_Ok(string.Empty);
				
		}
		
		public void FriendRestoreMainGame(string set_search_id){
				
				searchID = set_search_id;
				FriendSearchAPI();
		}
		
		/// <summary>
		/// Polled by the caller. It returns false until friend_restore is set; after that, each
		/// call lowers friend_pop_end and returns true once the value reaches 0. After a search
		/// sets the value to 10, the tenth call after the dialog closes returns true; if the value
		/// was never set, its default of 0 makes the first call true.
		/// </summary>
		public bool FriendRestoreEnd(){
				if(friend_restore){
						friend_pop_end -= 1;
						
						if(0 >= friend_pop_end){
								return true;
						} else {
								return false;
						}
				} else {
						return false;
				}
		}
		
		private void cbSearch(string result){
				
				Debug.Log("ポップアップ開始");
				
				// ERROR_0 means no specific dialog exists for the code.
				FriendDlg.DLG_TYPE error_no = FriendDlg.DLG_TYPE.ERROR_0;
				
				// Only 27003 and 27004 get their own dialog types; other codes in the range keep
				// ERROR_0.
				if(error27000  == 27003){
					error_no = FriendDlg.DLG_TYPE.UNEXISTED;
				}
				
				if(error27000  == 27004){
					error_no = FriendDlg.DLG_TYPE.MYID_ERROR;
				}
				
	        	// Codes in 27000–27999 and maintenance codes end the flow here. ConnectSearch
	        	// shows the popup for other non-zero codes, so those codes are not shown twice.
	        	if((27000 <= error27000 && 27999 >= error27000) || ErrorCodeCheck.instance.CheckMaintenance (error27000) == true){
						// Unmapped codes and maintenance codes use ErrorCodeCheck's popup; mapped
						// codes use a FriendDlg whose two buttons both set friend_restore.
						if(error_no == FriendDlg.DLG_TYPE.ERROR_0 || ErrorCodeCheck.instance.CheckMaintenance (error27000) == true){
							ErrorCodeCheck.instance.DrawPopUp(error27000, ref connect, false, false, true);	
						} else {
								FriendDlg dlg = friendDlgManager.CreateDlg( base.gameObject );
								StartCoroutine( dlg.CoroutineFriendDlg( error_no, (str) => {
									switch( str ) {
									case "BtnOk":
											friend_restore = true;
										break;
									case "BtnCancel":
											friend_restore = true;
										break;
									}
								}, false, "Friend", "00", 0, null) );
						}	
			
						return ;
				}
				
				// Only a search with no failure opens the request dialog; for other values nothing
				// more is shown here.
				if (errorcode_search == 0) {
					string gosatime = Time_Get();	
					cbSearch_Ok(gosatime);
						
				}
				
				
		}
		
		/// <summary>
		/// OK sends the friend request and Cancel ends the flow. The dialog shows the found
		/// player's name, the elapsed-login text, the level and the leader data.
		/// </summary>
		private void cbSearch_Ok(string gosatime){

				FriendDlg dlg = friendDlgManager.CreateDlg( base.gameObject );
				StartCoroutine( dlg.CoroutineFriendDlg( FriendDlg.DLG_TYPE.REQUEST , (str) => {
					switch( str ) {
					case "BtnOk":
						FriendRequestAPI();
						break;
					case "BtnCancel":
							friend_restore = true;
						break;
					}
				} , true , player_name , gosatime , level , leader_monster) );
				
		}
		
		
		/// <summary>
		/// TryParse leaves DateTime.MinValue when a string fails to parse, so an unparsable login
		/// time against a valid current time gives a span of thousands of years.
		/// </summary>
		private string Time_Get(){
		
				DateTime lod_time = new DateTime();
				DateTime nod_time = new DateTime();
				
				DateTime.TryParse(login_datetime, out lod_time);
				DateTime.TryParse(now_datetime, out nod_time);
				
				TimeSpan ts = nod_time - lod_time;
				
				return LoginTime(ts);
				
		}
		
		/// <summary>
		/// Picks the first unit whose value stays under its limit, truncating at each step. For
		/// example, 3000 minutes becomes 50 hours, then 2 days, giving "2" plus the FriendTime_d
		/// text. A negative span stays below 60 and is shown in minutes.
		/// </summary>
		private string LoginTime(TimeSpan f_span){
				
				int m_cnt = (int)f_span.TotalMinutes;
				
				if(m_cnt  < 60){
						return m_cnt.ToString() + Localization.Localize("FriendTime_min");
				}
				
				m_cnt = m_cnt /60;
				
				if(m_cnt < 24){
						return m_cnt.ToString() + Localization.Localize("FriendTime_h");
				}
				
				m_cnt = m_cnt /24;
				
				if(m_cnt < 365){
						return m_cnt.ToString() + Localization.Localize("FriendTime_d");
				}
				
				m_cnt = m_cnt /365;
				
				return m_cnt.ToString() + Localization.Localize("FriendTime_yr");
				
		}
		
			
		
		
		private void cbRequest(string result){
			
			FriendDlg dlg = null;
          		
          		// A failed connection or a WWW error shows the generic popup and ends the flow
          		// before any server code is read.
          		if (errorcode_request != 0) {
          			ErrorCodeCheck.instance.DrawPopUp(errorcode_request, ref connect, false, false, false);
          			friend_restore = true;
          			return;
          		}
          		
          		FriendDlg.DLG_TYPE error_no = FriendDlg.DLG_TYPE.ERROR_0;
          		
				// Maps request error codes to dialog types; 29008 and 29009 share FRIEND_NEXT, and
				// codes not listed here stay ERROR_0.
				if (error29000 == 29002) {
				error_no = FriendDlg.DLG_TYPE.MYID_ERROR;
				} else if (error29000  == 29004) {
					error_no = FriendDlg.DLG_TYPE.MYFRIEND_EXTENSION;
				}
          		
				if (error29000  == 29005) {
					error_no = FriendDlg.DLG_TYPE.MYFRIEND_EXTENSION_MAX;
				}
				
				if (error29000  == 29006) {
					error_no = FriendDlg.DLG_TYPE.FRIEND_MAX;
				}
				
				if (error29000  == 29007) {
					error_no = FriendDlg.DLG_TYPE.MYFRIEND_MAX;
				}
				
				if (error29000  == 29008 || error29000  == 29009) {
					error_no = FriendDlg.DLG_TYPE.FRIEND_NEXT;
				}
				
          	
          	// Same split as in cbSearch: unmapped codes and maintenance codes get ErrorCodeCheck's
          	// popup, and mapped codes in 29000–29999 get their own FriendDlg.
          	if((29000 <= error29000 && 29999 >= error29000) || ErrorCodeCheck.instance.CheckMaintenance (error29000) == true){
					if(error_no == FriendDlg.DLG_TYPE.ERROR_0 || ErrorCodeCheck.instance.CheckMaintenance (error29000) == true){
							ErrorCodeCheck.instance.DrawPopUp(error29000, ref connect, false, false, true);	
					} else {
								dlg = friendDlgManager.CreateDlg( base.gameObject );
								StartCoroutine( dlg.CoroutineFriendDlg( error_no, (str) => {
									switch( str ) {
									case "BtnOk":
											friend_restore = true;
											// Only the extension dialog's OK button leads
											// elsewhere: it opens the shop menu and destroys the
											// dialog itself.
											if(error_no == FriendDlg.DLG_TYPE.MYFRIEND_EXTENSION){
												UIController.Instance.CallMenu("MenuShop", 0, true, false, true, false);
												
												Destroy(dlg.gameObject);
												dlg = null;
											}
										break;
									case "BtnCancel":
											friend_restore = true;
										break;
									}
								}, false, "Friend", "00", 0, null) );
		
								return;
						}	
				}
				
				
          		// The application dialog: every button sets friend_restore, and OK also jumps to
          		// the request list when ken_flag was set.
          		dlg = friendDlgManager.CreateDlg( base.gameObject );
				StartCoroutine( dlg.CoroutineFriendDlg( FriendDlg.DLG_TYPE.APPLICATION , (str) => {
					switch( str ) {
					case "BtnOk":
						if(ken_flag == true){
								ken_flag = false;
								MenuFriendManager.Single.ConnectGotoRequests();
						}
						friend_restore = true;
						break;
					case "BtnCancel":
							friend_restore = true;
						break;
					default:
						friend_restore = true;
						break;
					}
				}, false, "Friend", "00", 0, null ) );
				
					
		}		
		
		
		private void PopButtonYes(System.String other)
		{
			if (null != popup) {
				popup = popup.DestroyPopUP();
				friend_restore = true;
				}
		}

		
		private void PopButtonNo(System.String str)
		{
			if (null != popup) {
				popup = popup.DestroyPopUP();
				friend_restore = true;
				}
		}


	#region FriendSearchAPI
		//フレンド検索
		private void FriendSearchAPI() {
			// EndVerCheck reads this to decide which form to send.
			nextAPI = ApiMethod.FriendSearch;
			VersionCheckManager.VersionCheck(this);
		}


		/// <summary>
		/// Callback named in EndVerCheck's PWEventDelegate. A non-zero error_code outside
		/// 27000–27999 that is not a maintenance code is shown here; other codes are left for
		/// cbSearch. On success, only the first friend_status entry is read, and its fields fill
		/// the shared player data.
		/// </summary>
		private void ConnectSearch(bool result, object notice) {
			if (result){
			  using (WWW request = notice as WWW)
			  {
			    if (string.IsNullOrEmpty (request.error)) {
			   		
			   		Dictionary<string, object> dicResult = LitJsonMapper.ToDictionary (request.text);
			   		
			   		if (dicResult == null) {
				        	errorcode_search = -2;
				          Debug.LogError ("not root object");
				          return;
				        }
				        
				        string errorCode = dicResult ["error_code"].ToString ();
				        string errorText = dicResult ["error_text"].ToString ();
			          	error27000 = int.Parse(errorCode);
			  	  		if(errorCode != "0"){	
						    Debug.LogError("error_code::" + error27000);
							errorcode_search = ERROR_DATA;
							if(!((27000 <= error27000 && 27999 >= error27000) || ErrorCodeCheck.instance.CheckMaintenance (error27000) == true)){
								ErrorCodeCheck.instance.DrawPopUp(int.Parse(errorCode), ref connect, false, false, true);	
							}

						} else {
							errorcode_search = 0;
							now_datetime = dicResult ["now_datetime"].ToString ();
							var tempDic = dicResult ["friend_status"] as List<Dictionary<string, object>>;
							var temp = tempDic [0];	
							getuserID = DictionaryExtensions.GetSafeValue (temp, "user_id").ToString ();
							
							Debug.Log("getuserID : " + getuserID);
							
							player_name = DictionaryExtensions.GetSafeValue (temp, "user_name").ToString ();
							
							Debug.Log("player_name : " + player_name);
							
							level = int.Parse(DictionaryExtensions.GetSafeValue (temp, "lv").ToString ());
							
							Debug.Log("level : " + level);

							leader_monster = DictionaryExtensions.GetSafeValue (temp, "leader_monster").ToString ();
							
							Debug.Log("leader_monster : " + leader_monster);
							
							login_datetime = DictionaryExtensions.GetSafeValue (temp, "login_datetime").ToString ();
							
							Debug.Log("login_datetime : " + login_datetime);
							
						}

			    } else {
			     	errorcode_search = -2;
			    }
			  }
			} else {
				errorcode_search = -1;
			}
			// Reached after every branch that does not return early, including the
			// connection-failure branches, so cbSearch also sees the negative codes.
			cbSearch(string.Empty);
			btn_flag = false;
		}
	#endregion

	#region FriendRequestAPI
		//フレンド申請
		private void FriendRequestAPI() {
			nextAPI = ApiMethod.FriendRequest;
			VersionCheckManager.VersionCheck(this);
		}

		/// <summary>
		/// Stores the server error_code in error29000 for cbRequest; transport failures set
		/// errorcode_request instead.
		/// </summary>
		private void ConnectRequest(bool result, object notice) {
			if (result){
			  using  (WWW request = notice as WWW){
			    if (string.IsNullOrEmpty (request.error)) {
	
			      Dictionary<string, object> dicResult = LitJsonMapper.ToDictionary (request.text);
	
			      if (dicResult == null) {
			        Debug.Log("LitJsonMapper faild to create dictionary");
			        return;
			      }
				  error29000 = int.Parse(dicResult ["error_code"].ToString ());
				  
				  
				  Debug.Log("error29000 : " + error29000);
				  
			    } else {
			      errorcode_request = ERROR_FIND;
			    }
			  }
			} else {
			  errorcode_request = ERROR_UNKNOWN;
			}
			cbRequest(string.Empty);

		}			
	#endregion

		#region VersionCheck
		private void EndVerCheck()
		{
			if (nextAPI == ApiMethod.FriendSearch) {
				// Resets the search code, the restore flag and the FriendRestoreEnd countdown
				// before connecting, so the countdown restarts at 10 for this flow.
				errorcode_search = 0;
				btn_flag = false;
				friend_restore = false;
				friend_pop_end = 10;
				// Clear and ClearCallback drop the previous form and callback, because both
				// requests share one connect instance.
				connect.Clear ();
				connect.ClearCallback ();
				connect.Init (Constants.URLs.API.friend_search_url, false,false);
				connect.AddCallBack (new protectWeb.PWEventDelegate (this, "ConnectSearch"));
				connect.AddForm ("user_id", UserData.UserID.ToString(), true);
				connect.AddForm ("search_id", searchID, true);

				// The token field is added only when a token is saved.
				if (!string.IsNullOrEmpty (SaveUser.Token)) {
					connect.AddForm ("token", SaveUser.Token, true);
				}
				connect.Connect ();
			} else if (nextAPI == ApiMethod.FriendRequest) {
				errorcode_request = 0;
				connect.ClearCallback ();
				connect.Clear();
				connect.Init (Constants.URLs.API.friend_request_url, false,false);
				connect.AddCallBack (new protectWeb.PWEventDelegate (this, "ConnectRequest"));
				connect.AddForm ("user_id", UserData.UserID.ToString(), true);
				connect.AddForm ("friend_id", getuserID, true);
				if (!string.IsNullOrEmpty (SaveUser.Token)) {
					connect.AddForm ("token", SaveUser.Token, true);
				}
				connect.Connect ();
			}
			// Cleared so that a later call sends nothing until FriendSearchAPI or FriendRequestAPI
			// sets it again.
			nextAPI = ApiMethod.None;
		}
		#endregion


		/// <summary>
		/// Only the registered instance clears Single, so destroying a duplicate leaves Single
		/// unchanged.
		/// </summary>
		void OnDestroy()
		{
			if(single == this){
				single = null;
			}
		}
		private enum ApiMethod
		{
			None,
			FriendRequest,
			FriendSearch,
		}

}
