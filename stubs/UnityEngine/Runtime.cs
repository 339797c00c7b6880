// Stand-in for the Unity engine: Time, Debug, Application, Screen, Resources and the
// yield instructions. Time is driven by the frame loop; Debug prints to standard output.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's clock, log, application, screen, resource and yield-instruction classes.
	/// Time moves one fixed step per Advance call, Debug records each line in History and prints
	/// it, and a level load is only stored in Engine.pendingLoad.
	/// </summary>
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedTime { get { return time; } }
		/// <summary>
		/// This stub returns game time, not real time as Unity does. With targetFrameRate at -1,
		/// each Advance adds 1/30 s.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get { return Engine.frameCount; } }
		internal static void Advance()
		{
			deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30);
			time += deltaTime;
		}
		internal static void Reset() { time = 0f; deltaTime = 0f; }
	}

	public static class Debug
	{
		public static bool isDebugBuild { get { return true; } }
		/// <summary>Every line the game logged, in order, for the Player and the tests to read.</summary>
		public static readonly List<string> History = new List<string>();
		static void Write(string line)
		{
			lock (History) History.Add(line);
			Console.WriteLine(line);
		}
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Write("Exception: " + e); }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, WindowsWebPlayer = 5, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
	public enum SystemLanguage { Chinese = 6, English = 10, Japanese = 22, Korean = 23, Unknown = 42 }
	public enum ThreadPriority { Low = 0, BelowNormal = 1, Normal = 2, High = 4 }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		/// <summary>
		/// Fixed values: this stub always reports Android and never the editor, whereas Unity
		/// reports the platform it runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Japanese;
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>Under the folder the run chooses (UNITY_PERSISTENT_DATA_PATH), else under the working folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p)) p = Path.Combine(Directory.GetCurrentDirectory(), "run", "persistent");
				Directory.CreateDirectory(p);
				return p;
			}
		}
		public static string streamingAssetsPath { get { return Path.Combine(Engine.ContentRoot, "StreamingAssets"); } }

		public static void LoadLevel(string name) { LoadLevel(Engine.SceneIndex(name)); }
		public static void LoadLevel(int index) { Start(index, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return Start(Engine.SceneIndex(name), false); }
		public static AsyncOperation LoadLevelAsync(int index) { return Start(index, false); }
		public static AsyncOperation LoadLevelAdditiveAsync(string name) { return Start(Engine.SceneIndex(name), true); }
		static AsyncOperation Start(int index, bool additive)
		{
			if (Engine.SceneName(index) == null) { Debug.LogError("Level " + index + " couldn't be loaded because it is not in the scene list"); return new AsyncOperation { isDone = true }; }
			var op = new AsyncOperation { sceneIndex = index, additive = additive, progress = 0.9f };
			Engine.pendingLoad = op;
			return op;
		}
		/// <summary>
		/// This stub only logs the URL, whereas Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.SendToAll("OnApplicationQuit"); Engine.OnQuit(); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 640;
		public static int height { get; set; } = 960;
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		internal float until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal int sceneIndex;
		internal bool additive;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	public static class Resources
	{
		/// <summary>Prefab/... gives a prefab object (a shipped .prefab text file or a blank placeholder);
		/// a shipped .txt, .bytes or .json file gives a TextAsset.</summary>
		public static Object Load(string path)
		{
			foreach (string ext in new[] { ".txt", ".bytes", ".json" })
			{
				string file = Path.Combine(Engine.ContentRoot, "Resources", path + ext);
				if (File.Exists(file))
				{
					byte[] data = File.ReadAllBytes(file);
					return new TextAsset { name = Path.GetFileName(path), bytes = data, text = System.Text.Encoding.UTF8.GetString(data) };
				}
			}
			return Engine.LoadPrefab(path);
		}
		public static Object Load(string path, Type type)
		{
			if (typeof(GameObject).IsAssignableFrom(type) || typeof(TextAsset).IsAssignableFrom(type)) return Load(path);
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = Path.GetFileName(path);
			return o;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
		public static T GetBuiltinResource<T>(string path) where T : Object { return Load<T>(path); }
		public static Object GetBuiltinResource(Type type, string path) { return Load(path, type); }
	}
}
