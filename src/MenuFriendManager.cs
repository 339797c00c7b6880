/*
 * Shows the player's friend list, with pending approval requests listed before confirmed friends,
 * and drives the server calls that approve, deny or delete friends. Each server call goes through
 * the shared connect component: a Connect* method fills the form and registers a ConnectEnd*
 * callback by name, and that callback decodes the reply or routes the error code to the error
 * popups. Every list tab, and the copy shown in the confirmation dialog, is named after its index
 * in friendList, and the button handlers parse that name back to find the friend they act on. The
 * state field and the fields targetFriendObj, selectAppID, tempFd and isAppAnswer carry a choice
 * from a button press through the dialog and across the asynchronous reply.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Constants;

public class MenuFriendManager : UISubController {
    /// <summary>
    /// What the open confirmation dialog is for; BtnOk1 reads it to choose between denying a
    /// request and deleting a friend.
    /// </summary>
    enum ST
    {
        NONE,
        DEL,
        APPROVAL,
        DENIAL,
        NOT_APPROVAL
    }

    //個人情報のページの状態
    const int F_FRIEND = 0;
    /// <summary>
    /// Index 0 of the button arrays holds BtnRequest and index 1 holds BtnSearch; MenuNum must
    /// match the number of buttons wired in Start.
    /// </summary>
    const int F_REQUEST = 1;
    const int F_APPROVAL = 2;

    //ボタンの数
    const int MenuNum = 2;

    List<int> id;
    List<bool> re;

    private DateTime serverTime = new DateTime();

    GameObject[] objButton;
	Transform[] traUIButton;
    bool[] bUIButtonPop;
    UIButtonArgDelivery[] ButtonMessage;

    GameObject friendListRootObj;
    GameObject friendDataTabObj;

    List<GameObject> friendDataObjList;

    GameObject confDlgObj;
    GameObject confPopObj;

    UILabel labelDlgStr;

    UILabel labelPopTitle;
    UILabel labelPopStr;

	GameObject targetFriendObj;
	
	UILabel labelFriendNum;
	UILabel labelInfo;

    //背景animation
    GameObject[] anchers = new GameObject[3];

    /// <summary>
    /// Set by SetDlgConf and reset to NONE once a dialog button has been handled.
    /// </summary>
    ST state;

    #region singleton
    private static MenuFriendManager single = null;
    public static MenuFriendManager Single
    {
        get
        {
            return single;
        }
    }
    #endregion

    //友達リスト
    List<FriendData> friendList;
    //最新のデータを入れておく
    List<FriendData> listFriend;
    /// <summary>
    /// Rebuilt on every successful friend_list decode, so it holds whatever the last reply carried.
    /// </summary>
    public List<FriendData> listRequests { get; private set; }
    List<FriendData> listApproval;

    /// <summary>
    /// Index in friendList, and so in friendDataObjList, of the request being approved;
    /// ConnectEndApprovalAnswer uses it to find the tab for the completion dialog.
    /// </summary>
    private int selectAppID;

    public protectWeb.PWWebConnect connect;

    /// <summary>
    /// True when the last approval request approved and false when it denied; the approval callback
    /// uses it to pick between the completion dialog and the denial popup.
    /// </summary>
    private bool isAppAnswer;

    /// <summary>
    /// Friend from the last approval request, kept so that PopButtonYes can send a denial for the
    /// same friend after error 31005.
    /// </summary>
    private FriendData tempFd;

    private MonsterDetailInfo info;

    // Use this for initialization
    void Awake() {
        // A second instance destroys its own GameObject, so Single always points at the first one
        // until OnDestroy clears it.
        if(single == null)
        {
            single = this;
            //ボタン
            objButton = new GameObject[MenuNum];
            traUIButton = new Transform[MenuNum];
            ButtonMessage = new UIButtonArgDelivery[MenuNum];
            bUIButtonPop = new bool[MenuNum];
            //友達リスト
            friendList = new List<FriendData>();
            friendDataObjList = new List<GameObject>();

            listFriend = new List<FriendData>();
            listRequests = new List<FriendData>();
            listApproval = new List<FriendData>();

            //サーバー通信
            GameObject temp = GameObject.Find("__FriendAPI");
            if (temp == null) {
                temp = new GameObject("__FriendAPI");
                connect = temp.AddComponent<protectWeb.PWWebConnect>();
            } else {
                connect = temp.GetComponent<protectWeb.PWWebConnect>();
            }
        }
        else
        {
            Destroy(this.gameObject);
        }
	}
	
	void Start () {
		// Both buttons send their clicks to this object through UIButtonArgDelivery, which calls
		// the DiscButtonMessage overloads.
		objButton[F_FRIEND] = transform.FindChild("AnchorTop/BtnRequest").gameObject;	//リクエスト
		objButton[F_REQUEST] = transform.FindChild("AnchorTop/BtnSearch").gameObject;	//検索

        confDlgObj = transform.FindChild("AnchorTop/ConfDlg").gameObject;
        // Every button inside the dialog reports to this manager, so BtnOk1, BtnOk2 and BtnCancel
        // reach DiscButtonMessage(string).
        var bs =confDlgObj.GetComponentsInChildren<UIButtonArgDelivery>();
        foreach(var b in bs)
        {
            b.targetObject = this.gameObject;
        }
        labelDlgStr = confDlgObj.transform.FindChild("LabelStr").GetComponent<UILabel>();
        confDlgObj.SetActive(false);

        confPopObj = transform.FindChild("AnchorTop/Confpop").gameObject;
        labelPopTitle = confPopObj.transform.FindChild("LabelTitle").GetComponent<UILabel>();
        labelPopStr = confPopObj.transform.FindChild("LabelStr").GetComponent<UILabel>();
        confPopObj.SetActive(false);

        for (int i = 0; i < MenuNum; i++)
		{
			bUIButtonPop[i] = false;
			traUIButton[i] = objButton[i].transform;

            //上画面ボタンのメッセージ設定
            ButtonMessage[i] = objButton[i].GetComponent<UIButtonArgDelivery>();
            ButtonMessage[i].targetObject = this.gameObject;
		}
		
		labelInfo = transform.FindChild("AnchorTop/Information/Label").GetComponent<UILabel>();
		labelFriendNum = transform.FindChild("AnchorTop/LabelFriendNum").GetComponent<UILabel>();
		
        friendListRootObj = transform.FindChild("AnchorTop/FriendListArea/FriendList").gameObject;
        // Prefab cloned by UpdateFriendList for each tab that has no reusable object yet.
        friendDataTabObj = Resources.Load("Prefab/Menu/FriendDataTab") as GameObject;

        // Each anchor is looked up only if still unset; DiscButtonWait repeats the same lookup
        // before hiding them.
        if (anchers[0] == null)
        {
            anchers[0] = gameObject.transform.FindChild("AncherBottom").gameObject;
        }
        if (anchers[1] == null)
        {
            anchers[1] = gameObject.transform.FindChild("AncherCenter").gameObject;
        }
        if (anchers[2] == null)
        {
            anchers[2] = gameObject.transform.FindChild("AnchorTop").gameObject;
        }
	}

    void Init()
    {
        // In debug mode the list is redrawn from the data already held; otherwise the list is
        // fetched, and ConnectEndOpenMenu redraws it when the reply arrives.
        if (isDebug)
        {
            UpdateFriendList();
        }
        else
        {
            ConnectOpenMenu();
        }

        GameObject fotterO = GameObject.Find("Footer");
        if (fotterO)
        {
            fotterO.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuFriend_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
        }

        //テキスト表示の更新　未登録 確認
        var strOrg = Localization.Localize("MenuFriend_RequestInfo");
        // The pending count reads 0 until a reply is decoded and UpdateFriendList writes the real
        // value.
        strOrg = strOrg.Replace("$1", "0");
        labelInfo.text = strOrg;

        // An open monster detail window is closed so that the anchors hidden for it can be shown
        // again.
        if (info != null)
        {
            info.DestroyDetailInfo();
            info = null;
        }

        anchers[0].SetActive(true);
        anchers[1].SetActive(true);
        anchers[2].SetActive(true);
    }
	
	/// <summary>
	/// Tabs are reused by position: with 3 tabs and 5 friends, tabs 0 to 2 are refilled and 2 new
	/// ones are cloned; with 5 tabs and 3 friends, tabs 4 and 3 are destroyed. Each tab is renamed
	/// to its index because the button handlers parse that name to index friendList.
	/// </summary>
	void UpdateFriendList()
	{
        for (int i = 0; i < friendList.Count; i++)
        {
            GameObject target;
            if (i < friendDataObjList.Count)
            {
                target = friendDataObjList[i];
                target.name = i.ToString();
            }
            else
            {
                target = Instantiate(friendDataTabObj) as GameObject;
                target.name = i.ToString();

                target.transform.parent = friendListRootObj.transform;
                target.transform.localScale = Vector3.one;
                target.transform.localPosition = Vector3.zero;
                friendDataObjList.Add(target);
            }
            SetFriendData(ref target, friendList[i], friendList[i].approval);

        }
        // Counting down from the end lets entries be removed without shifting the indices still to
        // be visited.
        for (int i = friendDataObjList.Count - 1; i >= friendList.Count; i--)
        {
            GameObject remove = friendDataObjList[i];
            friendDataObjList.Remove(remove);
            Destroy(remove);
        }

        // The grid is repositioned after tabs are added or removed, and the scroll view reset so
        // the list starts at its top.
        UIGrid grid = friendListRootObj.GetComponent<UIGrid>();
        grid.Reposition();
        UIScrollView sv = friendListRootObj.transform.parent.GetComponent<UIScrollView>();
        sv.ResetPosition();
		
        // cnt counts confirmed friends, so num is the number of approval entries; with 5 entries
        // of which 2 are approvals, cnt is 3 and num is 2.
        int cnt = 0;
        foreach(var f in friendList)
        {
            if(!f.approval)
            {
                cnt++;
            }
        }
        labelFriendNum.text = "" + friendList.Count + "/" + UserData.MaxFriend;
        Debug.Log("MaxFriend : " + UserData.MaxFriend);
        Debug.Log("MaxAddFriendList : " + UserData.MaxAddFriendList);
        Debug.Log("AddFriendSum : " + UserData.AddFriendSum);
        int num = friendList.Count - cnt;
        var strOrg = Localization.Localize("MenuFriend_RequestInfo");
        strOrg = strOrg.Replace("$1", num.ToString());
        labelInfo.text = strOrg;

        confPopObj.SetActive(false);
        confDlgObj.SetActive(false);
	}

    /// <summary>
    /// Opens the confirmation dialog for the friend whose tab is other; the tab's name must be its
    /// friendList index, or int.Parse throws or points at another friend.
    /// </summary>
    void SetDlgConf(ST state, GameObject other)
    {
        targetFriendObj = other;
        var idx = int.Parse(targetFriendObj.name);
        confDlgObj.SetActive(true);
        this.state = state;

        bool isApproval = false;
        
        switch (state)
        {
            case ST.DEL:
                labelDlgStr.text = Localization.Localize("MenuFriend_DelFriendConf");
                break;
            case ST.APPROVAL:
                labelDlgStr.text = Localization.Localize("MenuFriend_ApprovalCompletionStr");
                isApproval = true;
                break;
            case ST.DENIAL:
                labelDlgStr.text = Localization.Localize("MenuFriend_RequestDenialConf");
                break;
            case ST.NOT_APPROVAL:
                labelDlgStr.text = Localization.Localize("MenuFriend_NotApprovalStr");
                isApproval = true;
                break;
        }

        var ok1 = confDlgObj.transform.FindChild("BtnOk1").gameObject;
        var ok2 = confDlgObj.transform.FindChild("BtnOk2").gameObject;
        var cancel = confDlgObj.transform.FindChild("BtnCancel").gameObject;

        // Delete and deny ask for confirmation with BtnOk1 and BtnCancel; the approval messages
        // only report a result, so they show BtnOk2 alone, which reloads the list.
        if(!isApproval)
        {
            ok1.SetActive(true);
            ok2.SetActive(false);
            cancel.SetActive(true);
        }
        else
        {
            ok1.SetActive(false);
            ok2.SetActive(true);
            cancel.SetActive(false);
        }

        // The dialog shows its own copy of the tab, filled with the same friend, with its action
        // buttons hidden so that it cannot start another action.
        var fobj = confDlgObj.transform.FindChild("FriendDataTab").gameObject;
        SetFriendData(ref fobj, friendList[idx], friendList[idx].approval);

        //ボタンは消しましょうね
        fobj.transform.FindChild("BtnDel").gameObject.SetActive(false);
        fobj.transform.FindChild("BtnApproval").gameObject.SetActive(false);
        fobj.transform.FindChild("BtnDenial").gameObject.SetActive(false);
    }

    /// <summary>
    /// Only DENIAL sets the popup text; any other state would show whatever text the popup held
    /// last.
    /// </summary>
    void SetPopConf(ST state)
    {
        confDlgObj.SetActive(false);
        confPopObj.SetActive(true);

        
        switch (state)
        {
            case ST.DENIAL:
                labelPopTitle.text = Localization.Localize("MenuFriendRq_DelRequestComplete");
                labelPopStr.text = Localization.Localize("MenuFriendRq_DelRequestCompleteStr");
                break;
        }

        GameObject button;
        // BtnOk3 reloads the list through DiscButtonMessage.
        button = confPopObj.transform.FindChild("BtnOk3").gameObject;
        button.SetActive(true);
    }
	
	/// <summary>
	/// request picks which background is shown and which buttons are active: confirmed friends get
	/// only BtnDel, approval entries get BtnApproval and BtnDenial. Both callers pass
	/// friend.approval.
	/// </summary>
	void SetFriendData(ref GameObject obj, FriendData friend, bool request = false)
	{
        GameObject bg1 = obj.transform.FindChild("SpBg1").gameObject;
        GameObject bg2 = obj.transform.FindChild("SpBg2").gameObject;
        bg1.SetActive(!request);
        bg2.SetActive(request);

        UILabel labelName = obj.transform.FindChild("LabelName").GetComponent<UILabel>();
		UILabel labelLevel = obj.transform.FindChild("LabelRank").GetComponent<UILabel>();
		UILabel labelPlayTime = obj.transform.FindChild("LabelPlayTime").GetComponent<UILabel>();
		UILabel LvText = obj.transform.FindChild("Level").GetComponent<UILabel>();
        UILabel LvIcon = obj.transform.FindChild("MonsterIcon/Lv").GetComponent<UILabel>();
		
		labelName.text = friend.playerName;
		labelLevel.text = friend.level + "";
		labelPlayTime.text = LoginTime(friend.loginspan);
        LvText.text = "RANK";
        LvIcon.text = Localization.Localize("Status_Lv") + friend.leader.level;
        
        var param = friend.leader;
		var obj2 = obj.transform.FindChild("MonsterIcon").gameObject;
        // After the icon sprite is set, its toggle and first label are disabled and LvIcon is
        // enabled again, so the icon shows only the level text written above.
        MonsterSprite.ChangeIconSprite(ref obj2, param, Vector2.one, true);
        obj2.GetComponent<UIToggle>().enabled = false;
        obj2.GetComponentInChildren<UILabel>().enabled = false;
        LvIcon.enabled = true;

        obj2.transform.FindChild("Favorite").gameObject.SetActive(false);
        // A long press on the icon calls DiscButtonWait on this object with the icon itself, whose
        // parent is the tab carrying the index name.
        UIMultiEventButton mb = obj2.GetComponent<UIMultiEventButton>();
        mb.eventTargetObject = gameObject;
        mb.eventName_PressWait = "DiscButtonWait";
        mb.postType_PressWait = UIMultiEventButton.POSTTYPE.MyGameObject;

        var del = obj.transform.FindChild("BtnDel").gameObject;
        var approval = obj.transform.FindChild("BtnApproval").gameObject;
        var denial = obj.transform.FindChild("BtnDenial").gameObject;
        del.GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
        approval.GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
        denial.GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
        del.SetActive(!request);
        approval.SetActive(request);
        denial.SetActive(request);
	}

	/// <summary>
	/// Each step truncates by integer division: 45 minutes gives 45 min, 90 minutes gives 1 h, 3000
	/// minutes gives 50 h and so 2 d, and 525600 minutes gives 365 d and so 1 yr. A negative span,
	/// as when the login time is later than the server time, is below 60 and is shown in minutes.
	/// </summary>
	string LoginTime(TimeSpan f_span)
    {
        int span = (int)f_span.TotalMinutes;
        if (span < 60)
        {
            return span + Localization.Localize("FriendTime_min");
        }

        span /= 60;
        if (span < 24)
        {
            return span + Localization.Localize("FriendTime_h");
        }

        span /= 24;
        if (span < 365)
        {
            return span + Localization.Localize("FriendTime_d");
        }

        span /= 365;
        return span + Localization.Localize("FriendTime_yr");
    }

    void SetScenePopAnm(bool flg)
    {
    }

    /// <summary>
    /// obj is the monster icon; its parent's name is the tab's friendList index, used to open a
    /// detail window for that friend's leader monster.
    /// </summary>
    private void DiscButtonWait(GameObject obj)
    {
        string num = obj.transform.parent.gameObject.name;
        if (!string.IsNullOrEmpty(num))
        {
            if (MonsterDetailInfoManager.Single != null)
            {
                Debug.Log("name number : " + num);
                info = MonsterDetailInfoManager.Single.CreateWindow(gameObject, gameObject, friendList[int.Parse(num)].leader.monsterID, null, false);
                info.SetMonsterParam(ref friendList[int.Parse(num)].leader, false);

                if (anchers[0] == null)
                {
                    anchers[0] = gameObject.transform.FindChild("AncherBottom").gameObject;
                }
                if (anchers[1] == null)
                {
                    anchers[1] = gameObject.transform.FindChild("AncherCenter").gameObject;
                }
                if (anchers[2] == null)
                {
                    anchers[2] = gameObject.transform.FindChild("AnchorTop").gameObject;
                }

                // The header, footer and all three anchors are hidden while the detail window is
                // open; ClosedMonsterDetailInfo shows them again.
                UIController.Instance.objHeaderFooter.SetActive(false);
                anchers[0].SetActive(false);
                anchers[1].SetActive(false);
                anchers[2].SetActive(false);
            }
        }
    }
    /// <summary>
    /// Called when the detail window closes; it clears info, restores the hidden UI and refreshes
    /// the count labels without rebuilding the tabs.
    /// </summary>
    public void ClosedMonsterDetailInfo()
    {
        info = null;
        UIController.Instance.objHeaderFooter.SetActive(true);
        anchers[0].SetActive(true);
        anchers[1].SetActive(true);
        anchers[2].SetActive(true);
        UpdateFriendInfo();
    }

    /// <summary>
    /// Handles the top buttons and the dialog and popup buttons by name; the dialog buttons act on
    /// targetFriendObj and state set by SetDlgConf.
    /// </summary>
    private void DiscButtonMessage(string str)
    {
        Debug.Log("DiscButtonMessage:" + str);
        switch (str)
        {
            case "BtnRequest":
                UIController.Instance.CallMenu("MenuFriendRequest", 0, true, false, true, false);
                break;
            case "BtnSearch":
                UIController.Instance.CallMenu("MenuFriendSearchMain", 0, true, false, true, false);
                break;
            case "BtnOk1":
                // BtnOk1 serves both confirmations: under DENIAL it sends a denial, and under any
                // other state it deletes the friend.
                if (state == ST.DENIAL)
                {
                    if (isDebug)
                    {
                        SetPopConf(ST.DENIAL);
                    }
                    else
                    {
                        ConnectApprovalAnswer(friendList[int.Parse(targetFriendObj.name)], false);
                    }
                }
                else
                {
                    ConnectFriendDelete(friendList[int.Parse(targetFriendObj.name)]);
                    state = ST.NONE;
                }
                break;
            // BtnOk2 closes the approval message and BtnOk3 closes the completion popup; both
            // fetch the list again so the screen shows the change.
            case "BtnOk2":
                ConnectOpenMenu();
                state = ST.NONE;
                break;
            case "BtnOk3":
                ConnectOpenMenu();
                state = ST.NONE;
                break;
            case "BtnCancel":
                confDlgObj.SetActive(false);
                state = ST.NONE;
                break;
        }
    }

    /// <summary>
    /// Handles the buttons inside a list tab; other is the button and its parent is the tab, whose
    /// name is the friendList index.
    /// </summary>
    private void DiscButtonMessage(GameObject other)
    {
        var parent = other.transform.parent.gameObject;
        var idx = int.Parse(parent.name);
        Debug.Log("idx : " + idx);

        switch (other.name)
        {
            case "BtnDel":
                SetDlgConf(ST.DEL, parent);
                break;
            case "BtnApproval":
                if (isDebug)
                {
                    SetDlgConf(ST.APPROVAL, parent);
                }
                else
                {
                    // Outside debug mode, approval is sent at once without a confirmation dialog;
                    // the index is kept so the reply can open the completion dialog on the right
                    // tab.
                    selectAppID = idx;
                    ConnectApprovalAnswer(friendList[idx], true);
                }
                break;
            case "BtnDenial":
                SetDlgConf(ST.DENIAL, parent);
                break;
        }
    }


    /// <summary>
    /// isSceneOut is cleared first so the scene root waits until CheckSceneOut sets it again.
    /// </summary>
    void SceneOutMessage(SceneRoot root)
    {
        root.isSceneOut = false;

        SetScenePopAnm(false);

        StartCoroutine(CheckSceneOut(root));
    }

    /// <summary>
    /// Waits one frame before setting isSceneOut, which tells the scene root this menu may leave.
    /// </summary>
    IEnumerator CheckSceneOut(SceneRoot root)
    {
        Debug.Log("MenuFriendManager CheckSceneOut");

        yield return 0;
        while (true)
        {
            bool isAnm = false;
            for (int i = 0; i < MenuNum; i++)
            {
            }

            if (isAnm)
            {
                yield return 0;
            }
            else
            {
                break;
            }
        }

        root.isSceneOut = true;
    }

	/// <summary>
	/// Same count and label update as UpdateFriendList, but without touching the tabs; it also
	/// closes both dialogs.
	/// </summary>
	void UpdateFriendInfo()
	{
        int cnt = 0;
        foreach(var f in friendList)
        {
            if(!f.approval)
            {
                cnt++;
            }
        }
        labelFriendNum.text = "" + friendList.Count + "/" + UserData.MaxFriend;
        Debug.Log("MaxFriend : " + UserData.MaxFriend);
        Debug.Log("MaxAddFriendList : " + UserData.MaxAddFriendList);
        Debug.Log("AddFriendSum : " + UserData.AddFriendSum);
        int num = friendList.Count - cnt;
        Debug.Log(num);
        var strOrg = Localization.Localize("MenuFriend_RequestInfo");
        strOrg = strOrg.Replace("$1", num.ToString());
        labelInfo.text = strOrg;
        confPopObj.SetActive(false);
        confDlgObj.SetActive(false);
	}

    #region 通信関連

    enum ApiMethod
    {
        None,
        OpenMenu,
        GotoRequests,
    }

    /// <summary>
    /// Records which request EndVerCheck sends, since both ConnectOpenMenu and ConnectGotoRequests
    /// go through the version check first.
    /// </summary>
    ApiMethod nextApi;
        
    /// <summary>
    /// Minutes since midnight of the last server time, so 13:30 gives 810.
    /// </summary>
    int serverTiem_minute
    {
        get
        {
            return (int)serverTime.TimeOfDay.TotalMinutes;
        }
    }

    void ConnectOpenMenu()
    {
        nextApi = ApiMethod.OpenMenu;
        VersionCheckManager.VersionCheck(this);
    }

    public void ConnectGotoRequests()
    {
        nextApi = ApiMethod.GotoRequests;
        VersionCheckManager.VersionCheck(this);
    }

    /// <summary>
    /// Both branches call friend_list_url with user_id and the token when one is saved;
    /// GotoRequests also sends type 1 and ends in ConnectEndGotoRequests rather than
    /// ConnectEndOpenMenu.
    /// </summary>
    void EndVerCheck()
    {
        if (nextApi == ApiMethod.OpenMenu)
        {
            // Cleared before loading the list so that ClosePopUp does not leave for the home menu
            // because of an earlier popup.
            isErrorPopOk = false;
            connect.Init(URLs.API.friend_list_url, false, false);
            connect.AddCallBack(new protectWeb.PWEventDelegate(this, "ConnectEndOpenMenu"));
            connect.AddForm("user_id", UserData.UserID.ToString(), true);
            if (!string.IsNullOrEmpty(SaveUser.Token))
            {
                connect.AddForm("token", SaveUser.Token, true);
            }
            connect.Connect();
        }
        else if (nextApi == ApiMethod.GotoRequests)
        {
            connect.Init(URLs.API.friend_list_url, false, false);
            connect.AddCallBack(new protectWeb.PWEventDelegate(this, "ConnectEndGotoRequests"));
            connect.AddForm("user_id", UserData.UserID.ToString(), true);
            connect.AddForm("type", "1", false);
            if (!string.IsNullOrEmpty(SaveUser.Token))
            {
                connect.AddForm("token", SaveUser.Token, true);
            }
            connect.Connect();
        }
    }

    /// <summary>
    /// type 0 approves and type 1 denies; tempFd and isAppAnswer are set before Connect so the
    /// callback and a later retry in PopButtonYes can read them.
    /// </summary>
    private void ConnectApprovalAnswer(FriendData fd, bool isOK)
    {
        connect.Init(URLs.API.friend_approval_url, false, false);
        connect.AddCallBack(new protectWeb.PWEventDelegate(this, "ConnectEndApprovalAnswer"));
        tempFd = fd;
        connect.AddForm("user_id", UserData.UserID.ToString(), true);
        connect.AddForm("friend_id", fd.playerId.ToString(), true);
        connect.AddForm("type", (isOK) ? "0" : "1", false);
        if (!string.IsNullOrEmpty(SaveUser.Token))
        {
            connect.AddForm("token", SaveUser.Token, true);
        }

        isAppAnswer = isOK;
        connect.Connect();
    }

    /// <summary>
    /// Removes the friend on the server; ConnectEndFriendDelete shows the completion popup and
    /// reloads the list.
    /// </summary>
    private void ConnectFriendDelete(FriendData fd)
    {
        connect.Init(URLs.API.friend_release_url, false, false);
        connect.AddCallBack(new protectWeb.PWEventDelegate(this, "ConnectEndFriendDelete"));
        connect.AddForm("user_id", UserData.UserID.ToString(), true);
        connect.AddForm("friend_id", fd.playerId.ToString(), true);
        if (!string.IsNullOrEmpty(SaveUser.Token))
        {
            connect.AddForm("token", SaveUser.Token, true);
        }

        connect.Connect();
    }
    #endregion

    /// <summary>
    /// result false means the request itself failed and shows the generic -1 popup; a failed decode
    /// instead reads error_code from the reply body and passes it to ConnectError.
    /// </summary>
    private void ConnectEndOpenMenu(bool result, object notice)
    {
        if (result)
        {
            bool isSucceeded = UserData.ConnectEndCommon(result, notice, JsonDecodeOpenMenu);

            if (isSucceeded)
            {
                // Approval entries go first, then confirmed friends, so tab indices follow this
                // order and must be reused only against this list.
                friendList.Clear();
                for (int i = 0; i < listApproval.Count; i++)
                {
                    friendList.Add(listApproval[i]);
                }

                for (int i = 0; i < listFriend.Count; i++)
                {
                    friendList.Add(listFriend[i]);
                }

                UpdateFriendList();
            }
            else
            {
                var dic = LitJsonMapper.ToDictionary(((WWW)notice).text);
                ConnectError(int.Parse(dic.GetSafeValue("error_code").ToString()));
            }
        }
        else
        {
            ErrorCodeCheck.instance.DrawPopUp(-1,ref connect, false, false, true);
        }
    }

    /// <summary>
    /// Uses the same decoder as the menu load, refreshing listRequests and the other lists, then
    /// opens the request menu without redrawing this list.
    /// </summary>
    private void ConnectEndGotoRequests(bool result, object notice)
    {
        if (result)
        {
            bool isSucceeded = UserData.ConnectEndCommon(result, notice, JsonDecodeOpenMenu);

            if (isSucceeded)
            {
                UIController.Instance.CallMenu("MenuFriendRequest", 0, true, false, true, false);
            }
            else
            {
                var dic = LitJsonMapper.ToDictionary(((WWW)notice).text);
                ConnectError(int.Parse(dic.GetSafeValue("error_code").ToString()));
            }
        }
        else
        {
            var popUpManager = ErrorCodeCheck.instance;
            popUpManager.DrawPopUp(-1,ref connect, false, false, true);
        }
    }

    /// <summary>
    /// An approval opens the completion dialog on the tab at selectAppID; a denial shows the denial
    /// popup. Both end in a button that reloads the list.
    /// </summary>
    private void ConnectEndApprovalAnswer(bool result, object notice)
    {
        if (result)
        {
            bool isSucceeded = UserData.ConnectEndCommon(result, notice, UserData.JsonDecodeSimple);

            if (isSucceeded)
            {
                if (isAppAnswer)
                {
                    SetDlgConf(ST.APPROVAL, friendDataObjList[selectAppID]);
                }
                else
                {
                    SetPopConf(ST.DENIAL);
                }
            }
            else
            {
                var dic = LitJsonMapper.ToDictionary(((WWW)notice).text);
                ConnectError(int.Parse(dic.GetSafeValue("error_code").ToString()));
            }
        }
        else
        {
            var popUpManager = ErrorCodeCheck.instance;
            popUpManager.DrawPopUp(-1,ref connect, false, false, true);
        }
    }

    private void ConnectEndFriendDelete(bool result, object notice)
    {
        if (result)
        {
            bool isSucceeded = UserData.ConnectEndCommon(result, notice, UserData.JsonDecodeSimple);

            if (isSucceeded)
            {
                // The denial-complete popup is reused for deletion, and the list is fetched again
                // at once; BtnOk3 fetches it once more when pressed.
                SetPopConf(ST.DENIAL);
                ConnectOpenMenu();
            }
            else
            {
                var dic = LitJsonMapper.ToDictionary(((WWW)notice).text);
                ConnectError(int.Parse(dic.GetSafeValue("error_code").ToString()));
            }
        }
        else
        {
            var popUpManager = ErrorCodeCheck.instance;
            popUpManager.DrawPopUp(-1,ref connect, false, false, true);
        }
    }
    
    /// <summary>
    /// A non-empty error_text fails the decode before any list is touched. serverTime is parsed
    /// before the entries because CreateFriendDataFromDictionary uses it for each login span; if
    /// parsing fails, TryParse leaves it at DateTime.MinValue.
    /// </summary>
    private bool JsonDecodeOpenMenu(string json)
    {
        var dic = LitJsonMapper.ToDictionary(json);

        int error_code = int.Parse(dic["error_code"].ToString());
        if (!string.IsNullOrEmpty(dic["error_text"].ToString()))
        {
            return false;
        }

        DateTime.TryParse(dic["now_datetime"].ToString(), out serverTime);

        listFriend.Clear();
        listRequests.Clear();
        listApproval.Clear();

        // Entries without user_id are skipped, and a repeated playerId keeps only the first entry;
        // the same rule holds for requests and approvals.
        var jObj = dic["friend_list"] as List<Dictionary<string, object>>;
        foreach (var friend in jObj)
        {
            if (!friend.ContainsKey("user_id"))
            {
                continue;
            }
            else
            {
                FriendData fd = CreateFriendDataFromDictionary(friend);
                int cnt = listFriend.Where(data => data.playerId == fd.playerId).Count();
                if (cnt == 0)
                {
                    listFriend.Add(fd);
                }
            }
        }

        var jReq = dic["friend_requests"] as List<Dictionary<string, object>>;
        foreach (var friend in jReq)
        {
            if (!friend.ContainsKey("user_id"))
            {
                continue;
            }
            else
            {
                FriendData fd = CreateFriendDataFromDictionary(friend);
                int cnt = listRequests.Where(data => data.playerId == fd.playerId).Count();
                if (cnt == 0)
                {
                    listRequests.Add(fd);
                }
            }
        }

        var jApp = dic["friend_approval"] as List<Dictionary<string, object>>;
        foreach (var friend in jApp)
        {
            if (!friend.ContainsKey("user_id"))
            {
                continue;
            }
            else
            {
                FriendData fd = CreateFriendDataFromDictionary(friend);
                int cnt = listApproval.Where(data => data.playerId == fd.playerId).Count();
                if (cnt == 0)
                {
                    // Only entries from friend_approval are marked approval, which gives them the
                    // approve and deny buttons and the second background.
                    fd.approval = true;
                    listApproval.Add(fd);
                }
            }
        }

        return true;
    }

    /// <summary>
    /// 31004 draws its popup with the last flag false, and every other code with it true; 31005
    /// also opens a yes/no popup tagged with the code so PopButtonYes can recognise it.
    /// </summary>
    void ConnectError(int error_code)
    {
        if (error_code == 31004)
        {
            ErrorCodeCheck.instance.DrawPopUp(error_code, ref connect, false, false, false);
        }
        else if (error_code != 31004)
        {
            ErrorCodeCheck.instance.DrawPopUp(error_code, ref connect, false, false, true);
        }

        string message = string.Empty;
        switch (error_code)
        {
            case 31005:
                message = Localization.Localize("MenuFriendSc_PartnerFriendListFull");
                popup = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 0, 0, string.Empty, message, Localization.Localize("Btn_Yes"), Localization.Localize("Btn_No"), PopUPManager.TYPE.TWO_BUTTON, 0);
                popup.popupID = error_code;
                break;
        }
    }

    bool isErrorPopOk = false;

    /// <summary>
    /// For the 31005 popup, Yes sends a denial for the friend in tempFd and clears it; for any
    /// other popup isErrorPopOk stays true, and ClosePopUp then returns to the home menu.
    /// </summary>
    public override void PopButtonYes()
    {
        isErrorPopOk = true;
        if (popup != null && popup.popupID == 31005)
        {
            if (tempFd != null)
            {
                ConnectApprovalAnswer(tempFd, false);
                tempFd = null;
            }
            isErrorPopOk = false;
        }

        base.PopButtonYes();
    }

    /// <summary>
    /// Leaves for the home menu only after a Yes that was not for the 31005 popup.
    /// </summary>
    public override void ClosePopUp()
    {
        if (isErrorPopOk)
        {
            UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false);
        }
    }

    /// <summary>
    /// Needs the keys user_id, lv, user_name, login_datetime and leader_monster; a missing key or a
    /// value that fails to parse throws. The login span is measured against the server time from
    /// the same reply, so 10:00 server time and a 09:15 login give 45 minutes.
    /// </summary>
    public FriendData CreateFriendDataFromDictionary(Dictionary<string, object> friend)
    {
        var fd = new FriendData(
            int.Parse(friend["user_id"].ToString()),
            int.Parse(friend["lv"].ToString()),
            friend["user_name"].ToString(),
            DateTime.Parse(friend["login_datetime"].ToString()),
            friend["leader_monster"].ToString());

        Debug.Log("leader monster : " + friend["leader_monster"].ToString());

        fd.loginspan = serverTime - fd.loginTime;

        Debug.Log("friend login time row data : " + friend["login_datetime"].ToString());
        Debug.Log(string.Format("friend login: {0}  server time:{1}  span: {2}", fd.loginTime.ToString(), serverTime.ToString(), fd.loginspan));
        return fd;
    }

    void OnDestroy()
    {
        // Only the registered instance clears the singleton, so destroying a duplicate leaves
        // Single intact.
        if (single == this) single = null;
    }

    #region コンストラクトなど

    /// <summary>
    /// One friend, request or approval entry, with its leader monster parsed from the string sent
    /// by the server.
    /// </summary>
    public class FriendData
    {
        //一人ぶんの友達情報
        public int playerId;

        public int level;
        public string playerName;
        public DateTime loginTime;
		
		//リーダーモンスターのパラメータ
		public CharacterParameter leader;

		//承認待ちリストならば true
		public bool approval;
		
        public TimeSpan loginspan;

        public FriendData(
            int playerId,
            int level, 
            string playerName,
            DateTime loginTime,
            string leader)
        {
            this.playerId = playerId;
            this.level = level;
            this.playerName = playerName;
            this.loginTime = loginTime;
			this.leader = CreateCaracter(leader);
        }

        /// <summary>
        /// Reads only the first row of the converted array, which needs at least seven values:
        /// index 0 is written into no by the initializer after the constructor, index 1 and 2 go to
        /// the constructor as number and level, index 3 is hp and index 6 is the active skill
        /// level.
        /// </summary>
        private CharacterParameter CreateCaracter(string data_string)
        {
            // 文字列をデシリアライズしてCharacterParameterに最適なデータ構造に格納する
            var dst = UserData.ConvertIntArrayList(data_string);

            int[] data = dst[0];

            int no = data[1];
            int lv = data[2];
            int m_id = data[0];

            int hp = data[3];
            int attack = data[4];
            int defence = data[5];
            int skill_level = data[6];

            CharacterParameter param = new CharacterParameter(no, lv, hp)
            {
                no = m_id,
                skillActive = { Level = skill_level }
            };

            return (param);
        }
    }
    #endregion
}
