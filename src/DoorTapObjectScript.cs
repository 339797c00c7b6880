/*
 * Bobs the tap prompt up and down: y is 10 times abs(sin(12 degrees x Time)), and Time cycles
 * through 0-29, so each cycle makes two 15-frame bounces.
 */
using UnityEngine;

public class DoorTapObjectScript : MonoBehaviour {

	private UISprite ArrowSprite;
	private UISprite TapSprite;
	private int Time;
	
	void Start () {
		ArrowSprite = GameObject.Find("ArrowSprite").GetComponent<UISprite>();
		TapSprite = GameObject.Find("TapSprite").GetComponent<UISprite>();
	}
	
	void Update () {
		float y = Mathf.Sin(Time * 12 / 180.0f * Mathf.PI);
		if(y < 0.0f)
		{
			y = y * -1.0f;
		}
		transform.localPosition = new Vector3(0.0f,y,0.0f) * 10.0f;
		++Time;
		if(Time >= 30)
		{
			Time = 0;
		}
	}
}
