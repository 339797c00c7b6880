using UnityEngine;

namespace FieldAndBattle
{
	/// <summary>
	/// Caps rendering at 30 fps. The frame-counted effects assume this rate for their timing.
	/// </summary>
	public class DispFrameRate : MonoBehaviour
	{
		// Use this for initialization
		private void Awake ()
		{
			Application.targetFrameRate = 30;
		}
		
		// Update is called once per frame
		private void Update ()
		{
		}
	}//public class DispFrameRate : MonoBehaviour {
}//namespace FieldAndBattle {
