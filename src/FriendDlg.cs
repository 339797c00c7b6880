/*
 * Runs a single friend-related confirmation or notice window and destroys it when done.
 * CoroutineFriendDlg sets the message from a localization key chosen by DLG_TYPE, lays out either
 * a centred OK button or an OK/Cancel pair, optionally fills a player card, then plays the tweens
 * in, waits for DiscButtonMessage, plays them out and destroys the object. The caller's callback
 * receives the pressed button's string before the hide animation starts. InitComponent caches
 * every child used here and must have run before the coroutine starts.
 */
using System;
using System.Collections;
using UnityEngine;

public class FriendDlg : MonoBehaviour
{
	UILabel labelDlgStr;
	GameObject labelDlgStrObject;
	GameObject btnOkObj;
	GameObject btnCancelObj;

	UITweener[]	tweenList;
	Action<string> cbBtnFunc;

	GameObject	label_FriendDataTab;
	UILabel		label_FriendName;
	UILabel		label_FriendTime;
	UILabel		label_FriendRank;
	UISprite	label_FriendIcon;
	GameObject	Back_SpBg_s;
	GameObject	Back_SpBg_m;

	bool setComp = false;
    /// <summary>
    /// Zero while waiting; DiscButtonMessage sets it to 1, which ends the wait and blocks later
    /// presses.
    /// </summary>
    int dlgInput = 0;
 
	public enum DLG_TYPE
	{
		ERROR_0 = 0 ,
		DEL,
		APPROVAL,
		NOT_APPROVAL,
		DENIAL,
		REQUEST,
		DEL_REQUEST,
		UNEXISTED,
		APPLICATION,
		FRIEND_MAX,
		MYFRIEND_MAX,
		MYFRIEND_EXTENSION,
		MYFRIEND_EXTENSION_MAX,
		MYID_ERROR,
		FRIEND_NEXT,
	};
	
	public FriendDlg()
	{
	}
	
	void Awake() 
	{
		this.InitComponent();
	}

  	public void InitComponent()
	{
		if( setComp == true ) return;
		setComp = true;

		this.label_FriendDataTab = this.transform.FindChild("FriendDataTab").gameObject;
		this.label_FriendName    = this.transform.FindChild("FriendDataTab/LabelName").GetComponent<UILabel>();
		this.label_FriendTime    = this.transform.FindChild("FriendDataTab/LabelPlayTime").GetComponent<UILabel>();
		this.label_FriendRank    = this.transform.FindChild("FriendDataTab/LabelRank").GetComponent<UILabel>();
		this.label_FriendIcon    = this.transform.FindChild("FriendDataTab/MonsterIcon/Icon/Background").GetComponent<UISprite>();
		this.Back_SpBg_s         = this.transform.FindChild("SpBg_s").gameObject;
		this.Back_SpBg_m         = this.transform.FindChild("SpBg_m").gameObject;
		
        this.labelDlgStr  = this.transform.FindChild( "LabelStr" ).GetComponent<UILabel>();
		this.labelDlgStrObject = this.transform.FindChild( "LabelStr" ).gameObject;
        this.btnOkObj     = this.transform.FindChild( "BtnOk" ).gameObject;
        this.btnCancelObj = this.transform.FindChild( "BtnCancel" ).gameObject;
        
		this.tweenList	= this.GetComponents<UITweener>();
		Util.TweenSetDuration( this.tweenList, Util.TwnDurationInOut );
	}

