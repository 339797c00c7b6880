/*
 * Runs a paged present-box screen. It fetches the user's presents from the server, parses the JSON
 * into PresentBox entries and lays them out 20 per page across five scrollable page areas. It also
 * sends claim and delete requests. Network callbacks only set the integer state fields
 * present_list_load and present_list_update, and Update polls these every frame to show error
 * popups, restart requests or rebuild the tabs. Awake must run first to cache child objects and
 * add the connection component. A claim goes through CheckItem, builds jsonData, starts
 * Present_Update, and on success starts Present_List by name.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using protectWeb;

public class MenuHomePresentBoxManager : UISubController
{

    /// <summary>
    /// Tabs per page. Page j shows entries from 20*j to 20*(j+1)-1; with 45 presents, page 0 holds
    /// 0–19, page 1 holds 20–39 and page 2 holds 40–44.
    /// </summary>
    int PresentNumPageMax = 20;
	
		/// <summary>
		/// Number of page areas looked up in Awake and rebuilt by UpdatePresentBoxTab; the two
		/// GameObject arrays below are sized 5 to match.
		/// </summary>
		int PageMax = 5;
		//データ取得に失敗したときのerror

    int ERROR_UNKNOWN = -1 ;		//不明なエラー
    int ERROR_FIND = -2;
    int ERROR_DATA = -3 ;			//取得したデータが異常

    /// <summary>
    /// Set from outside; when null, CoroutinePresentDlg opens no dialog, so the delete button has
    /// no effect.
    /// </summary>
    public PresentDlgManager presentDlgManager;

    /// <summary>
    /// Index i is the scroll area of page i+1, which Update switches on and off; the list array
    /// holds the UIGrid parent that the tabs are instantiated under.
    /// </summary>
    private GameObject[]	objRootPresentBoxArea	= new GameObject[5];
    private GameObject[]	objRootPresentBoxList	= new GameObject[5];
    private UILabel	labelPresentNum;

    /// <summary>
    /// Count of rebuilt pages that received at least one entry; maxPage becomes pageNum-1.
    /// </summary>
    private int         pageNum;

    private GameObject	objRootPresent;
    private GameObject	objPrefabPresentBoxTab;
    private GameObject	objNonePresent;
    private GameObject  objBtnGetAll;

	protectWeb.PWWebConnect connect;


	/// <summary>
	/// Request read by Update: -1 idle, 0 activate every page area near the current slide position,
	/// 1 activate only page_idx. Update resets it to -1 after acting.
	/// </summary>
	int page_set = -1;
	int page_idx = 0;
	int page_idx_old = 0;

	/// <summary>
	/// List-fetch state: 0 idle, 1 error popup pending, 2 success and tabs need rebuilding, 3 error
	/// popup open, 4 retry requested by PopButtonYes.
	/// </summary>
	int present_list_load = 0;
	/// <summary>
	/// Claim state: 0 idle (new claims accepted), 1 request in flight, 2 error popup pending, 5
	/// error popup open, 6 retry requested by PopButtonYes.
	/// </summary>
	int present_list_update = 0;

	/// <summary>
	/// error_code values from the last list and update responses; 0 means success.
	/// </summary>
	int error11000 = 0;
	int error12000 = 0;

	/// <summary>
	/// After a parse, presentList is assigned the same list object as presentListAdd, so removing
	/// an entry through either name removes it from both.
	/// </summary>
	List<PresentBox> presentList = new List<PresentBox> ();
	List<PresentBox> presentListAdd = new List<PresentBox> ();

	int		currentPageIndex	= 0;
	int		maxPage				= 0;

	[SerializeField]
	PresentBoxPageSeekObject seekObject;
	UITweener[] twnList;

	/// <summary>
	/// Present ids in response order, filled by PresentListSet and joined with commas by
	/// PresentUpdateMainAll; only the first id_all_count slots are current.
	/// </summary>
	int[] idno_all = new int[100];
	int id_all_count = 0;

	/// <summary>
	/// Set by PresentListSet when any entry carries a monster; it makes the claim-all payload
	/// include monster and deck data.
	/// </summary>
	bool mon_all_flag = false;

	/// <summary>
	/// Monster ids from the last parse, added to the user locally by lotteryAcquiredMonsterAll;
	/// num_count is reset at the start of each parse.
	/// </summary>
	int[] num_list = new int[100];
	int num_count = 0;

	/// <summary>
	/// Set by CoroutineGetConf when adding a reward would pass its cap; CoroutineGetAll stops its
	/// loop on it.
	/// </summary>
	bool	isOver	= false;

	/// <summary>
	/// Sent as the "scene" form field. It is 1 for the delete dialog and for the up_flag path of
	/// PresentUpdateMain, and 0 for other claims.
	/// </summary>
	int sceneflag;

	/// <summary>
	/// Payload for the "update_data" field; it must be assigned before Present_Update starts.
	/// </summary>
	string jsonData;


	/// <summary>
	/// Which cap popup is open; it selects that popup's button labels and where PresentPopupNo and
	/// PresentPopupOther navigate.
	/// </summary>
	private enum PRESENT_POPUP_TYPE
	{
		MAX_MONEY,
		MAX_FRIEND_POINT,
		MAX_CRYSTAL,
	}
	private PRESENT_POPUP_TYPE present_type;


    private static MenuHomePresentBoxManager single = null;
    public static MenuHomePresentBoxManager Single
    {
        get { return single; }
    }

    public int CurrentPageIndex
    {
        get { return currentPageIndex; }
    }

    public int MaxPage
    {
        get { return maxPage; }
    }

    /// <summary>
    /// A second instance destroys only this component and leaves the first as Single. The page
    /// areas are looked up by the paths PresentListArea1 to PresentListArea5. Tweens stay disabled
    /// until Init plays them. The connection component added here is reused by both the list
    /// request and the update request.
    /// </summary>
    void Awake()
    {
        Debug.Log("MenuHomePresentBoxManager Awake");
        if (single != null)
        {
            GameObject.Destroy( this );
            return;
        }
        
        single = this;

        labelPresentNum			= transform.FindChild("AnchorTop/Information/LabelNum").GetComponent<UILabel>();

        objRootPresent			= transform.FindChild("AnchorTop/PresentPageRoot").gameObject;
        for(int i=0; i<PageMax; i++){
            objRootPresentBoxArea[i] = transform.FindChild("AnchorTop/PresentPageRoot/PresentListArea"+(i+1)).gameObject;
            objRootPresentBoxList[i] = transform.FindChild("AnchorTop/PresentPageRoot/PresentListArea"+(i+1)+"/PresentList").gameObject;
        }
        objPrefabPresentBoxTab	= Resources.Load("Prefab/Menu/PresentBoxTab") as GameObject;
        objNonePresent			= transform.FindChild("AnchorTop/NoneWindow").gameObject;
        objBtnGetAll			= transform.FindChild("AnchorTop/BtnGetAll").gameObject;

        twnList = GetComponents<UITweener>();
        Util.TweenSetDuration(twnList, Util.TwnDurationMenuInOut);
        Util.TweenEnable(twnList, false);

		connect	= base.gameObject.AddComponent<protectWeb.PWWebConnect>();
    }


    void Start()
    {
    }

    /// <summary>
    /// Clears the list and rebuilds every page with noneflag false, so neither the empty window nor
    /// Get All shows while loading. It then starts the fetch by name, plays the tween in, snaps the
    /// root back to x = 0, and sets page_set to 1 so the next Update shows only page 0.
    /// </summary>
    void Init()
    {
        currentPageIndex    = 0;
        maxPage             = 0;

		Util.TweenSetCurrentValue(twnList, true);

		presentList.Clear ();
		UpdatePresentBoxTab(-1, false);

		present_list_load = 0;
		present_list_update = 0;

		StartCoroutine ("Present_List");

        GameObject footer = GameObject.Find("Footer");
        if (footer)
        {
            footer.BroadcastMessage( "SetHeaderInfoStr", Localization.Localize("MenuHomePB_HeaderInfo"), SendMessageOptions.DontRequireReceiver );
        }

        Util.TweenPlay(twnList, true);

		Vector3 pos = objRootPresent.transform.localPosition;
		pos.x = 0.0f;
		objRootPresent.transform.localPosition = pos;

		page_set = 1;
		page_idx = 0;
		page_idx_old = 0;

	}

	
	// Update is called once per frame
	void Update () {

		// State 1 moves to 3 before the popup is drawn, so the popup opens only once; state 3 then
		// waits for PopButtonYes to set 4.
		if (present_list_load == 1) {//プレゼントボックス一覧通信エラーチェック
			present_list_load = 3;
			ErrorCodeCheck.instance.DrawPopUp( error11000, ref connect, false, false, true);
		}

		if (present_list_load == 2) {//プレゼントボックス一覧通信エラーなし
			present_list_load = 0;
			UpdatePresentBoxTab(-1, true);
		}

		if (present_list_load == 3) {//プレゼント一覧通信エラー処理中
		}
		
		// Retry path: resets to idle and starts the list request again by name.
		if (present_list_load == 4) {//通信リトライ
			present_list_load = 0;
			StartCoroutine ("Present_List");
		}

		// Same pattern for claim errors: 2 opens the popup once and moves to 5, and PopButtonYes
		// turns 5 into 6.
		if (present_list_update == 2) {//プレゼント受け取り通信エラーチェック
			present_list_update = 5;
			ErrorCodeCheck.instance.DrawPopUp( error12000, ref connect, false, false, true);
		}
		
		if (present_list_update == 5) {//プレゼント受け取り通信エラー処理中
		}
		
		if (present_list_update == 6) {//通信リトライ
			present_list_update = 0;
			StartCoroutine ("Present_Update");
		}
		
		
		// Page i sits at root x = -480*i, so it is activated while -480*(i+1) < x < -480*(i-1).
		// For i = 1 that range is -960 < x < 0, which keeps a page's neighbours visible while the
		// slide passes over them.
		if ( page_set == 0 ) {
			for (int i = 0; i < 5; i++) {
				int tmp = -(i + 1);
				if( (480 * tmp) < objRootPresent.transform.localPosition.x && 480*(tmp+2) > objRootPresent.transform.localPosition.x){
					objRootPresentBoxArea[i].SetActive(true);
				}else{
					objRootPresentBoxArea[i].SetActive(false);
				}
			}
			page_set = -1;
		}
		
		if ( page_set == 1) {
			for (int i = 0; i < 5; i++) {
				if (i == page_idx) {
					objRootPresentBoxArea [i].SetActive (true);
				} else {
					objRootPresentBoxArea [i].SetActive (false);
				}
			}
			page_set = -1;
		}
	}
	
    /// <summary>
    /// Read entries are removed first, through a copy, because a list cannot be modified while a
    /// foreach is running over it. A negative page rebuilds all five pages; otherwise only that
    /// page is rebuilt, so pageNum then counts at most one.
    /// </summary>
    void UpdatePresentBoxTab(int page , bool noneflag = true)
    {
		List<PresentBox> tmpPresentList = new List<PresentBox>(presentList);
		
		foreach (PresentBox data in tmpPresentList ) {
			if (data.read == true){
				presentList.Remove(data);
			}
		}


		pageNum = 0;
		int	start	= (page < 0)    ? 0           : page;
		int	end		= (page < 0)    ? PageMax   : page + 1;
		for(var j=start; j<end; j++){
			// Children are detached before Destroy because Destroy takes effect only at the end of
			// the frame, and Reposition below would otherwise still lay out the old tabs.
			for (int i = objRootPresentBoxList[j].transform.childCount - 1; i >= 0; --i)
			{
				var obj = objRootPresentBoxList[j].transform.GetChild(i);
				obj.parent = null;
				GameObject.Destroy(obj.gameObject);
			}

			// With 25 entries and j = 1: start_no is 20, and end_no stays at 25 because 25 is not
			// greater than 40. A page whose start_no is at or past Count gets no tabs and is not
			// counted.
			int start_no = (PresentNumPageMax * j) ;
			int end_no = presentList.Count ;
			if(presentList.Count > (PresentNumPageMax * (j+1)) ){
				end_no = (PresentNumPageMax * (j+1)) ;
			}
			if ( presentList.Count > start_no ) {
				for(int i = start_no ; i < end_no ; i++ ){
					GameObject presentTab	= Util.MakeInstantiate( objPrefabPresentBoxTab, objRootPresentBoxList[j], Vector3.zero );
					PresentBoxTab tab	    = presentTab.GetComponent<PresentBoxTab>();
					PresentBox data	= presentList[i];

					if( data != null){
						tab.SetPresentBoxData( data , false);
						
						tab.SetBtnOkCB( ( pData )=>{
						});
						
						// The delete button opens the delete dialog, which removes the entry and
						// sends the update once it is confirmed.
						tab.SetBtnDelCB( ( pData )=>{
							StartCoroutine(
		       					CoroutinePresentDlg(
		       						PresentDlg.DLG_TYPE.DEL,
									pData
								)
							);
						});
					}
				}
				pageNum++;
			}
			
			objRootPresentBoxList[j].GetComponent<UIGrid>().Reposition();
			objRootPresentBoxArea[j].GetComponent<UIScrollView>().ResetPosition();
			
		}
		// The page seek control is hidden when no page has entries.
		if (pageNum == 0) {
			seekObject.gameObject.SetActive( false );
		} else {
			seekObject.gameObject.SetActive( true );
			maxPage = pageNum-1;
			seekObject.UpdateLabel();
		}

		// Shows the entry count against a fixed "/ 100" text.
		labelPresentNum.text	= presentList.Count.ToString() + "/ 100";
		// noneflag false hides both the empty window and Get All, whatever the count.
		if( noneflag ){
	        if (0 < presentList.Count)
	        {
	            objNonePresent.SetActive(false);
	            objBtnGetAll.SetActive(true);
	        }
	        else
	        {
	            objNonePresent.SetActive(true);
	            objBtnGetAll.SetActive(false);
	        }
		}else{
			objNonePresent.SetActive(false);
			objBtnGetAll.SetActive(false);
		}
    }

    /// <summary>
    /// StartCoroutine runs each CoroutineGetConf synchronously up to its first yield, so isOver
    /// already reflects that entry when it is tested. Entries before the first over-cap entry have
    /// already been added to UserData.
    /// </summary>
    IEnumerator CoroutineGetAll()
    {
		List<PresentBox> tmplist = new List<PresentBox>(presentList);

		foreach (PresentBox data in tmplist ) {
			StartCoroutine( CoroutineGetConf (data, false));
			if(isOver == true){
				break;
			}
		}

        UpdatePresentBoxTab(-1, true);

		yield return 0;
	}

	/// <summary>
	/// Adds the reward to UserData locally when the sum stays within its cap. For Money 900, num
	/// 200 and a cap of 1000, the sum 1100 sets isOver and nothing is added. The crystal check uses
	/// Crystal, but the amount is added to CrystalFree. For a monster, only the owned count plus
	/// one is checked against MaxMonster, and nothing is added.
	/// </summary>
	IEnumerator CoroutineGetConf(PresentBox data, bool show = true)
	{
		isOver = false;

		switch (data.type) {
		case PresentBox.MONEY:
			if (UserData.Money + data.num > UserData.maximumMoney) {
				isOver = true;
			} else {
				UserData.Money = UserData.Money + data.num;
			}
			break;
		case PresentBox.FRIEND_POINT:
			if (UserData.FriendPoint + data.num > UserData.maximumFriendpoint) {
				isOver = true;
				yield return 0;
			} else {
				UserData.FriendPoint = UserData.FriendPoint + data.num;
			}
			break;
		case PresentBox.CTP:
			if (UserData.CapsuleToyPoint + data.num > UserData.maximumCapsuleToyPoint) {
				isOver = true;
				yield return 0;
			} else {
				UserData.CapsuleToyPoint = UserData.CapsuleToyPoint + data.num;
			}
			break;
		case PresentBox.TICKET:
			if (UserData.Ticket + data.num > UserData.maximumTicket) {
				isOver = true;
				yield return 0;
			} else {
				UserData.Ticket = UserData.Ticket + data.num;
			}
			break;
		case PresentBox.CRYSTAL:
			if (UserData.Crystal + data.num > UserData.maximumCrystal) {
				isOver = true;
				yield return 0;
			} else {
				UserData.CrystalFree = UserData.CrystalFree + data.num;
			}
			break;
		case PresentBox.MONSTER:
			if (UserData.GetMonsterList ().Count + 1 > UserData.MaxMonster) {
				isOver = true;
				yield return 0;
			}
			break;
		default:
			break;
		}
		
		if( isOver == false){
			if( show == true){
				UpdatePresentBoxTab(-1, true);
			}
		}
		
	    yield return 0;
	}
	/// <summary>
	/// Waits for the dialog's result string. On BtnOk for DEL, the entry is removed locally and the
	/// update is sent with only present_id and sceneflag 1. BtnCancel resets the claim state to
	/// idle. Both buttons rebuild the tabs.
	/// </summary>
	private IEnumerator CoroutinePresentDlg(PresentDlg.DLG_TYPE type, PresentBox data)
	{
	    Debug.Log("CoroutinePresentDlg");
	    if (presentDlgManager != null)
	    {

	        PresentDlg dlg = presentDlgManager.CreateDlg(this.gameObject);
	        yield return StartCoroutine(
				dlg.CoroutinePresentDlg(
					type,
    			    data,
            	    (str)=>{

				switch (str) {
										case "BtnOk":
											if (type == PresentDlg.DLG_TYPE.DEL) {
												presentList.Remove (data);

												jsonData = this.GetEncodeJson (new MenuHomePresentBoxManager.JsonEncodeData ("present_id", data.id.ToString ()));
												sceneflag = 1;
												StartCoroutine ("Present_Update");
											}
											UpdatePresentBoxTab(-1, true);
											break;
										case "BtnCancel":
											present_list_update = 0;
											UpdatePresentBoxTab (-1, true);
											break;
										default:
											break;
										}
            	})
        	);
    	}
	}
	
	/// <summary>
	/// Slides the root from its current x to page * -480; page 2 ends at x = -960. t grows by 5 *
	/// deltaTime, so the slide lasts about 0.2 seconds, after which the position is snapped exactly
	/// onto the target. page_set 1 then leaves only that page active.
	/// </summary>
	IEnumerator CoroutinePageChange(int page)
	{
		currentPageIndex = page;
		Vector3 from = objRootPresent.transform.localPosition;
		Vector3 to = objRootPresent.transform.localPosition;
		to.x = page * (-480);
		//念のため
		objRootPresentBoxArea[page].GetComponent<UIScrollView>().ResetPosition();
		float t = 0.0f;
		while (t < 1.0f)
		{
			t += Time.deltaTime * 5.0f;
			objRootPresent.transform.localPosition = Vector3.Lerp(from, to, t);
			yield return 0;
		}
		objRootPresent.transform.localPosition = to;
		
		page_set = 1;
		
		yield return 0;
	}

	/// <summary>
	/// StartCoroutine runs the slide's first step at once, and page_set 0 is set afterwards, so the
	/// next Update activates every page near the moving root.
	/// </summary>
	public void PageChange(int page){
	  	page_idx_old = page_idx;
		page_idx = page;

	    StartCoroutine(CoroutinePageChange (page) );
		page_set = 0;

	}

    #region Messaging
	/// <summary>
	/// Button names other than BtnBack and BtnGetAll are read as "BtnPage" plus a 1-based number.
	/// "BtnPage3" selects index 2, and a result below 0 is clamped to 0. A name whose remainder is
	/// not an integer makes int.Parse throw a FormatException.
	/// </summary>
	void DiscButtonMessage( string str )
	{
		Debug.Log("DiscButtonMessage:"+str);
		
		int j = 0;
		if (str.Equals("BtnBack"))
		{
	        UIController.Instance.CallMenu( "MenuHome", 0, true, false, true, false );
		}
		else if (str.Equals("BtnGetAll"))
		{
			PresentUpdateMainAll();
		}
		else
		{
			this.page_idx_old = this.page_idx;
			j = int.Parse (str.Replace("BtnPage", string.Empty));
			this.page_idx = j - 1;
			if (this.page_idx < 0) {
				this.page_idx = 0;
			}

			StartCoroutine(CoroutinePageChange (this.page_idx) );
			page_set = 0;
		}
	}
	
	#endregion

	#region SceneMessage

	/// <summary>
	/// isOver scene flag is cleared so the scene root waits until CheckSceneOut sees the outgoing
	/// tween finish.
	/// </summary>
	void SceneOutMessage( SceneRoot root )
	{
		root.isSceneOut = false;
		StartCoroutine( CheckSceneOut( root ) );
	}
	
	IEnumerator CheckSceneOut( SceneRoot root )
	{
		Util.TweenPlay(twnList, false);
		while(Util.TweenIsPlay(twnList))
		{
			yield return 0;
		}
		root.isSceneOut = true;
	}
	
	#endregion
	/// <summary>
	/// Closes the popup. If a list or claim error popup was open, the matching state moves to its
	/// retry value, and Update restarts that request on the next frame.
	/// </summary>
	void PopButtonYes( string other)
	{
		if (null != popup)
		{
			popup = popup.DestroyPopUP();
			if(present_list_load == 3){
				present_list_load = 4;
			}
			if( present_list_update == 5){
				present_list_update = 6;
			}
		}
	}
	
	/// <summary>
	/// Closes the popup only. An error state of 3 or 5 stays as it is, and while
	/// present_list_update is 5, PresentUpdateMain and PresentUpdateMainAll return at once.
	/// </summary>
	void PopButtonNo( string other)
	{
		if (null != popup)
		{
			popup = popup.DestroyPopUP();
		}
	}
	

	#region Present
	/// <summary>
	/// Resets the shared connection, posts user_id with page and num fields both set to 0, and adds
	/// the token when one is saved. The reply arrives at ConnectRequest_plist, which is registered
	/// by name.
	/// </summary>
	void Present_List()
	{
		connect.Clear();
		connect.ClearCallback ();

		connect.Init (Constants.URLs.API.present_list_url, false, false);
		connect.AddCallBack( new protectWeb.PWEventDelegate( this, "ConnectRequest_plist" ) );
		connect.AddForm ("user_id", UserData.UserID.ToString (), true);
		connect.AddForm ("page", "0", false);
		connect.AddForm ("num", "0", false);
		if (!string.IsNullOrEmpty (SaveUser.Token))
		{
			connect.AddForm ("token", SaveUser.Token, true);
		}
		connect.Connect ();
	}

	void ConnectRequest_plist (bool result, object notice)
	{
		if( result) {
			using (var www = notice as WWW) {
				if (string.IsNullOrEmpty (www.error)) {					
					PresentListSet(www.text);
					if( error11000 != 0){
						present_list_load = 1;
					}else{
						present_list_load = 2;
					}
				} else {
				}
			}
		} else {
		}
	}


	/// <summary>
	/// A nonzero error_code returns early and leaves both lists as they were. Otherwise
	/// presentListAdd is rebuilt. Each field is parsed with int.Parse on its string form, so a
	/// missing or non-numeric value throws.
	/// </summary>
	int PresentListSet(string wwwtext)
	{
		int id = 0;
		DateTime now;
        now = new DateTime();

		string message = string.Empty;
		int read_flg = 0;
		int fp = 0;
		int cp = 0;
		int ticket = 0;
		int money = 0;
		int monId = 0;
		num_count = 0;

        Debug.Log(wwwtext);
        Dictionary<string, object> dic = LitJsonMapper.ToDictionary(wwwtext);

		error11000 = int.Parse( DictionaryExtensions.GetSafeValue(dic, "error_code").ToString() );
		if (error11000 != 0) {
			Debug.LogError ("error11000 : " + error11000);
			if (11000 <= error11000 && 11999 >= error11000 || ErrorCodeCheck.instance.CheckMaintenance (error11000)) {
				present_list_load = 1;
			} else {
				present_list_load = 2;
			}
			return error11000;
		}

		presentListAdd.Clear ();
		id_all_count = 0;

		int sum_present = 0;
		Debug.Log (DictionaryExtensions.GetSafeValue (dic, "present_all_num"));
		sum_present = int.Parse( DictionaryExtensions.GetSafeValue(dic, "present_all_num").ToString() );

		if (0 < sum_present) {

						object presentData = DictionaryExtensions.GetSafeValue (dic, "present_list");
			
						// When present_list comes back as a string rather than a list, no entries
						// are added and the list ends up empty.
						if (presentData.GetType () != typeof(string)) {
				
								List<Dictionary<string, object>> list = presentData as List<Dictionary<string, object>>;
				
								for (int i = 0; i < list.Count; i++) {
										Dictionary<string, object> dic2 = list [i];
										id = int.Parse (DictionaryExtensions.GetSafeValue (dic2, "id").ToString ());
					
										var findPresent =
					from p in presentListAdd
					where p.id == id
					select p;
				
										// A repeated id keeps only its first entry, and that id is
										// not added to idno_all a second time.
										if (findPresent.FirstOrDefault () != null) {
												continue;
										}

										idno_all [id_all_count] = id;
										id_all_count = id_all_count + 1;

										string strTime = DictionaryExtensions.GetSafeValue (dic2, "data_set").ToString ();
				
										// When the date cannot be parsed, TryParse sets now to
										// DateTime.MinValue.
										DateTime.TryParse (strTime, out now);
				
										message = DictionaryExtensions.GetSafeValue (dic2, "message").ToString ();
				
										read_flg = int.Parse (DictionaryExtensions.GetSafeValue (dic2, "read_flg").ToString ());
				
										fp = int.Parse (DictionaryExtensions.GetSafeValue (dic2, "friend_points").ToString ());
				
										cp = int.Parse (DictionaryExtensions.GetSafeValue (dic2, "crystals_free").ToString ());

										money = int.Parse (DictionaryExtensions.GetSafeValue (dic2, "money").ToString ());

										ticket = int.Parse (DictionaryExtensions.GetSafeValue (dic2, "ticket").ToString ());

										monId = int.Parse (DictionaryExtensions.GetSafeValue (dic2, "monster_id").ToString ());
				
										if (DictionaryExtensions.GetSafeValue (dic2, "monster_id") != null) {
					
												int plusType = 0;
												int plusId = 0;
												
												string plusMsg = string.Empty;
												
												// Later checks overwrite earlier ones, in the order
												// money, friend points, crystals, monster, ticket.
												// An entry with money 100 and monster_id 5 becomes
												// MONSTER with num 5, and a monster_id of -1 counts
												// as no monster.
												if (0 < money) {
														plusType = PresentBox.MONEY;
														plusId = money;
														plusMsg = Localization.Localize ("MenuHomeLB_Money") + " " + plusId;
												}
												if (0 < fp) {
														plusType = PresentBox.FRIEND_POINT;
														plusId = fp;
														plusMsg = Localization.Localize ("MenuHomeLB_FriendPoint") + " " + plusId;
												}
												if (0 < cp) {
														plusType = PresentBox.CRYSTAL;
														plusId = cp;
														plusMsg = Localization.Localize ("MenuHomeLB_Crystal") + " " + plusId;
												}

												if (-1 < monId) {
														plusType = PresentBox.MONSTER;
														plusId = monId;
														num_list [num_count] = monId;
														num_count = num_count+1;
														CharacterParameter character = new CharacterParameter (plusId, 1);
														plusMsg = character.name;//string plusMsgにモンスター名を代入
														mon_all_flag = true;
												}

												if (0 < ticket) {
														plusType = PresentBox.TICKET;
														plusId = ticket;
														plusMsg = Localization.Localize ("MenuHomeLB_Ticket") + " " + plusId;
												}																																				
												
					presentListAdd.Add (new PresentBox (id, plusType, plusMsg, message, now, plusId));
												
					
										}

								}

						}

				}
	
		// From here on, presentList and presentListAdd name the same list object.
		presentList = presentListAdd;
				
		return error11000;

	}



	/// <summary>
	/// Ignored while a claim is in flight or its error popup is open. When m_flag and up_flag are
	/// both true, the payload holds only the id and sceneflag is 1, but no request is started here.
	/// When m_flag is true and up_flag false, the monster is added locally first, so the picture
	/// book, owned-unit and deck fields sent to the server already include it.
	/// </summary>
	public void PresentUpdateMain(int present_idno, bool m_flag, int num, bool up_flag)
	{

		Debug.Log (string.Empty);
		if (present_list_update != 0) {
						return;
				}

		if (m_flag == false) {

			MenuHomePresentBoxManager.JsonEncodeData encode1 = new MenuHomePresentBoxManager.JsonEncodeData ("present_id", present_idno.ToString ());
		
			jsonData = this.GetEncodeJson (encode1);//idnoのみ送信

		} else if (m_flag == true) {
			
			if (up_flag == false) {

				//モンスター抽選処理(cpu)
				lotteryAcquiredMonster (num);
				
				MenuHomePresentBoxManager.JsonEncodeData encode1 = new MenuHomePresentBoxManager.JsonEncodeData ("present_id", present_idno.ToString ());
				
				MenuHomePresentBoxManager.JsonEncodeData encode2 = new MenuHomePresentBoxManager.JsonEncodeData ("monster_list_picture_books", UserData.CreateCommaSplitString (UserData.myPictureBookList));
				MenuHomePresentBoxManager.JsonEncodeData encode3 = new MenuHomePresentBoxManager.JsonEncodeData ("monster_list_have", UserData.CreateCharacterListString (UserData.GetPostDBMonsterList ()));
				MenuHomePresentBoxManager.JsonEncodeData encode4 = new MenuHomePresentBoxManager.JsonEncodeData ("use_deck", UserData.myParty.post_use_deck);
				
				MenuHomePresentBoxManager.JsonEncodeData encode5 = new MenuHomePresentBoxManager.JsonEncodeData ("deck1", UserData.CreateCharacterListString (UserData.myParty.deckList [0]));
				MenuHomePresentBoxManager.JsonEncodeData encode6 = new MenuHomePresentBoxManager.JsonEncodeData ("deck2", UserData.CreateCharacterListString (UserData.myParty.deckList [1]));
				MenuHomePresentBoxManager.JsonEncodeData encode7 = new MenuHomePresentBoxManager.JsonEncodeData ("deck3", UserData.CreateCharacterListString (UserData.myParty.deckList [2]));
				MenuHomePresentBoxManager.JsonEncodeData encode8 = new MenuHomePresentBoxManager.JsonEncodeData ("deck4", UserData.CreateCharacterListString (UserData.myParty.deckList [3]));
				MenuHomePresentBoxManager.JsonEncodeData encode9 = new MenuHomePresentBoxManager.JsonEncodeData ("deck5", UserData.CreateCharacterListString (UserData.myParty.deckList [4]));
				
				MenuHomePresentBoxManager.JsonEncodeData encode14 = new MenuHomePresentBoxManager.JsonEncodeData ("leader_monster", UserData.CreateCharacterListString (UserData.myParty.monsters [0]));
				
				jsonData = this.GetEncodeJson (encode1, encode2, encode3, encode4, encode5, encode6, encode7, encode8, encode9, encode14);//idno・モンスター情報を送信

			}else if(up_flag == true){

				MenuHomePresentBoxManager.JsonEncodeData encode1 = new MenuHomePresentBoxManager.JsonEncodeData ("present_id", present_idno.ToString ());
				jsonData = this.GetEncodeJson (encode1);//idnoのみを送信

			}

		} 

		if (up_flag == false) {

			sceneflag = 0;

			// If the claim would pass a cap, a popup is shown and the list is fetched again. The
			// method returns before the state becomes 1, so later claims stay allowed.
			if( CheckItem(present_idno) == false){
				Present_List();
				return;
			}else{
				StartCoroutine ("Present_Update");
			}


		} else if(up_flag == true){
			
			sceneflag = 1;//モンスター図鑑詳細表示から呼ばれた場合

		}

		present_list_update = 1;

		return;
	}




	/// <summary>
	/// The id must be present in presentListAdd; the lookup yields null otherwise. Only money,
	/// crystal and friend-point caps are checked, and each sum is held in a long. For Money 900,
	/// num 200 and a cap of 1000, the sum 1100 opens the MAX_MONEY popup and returns false.
	/// </summary>
	private bool CheckItem(int id){
		
		for(int j=0; j < presentListAdd.Count; j++){
			Debug.Log("id["+j+"] : "+presentListAdd[j].id);
		}

		var findData =
		presentListAdd.Where( p_data => { return p_data.id == id ? true : false; }).FirstOrDefault ();

		
		string errorWindowText = string.Empty;

		if (findData.type == PresentBox.MONEY) {
			long sumMoney = findData.num + UserData.Money;
			if(sumMoney > UserData.maximumMoney){
				errorWindowText = Localization.Localize ("Presenterror_coin");
				PopupPresent (PRESENT_POPUP_TYPE.MAX_MONEY, errorWindowText);
				return false;
			}
		}else if (findData.type == PresentBox.CRYSTAL) {
			Debug.Log("data.num : "+findData.num);
			Debug.Log("UserData.Crystal : "+UserData.Crystal);
			long sumClystal = findData.num + UserData.Crystal;
			Debug.Log("sumClystal : "+sumClystal);
			Debug.Log("UserData.maximumCrystal : "+UserData.maximumCrystal);
			if(sumClystal > UserData.maximumCrystal){
				errorWindowText = Localization.Localize ("Presenterror_crystal");
				PopupPresent (PRESENT_POPUP_TYPE.MAX_CRYSTAL, errorWindowText);
				return false;
			}
		} else if (findData.type == PresentBox.FRIEND_POINT) {
			long sumFp = findData.num + UserData.FriendPoint;
			if(sumFp > UserData.maximumFriendpoint){
				errorWindowText = Localization.Localize ("Presenterror_friendpoint");
				PopupPresent (PRESENT_POPUP_TYPE.MAX_FRIEND_POINT, errorWindowText);
				return false;
			}
		} else {}
		

		return true;

	}


	/// <summary>
	/// Every displayed entry is checked first, and the first one over its cap opens a popup and
	/// refetches, so nothing is sent. The ids are taken from idno_all in response order: 12, 15 and
	/// 20 become "12,15,20". All monsters from the parse are added locally before the monster and
	/// deck data is encoded.
	/// </summary>
	public void PresentUpdateMainAll()
	{

		if (present_list_update != 0) {
						return;
				}

		//PresentListから全てのidを取得、また、処理をカウントしチェックをする。

		for(int i=0; i < presentList.Count; i++){

			int id = presentList[i].id;

			if( CheckItem(id) == false){
				Present_List();
				return;
			}


		}





		string total_id = string.Empty;

		for (int i=0; i < id_all_count; i++) {

			if( i != 0 ){
				total_id += ",";
			}

			total_id += idno_all[i].ToString();

		}

		if (mon_all_flag == false) {

			MenuHomePresentBoxManager.JsonEncodeData encode1 = new MenuHomePresentBoxManager.JsonEncodeData ("present_id", total_id);
			
			jsonData = this.GetEncodeJson (encode1);
			
		} else if (mon_all_flag == true) {
			
			lotteryAcquiredMonsterAll ();
			
			MenuHomePresentBoxManager.JsonEncodeData encode1 = new MenuHomePresentBoxManager.JsonEncodeData ("present_id", total_id);
			
			MenuHomePresentBoxManager.JsonEncodeData encode2 = new MenuHomePresentBoxManager.JsonEncodeData ("monster_list_picture_books", UserData.CreateCommaSplitString (UserData.myPictureBookList));
			MenuHomePresentBoxManager.JsonEncodeData encode3 = new MenuHomePresentBoxManager.JsonEncodeData ("monster_list_have", UserData.CreateCharacterListString (UserData.GetPostDBMonsterList ()));
			MenuHomePresentBoxManager.JsonEncodeData encode4 = new MenuHomePresentBoxManager.JsonEncodeData ("use_deck", UserData.myParty.post_use_deck);
			
			MenuHomePresentBoxManager.JsonEncodeData encode5 = new MenuHomePresentBoxManager.JsonEncodeData ("deck1", UserData.CreateCharacterListString (UserData.myParty.deckList [0]));
			MenuHomePresentBoxManager.JsonEncodeData encode6 = new MenuHomePresentBoxManager.JsonEncodeData ("deck2", UserData.CreateCharacterListString (UserData.myParty.deckList [1]));
			MenuHomePresentBoxManager.JsonEncodeData encode7 = new MenuHomePresentBoxManager.JsonEncodeData ("deck3", UserData.CreateCharacterListString (UserData.myParty.deckList [2]));
			MenuHomePresentBoxManager.JsonEncodeData encode8 = new MenuHomePresentBoxManager.JsonEncodeData ("deck4", UserData.CreateCharacterListString (UserData.myParty.deckList [3]));
			MenuHomePresentBoxManager.JsonEncodeData encode9 = new MenuHomePresentBoxManager.JsonEncodeData ("deck5", UserData.CreateCharacterListString (UserData.myParty.deckList [4]));
			
			MenuHomePresentBoxManager.JsonEncodeData encode14 = new MenuHomePresentBoxManager.JsonEncodeData ("leader_monster", UserData.CreateCharacterListString (UserData.myParty.monsters [0]));

			jsonData = this.GetEncodeJson (encode1, encode2, encode3, encode4, encode5, encode6, encode7, encode8, encode9, encode14);

		}

		sceneflag = 0;

		present_list_update = 1;


		StartCoroutine ("Present_Update");


	}


	/// <summary>
	/// Adds the unit with id num to the user's data locally, before the claim payload is built.
	/// </summary>
	private void lotteryAcquiredMonster(int num){

		UserData.AddPossessUnits(num, 1, 1, false);

	}

	private void lotteryAcquiredMonsterAll(){

		for (int i=0; i < num_count; i++) {
		
			UserData.AddPossessUnits (num_list[i], 1, 1, false);
		}
		
		
	}
	



	/// <summary>
	/// Posts the scene, user_id and update_data fields plus the token when one is saved; the reply
	/// goes to ConnectRequest_update. It yields once so it can be started as a coroutine.
	/// </summary>
	IEnumerator Present_Update()
	{
		connect.Clear();
		connect.ClearCallback ();

		connect.Init (Constants.URLs.API.present_update_url, false, false);
		connect.AddCallBack( new protectWeb.PWEventDelegate( this, "ConnectRequest_update" ) );

		connect.AddForm ("scene", sceneflag.ToString (), false);
		connect.AddForm ("user_id", UserData.UserID.ToString (), true);
		connect.AddForm ("update_data", jsonData, true);

		if (!string.IsNullOrEmpty (SaveUser.Token))
		{
			connect.AddForm ("token", SaveUser.Token, true);
		}
		connect.Connect ();
		yield return 0;
	}

	void ConnectRequest_update (bool result, object notice)
	{
		if( result) {
			using (var www = notice as WWW) {
				if (string.IsNullOrEmpty (www.error)) {

					Debug.Log ("Present Update Json : " + www.text);

					Dictionary<string, object> dic = LitJsonMapper.ToDictionary(www.text);
					
					error12000 = int.Parse( DictionaryExtensions.GetSafeValue(dic, "error_code").ToString() );
					if (error12000 != 0) {
						Debug.LogError ("error12000 : " + error12000);
						present_list_update = 2;
						return;
					}
				
					List<Dictionary<string, object>> userStatuses = dic["user_status"] as List<Dictionary<string, object>>;
		            UserData.SetUserDataWithDictonary(userStatuses[0], false);

					presentList = presentListAdd;

					if( sceneflag == 0){
						Debug.Log ("sceneflag : 0");
						present_list_load = 0;
						present_list_update = 0;
						StartCoroutine ("Present_List");
					}
					if( sceneflag == 1){
						Debug.Log ("sceneflag : 1");
						present_list_load = 0;
						present_list_update = 0;
						StartCoroutine ("Present_List");
					} 				

				} else {
				}
			}
		} else {
			error12000 = -1;
			present_list_update = 2;
		}
	}
	#endregion

	/// <summary>
	/// Clears the singleton only when it still refers to this instance, so a destroyed duplicate
	/// does not clear it.
	/// </summary>
	void OnDestroy()
	{
		if (single == this) single = null;
		seekObject = null;

	}

	/// <summary>
	/// Records the type so the button handlers know which cap was hit, then opens the present
	/// window with button labels chosen for that type.
	/// </summary>
	private void PopupPresent(PRESENT_POPUP_TYPE t, string text)
	{
		Debug.Log (t);
		
		present_type = t;
		switch (present_type) {
		case PRESENT_POPUP_TYPE.MAX_MONEY:
			popup = PopUPManager.Single.CreatePresentWindow (gameObject, gameObject, string.Empty, text, Localization.Localize("Btn_Back"), Localization.Localize("Btn_Strong"), string.Empty);
			break;
		case PRESENT_POPUP_TYPE.MAX_CRYSTAL:
			popup = PopUPManager.Single.CreatePresentWindow (gameObject, gameObject, string.Empty, text, Localization.Localize("Btn_Back"), Localization.Localize("Btn_Shop"), Localization.Localize("MenuCapsuleToys_Title"));
			break;
		case PRESENT_POPUP_TYPE.MAX_FRIEND_POINT:
			popup = PopUPManager.Single.CreatePresentWindow (gameObject, gameObject, string.Empty, text, Localization.Localize("Btn_Back"), Localization.Localize("MenuCapsuleToys_Title"), string.Empty);
			break;
		}
	}
	
	/// <summary>
	/// Destroys the popup and navigates by type: money goes to MenuMonsterBuildUp, and crystal or
	/// friend points go to MenuCapsuleToysPlay.
	/// </summary>
	private void PresentPopupNo()
	{
		Debug.Log ("PresentPopupYes");
		if (popup != null) {
			Destroy(popup.gameObject);
			switch (present_type) {
				case PRESENT_POPUP_TYPE.MAX_MONEY:
					StartCoroutine("MoveScenePresentPopup", "MenuMonsterBuildUp");
					break;
				case PRESENT_POPUP_TYPE.MAX_CRYSTAL:
				case PRESENT_POPUP_TYPE.MAX_FRIEND_POINT:
					StartCoroutine("MoveScenePresentPopup", "MenuCapsuleToysPlay");
					break;
				}
		}
	}
	
	/// <summary>
	/// For crystals, the popup is destroyed and the menu moves to MenuShop; for the other types,
	/// the popup is only closed.
	/// </summary>
	private void PresentPopupOther()
	{
		Debug.Log ("PresentPopupOther");
		if (popup != null) {
			switch (present_type) {
				case PRESENT_POPUP_TYPE.MAX_CRYSTAL:
						Destroy (popup.gameObject);
						StartCoroutine ("MoveScenePresentPopup", "MenuShop");
						break;
				case PRESENT_POPUP_TYPE.MAX_MONEY:
				case PRESENT_POPUP_TYPE.MAX_FRIEND_POINT:
						popup.DestoryPresentPopup ();
						break;
				}
		}
	}
	
	/// <summary>
	/// Closes the present popup; popup must not be null when this is called.
	/// </summary>
	private void PresentPopupYes()
	{
		Debug.Log ("PresentPopupNo");
		popup.DestoryPresentPopup ();
	}
	/// <summary>
	/// Waits for the next FixedUpdate before switching menus.
	/// </summary>
	private IEnumerator MoveScenePresentPopup(string scenename)
	{
		yield return new WaitForFixedUpdate ();
		UIController.Instance.CallMenu( scenename, 0, true, false, true, false );
	}

}
