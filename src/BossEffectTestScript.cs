/*
 * Finds BossEffectObjects, hides it, and on an on-screen button shows it, starts it and calls
 * MoveBossEffect each frame with a countdown.
 */
using UnityEngine;

public class BossEffectTestScript : MonoBehaviour
{
	private int Time = 0;
	private BossEffectObject bossEffect;
	
	private void Awake ()
	{
		GameObject bossEffectObject = GameObject.Find("BossEffectObjects");
		bossEffect = bossEffectObject.GetComponent<BossEffectObject>();
		// The component is fetched before the object is deactivated, because GameObject.Find
		// cannot find inactive objects.
		bossEffectObject.SetActive(false);
	}
	void Update ()
	{
		if (Time > 0) {
			Time--;
			bossEffect.MoveBossEffect(Time);
		}
	}
	
	private void OnGUI ()
	{
		if (GUI.Button(new Rect(10, 20, 100, 100) , "演出開始")) {
			bossEffect.gameObject.SetActive(true);
			bossEffect.StartBossEffect();
			// Update decrements first, so the first call gets 35 and the circle starts at about
			// 0.26 scale.
			Time = 36;
		}
	}
}//public class BossEffectTestScript : MonoBehaviour
