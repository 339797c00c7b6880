/*
 * Spawns a touch effect where the primary mouse button is pressed, converting the screen position
 * to world space with cam and creating the effect under objSytemRoot.
 */
using UnityEngine;

public class TouchManager : MonoBehaviour
{
	public GameObject prefabTouchEffect;
	public Camera cam;
	public GameObject objSytemRoot;

	
	void Update ()
	{
		if ( Input.GetMouseButtonDown ( 0 ) ) {
		Vector3 touchPos = cam.ScreenToWorldPoint ( Input.mousePosition );
		GameObject tempObject = Util.MakeInstantiate ( prefabTouchEffect, objSytemRoot, Vector3.zero );
		// The world position is set after creation, overriding the zero vector passed to
		// Util.MakeInstantiate.
		tempObject.transform.position = touchPos;
	 	}
	 }
}
