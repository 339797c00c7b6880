/*
 * Drives a timer display from a frame count at 30 frames per second. The gauge fills with the
 * fraction of the current second and the number pulses near the end of each second. The count
 * sprite and its sound change when the second changes.
 */
using UnityEngine;
using FieldAndBattle;

public class TimerScript : MonoBehaviour {
	UISprite GaugeSprite;
	UISprite NumberSprite;
	GameObject GaugeObject;
	GameObject NumberObject;
	int BeforeNum;

	// Use this for initialization
	void Awake () {
		GaugeObject = transform.FindChild( "TimerGauge" ).gameObject;
		NumberObject = transform.FindChild( "TimerNum" ).gameObject;
		GaugeSprite = GaugeObject.GetComponent<UISprite>();
		NumberSprite = NumberObject.GetComponent<UISprite>();
	}

	public void SetTimerValue( int newFrame )
	{
		int newSec = newFrame / 30;
		// For newFrame 95: newSec is 3 and nowSecFrame is 5, so the fill is 5/30, the scale is 1
		// and the sprite shows countdown_4.
		int nowSecFrame = newFrame % 30;

		GaugeSprite.fillAmount = nowSecFrame / 30.0f;

		float NumberScale = 0;
		// Frames 21 to 29 of each second pulse the scale: 22 gives about 0.94, 24 about 1.16, 25
		// gives 1.2 and 29 about 1.06; frames below 21 stay at 1.
		if( nowSecFrame >= 25 )
		{
			// Uses integer division, so frame 27 gives 90*2/5 = 36 degrees.
			NumberScale = Mathf.Cos( (float)( 90 * ( nowSecFrame - 25 ) / 5 ) / 180.0f * Mathf.PI ) * 0.2f;
		}else if( nowSecFrame >= 22 ){
			NumberScale = Mathf.Sin( ( 90 * ( nowSecFrame - 22.5f ) / 2.5f ) / 180.0f * Mathf.PI ) * 0.2f;
		}else if( nowSecFrame >= 21 ){
			NumberScale = Mathf.Sin( ( 90 * ( nowSecFrame - 21 ) / 1.5f ) / 180.0f * Mathf.PI ) * -0.14f;
		}
		transform.localScale = new Vector3( 1+NumberScale, 1+NumberScale, 1 );

		// BeforeNum starts at 0, so a first call with newSec 0 leaves the sprite and sound
		// unchanged.
		if( newSec != BeforeNum )
		{
			SoundPlayer.PlayCountDownSE( newSec + 1 );
			NumberSprite.spriteName = "countdown_" + ( newSec + 1 );
			BeforeNum = newSec;
		}
	}

	public void AllNonActive()
	{
		GaugeObject.SetActive( false );
		NumberObject.SetActive( false );
	}

	public void AllActive () {
		GaugeObject.SetActive( true );
		NumberObject.SetActive( true );
	}

	public void SetDepth ( int BaseDepth ) {
		GaugeSprite.depth = BaseDepth;
		NumberSprite.depth = BaseDepth + 1;
	}
}
