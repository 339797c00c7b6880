/*
 * Holds the user save table as a single instance. Awake keeps the first SaveUser, destroys the
 * GameObject of any later one, and starts loading User.sav. LoadEnd copies the user id, player id
 * and stamina recovery time into UserData, then registers the stored notice IDs. The static
 * properties read and write through Single, so they need Awake to have run first. Saves happen on
 * quit, and on pause while TableArea.single exists, and also through Save, SaveOnly, SaveHelperAPI
 * and SaveAndLoad.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class SaveUser : SaveDataTable {

	/// <summary>
	/// These strings are also the field names written into the save file.
	/// </summary>
	public struct KEY {		
		public const string USER_ID = "UserID";
		public const string PLAYER_ID = "PlayerID";
		public const string USER_AGREEMENT = "UserAgreement";
		public const string RESOURCE_VERSION = "ResourceVer";
		public const string FACEBOOK_ID = "FacebookID";
		public const string TUTORIALID = "TutorialID";
		public const string HELPER_FRIEND = "HelperFriend";
		public const string HELPER_HELPER = "HelperHelper";
		public const string LAST_HELPER_API_DATETIME = "LastHelperApiDatetime";
		public const string LAST_HELPER_API_USERLEVEL = "LastHelperApiUserLevel";
		public const string INFORMATION_ID_0 = "InformationID_0";
		public const string INFORMATION_ID_1 = "InformationID_1";
		public const string INFORMATION_ID_2 = "InformationID_2";
		public const string INFORMATION_ID_3 = "InformationID_3";
		public const string INFORMATION_ID_4 = "InformationID_4";
		public const string IS_DIVINATION = "IsDivination";
		public const string STAMINA_FULL_RECOVERY_TIME = "StaminaFullRecoveryTime";
		public const string FACEBOOK_TOKEN = "FacebookLoginAccountToken";	
	}

	static private SaveUser single=null;
	static public SaveUser Single{
		get{ return single; }
	}
	static bool isLoad = false;
	static public bool IsLoad{
		get{ return isLoad; }
	}

    //エリア攻略モード.
    public int BattleAreaMode;
	/// <summary>
	/// Any non-zero BattleAreaMode counts as an event area.
	/// </summary>
	public bool isEventArea{
		get{ return (BattleAreaMode == 0)? false : true ; }
	}

	static public string UserId{
		get{bool load; return single.GetStringValue( KEY.USER_ID, out load); }
		// The ref starts empty, so setting an empty string is skipped and the earlier stored value
		// remains.
		set{ string now = string.Empty; single.SwapData( KEY.USER_ID, value, ref now ); }
	}
	static public string PlayerId{
		get{bool load; return single.GetStringValue( KEY.PLAYER_ID, out load); }
		set{ string now = string.Empty; single.SwapData( KEY.PLAYER_ID , value, ref now); }
	}
	static public bool IsUserAgreement{
		get{bool load; return single.GetBoolValue( KEY.USER_AGREEMENT, out load); }
		// The bool SwapData always writes, so the ref's starting value plays no part.
		set{bool now = false; single.SwapData( KEY.USER_AGREEMENT, value, ref now); }
	}
	static public bool IsDivination{
		get{ bool load; return single.GetBoolValue(KEY.IS_DIVINATION, out load ); }
		set{ bool now = !value; single.SwapData( KEY.IS_DIVINATION, value, ref now ); }
	}
	static public int ResourceVer{
		get{bool load; return single.GetIntValue( KEY.RESOURCE_VERSION, out load); }
		// The ref starts at −1, so assigning −1 writes nothing and any other value is stored.
		set{ int now = -1; single.SwapData( KEY.RESOURCE_VERSION, value, ref now ); }
	}

	static public string FacebookID {
		get {
			bool load;
			return single.GetStringValue( KEY.FACEBOOK_ID, out load );
		}

		set {
			string ID = value;
			string store = string.Empty;
			single.SwapData( KEY.FACEBOOK_ID, ID, ref store );
		}
	}



	static public string TutorialId{
		get{bool load; return single.GetStringValue( KEY.TUTORIALID, out load); }
		set{ string now = string.Empty; single.SwapData( KEY.TUTORIALID, value, ref now ); }
	}

	//ログイン用アクセストークン的な.
	static public string Token{
		get{bool load; return single.GetStringValue( KEY.FACEBOOK_TOKEN, out load); }
		set{ string now = string.Empty; single.SwapData( KEY.FACEBOOK_TOKEN, value, ref now ); }
	}

	
	void Awake()
	{

		if( single == null)
		{
			single = this;    
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		// Load has no yield before its callback, so LoadEnd runs inside this StartCoroutine call.
		StartCoroutine( SaveData.Load( SAVEFILE.USERDATA, this, new CallBack( LoadEnd ) ) );
	}
	
	void OnDestroy() {
		DestroyData ();
	}

	void OnApplicationQuit()
	{
		// Without TableArea.single, nothing is saved on quit.
		if( TableArea.single != null )
		{
			Save();
		}
	}

	void OnApplicationPause(bool pause){
		// Saves only when the app is being paused, not when it resumes.
		if (pause){
			if( TableArea.single != null )
			{
				Save();
			}
		}
	}
	
	public void SaveAndLoad()
	{
		StartCoroutine( CoroutineSaveAndLoad() );
	}
	
	private IEnumerator CoroutineSaveAndLoad () {

		// Each step is awaited in turn (write, DestroyData, read back), so afterwards the table
		// holds what the file contains.
		yield return StartCoroutine( SaveData.Save(SAVEFILE.USERDATA, this, new CallBack(SaveEnd)) );
		DestroyData();
		yield return StartCoroutine( SaveData.Load( SAVEFILE.USERDATA, this, new CallBack(LoadEnd) ) );


	}
	
	void LoadEnd( bool bPerfect ){
		// On failure, only a USER_ID of int 0 is added and the method returns early, so UserData
		// is left unchanged and LoadInformationID is not called.
		isLoad = bPerfect;
		if( !bPerfect )
		{
			Debug.Log("ユーザデータ読み込み失敗");
			AddTableData( KEY.USER_ID, GetNotRegistUserID() );
			return;
		}else{

			string pull = GetStringValue( KEY.USER_ID, out bPerfect );
			uint uId = 0;
			// A missing id reads as "", which fails TryParse, so both missing and non-numeric ids
			// set UserData to 0.
			if( uint.TryParse( pull, out uId ) ) {
				UserData.UserID = uId;
			} else {
				UserData.UserID = 0;
			}

			pull = GetStringValue( KEY.PLAYER_ID, out bPerfect );
			ulong pId = 0;
			if( ulong.TryParse( pull, out pId ) ) {
				UserData.PlayerID = pId;
			} else {
				UserData.PlayerID = 0;
			}

			// LoadInformationIDでするためクリア.
			UserData.InfoIDList.Clear();

			DateTime staminaFullRecoveryTime = DateTime.Now;
			string staminaFullRecoveryTimeStr = GetStringValue( KEY.STAMINA_FULL_RECOVERY_TIME, out bPerfect );
			// Parses with the current culture, matching SaveStaminaFullRecoveryTime's
			// DateTime.ToString(); unparsable text falls back to the current time.
			bool  result = DateTime.TryParse( staminaFullRecoveryTimeStr, out staminaFullRecoveryTime );
			if ( result )
			{
				UserData.SetStaminaFullRecoveryTime( staminaFullRecoveryTime );				
			}
			else
			{
				UserData.SetStaminaFullRecoveryTime( DateTime.Now );
			}
		}

		
		LoadInformationID();
		
	}
	
	public void Save()
	{
		SaveHelper();
		SaveStaminaFullRecoveryTime();
		StartCoroutine( SaveData.Save( SAVEFILE.USERDATA, this, new CallBack(SaveEnd) ) );
	}

	public void SaveOnly()
	{
		StartCoroutine( SaveData.Save( SAVEFILE.USERDATA, this, new CallBack(SaveEnd) ) );
	}
	
	/// <summary>
	/// Saves the helper.
	/// </summary>
	private void	SaveHelper()
	{
		if( null != UIController.Instance )
		{
			StageSelectManager mgr = UIController.Instance.currentSubCtrl as StageSelectManager;
			if( null != mgr )
			{
				string[] saveStr = mgr.GetSaveString();
				// The indexer adds or replaces the entries, then empty entries are removed, so a
				// cleared selection is not kept; GetSaveString must return at least two elements.
				hashtable[ KEY.HELPER_FRIEND ] 	= saveStr[ 0 ];
				hashtable[ KEY.HELPER_HELPER ] 	= saveStr[ 1 ];
				if( true == string.IsNullOrEmpty( saveStr[ 0 ] ) )
				{
					hashtable.Remove( KEY.HELPER_FRIEND );
				}
				if( true == string.IsNullOrEmpty( saveStr[ 1 ] ) )
				{
					hashtable.Remove( KEY.HELPER_HELPER );
				}
			}
		}
	}

	public void SaveHelperAPI()
	{
		//前回User/api/helper/gethelpersを呼んだ日付をセット.
		if( hashtable.ContainsKey( KEY.LAST_HELPER_API_DATETIME ) )
		{
			hashtable[ KEY.LAST_HELPER_API_DATETIME ] = DateTime.Now.ToString();
		}
		else
		{
			hashtable.Add( KEY.LAST_HELPER_API_DATETIME, DateTime.Now.ToString() );
		}
		
		//前回User/api/helper/gethelpersを呼んだ時のユーザレベルをセット.
		if( hashtable.ContainsKey( KEY.LAST_HELPER_API_USERLEVEL ) )
		{
			// The level is stored as a float, which GetFloatValue and GetIntValue read directly.
			hashtable[ KEY.LAST_HELPER_API_USERLEVEL ] = ( (float)UserData.Level );
		}
		else
		{
			hashtable.Add( KEY.LAST_HELPER_API_USERLEVEL, ( (float)UserData.Level ) );
		}
		Save();

	}

	/// <summary>
	/// スタミナ全快時刻を保存します
	/// </summary>
	public void	SaveStaminaFullRecoveryTime()
	{
		if( HashCheck( KEY.STAMINA_FULL_RECOVERY_TIME ) )
		{
			hashtable[ KEY.STAMINA_FULL_RECOVERY_TIME ] = UserData.GetStaminaFullRecoveryTime().ToString();
		}
		else
		{
			AddTableData( KEY.STAMINA_FULL_RECOVERY_TIME, UserData.GetStaminaFullRecoveryTime().ToString() );
		}
	}

	/// <summary>
	/// Determines whether a helper is saved.
	/// </summary>
	/// <returns><c>true</c>, if a friend or helper is saved, <c>false</c> otherwise.</returns>
	public bool	IsSaveHelper()
	{
		// Returns true only when at least one of the two helper entries holds a non-empty string;
		// a non-string value counts as empty through the as-cast.
		if( true == hashtable.ContainsKey( KEY.HELPER_FRIEND ) &&
		    true == hashtable.ContainsKey( KEY.HELPER_HELPER ) )
		{
			if( true == string.IsNullOrEmpty( hashtable[ KEY.HELPER_FRIEND ] as string ) &&
			    true == string.IsNullOrEmpty( hashtable[ KEY.HELPER_HELPER ] as string ) )
			{
				return false;
			}
			return true;
		}
		
		// フレンドもしくはヘルパーがいなかったら存在しません.
		if( false == hashtable.ContainsKey( KEY.HELPER_FRIEND ) &&
		    true == hashtable.ContainsKey( KEY.HELPER_HELPER ) )
		{
			if( true == string.IsNullOrEmpty( hashtable[ KEY.HELPER_HELPER ] as string ) )
			{
				return false;
			}
			return true;
		}
		if( true == hashtable.ContainsKey( KEY.HELPER_FRIEND ) &&
		    false == hashtable.ContainsKey( KEY.HELPER_HELPER ) )
		{
			if( true == string.IsNullOrEmpty( hashtable[ KEY.HELPER_FRIEND ] as string ) )
			{
				return false;
			}
			return true;
		}
		return false;
	}


	/// <summary>
	/// お知らせIDの保存.
	/// </summary>
	/// <param name="infoID">Info I.</param>
	public void SaveInformationIDtoLocal( long infoID, string infoKey )
	{
		// Stored as text so the "as string" reads in isSaveInformation and LoadInformationID see
		// it; for example, 42 becomes "42".
		hashtable[ infoKey ] 	= infoID.ToString();

	}

	/// <summary>
	/// お知らせIDの存在チェック.
	/// </summary>
	/// <returns><c>true</c>, if the information ID is saved, <c>false</c> otherwise.</returns>
	public bool	isSaveInformation( string infoKey )
	{
		if( true == hashtable.ContainsKey( infoKey ) )
		{
			if( true == string.IsNullOrEmpty( hashtable[ infoKey ] as string ) )
			{
				return false;
			}
			return true;
		}

		return false;
	}

	/// <summary>
	/// 保存されているお知らせID達をUserData.csに登録.
	/// </summary>
	public void LoadInformationID()
	{
		// A missing key gives null from the Hashtable indexer, and that null is passed to
		// AddInfoID.
		UserData.AddInfoID( hashtable[ KEY.INFORMATION_ID_0 ] as string );
		UserData.AddInfoID( hashtable[ KEY.INFORMATION_ID_1 ] as string );
		UserData.AddInfoID( hashtable[ KEY.INFORMATION_ID_2 ] as string );
		UserData.AddInfoID( hashtable[ KEY.INFORMATION_ID_3 ] as string );
		UserData.AddInfoID( hashtable[ KEY.INFORMATION_ID_4 ] as string );

	}
	/// <summary>
	/// Gets the not regist user identifier.
	/// デフォルトのuserId作成.
	/// </summary>
	/// <returns>The not regist user identifier.</returns>
	private int GetNotRegistUserID(){
		// A failed load stores this 0 as an int, so the UserId getter then returns "0".
		return 0;
	}
}
