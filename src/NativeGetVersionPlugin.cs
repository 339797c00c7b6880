/*
 * Asks an Android Java plugin for the app's version code or version name. Each call passes the
 * current Unity activity plus the given object name and function name. Neither method returns a
 * value, and both rely on Android Java classes.
 */
using UnityEngine;

public class NativeGetVersionPlugin : MonoBehaviour {

	public static void GetVersionCode(string objectName , string functionName) {

		AndroidJavaClass jc		 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		// Reads UnityPlayer's static currentActivity field, which is passed to the plugin as its
		// first argument.
		AndroidJavaObject jo	 = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass plugin	 = new AndroidJavaClass("plugin.getversion.AndroidPlugin_GetVersion");

		plugin.CallStatic("GettingVersionCode", jo, objectName, functionName);
	}

	public static void GetVersionName(string objectName, string functionName) {

		AndroidJavaClass jc		 = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo	 = jc.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass plugin	 = new AndroidJavaClass("plugin.getversion.AndroidPlugin_GetVersion");

		plugin.CallStatic("GettingVersionName", jo, objectName, functionName);
	}
}
