/*
 * Gives an Inspector-assigned TimerScript a value that counts from 150 down to 0 once per frame,
 * then loops from 149; nothing happens while timer is unset.
 */
using UnityEngine;

public class TimerTestScript : MonoBehaviour
{
	private int time = 150;
	public TimerScript timer;
	
	private void Start ()
	{
		time = 150;
	}
	
	private void Update ()
	{
		if (timer != null) {
			timer.SetTimerValue(time);
			time--;
			if (time < 0) {
				time = 149;
			}
		}
	}
}
