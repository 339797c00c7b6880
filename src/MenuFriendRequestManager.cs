/*
 * Shows a list of friend entries, each with a delete button. Deleting an entry asks for
 * confirmation first, then sends a cancel request to the server. On success the entry is removed
 * locally and the rows are rebuilt. Each row's GameObject is named after its index in friendList.
 * SetDlgConf, ConnectRequestCancel and ConnectEndRequestCancel parse that name to find the entry
 * again. targetFriendObj carries the chosen row from the dialog to the server response. When
 * isDebug is set, the server call is skipped and the entry is removed locally after the completion
 * popup closes.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using protectWeb;
using Facebook.MiniJSON;

public class MenuFriendRequestManager : UISubController {
	
	GameObject btnBackObj;
	GameObject confDlgObj;
	GameObject confPopObj;
	GameObject targetFriendObj;
	GameObject friendListRootObj;
	GameObject friendDataTabObj;
	UILabel labelFriendNum;
	UILabel labelPopTitle;
	UILabel labelPopStr;
	
	/// <summary>
	/// Row objects, kept across refreshes so UpdateFriendList can reuse them; the row at position i
	/// is always renamed to i.
	/// </summary>
	List<GameObject> friendDataObjList;
	/// <summary>
	/// Outside debug, Init replaces this with the list held by MenuFriendManager.Single. Removals
	/// made here therefore change that shared list as well.
	/// </summary>
	List<MenuFriendManager.FriendData> friendList;
	
	/// <summary>
	/// Both lists are created here so they exist before Init or UpdateFriendList run, even in debug
	/// mode where friendList is never replaced.
	/// </summary>
	void Awake(){
		friendList = new List<MenuFriendManager.FriendData>();
		friendDataObjList = new List<GameObject>();

	}
	void Start () {
		btnBackObj = transform.FindChild("AnchorTop/BtnBack").gameObject;
		// Points the back button's delivery at this object. SetFriendData does the same for each
		// row's buttons.
		UIButtonArgDelivery btn = btnBackObj.GetComponent<UIButtonArgDelivery>();
		btn.targetObject = this.gameObject;
		
		confDlgObj = transform.FindChild("AnchorTop/ConfDlg").gameObject;
		// The confirmation dialog and the result popup start hidden; SetDlgConf and SetPopConf
		// show them.
		confDlgObj.SetActive(false);
		
		confPopObj = transform.FindChild("AnchorTop/Confpop").gameObject;
		labelPopTitle = confPopObj.transform.FindChild("LabelTitle").GetComponent<UILabel>();
		labelPopStr = confPopObj.transform.FindChild("LabelStr").GetComponent<UILabel>();
		confPopObj.SetActive(false);
		
		friendListRootObj = transform.FindChild("AnchorTop/FriendListArea/FriendList").gameObject;
		// The prefab is loaded once here and cloned only when UpdateFriendList needs more rows
		// than already exist.
		friendDataTabObj = Resources.Load("Prefab/Menu/FriendDataTab") as GameObject;
		labelFriendNum = transform.FindChild("AnchorTop/LabelFriendNum").GetComponent<UILabel>();
		
		GameObject btnReObj = gameObject.transform.FindChild("AnchorTop/BtnRequest/Label").gameObject;
		btnReObj.GetComponent<UILabel>().text = Localization.Localize("Btn_Request");
		
		GameObject btnSeachObj = gameObject.transform.FindChild("AnchorTop/BtnSearch/Label").gameObject;
		btnSeachObj.GetComponent<UILabel>().text = Localization.Localize("Btn_Search");
	}
	
	void Init(){
		
		if (!isDebug)
		{
			friendList = MenuFriendManager.Single.listRequests;
		}

		// Rebuilds the rows from the list chosen above. In debug mode that is whatever friendList
		// already holds.
		UpdateFriendList();
		
		GameObject obj = GameObject.Find("Footer");
		if(obj) {
			// DontRequireReceiver keeps the broadcast from logging an error when nothing under
			// Footer handles SetHeaderInfoStr.
			obj.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuFriendRq_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Matches the rows to friendList: existing rows are refilled by position, missing ones are
	/// cloned, and surplus ones are destroyed. For example, with 5 rows and 3 entries, rows 0–2 are
	/// refilled and rows 4 then 3 are destroyed.
	/// </summary>
	void UpdateFriendList(){
		
		for (int i = 0; i < friendList.Count; i++){
			
			GameObject targetObj;
			if (i < friendDataObjList.Count){
				
				targetObj = friendDataObjList[i];
				// Renaming is required because the name is later parsed as the index into
				// friendList. After a removal the remaining rows take their new positions as
				// names.
				targetObj.name = i.ToString();
			}
			else{
				targetObj = Instantiate(friendDataTabObj) as GameObject;
				targetObj.name = i.ToString();
				targetObj.transform.parent = friendListRootObj.transform;
				targetObj.transform.localScale = Vector3.one;
				targetObj.transform.localPosition = Vector3.zero;
				friendDataObjList.Add(targetObj);
			}
			SetFriendData(ref targetObj, friendList[i]);
		}
		
		// Walks backward from the last row down to friendList.Count, so only rows beyond the list
		// length are removed.
		for (int i = friendDataObjList.Count - 1; i >= friendList.Count; i--){
			GameObject targetObj = friendDataObjList[i];
			friendDataObjList.Remove(targetObj);
			Destroy(targetObj);
		}
		// Reposition lays the grid out again, and ResetPosition returns the scroll view to its
		// start.
		friendListRootObj.GetComponent<UIGrid>().Reposition();
		UIScrollView scrollView = friendListRootObj.transform.parent.GetComponent<UIScrollView>();
		scrollView.ResetPosition();
		
		// The count is shown against a fixed limit of 50.
		labelFriendNum.text = friendList.Count.ToString() + "/50";
	}
	
	/// <summary>
	/// other is the row (the parent of its BtnDel button). Its name is the index of the entry shown
	/// in the dialog.
	/// </summary>
	void SetDlgConf(GameObject other){
		
		targetFriendObj = other;
		int tabNo = int.Parse(targetFriendObj.name);
		
		confDlgObj.SetActive(true);
		
		GameObject tabObj = confDlgObj.transform.FindChild("FriendDataTab").gameObject;
		SetFriendData(ref tabObj, friendList[tabNo]);
		// SetFriendData turns BtnDel on, so it must be hidden again afterward in the dialog's copy
		// of the tab.
		tabObj.transform.FindChild("BtnDel").gameObject.SetActive(false);
	}
	
	void SetPopConf(){
		confPopObj.SetActive(true);
		
		labelPopTitle.text = Localization.Localize("MenuFriendRq_DelRequestComplete");
		labelPopStr.text = Localization.Localize("MenuFriendRq_DelRequestCompleteStr");
		
		GameObject btnOkObj3 = confPopObj.transform.FindChild("BtnOk3").gameObject;
		// BtnOk3 closes this popup through the BtnOk3 case of DiscButtonMessage.
		btnOkObj3.SetActive(true);
	}
	
	void Debug_DeleteFriendData(GameObject other){
		
		int tabNo = int.Parse(other.name);
		friendList.Remove(friendList[tabNo]);
		
		UpdateFriendList();
	}
	
	/// <summary>
	/// Fills one row from a FriendData and shows only the delete button; the approve and deny
	/// buttons are hidden.
	/// </summary>
	void SetFriendData(ref GameObject obj, MenuFriendManager.FriendData friend){
		
		GameObject spBg1 = obj.transform.FindChild("SpBg1").gameObject;
		GameObject spBg2 = obj.transform.FindChild("SpBg2").gameObject;
		
		spBg1.SetActive(true);
		spBg2.SetActive(false);
		
		UILabel text0 = obj.transform.FindChild("LabelName").GetComponent<UILabel>();
		UILabel text1 = obj.transform.FindChild("LabelRank").GetComponent<UILabel>();
		UILabel text2 = obj.transform.FindChild("LabelPlayTime").GetComponent<UILabel>();
		UILabel text3 = obj.transform.FindChild("Level").GetComponent<UILabel>();
		UILabel text4 = obj.transform.FindChild("MonsterIcon/Lv").GetComponent<UILabel>();
		
		text0.text = friend.playerName;
		text1.text = friend.level.ToString();
		text2.text = LoginTime(friend.loginspan);
		text3.text = "RANK";
		text4.text = Localization.Localize("Status_Lv") + friend.leader.level;//キャラ（アイコン）レベル
		
		//モンスターアイコンセット
		CharacterParameter leader = friend.leader;
		GameObject monsterObj = obj.transform.FindChild("MonsterIcon").gameObject;
		MonsterSprite.ChangeIconSprite(ref monsterObj, leader, Vector2.one, true);
		monsterObj.GetComponent<UIToggle>().enabled = false;
		monsterObj.GetComponentInChildren<UILabel>().enabled = false;
		// Re-enabled after the line above because this label sits under MonsterIcon and may be the
		// one GetComponentInChildren just disabled.
		text4.enabled = true;
		monsterObj.transform.FindChild("Favorite").gameObject.SetActive(false);
		
		GameObject btnDel = obj.transform.FindChild("BtnDel").gameObject;
		GameObject btnOk = obj.transform.FindChild("BtnApproval").gameObject;
		GameObject btnNo = obj.transform.FindChild("BtnDenial").gameObject;
		btnDel.GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
		btnOk.GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
		btnNo.GetComponent<UIButtonArgDelivery>().targetObject = this.gameObject;
		
		btnDel.SetActive(true);
		btnOk.SetActive(false);
		btnNo.SetActive(false);
	}
		
	/// <summary>
	/// Cascades minutes → hours → days → years using integer division, so each step truncates. For
	/// example, 3000 minutes becomes 50 hours, then 2 days, giving "2" plus the day suffix. 600000
	/// minutes becomes 10000 hours, then 416 days, then 1 year. A negative span stays in the
	/// minutes branch.
	/// </summary>
	string LoginTime(TimeSpan f_span){
		int nSpan = (int)f_span.TotalMinutes;
		
		if (nSpan < 60){
			return nSpan.ToString() + Localization.Localize("FriendTime_min");
		}
		else{
			nSpan = nSpan / 60;
		}
		
		if (nSpan < 24){
			return nSpan.ToString() + Localization.Localize("FriendTime_h");
		}
		else{
			nSpan = nSpan / 24;
		}
		
		if (nSpan < 365){
			return nSpan.ToString() + Localization.Localize("FriendTime_d");
		}
		else{
			nSpan = nSpan / 365;
			return nSpan.ToString() + Localization.Localize("FriendTime_yr");
		}
		
	}
	
			
	/// <summary>
	/// Handles button presses identified by object name.
	/// </summary>
	void DiscButtonMessage(string str){
		
		Debug.Log("DiscButtonMessage:"+str);
		
		switch (str) {
		case "BtnBack":
			UIController.Instance.CallMenu("MenuFriend", 0, true, false, true, false);
			break;
			
		case "BtnSearch":
			UIController.Instance.CallMenu("MenuFriendSearchMain", 0, true, false, true, false);
			break;
		
		case "BtnOk":
			// In debug mode the server is skipped and the popup is shown at once. The entry is
			// removed when BtnOk3 is pressed.
			if (isDebug){
				confDlgObj.SetActive(false);
				SetPopConf();
			}
			else{
				ConnectRequestCancel();
			}
			break;
			
		case "BtnOk3":
			confPopObj.SetActive(false);
			// Outside debug the entry was already removed in ConnectEndRequestCancel, so closing
			// the popup is all that is left.
			if (isDebug){
				Debug_DeleteFriendData(targetFriendObj);
			}
			break;
			
		case "BtnCancel":
			confDlgObj.SetActive(false);
			break;

		}
	}
	
	void DiscButtonMessage(GameObject other){
		
		// other is the pressed button; its parent is the row whose name holds the list index.
		GameObject targetObj = other.transform.parent.gameObject;
		
		switch (other.name) {
			
		case "BtnDel":
			SetDlgConf(targetObj);
			break;
		}
	}
		
	//-------------------------------------------------

	void ConnectRequestCancel(){

		// Reuses the shared connection from MenuFriendManager. The result arrives in
		// ConnectEndRequestCancel, bound by method name.
		MenuFriendManager.Single.connect.Init(Constants.URLs.API.friend_reauest_cancel_url, false, false);		//Post
		MenuFriendManager.Single.connect.AddCallBack(new PWEventDelegate(this, "ConnectEndRequestCancel"));
		
		MenuFriendManager.Single.connect.AddForm("user_id", UserData.UserID.ToString());
		// Relies on targetFriendObj having been set by SetDlgConf when the dialog opened.
		int tabNo = int.Parse(targetFriendObj.name);
		MenuFriendManager.Single.connect.AddForm("friend_id", friendList[tabNo].playerId.ToString());
		
		//トークンがある時のみ追加
		if (!string.IsNullOrEmpty(SaveUser.Token)){
			MenuFriendManager.Single.connect.AddForm("token", SaveUser.Token);
		}
		
		MenuFriendManager.Single.connect.Connect();
	}
	
	void ConnectEndRequestCancel(bool result, object notice){
		
		//0 == 通信成功
		if (UserData.ConnectEndCommon(result, notice, UserData.JsonDecodeSimple)) {
			// 正常動作
			confDlgObj.SetActive(false);
			SetPopConf();
			
			// The index is read before removal. UpdateFriendList then renames the rows that follow
			// so they match their new positions.
			int tabNo = int.Parse(targetFriendObj.name);
			friendList.RemoveAt(tabNo);
			UpdateFriendList();
			
		} else {
			// The using block disposes the WWW response after the error is handled. An error_code
			// of 0 on this path shows no popup.
			using (WWW www = notice as WWW)
			{
				if (string.IsNullOrEmpty(www.error))
				{
					Dictionary<string, object> response = LitJsonMapper.ToDictionary(www.text);
					int nErrorNo = int.Parse(response.GetSafeValue("error_code").ToString());
					if (nErrorNo != 0)
					{
						ErrorCodeCheck.instance.DrawPopUp(nErrorNo, ref MenuFriendManager.Single.connect, false, false, true);
					}
				}
				else
				{
					// WWW関係はエラーコード-1
					ErrorCodeCheck.instance.DrawPopUp(-1, ref MenuFriendManager.Single.connect, false, false, true);
				}
			}
		}
	}
	
}
