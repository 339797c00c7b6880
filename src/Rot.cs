/*
 * Spins the object about its local forward axis by speed scaled by frame time.
 */
using UnityEngine;

public class Rot : MonoBehaviour
{
	public float speed;//反時計回りの回転速度

	private void Update ()
	{
		transform.RotateAroundLocal (Vector3.forward, speed * Time.deltaTime);
	}
}
