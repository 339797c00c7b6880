/*
 * Shows UserData.str_Information as a scrollable notice and returns to the MenuEtc menu when the
 * back button is pressed or a window closes.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuEtcInfoManager : UISubController {
	#region public
	public GameObject				btnBackObj;
	public UILabel					notice_text;
	#endregion



	#region private
	private string error_code		= string.Empty;			// エラーコード

	private string error_text		= string.Empty;			// エラー内容

	private BoxCollider  text_colider;

	private string str_message       = string.Empty;

	private string str_datetime		= string.Empty;
	#endregion

	// Use this for initialization
	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
		// Uses the inspector-assigned back button if set, otherwise finds it by name, and binds it
		// to this object.
		if (btnBackObj == null) {
			// ラベル取得
			btnBackObj					= GameObject.Find("BtnBack");
			// バインド 
			btnBackObj.GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		} else {
			// バインド 
			btnBackObj.GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		}
	}

	/// <summary>
	/// Sizes the text's collider to the new text, then adds 10 to its height so the drag area
	/// reaches past the last line, and resets the scroll view to the top.
	/// </summary>
	void Init()
	{
		Vector3 ls					= Vector3.zero;

		Debug.Log (Application.loadedLevelName);


		notice_text.text			= UserData.str_Information;
		notice_text.ResizeCollider();

		text_colider				= notice_text.gameObject.GetComponent<BoxCollider>();
		ls							= text_colider.size;
		ls.y						+= 10;
		text_colider.size			= ls;
		notice_text.transform.parent.GetComponent<UIScrollView>().ResetPosition();
		




		GameObject obj				= GameObject.Find("Footer");
		if(obj) {
			obj.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuEtcDR_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
		}
	}

	private void DiscButtonMessage( string str ){
		switch( str ){
		case "BtnBack":
			UIController.Instance.CallMenu("MenuEtc", 0, true, false, true, false);
			break;
		default:
			break;
		}
	}

	private void OnCloseWindow()
	{
		UIController.Instance.CallMenu("MenuEtc", 0, true, false, true, false);
	}
}
