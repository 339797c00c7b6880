/*
 * Button that opens the monster-list sort dialog and applies the chosen sort. Button messages come
 * back to this object through UIButtonArgDelivery. A string message matching this object's name
 * spawns a DialogSort under the parent panel. An int message sets UserData.SortType, refreshes the
 * label and tells closeMsgTarget whether the sort changed.
 */
using UnityEngine;

public class SortBtn : MonoBehaviour {
	
	GameObject res;
	GameObject closeMsgTarget;
	public UIButton button {
		get;
		private set;
	}

	private void Awake()
	{
		// Loaded once here; CreateWindow instantiates a fresh copy each time.
		res = Resources.Load( "Prefab/MenuMonster/DialogSort" ) as GameObject;
	}

	// Use this for initialization
	void Start () {
		// Points delivery at this object so its DiscButtonMessage overloads receive the button's
		// messages.
		GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
		button = GetComponent<UIButton>();	
		UpdateBtnLabel();
	}
	
	
	public void UpdateBtnLabel()
	{
		UILabel label = transform.FindChild( "Label" ).GetComponent<UILabel>();
	    label.text = UserData.GetMonstarListSortStr();	
	}
	
	public DialogSort CreateWindow( GameObject panel, GameObject msgTarget )
	{
		// If the prefab has no DialogSort, the copy is destroyed and null is returned.
		GameObject obj = Instantiate( res, Vector3.zero, Quaternion.identity) as GameObject;
		DialogSort dialog = obj.GetComponent<DialogSort>();
		if( dialog == null ){
			Destroy( obj );
			return null;
		}

		dialog.SetMsgTarget( msgTarget );
		
		obj.transform.parent = panel.transform;
		
		float offset = -48.0f;
		
		obj.transform.localPosition = new Vector3( 0.0f, offset, 0.0f );
		// Scale is reset after parenting so the dialog keeps unit local scale under the panel.
		obj.transform.localScale = Vector3.one;
		
		BoxCollider col = obj.GetComponent<BoxCollider>();
		
		Vector3 center = col.center;
		
		// The collider is shifted by the dialog's own offset: with offset -48, the center y is
		// -480 - (-48) = -432.
		center.y =  ( -480.0f - obj.transform.localPosition.y );
		
		col.center = center;
		
		// Copies the panel's layer to the dialog, its children and its grandchildren; deeper
		// descendants keep their own layers.
		for( int i = 0; i < obj.transform.childCount; ++i ){
			for( int j = 0; j < obj.transform.GetChild(i).childCount; ++j ){
				obj.transform.GetChild(i).GetChild(j).gameObject.layer = panel.layer;
			}
			obj.transform.GetChild(i).gameObject.layer = panel.layer;
		}
		
		obj.layer = panel.layer;
		
		return dialog;
	}
	
    /// <summary>
    /// Sets the close message target.
	/// ウィンドウが閉じる際にメッセージを送るオブジェクト
    /// </summary>
    /// <param name="target">Target.</param>
	public void SetCloseMsgTarget( GameObject target )
	{
		closeMsgTarget = target;
	}
	
	void  DiscButtonMessage(string str)
	{
		Debug.Log( str);
		if( str.Equals( gameObject.name ) ) {
			// The dialog is placed under this button's parent and reports back to this button.
			CreateWindow( transform.parent.gameObject, gameObject );
		}
	}
	
	void DiscButtonMessage( int idx )
	{
		// An index equal to the current sort still notifies closeMsgTarget, passing false.
		bool bChange = ( ( int )UserData.SortType != idx );
		if( bChange ){
			UserData.SortType = ( UserData.MONSTER_LIST_SORT )idx;
			UpdateBtnLabel();	
		}
		
		if( closeMsgTarget != null ){
			closeMsgTarget.SendMessage( "CloseSortDialog", bChange, SendMessageOptions.DontRequireReceiver );
		}
	}
}
