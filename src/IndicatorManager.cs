/*
 * Shows or hides the IndicatorObjects spinner in each LateUpdate, based on the web connection
 * count or a forced flag. While the spinner is shown, AndroidBackButton's guard is set so the back
 * key is ignored. DispIndicator records the current state, so OpenIndicator and CloseIndicator run
 * only on a change.
 */
using UnityEngine;
using Constants;

public class IndicatorManager : MonoBehaviour {
	/// <summary>戻るボタンガード用スクリプト</summary>
	private AndroidBackButton androidBackButton;

	private GameObject IndicatorObjects;
	private int DispIndicator;
	public UILabel NowLoading;
	private int InputFlag = 1;
	private int ForcedDispIndicator = 0;

	void Awake()
	{
		IndicatorObjects = GameObject.Find( "IndicatorObjects" );
		// Starts hidden, which matches the initial DispIndicator value of 0.
		IndicatorObjects.SetActive( false );

		NowLoading.effectColor = ColorDefine.DEFAULT_TEXT_LINE;
		androidBackButton = GameObject.Find( "AndroidBack" ).GetComponent<AndroidBackButton>();
	}

	public void OpenIndicator()
	{
		IndicatorObjects.SetActive( true );
		DispIndicator = 1;
		if( androidBackButton != null )
		{
			androidBackButton.AndroidBackGuard = true;
		}
	}

	public void CloseIndicator()
	{
		IndicatorObjects.SetActive( false );
		DispIndicator = 0;
		if( androidBackButton != null )
		{
			androidBackButton.AndroidBackGuard = false;
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Forced display overrides the connection count. A value of 0 closes the spinner and any
		// higher value opens it.
		int newValue = 0;
		if( InputFlag == 1 )
		{
			newValue = protectWeb.PWWebConnectBase.connect_count;
		}
		// Only a forced value of exactly 1 shows the spinner; Loading passes 1 to force it and 0
		// to release it.
		if( ForcedDispIndicator == 1 )
		{
			newValue = 1;
		}
		if( newValue == 0 )
		{
			if( DispIndicator == 1 )
			{
				CloseIndicator();
			}
		}else if( newValue >= 1 ){
			if( DispIndicator == 0 )
			{
				OpenIndicator();
			}
		}
	}
	
	public void ChangeForcedIndicator( int newValue )
	{
		ForcedDispIndicator = newValue;
	}
	/// <summary>
	/// Forwards the enum's integer value, so only a mode whose value is 1 forces the spinner.
	/// </summary>
	public void ChangeForcedIndicator( Indicator.ANIMATION_MODE mode ) { ChangeForcedIndicator( (int)mode ); }
}
