/*
 * Component with an empty Update; it does nothing.
 */
using UnityEngine;

public class ReadyGoTest : MonoBehaviour
{
	private void Update ()
	{
	}
}
