// The start: what the Unity player does for this game and no more. It holds the scene list,
// loads the first scene, runs frames and reads typed commands on standard input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public class Player
{
	/// <summary>The scene list, by build index. Each scene's roots and their components are in
	/// Scenes/NAME.txt: one object a line, children indented, <c>-Name #Tag: Component, ...</c>
	/// ('-' for inactive), and <c>@field = value</c> lines setting a field of the object above.</summary>
	public static readonly string[] SceneNames = { "Title", "MainMenu", "FieldScene", "DeleteScene",
		"SoundTest", "BossEffectTest", "ClearEffectTest", "EnemyObjectTest", "TimerTest", "ReadyGoTest", "Tutotest" };

	public bool Quit { get; private set; }

	/// <summary>Forgets any earlier run, takes the scene list and loads scene 0.</summary>
	public void Boot()
	{
		Engine.Reset();
		Engine.OnQuit = () => Quit = true;
		Engine.SetScenes(SceneNames.Select(n => new KeyValuePair<string, string>(n,
			File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Scenes", n + ".txt")))));
		Application.LoadLevel(0);
		Engine.EndOfFrame();
	}

	/// <summary>Runs frames for the given seconds of game time.</summary>
	public void Wait(float seconds)
	{
		int frames = Mathf.CeilToInt(seconds * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30));
		for (int i = 0; i < frames && !Quit; i++) Engine.Frame();
	}

	/// <summary>One typed command: send OBJECT METHOD [ARG], touch X Y, drag X1 Y1 X2 Y2, key NAME, pause SECONDS, gui LABEL, guitext N TEXT, wait SECONDS, show, quit.</summary>
	public string Command(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return "";
		switch (w[0])
		{
			case "send":
				if (w.Length < 3) return "usage: send OBJECT METHOD [ARG]";
				GameObject go = GameObject.Find(w[1]);
				if (go == null) return "no active object " + w[1];
				if (w.Length > 3) go.SendMessage(w[2], Arg(w[3]), SendMessageOptions.DontRequireReceiver);
				else go.SendMessage(w[2], SendMessageOptions.DontRequireReceiver);
				Engine.EndOfFrame();
				return "";
			case "wait":
				Wait(w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : 1f);
				return "";
			case "touch":
				if (w.Length < 3) return "usage: touch X Y";
				return Drag(Point(w[1], w[2]), Point(w[1], w[2]));
			case "drag":
				string[] d = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (d.Length < 5) return "usage: drag X1 Y1 X2 Y2";
				return Drag(Point(d[1], d[2]), Point(d[3], d[4]));
			case "key":
				if (w.Length < 2 || !Enum.TryParse(w[1], out KeyCode key)) return "usage: key NAME (a KeyCode, e.g. Escape)";
				Input.PressKey(key);
				Engine.Frame();
				return "";
			case "pause":
				Engine.SendToAll("OnApplicationPause", true);
				Wait(w.Length > 1 ? float.Parse(w[1], CultureInfo.InvariantCulture) : 1f);
				Engine.SendToAll("OnApplicationPause", false);
				Engine.EndOfFrame();
				return "";
			case "gui":
				if (w.Length < 2) return "usage: gui LABEL";
				string label = line.Trim().Substring(4).Trim();
				GUI.Press(label);
				return GuiPass("no button " + label);
			case "guitext":
				if (w.Length < 3 || !int.TryParse(w[1], out int field)) return "usage: guitext N TEXT";
				GUI.Type(field, w.Length > 3 ? w[2] + " " + w[3] : w[2]);
				return GuiPass("no text field " + field);
			case "show":
				return Show();
			case "quit":
				Engine.SendToAll("OnApplicationQuit");
				Quit = true;
				return "";
			default:
				return "unknown command " + w[0];
		}
	}

	static Vector3 Point(string x, string y)
	{
		return new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0f);
	}

	/// <summary>A finger goes down at one screen point (pixels, origin bottom left), moves to the other over a few
	/// frames, and comes up; a touch is a drag that does not move.</summary>
	string Drag(Vector3 from, Vector3 to)
	{
		Input.TouchDown(from);
		Engine.Frame(); Engine.Frame();
		for (int i = 1; i <= 5 && from != to; i++) { Input.TouchMove(Vector3.Lerp(from, to, i / 5f)); Engine.Frame(); }
		Input.TouchUp();
		Engine.Frame(); Engine.Frame();
		return "";
	}

	/// <summary>Runs one frame, whose GUI pass takes the typed press or text; what no button or field took is dropped.</summary>
	static string GuiPass(string missed)
	{
		Engine.Frame();
		if (!GUI.Waiting) return "";
		GUI.Clear();
		return missed;
	}

	static object Arg(string s)
	{
		if (s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"') return s.Substring(1, s.Length - 2);
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) return f;
		if (s == "true" || s == "false") return s == "true";
		return s;
	}

	/// <summary>The active objects, indented by depth, with the texts their components hold.</summary>
	public static string Show()
	{
		var sb = new StringBuilder();
		foreach (GameObject root in Engine.Roots()) Show(root, 0, sb);
		return sb.ToString().TrimEnd();
	}
	static void Show(GameObject go, int depth, StringBuilder sb)
	{
		if (!go.activeInHierarchy) return;
		sb.Append(' ', depth * 2).Append(go.name);
		foreach (Component c in go.GetComponents<Component>())
		{
			var p = c.GetType().GetProperty("text", typeof(string));
			if (p != null && p.GetIndexParameters().Length == 0 && c.GetType().Namespace == null) sb.Append(" \"").Append(p.GetValue(c)).Append('"');
		}
		sb.AppendLine();
		foreach (Transform t in go.transform) Show(t.gameObject, depth + 1, sb);
	}

	static void Main()
	{
		Console.OutputEncoding = Encoding.UTF8;
		var player = new Player();
		player.Boot();
		string line;
		while (!player.Quit && (line = Console.ReadLine()) != null)
		{
			string answer = player.Command(line);
			if (answer.Length > 0) Console.WriteLine(answer);
		}
		if (!player.Quit) Engine.SendToAll("OnApplicationQuit");
	}
}
