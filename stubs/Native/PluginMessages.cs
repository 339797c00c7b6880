// Stand-in for the device's message channel (UnitySendMessage): plug-in answers reach the game on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

internal class PluginMessages : MonoBehaviour
{
	static PluginMessages pump;
	static readonly Queue<Action> queue = new Queue<Action>();

	/// <summary>Runs the answer at the next frame's Update, as the device's answers arrive. A new run (Engine.Reset) gets a new pump.</summary>
	internal static void Post(Action answer)
	{
		if (pump == null || !Engine.Roots().Contains(pump.gameObject))
		{
			queue.Clear();
			GameObject go = new GameObject("PluginMessages");
			DontDestroyOnLoad(go);
			pump = go.AddComponent<PluginMessages>();
		}
		queue.Enqueue(answer);
	}

	/// <summary>UnitySendMessage(objectName, methodName, message) from the device side.</summary>
	internal static void Send(string objectName, string methodName, string message)
	{
		Post(() =>
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) Debug.LogError("UnitySendMessage: no object named " + objectName + " for " + methodName);
			else go.SendMessage(methodName, message, SendMessageOptions.DontRequireReceiver);
		});
	}

	void Update()
	{
		for (int n = queue.Count; n > 0 && queue.Count > 0; n--) queue.Dequeue()();
	}
}
