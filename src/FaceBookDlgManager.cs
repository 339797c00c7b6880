using System;
using UnityEngine;

public class FaceBookDlgManager : MonoBehaviour
{
	FaceBookDlg	dlg;
	
	bool			inputWait;
	PopUPWindow	popup;
	string		dlgResponse = string.Empty;
	
	//---------------------------------------------------------------
	// Singleton
	static FaceBookDlgManager	single	= null;
	public static FaceBookDlgManager Single { get { return single; } }
	
	//---------------------------------------------------------------
	// Init
	void Awake() {
		// The dialog instance is built once and kept inactive under this manager until CreateDlg
		// moves it onto a panel.
		if( single == null ) {
			single = this;

			// ダイアログ生成
			GameObject	prefab;
			GameObject	obj;
			prefab	= Resources.Load( "Prefab/Menu/FaceBookConfDlg" ) as GameObject;
			obj		= Util.MakeInstantiate( prefab, this.gameObject, Vector3.zero );
			this.dlg= obj.GetComponent<FaceBookDlg>();
			this.dlg.gameObject.SetActive( false  );
		}
		else {
			// This destroys this duplicate component and keeps the existing singleton.
			Destroy( this );
		}
	}
	void OnDestroy() {
		if( single == this ) {
			single	= null;
			if( this.dlg != null ) {
				Destroy( this.dlg.gameObject );
				this.dlg	= null;
			}
		}
	}

	/// <summary>
	/// Reparents the shared instance instead of creating a new one, so only one dialog can be
	/// active at a time. FaceBookDlg destroys itself when it closes, so a later call builds a
	/// new instance.
	/// </summary>
	public FaceBookDlg CreateDlg( GameObject panel ) {
		if( this.dlg == null ) {
			GameObject	prefab	= Resources.Load( "Prefab/Menu/FaceBookConfDlg" ) as GameObject;
			this.dlg	= Util.MakeInstantiate( prefab, this.gameObject, Vector3.zero ).GetComponent<FaceBookDlg>();
		}
		
		this.dlg.transform.parent	= panel.transform;
		this.dlg.transform.localPosition = Vector3.zero;
		this.dlg.transform.localScale		= Vector3.one;
		// Sets the panel's layer on the dialog so that the panel's camera renders it.
		Util.SetLayer( this.dlg.gameObject, panel.layer );

		this.dlg.gameObject.SetActive( true  );
		// A component on an object that starts inactive does not get Awake until activation, so
		// the component is initialised here explicitly before the caller uses it.
		this.dlg.InitComponent();	// 即コンポーネント起動
		
		return( this.dlg );
	}
	
	//-----------------------------------------------
	// ポップアップ用ハンドラ
	void PopButtonYes( GameObject other ) {
		this.dlgResponse	= "ok";
		if( this.popup != null ) {
			this.popup	= this.popup.DestroyPopUP();
		}
		// Clearing inputWait after the popup closes is what releases any loop that is waiting on
		// it.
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
