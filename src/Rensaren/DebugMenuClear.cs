/*
 * Adds a debug menu page whose one on-screen button sets UserData.NextSceneIndex to 0 and loads
 * scene build index 3.
 */
using UnityEngine;

namespace Rensaren
{
	public class DebugMenuClear : DebugMenuContents
	{
		public override string menuName
		{
			get{ return "ゲームリセット"; }
		}
		
		public override void Debug()
		{
			if(GUI.Button(GetOffsetRect(0.4f, 0.6f, 0.2f, 0.1f), "リ　セ　ッ　ト"))
			{
				UserData.NextSceneIndex = 0;
				Application.LoadLevel(3);
			}
		}
		
		public override void OnStert(){}
		public override void OnEnd(){}
	}
}
