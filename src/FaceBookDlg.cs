/*
 * Shows a one-shot confirmation window about restoring or discarding save data held on the server,
 * then removes itself. A caller runs CoroutineFaceBookDlg, which picks the message text from
 * DLG_TYPE, plays the tweens forward, polls dlgInput each frame until a button handler sets it,
 * plays the tweens back and destroys the GameObject. InitComponent must have run first so
 * labelDlgStr and tweenList are set; Awake calls it, and the setComp guard makes any later call do
 * nothing.
 */
using System;
using System.Collections;
using UnityEngine;

public class FaceBookDlg : MonoBehaviour
{
	UILabel labelDlgStr;
	UITweener[]	tweenList;
	Action<string> cbBtnFunc;

	bool setComp = false;
    int dlgInput = 0;
 
	public enum DLG_TYPE
	{
		ERROR_0 = 0 ,
		SAVER_DATE1 ,
		SAVER_DATE2 ,
		SAVER_DATE3 ,
	};
	
	public FaceBookDlg()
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

        this.labelDlgStr  = this.transform.FindChild( "LabelStr" ).GetComponent<UILabel>();

		this.tweenList	= this.GetComponents<UITweener>();
		Util.TweenSetDuration( this.tweenList, Util.TwnDurationInOut );
	}

    public IEnumerator CoroutineFaceBookDlg( DLG_TYPE type , Action<string> cbFunc ) 
	{
		// 各種設定
		this.cbBtnFunc			= cbFunc;
		// Reset so the input wait below blocks until a press made during this run.
		this.dlgInput			= 0;

		// ダイアログ別処理
		switch( type ) {
			case DLG_TYPE.ERROR_0:
				this.labelDlgStr.text  = " ";
				break;

			case DLG_TYPE.SAVER_DATE1:
				this.labelDlgStr.text  = "サーバーにデータがあります\nこのデータを復元しますか？\n\n※注意データを復元すると、\n現在のセーブデータは\nゲームIDでの復元をしないと\n復元できなくなります。";
				break;

			case DLG_TYPE.SAVER_DATE2:
				this.labelDlgStr.text  = "復元をしない場合、\n現在サーバーに保存されている\nデータはこの\nFaceBookアカウントでは、\n復元できなくなります。\n\nデータを復元しなくてよろしいですか？";
				break;

			case DLG_TYPE.SAVER_DATE3:
				this.labelDlgStr.text  = "現在のセーブデータは\n端末から削除されます。\n\nよろしいですか？";
			break;
		}
		
		// ウィンドウ表示
		Util.TweenPlay( this.tweenList, true );
		while( Util.TweenIsPlay( this.tweenList ) ) yield return 0;

		// 入力待ち
		while( this.dlgInput == 0 ) yield return 0;

		// ウィンドウ非表示
		Util.TweenPlay( this.tweenList, false );
		while( Util.TweenIsPlay( this.tweenList ) ) yield return 0;

		// Destroy only takes effect after the current frame, so the window is unparented first to
		// leave its panel's children at once.
		this.gameObject.transform.parent = null;
		Destroy( this.gameObject );
	}

	void DlgButtonMessage( string str ) {
		if( this.cbBtnFunc != null ) this.cbBtnFunc.Invoke( str );

	    this.dlgInput = 1;
	}
	/// <summary>
	/// Only "BtnOk" or "BtnCancel" reach the callback, but any string still ends the input wait.
	/// </summary>
	void DiscButtonMessage( string str ) {
		if ( str.Equals ("BtnOk")) {
			if( this.cbBtnFunc != null ) this.cbBtnFunc.Invoke( str );
		} else if (str.Equals ("BtnCancel")) {
			if( this.cbBtnFunc != null ) this.cbBtnFunc.Invoke( str );
		}
	    this.dlgInput = 1;
	}
}
