// Stand-in for the Unity engine's AndroidJavaClass/AndroidJavaObject: a plain device's Java side. It prints each call and answers
// the game's Java plug-ins: the app version (APP_VERSION_NAME / APP_VERSION_CODE, else 1.0.0 / 1) and MyCard billing, which is never paid.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		public string className { get; private set; }
		public AndroidJavaObject(string className) { this.className = className; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T GetStatic<T>(string fieldName)
		{
			Debug.Log("AndroidJavaClass(" + className + ").GetStatic(" + fieldName + ")");
			if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(T) == typeof(AndroidJavaObject))
				return (T)(object)new AndroidJavaObject("com.unity3d.player.UnityPlayerActivity");
			// Any other field gives default(T) here, such as null or 0; Unity reads the real Java
			// field and throws AndroidJavaException when it does not exist.
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Debug.Log("AndroidJavaClass(" + className + ").CallStatic(" + methodName + ", " + string.Join(", ", args) + ")");
			switch (className + "." + methodName)
			{
				case "plugin.getversion.AndroidPlugin_GetVersion.GettingVersionName":
					SendToUnity((string)args[1], (string)args[2], Setting("APP_VERSION_NAME", "1.0.0"));
					break;
				case "plugin.getversion.AndroidPlugin_GetVersion.GettingVersionCode":
					SendToUnity((string)args[1], (string)args[2], Setting("APP_VERSION_CODE", "1"));
					break;
				case "com.jaldarex.fantacygirl.StartBilling.startBilling":
					Debug.Log("MyCard billing for user " + args[1] + " (" + args[2] + "): no payment was made, nothing is bought");
					break;
				default:
					// Unity would throw AndroidJavaException here; this stub only logs and goes
					// on.
					Debug.LogError("AndroidJavaException: no method " + methodName + " in " + className);
					break;
			}
		}

		static string Setting(string key, string otherwise)
		{
			string v = Environment.GetEnvironmentVariable(key);
			return string.IsNullOrEmpty(v) ? otherwise : v;
		}

		/// <summary>UnitySendMessage from the Java side.</summary>
		static void SendToUnity(string objectName, string methodName, string message)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) Debug.LogError("UnitySendMessage: no object named " + objectName);
			else go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
