// Replacement of NGUI's Localization: looks keys up in the shipped text file Localization.txt, which
// holds a "[Language]" line before each language's "KEY = value" lines ("\n" in a value is a line
// break). The component sets the language; a missing key answers itself.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Dictionary<string, Dictionary<string, string>> languages;
	static string language;

	static void Load()
	{
		languages = new Dictionary<string, Dictionary<string, string>>();
		string file = Path.Combine(Engine.ContentRoot, "Localization.txt");
		if (!File.Exists(file)) file = Path.Combine(AppContext.BaseDirectory, "Localization.txt");
		if (!File.Exists(file)) return;
		Dictionary<string, string> table = null;
		foreach (string raw in File.ReadAllLines(file))
		{
			string line = raw.Trim();
			if (line.StartsWith("[") && line.EndsWith("]"))
			{
				string name = line.Substring(1, line.Length - 2);
				languages[name] = table = new Dictionary<string, string>();
				if (language == null) language = name;
				continue;
			}
			int eq = line.IndexOf('=');
			if (table == null || eq <= 0 || line.StartsWith("//")) continue;
			table[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
	}

	/// <summary>The language the texts come from; the first one in the file until set.</summary>
	public string currentLanguage
	{
		get { if (languages == null) Load(); return language; }
		set { if (languages == null) Load(); language = value; }
	}

	public static string Localize(string key)
	{
		if (languages == null) Load();
		Dictionary<string, string> table;
		string v;
		if (key != null && language != null && languages.TryGetValue(language, out table) && table.TryGetValue(key, out v)) return v;
		return key;
	}
}
