/*
 * Fills one friend-list row from a FriendData and routes its three buttons back to the owner. The
 * owner registers callbacks with the SetBtn*CB methods, then calls SetFrinedData or
 * SetRequestData, which store the data, write the labels and choose which buttons are visible.
 * When a button reports a press, DiscButtonMessage reads the pressed object's name and hands the
 * stored FriendData to the matching callback; a callback left null makes that press do nothing.
 */
using System;
using UnityEngine;

public class FriendDataTab : MonoBehaviour
{
	UILabel					labelName;
	UILabel					labelRank;
	UILabel					labelTime;

	MonsterIconFunc			monsIcon;
	
	GameObject				btnDel;
	GameObject				btnApproval;
 	GameObject				btnDenial;
	
	bool					setComp	= false;

	FriendData				friendData;

	Action<FriendData>		cbDelFunc;
	Action<FriendData>		cbApprovalFunc;
	Action<FriendData>		cbDenialFunc;

	/// <summary>
	/// Callbacks are read at press time, so they may be set before or after the data.
	/// </summary>
	public void SetBtnDelCB( Action<FriendData> func ) { this.cbDelFunc = func; }
	public void SetBtnApprovalCB( Action<FriendData> func ) { this.cbApprovalFunc = func; }
	public void SetBtnDenialCB( Action<FriendData> func ) { this.cbDenialFunc = func; }
	
	void Awake()
	{
		this.InitComponent();
	}

	//---------------------------------------------------------------
	void InitComponent()
	{
		// Child lookups run once; each named child must exist, or the GetComponent or gameObject
		// access on a null result throws.
		if( this.setComp ) return;
		this.setComp = true;

		this.labelName	= this.transform.FindChild("LabelName"    ).GetComponent<UILabel>();
		this.labelRank	= this.transform.FindChild("LabelRank"    ).GetComponent<UILabel>();
		this.labelTime	= this.transform.FindChild("LabelPlayTime").GetComponent<UILabel>();

		this.monsIcon	= this.transform.FindChild( "MonsterIcon" ).GetComponent<MonsterIconFunc>();
		
		this.btnDel			= this.transform.FindChild( "BtnDel"		).gameObject;
		this.btnApproval	= this.transform.FindChild( "BtnApproval"	).gameObject;
		this.btnDenial		= this.transform.FindChild( "BtnDenial"		).gameObject;
	}

	// 一般フレンドデータの設定
	public void SetFrinedData( FriendData data, bool btnHide = false ) {
		this.friendData = data;
		
		this.labelName.text = data.Name;
		this.labelRank.text = "Lv." + data.Lv.ToString();
		this.labelTime.text = Util.TimeAgoToString(DateTime.Now, data.LoginTime);

		// btnHide overrides state and hides all three buttons. Otherwise a FRIEND row shows only
		// delete, a REQUEST row shows approve and deny, and NONE or SUPPORT shows none.
		if( btnHide ) {
			this.btnDel.SetActive(false);
			this.btnApproval.SetActive(false);
			this.btnDenial.SetActive(false);
		}
		else {
			this.btnDel.SetActive(data.IsFriend);
			this.btnApproval.SetActive(data.IsRequest);
			this.btnDenial.SetActive(data.IsRequest);
		}
	}

	// リクエスト、還すデータの設定
	public void SetRequestData( FriendData data, bool btnHide = false ) {
		this.friendData = data;
		
		this.labelName.text = data.Name;
		// Unlike SetFrinedData, the level has no "Lv." prefix and the login time uses DateTime's
		// default text.
		this.labelRank.text = data.Lv.ToString();
		this.labelTime.text = data.LoginTime.ToString();

		if( btnHide ) {
			this.btnDel.SetActive(false);
			this.btnApproval.SetActive(false);
			this.btnDenial.SetActive(false);
		}
		else {
			// Here only the delete button can appear, and only for a REQUEST entry.
			this.btnDel.SetActive(data.IsRequest);
			this.btnApproval.SetActive(false);
			this.btnDenial.SetActive(false);
		}
	}

	//-----------------------------------
	
	void DiscButtonMessage( GameObject other ) {
		GameObject	prefab = other.transform.parent.gameObject;

		// Dispatch is by the clicked object's name, which must match the child names looked up in
		// InitComponent.
		switch( other.name ) {
			case "BtnDel" :
				if( this.cbDelFunc != null ) this.cbDelFunc( this.friendData );
				break;

			case "BtnApproval" :
				if ( this.cbApprovalFunc!=null ) this.cbApprovalFunc(this.friendData); 
				break;
				
			case "BtnDenial" :
				if ( this.cbDenialFunc!=null ) this.cbDenialFunc(this.friendData); 
				break;

		}
	}
}
