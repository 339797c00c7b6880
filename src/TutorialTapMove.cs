/*
 * Sets local y to 10 × |sin| of 12 degrees per frame, so the object bounces between 0 and 10 every
 * 15 frames.
 */
using UnityEngine;

public class TutorialTapMove : MonoBehaviour {
	private int Time = 0;
	
	// Update is called once per frame
	void Update () {
		float TutorialMoveY = Mathf.Sin (Time * 12 / 180f * Mathf.PI);
		if (TutorialMoveY < 0){TutorialMoveY *= -1;}
		transform.localPosition = new Vector3 (0, TutorialMoveY, 0) * 10f;
		Time++;
		if (Time >= 30)
		{
			Time = 0;
		}
	}
}
