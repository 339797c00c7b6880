/*
 * Sort-choice dialog that records every live instance in a static list: Awake adds it and
 * OnDestroy removes it. Start points the eight buttons "Base/BtnList/0" to "7" at this object. A
 * choice goes to the message target, and then the dialog destroys itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogSort : MonoBehaviour {

	private const int btnNum = 8;
	private GameObject msgTarget;

	private static List<DialogSort> dialogList = new List<DialogSort>();

	public static bool CloseAllDialog()
	{
		// True when at least one dialog was open when the call began.
		bool retFlag = dialogList.Count > 0;
		for (int i = dialogList.Count - 1; i >= 0; i--)
		{
			dialogList[i].TapOutside();
		}
		return retFlag;
	}

	private void Awake()
	{
		dialogList.Add(this);
	}

	private void OnDestroy()
	{
		dialogList.Remove(this);
	}

	/// <summary> 初期化 </summary>
    private void Start () {
		UIButtonArgDelivery btnActive;

		for(int i = 0; i < btnNum ; i ++){
			btnActive = transform.FindChild("Base/BtnList/" + i).GetComponent<UIButtonArgDelivery>();
			btnActive.targetObject = this.gameObject;
		}
	}
	
	/// <summary>
	/// Msgの送信相手を設定
	/// </summary>
	/// <param name="msgTarget">Msg target.</param>
	public void SetMsgTarget(GameObject msgTarget){

		this.msgTarget = msgTarget;
	}

	/// <summary> 何がクリックされた </summary>
	/// <param name="index">Index.</param>
	private void DiscButtonMessage(int index){
		if(msgTarget != null){
			msgTarget.SendMessage("DiscButtonMessage", index,  SendMessageOptions.DontRequireReceiver );
		}
		Destroy(this.gameObject);
	}

	/// <summary>
	/// ダイアログ外タップ
	/// </summary>
	public void TapOutside()
	{
		// Tapping outside reports the current sort type as the choice, so the sort order stays as
		// it was.
		DiscButtonMessage((int)UserData.SortType);
	}
}
