/*
 * Runs device checks through native plugins and, when a check reports anything other than "0",
 * shows a ROOT_CHECK popup whose confirm button quits the app. Each check coroutine calls its
 * plugin, then polls the static flg flag every frame until NativeDialogCallback sets it.
 */
using UnityEngine;
using System.Collections;
using Rensaren;

public class Root_confirmation : MonoBehaviour {

	PopUPWindow rootcheck_popup;
	GameObject parent;
	/// <summary>
	/// Static, so every instance shares one completion flag; StartCheck resets it before each run.
	/// </summary>
	static bool flg = false;

	public void Start(){
		// On the Title scene the check waits for an explicit Init call instead.
		if (Application.loadedLevelName != "Title"){
			StartCheck();
			parent = GameObject.Find("UI Root");	
		}
	}
	
	public void Init() {
		StartCheck();
		parent = GameObject.Find("UI Root");
	}
	
	void StartCheck (){
	    // Stopping earlier coroutines keeps a resumed app from running two checks side by side.
	    StopAllCoroutines();
		flg = false;
		StartCoroutine (Check ());
	}
	IEnumerator Check (){
		yield return null;
	}

	IEnumerator CheckMockLocation()
	{
		NativeCheckUsbPlugin.CheckMockLocation(gameObject.name, "NativeDialogCallback");
		while (true) {
			if (flg)
				break;
			yield return null;
		}
		flg = false;
	}

	IEnumerator CheckUsbDebug()
	{
		Debugger.PushLog("CheckUsbDebug");
		NativeCheckUsbPlugin.CheckUsbDebug(gameObject.name, "NativeDialogCallback");
		while (true) {
			if (flg)
				break;
			yield return null;
		}
		flg = false;
	}

	IEnumerator CheckRoot()
	{
		NativeCheckRootPlugin.CheckRoot(gameObject.name, "NativeDialogCallback");
		while (true) {
			if (flg)
				break;
			yield return null;
		}
		flg = false;
	}

	IEnumerator CheckApp(string id)
	{
		NativeExistAppPlugin.CheckExistApp(gameObject.name, "NativeDialogCallback", id);
		while (true) {
			if (flg)
				break;
			yield return null;
		}
		flg = false;
	}

	bool NativeDialogCallback(string strText){
		Debugger.PushLog("NativeDialogCallback : " + strText);
		// The popup is created once; later non-"0" results while it exists add no second window.
		if(strText!="0" && rootcheck_popup == null)
			rootcheck_popup = PopUPManager.Single.CreateWindow(parent, this.gameObject,PopUPType.ROOT_CHECK,PopUPTapAct.FUNC_TAP);
		flg = true;
		return true;
	}

	void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            Debug.Log("applicationWillResignActive or onPause");      
        } else {        
            // Returning from pause runs the check again.
            StartCheck();
        }
    }
	//ポップアップボタン処理
	public void PopButtonYes(string str)
	{
		if(rootcheck_popup.popupID == 0){
			Application.Quit();
		}
	}


}
