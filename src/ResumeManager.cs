/*
 * When the app resumes, sends the game to DeleteScene if the clock hours between pause and resume
 * exceed 3 or go negative.
 */
using UnityEngine;
using System;

public class ResumeManager : MonoBehaviour 
{
	private DateTime		PauseStartTime;	//停止した時間


	// Use this for initialization
	void Awake () 
	{
		PauseStartTime = DateTime.Now;
	}



	void OnApplicationPause(bool isPause)
	{
		if(isPause == true)
		{
			PauseStartTime = DateTime.Now;
		}
		else
		{
			int StartTime = 0;
			int PauseTime = 0;
			DateTime newTime = DateTime.Now;

			StartTime = newTime.Hour;
			StartTime += (newTime.Date - PauseStartTime.Date).Days * 24;
			// Only whole-hour fields count. Pausing at 22:50 and resuming at 02:10 the next day
			// gives 2 + 24 - 22 = 4, which triggers the reset.
			PauseTime = StartTime - PauseStartTime.Hour;

			if(PauseTime > 3 || PauseTime < 0)
			{
				UserData.SetStageSelect(-1,-1);
				UserData.NextSceneIndex = 0;
				Application.LoadLevel("DeleteScene");
			}
		}
	}
}
