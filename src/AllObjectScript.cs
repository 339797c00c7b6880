/*
 * Places the root container for the screen's objects and shakes it sideways. Start reads
 * DirrectionCorrectionHeight from the _PositionData object and moves the container down by that
 * amount. AllObjectShake offsets x from this rest point, and SetDefault puts it back.
 */
using UnityEngine;

public class AllObjectScript : MonoBehaviour
{
	// Use this for initialization
	private float DefaultX = 0;
	private float DefaultY = 0;

	private void Start ()
	{
		GameObject PositionData = GameObject.Find("_PositionData");
		FieldAndBattle.PositionData mPositionData = PositionData.GetComponent<FieldAndBattle.PositionData>();
		int DirrectionCorrectionHeight = (int)mPositionData.DirrectionCorrectionHeight;
		DefaultX = 0;
		// The height is truncated to int first, e.g. 133.3 becomes 133 and y becomes -133.
		DefaultY = 0 - DirrectionCorrectionHeight;
		gameObject.transform.localPosition = new Vector3(DefaultX, DefaultY, 0);
		gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	/// <summary>
	/// Notes:画面を揺らすメソッド
	/// </summary>
	public void AllObjectShake (int ShakeTime, int StartTime, int EndTime)
	{
		// Offset is sin(180°*(ShakeTime-StartTime)/(EndTime-StartTime))*6, peaking at 6 halfway;
		// with start 0 and end 10, time 5 gives 6, then becomes -6 because 5 is odd.
		float sinNum = Mathf.Sin(180f*(ShakeTime - StartTime)/(EndTime - StartTime)/180*Mathf.PI)*6;
		if (ShakeTime % 2 == 1) {
			sinNum *= -1;
		}
		gameObject.transform.localPosition = new Vector3(DefaultX + sinNum, DefaultY, 0);
	}
	
	public void SetDefault ()
	{
		gameObject.transform.localPosition = new Vector3(DefaultX, DefaultY, 0);
	}
}// public class AllObjectScript : MonoBehaviour {
