// Stand-ins for the game's native device plug-ins (push token, USB debugging, mock location, root, installed apps): a plain device; each prints what it was asked.
using System;
using UnityEngine;

public static class NativePushPlugin
{
	static string token;

	/// <summary>Answers this device's push token, made once per run.</summary>
	public static void GetDeviceToken(string objectName, string functionName)
	{
		if (token == null) token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
		Debug.Log("NativePushPlugin.GetDeviceToken(" + objectName + ", " + functionName + ")");
		PluginMessages.Send(objectName, functionName, token);
	}
}

public static class NativeCheckUsbPlugin
{
	/// <summary>"0": no mock location provider is enabled.</summary>
	public static void CheckMockLocation(string objectName, string functionName)
	{
		Debug.Log("NativeCheckUsbPlugin.CheckMockLocation(" + objectName + ", " + functionName + ") -> 0");
		PluginMessages.Send(objectName, functionName, "0");
	}

	/// <summary>"0": USB debugging is off.</summary>
	public static void CheckUsbDebug(string objectName, string functionName)
	{
		Debug.Log("NativeCheckUsbPlugin.CheckUsbDebug(" + objectName + ", " + functionName + ") -> 0");
		PluginMessages.Send(objectName, functionName, "0");
	}
}

public static class NativeCheckRootPlugin
{
	/// <summary>"0": the device is not rooted.</summary>
	public static void CheckRoot(string objectName, string functionName)
	{
		Debug.Log("NativeCheckRootPlugin.CheckRoot(" + objectName + ", " + functionName + ") -> 0");
		PluginMessages.Send(objectName, functionName, "0");
	}
}

public static class NativeExistAppPlugin
{
	/// <summary>"0": the app with that package id is not installed; this device has only the game.</summary>
	public static void CheckExistApp(string objectName, string functionName, string id)
	{
		Debug.Log("NativeExistAppPlugin.CheckExistApp(" + objectName + ", " + functionName + ", " + id + ") -> 0");
		PluginMessages.Send(objectName, functionName, "0");
	}
}
