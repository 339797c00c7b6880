/*
 * Extension methods that read a string-keyed dictionary without throwing on a missing key, giving
 * null or the type's default instead, and compare a looked-up value with another object.
 */
using System.Collections.Generic;

public static class DictionaryExtensions
{
	public static object GetSafeValue(this Dictionary<string, object> dictionary, string key)
	{
		return dictionary.ContainsKey (key) ? dictionary [key] : null;
	}
	public static T GetSafeValue<T>(this Dictionary<string, T> dictionary, string key)
	{
		return dictionary.ContainsKey (key) ? dictionary [key] : default(T);
	}

	public static bool CheckSafeValue(this Dictionary<string, object> dictionary, string key, object Compared)
	{
		object value = dictionary.GetSafeValue (key);

		// A missing key and a stored null both give false, even when Compared is null.
		if ( value != null && value.Equals(Compared) )
		{
			return true;
		}

		return false;
	}
}
