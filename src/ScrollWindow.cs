/*
 * Scrolling text window that slides in and out with an NGUI TweenPosition. OnShow remembers a
 * target and plays the tween forward. OnClose plays it backward and, once the tween is back at its
 * start, sends OnCloseWindow to that target. SetInfoStr fills the title and body and resets the
 * scroll view for the new text.
 */
using UnityEngine;
using System.Collections;

public class ScrollWindow : MonoBehaviour {
	
	public UILabel labelTitle;
	public UILabel labelText;
	private Transform labelTrans;
	private BoxCollider labelCollider;
	
	private TweenPosition tweenPos;
	private GameObject sendTarget;
	
	private delegate void closeFunc();
	
	private void Awake()
	{
		labelTrans = labelText.gameObject.transform;
		labelCollider = labelTrans.GetComponent<BoxCollider>();
		tweenPos = GetComponent<TweenPosition>();
		// Disabled so the tween does not play on its own before OnShow.
		tweenPos.enabled = false;
		Debug.Log( "scroll Awake:" + tweenPos );
	}
	
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void OnShow( GameObject target )
	{
		sendTarget = target;
		
		tweenPos.enabled = true;
		// Rewinds first, so each showing starts from the beginning even after an earlier close.
		tweenPos.ResetToBeginning();
		
		Vector3 tempPosition = transform.localPosition;
		tempPosition.Set( 480, transform.localPosition.y, transform.localPosition.z );
			
		tweenPos.Play( true );
	}
	
	public void OnClose( GameObject other )
	{
		Debug.Log( "scroll OnClose:" + tweenPos );
		// Must follow OnShow, which sets the sendTarget used when the close finishes.
		tweenPos.enabled = true;
		tweenPos.Play( false );
		
		StartCoroutine( CoroutineClose() );
	}
	
	IEnumerator CoroutineClose()
	{
		while( true ){
			
			// Polls every frame until the reversed tween reaches factor 0, its start.
			if( tweenPos.tweenFactor == 0.0f ){
				break;
			}
			
			yield return 0;
		}
		sendTarget.SendMessage( "OnCloseWindow", SendMessageOptions.DontRequireReceiver );
	}
	public void SetInfoStr( string title, string str )
	{
		if ( labelTitle != null ) {
            labelTitle.enabled = true;
            labelTitle.text = title;
        }

        if ( labelText != null ) {
	    	labelText.enabled = true;
            labelText.text = str;
        }
		
		// The collider is resized to fit the new text so dragging covers all of it. The scroll
		// view then returns to its start, so new text is not shown at the old offset.
		labelText.ResizeCollider();
		
		labelText.gameObject.GetComponent<UIDragScrollView>().scrollView.ResetPosition();
    }
}
