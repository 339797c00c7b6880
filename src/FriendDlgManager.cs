/*
 * Creates FriendDlg windows from a prefab loaded from Resources and runs the friend-request flow.
 * CreateDlg instantiates a fresh dialog under the given panel on each call. CoroutineFriendRequest
 * runs a REQUEST dialog to completion, opens a notice popup when OK is chosen, and waits until
 * PopButtonYes or PopButtonNo clears inputWait before returning the pressed button's name to
 * cbEndFunc.
 */
using System;
using System.Collections;
using UnityEngine;

/*
使い方
	フレンドDLG上に生成する場合
		1.自分のGameObjectの下に設置し、自分を破壊すれば共に消去される
	フレンドDLG上以外に生成
		1.生成すると自分がロックされるので注意が必要。
		例。呼び出して来るコルーチンを親としobj.StartCoroutine( ren )で呼ぶと良い
			親がStopCoroutineでもされない限り大丈夫。
		2.自分を破壊した時点で消去されない。
		前回のDLGが削除されそうになったら、シーンで待ち受けから次ステートに進むようにしましょう
		例を参照して下さい
		2.使用が終了したら Destroy()にて消去する。
*/

public class FriendDlgManager : MonoBehaviour
{
	GameObject prefabFriendDlg;
	
	bool			inputWait;
	PopUPWindow	popup;
	string		dlgResponse = string.Empty;
	
	void Awake() 
	{
		Debug.Log( "FriendDlgManager Awake" );
		this.prefabFriendDlg  = Resources.Load( "Prefab/Menu/FriendConfDlg" ) as GameObject;
	}

	public FriendDlg CreateDlg( GameObject panel ) 
	{
		// Loads the prefab on demand if Awake has not set it.
		if( null == this.prefabFriendDlg )	{
			this.prefabFriendDlg  = Resources.Load( "Prefab/Menu/FriendConfDlg" ) as GameObject;
			Debug.Log("FriendDlg");
		}
		GameObject	obj = Util.MakeInstantiate( prefabFriendDlg, panel, Vector3.zero );
		FriendDlg	dlg = obj.GetComponent<FriendDlg>();
		// Called at once so the dialog's child references exist before its coroutine is started.
		dlg.InitComponent();	// 即コンポーネント起動
		
		return( dlg );
	}

	//-------------------
	// フレンド申請ダイアログ
    public IEnumerator CoroutineFriendRequest( GameObject panel , Action<string> cbEndFunc ) {
		
		string	res = string.Empty;
		
		// 生成
		FriendDlg	dlg = this.CreateDlg( panel );
			
		// フレンドリクエスト
		yield return StartCoroutine( dlg.CoroutineFriendDlg(
				FriendDlg.DLG_TYPE.REQUEST,
				(string str) => {
					// Captured so the end callback can report "BtnOk" or "BtnCancel".
					res = str;
					switch( str ) {
						case "BtnOk" :
						{
							// Set inside the callback, which runs before the dialog finishes
							// hiding, so it is already true when the wait loop below is reached;
							// Cancel does not set it, so the loop passes straight through.
							this.inputWait = true;
							string title =Localization.Localize("MenuFriendSc_FriendRequest");
							string text =Localization.Localize("MenuFriendSc_RequestComplete");
							string yes =Localization.Localize("Btn_Ok");
							// This GameObject is passed to the popup alongside the panel;
							// PopButtonYes and PopButtonNo below are what clear inputWait.
							this.popup		= PopUPManager.Single.CreateWindow(
							panel, this.gameObject,
							0, 0,
							title, 
							text,
							yes, string.Empty, 1, 0
							);
						}
						break;
						
						case "BtnCancel" :
						{
						}
						break;
					}
					
	            } ) );
		
		// 入力待ち
		while( this.inputWait ) {
			yield return 0;
		}
		
		// コールバック戻し
		if( cbEndFunc != null ) cbEndFunc( res );
	}
	
	//-----------------------------------------------
	// ポップアップ用ハンドラ
	void PopButtonYes( GameObject other ) {
		this.dlgResponse	= "ok";
		if( this.popup != null ) {
			this.popup	= this.popup.DestroyPopUP();
		}
		// Ends the wait loop in CoroutineFriendRequest on the next frame.
		this.inputWait		= false;
	}
	void PopButtonNo( GameObject other ) {
		this.dlgResponse	= "ng";
		if( this.popup != null ) {
			this.popup	= this.popup.DestroyPopUP();
		}
		this.inputWait		= false;
	}
}
