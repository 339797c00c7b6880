/*
 * Finds ClearEffect, hides it, and on a button press shows it and calls MoveClearEffect once per
 * frame with a countdown.
 */
using UnityEngine;

public class ClearEffectTest : MonoBehaviour
{
	private int Time = 0;
	private ClearEffectScript clearEffect;
	
	private void Awake ()
	{
		GameObject clearEffectObject = GameObject.Find("ClearEffect");
		clearEffect = clearEffectObject.GetComponent<ClearEffectScript>();
		clearEffectObject.SetActive(false);
	}
	void Update ()
	{
		if (Time > 0) {
			Time--;
			clearEffect.MoveClearEffect(Time);
		}
	}
	
	private void OnGUI ()
	{
		if (GUI.Button(new Rect(10, 20, 100, 100) , "演出開始")) {
			clearEffect.gameObject.SetActive(true);
			clearEffect.StartClearEffect();
			// Update decrements first, so the first call gets 89 and the stamp starts near scale
			// 1.97.
			Time = 90;
		}
	}
}//public class ClearEffectTest : MonoBehaviour