    /// <summary>
    /// With the defaults the player card is shown with name "Friend", time "00", level 0 and the
    /// icon left unchanged; pass friend_flag false for a message-only layout.
    /// </summary>
    public IEnumerator CoroutineFriendDlg( DLG_TYPE type , Action<string> cbFunc, bool friend_flag = true, string player_name = "Friend", string login_datetime = "00", int level = 0, string leader_monster = null ) 
	{
		// 各種設定
		this.cbBtnFunc			= cbFunc;
		this.dlgInput			= 0;
		// True means a notice with one OK button; it stays false for DEL, DENIAL, REQUEST,
		// DEL_REQUEST and MYFRIEND_EXTENSION, which ask the player to confirm or cancel.
		bool btnOk = false;


		// ダイアログ別処理
		switch( type ) {
			case DLG_TYPE.ERROR_0:
				this.labelDlgStr.text  = " ";
				btnOk = true;
				break;

			case DLG_TYPE.DEL:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_DelFriendConf");
				break;

			case DLG_TYPE.APPROVAL:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_ApprovalCompletionStr");
				btnOk = true;
				break;

			case DLG_TYPE.DENIAL:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_RequestDenialConf");
				break;

			case DLG_TYPE.NOT_APPROVAL:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_NotApprovalStr");
				btnOk = true;
				break;

			case DLG_TYPE.REQUEST:
				this.labelDlgStr.text  = Localization.Localize("MenuFriendSc_FriendRequestConf");
				break;

			case DLG_TYPE.DEL_REQUEST:
				this.labelDlgStr.text  = Localization.Localize("MenuFriendRq_DelRequestConf");
				break;

			case DLG_TYPE.UNEXISTED:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_Unexisted");
				btnOk = true;
				break;

			case DLG_TYPE.APPLICATION:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_Application");
				btnOk = true;
				break;

			case DLG_TYPE.FRIEND_MAX:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_Friend_Max");
				btnOk = true;
				break;

			case DLG_TYPE.MYFRIEND_MAX:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_MyFriend_Max");
				btnOk = true;
				break;

			case DLG_TYPE.MYFRIEND_EXTENSION:
				Debug.Log("MYFRIEND_EXTENTION");
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_MyFriend_Extension");
				break;
			case DLG_TYPE.MYFRIEND_EXTENSION_MAX:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_MyFriend_Extension_Max");
				btnOk = true;
				break;
			case DLG_TYPE.MYID_ERROR:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_Myid_Error");
				btnOk = true;
				break;

			case DLG_TYPE.FRIEND_NEXT:
				this.labelDlgStr.text  = Localization.Localize("MenuFriend_Friend_Next");
				btnOk = true;
				break;
		}

		// The two-button layout puts OK at x = 95 and Cancel at x = -95, both at OK's current
		// height; the one-button layout centres OK at x = 0 and hides Cancel.
		if( btnOk == false ) {
			this.btnOkObj.SetActive(true);
			this.btnOkObj.transform.localPosition = new Vector3(95.0f,btnOkObj.transform.localPosition.y,btnOkObj.transform.localPosition.z);
            this.btnCancelObj.SetActive(true);
			this.btnCancelObj.transform.localPosition = new Vector3(-95.0f,btnOkObj.transform.localPosition.y,btnOkObj.transform.localPosition.z);
		}
		else {
			this.btnOkObj.SetActive(true);
			this.btnOkObj.transform.localPosition = new Vector3(0.0f, btnOkObj.transform.localPosition.y,btnOkObj.transform.localPosition.z);
			this.btnCancelObj.SetActive(false);
		}

		// Without the player card the smaller background is used and the message label moves up 48
		// units from wherever it currently sits.
		if( friend_flag == false) {
			this.Back_SpBg_s.SetActive(true);
			this.Back_SpBg_m.SetActive(false);
			this.labelDlgStrObject.transform.localPosition = new Vector3(this.labelDlgStrObject.transform.localPosition.x,this.labelDlgStrObject.transform.localPosition.y + 48.0f,this.labelDlgStrObject.transform.localPosition.z);
			this.label_FriendDataTab.SetActive(false);
		}
		else if (friend_flag == true) {
			this.Back_SpBg_s.SetActive(false);
			this.Back_SpBg_m.SetActive(true);
			this.label_FriendDataTab.SetActive(true);
			
			this.label_FriendName.text = player_name;
			this.label_FriendTime.text = login_datetime;
			this.label_FriendRank.text = level.ToString();
			if( leader_monster != null ) {
				char[] ten = new char[]{','};
				// Empty entries are dropped and the second remaining entry is parsed as the
				// character number; for example ",,7,105" gives ["7","105"] and uses 105. Fewer
				// than two entries, or a non-integer in that slot, throws.
				string[] icon_no = leader_monster.Split(ten, StringSplitOptions.RemoveEmptyEntries);
				// Only iconSpriteName is read from this CharacterParameter, and the atlas is
				// looked up by that same sprite name.
				CharacterParameter self = new CharacterParameter(int.Parse(icon_no[1]), 1);
				string SpriteName = self.iconSpriteName;
				label_FriendIcon.atlas = FieldAndBattle.AtlasData.Single.GetEnemyIconAtlas(SpriteName);
				label_FriendIcon.spriteName = SpriteName;
			}
			
		}

		// ウィンドウ表示
		Util.TweenPlay( this.tweenList, true );
		while( Util.TweenIsPlay( this.tweenList ) ) yield return 0;

		// 入力待ち
		while( this.dlgInput == 0 ) yield return 0;

		// ウィンドウ非表示
		Util.TweenPlay( this.tweenList, false );
		while( Util.TweenIsPlay( this.tweenList ) ) yield return 0;
		// The callback has already run by now, so the caller reacts while the window is still
		// animating out.
		Destroy( this.gameObject );
	}

	/// <summary>
	/// Only the first press counts. The coroutine destroys the object once the window has hidden.
	/// </summary>
	void DiscButtonMessage( string str ) {
		
		Debug.Log("FriendDialog.DiscButtonMessage");
		// The flag is set before the callback runs, so a press raised from inside the callback is
		// ignored too.
		if( this.dlgInput != 0 ) return;
	    this.dlgInput = 1;
		if( this.cbBtnFunc != null ) this.cbBtnFunc.Invoke( str );
	}
}
