/*
 * On-screen debug button that calls Resources.UnloadUnusedAssets to free assets nothing
 * references.
 */
using UnityEngine;

public class DebugResourceUnload : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	private void OnGUI ()
	{
		if (GUI.Button(new Rect(10, 350, 100, 100) , "リソース破棄")) {
			Resources.UnloadUnusedAssets();
		}
	}
}
