/*
 * Returns the game object's component of type T, adding one first when none exists.
 */
using UnityEngine;

public static class GameObjectExtensions
{
	public static T GetSafeObjectComponent<T>(this GameObject gameObject) where T : Component
	{
		T obj = gameObject.GetComponent<T> ();

		if ( obj == null)
		{
			obj = gameObject.AddComponent<T> ();
		}

		return obj;
	}
}
