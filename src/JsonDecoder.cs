/*
 * Decodes JSON by recursive descent. JsonDecode starts Parse at index 0, and Parse moves one
 * shared index forward by ref through nested objects, arrays, strings and bare words, and clears a
 * shared ok flag at the first error. JsonDecode accepts the value only if ok stayed set and only
 * whitespace follows it.
 */
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Parses JSON text into Hashtables (objects), ArrayLists (arrays), strings, long or double numbers,
/// bools and null. A trailing comma before '}' or ']' is allowed, as in the game's table files.
/// </summary>
public static class JsonDecoder
{
	/// <summary>The decoded value, or null when the text is not JSON.</summary>
	public static object JsonDecode(string json)
	{
		if (json == null) return null;
		int i = 0;
		bool ok = true;
		object value = Parse(json, ref i, ref ok);
		Skip(json, ref i);
		// Trailing text makes the whole result null: for "1 2", Parse returns 1 at index 1 and
		// Skip reaches index 2, which is short of length 3.
		return ok && i == json.Length ? value : null;
	}

	static void Skip(string s, ref int i)
	{
		while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
	}

	static object Parse(string s, ref int i, ref bool ok)
	{
		Skip(s, ref i);
		if (i >= s.Length) { ok = false; return null; }
		char c = s[i];
		if (c == '{' || c == '[')
		{
			bool isObject = c == '{';
			char close = isObject ? '}' : ']';
			Hashtable table = new Hashtable();
			ArrayList list = new ArrayList();
			i++;
			while (ok)
			{
				Skip(s, ref i);
				// This check runs before each element, so a close bracket right after a comma ends
				// the container: "[1,]" gives a list with one item.
				if (i < s.Length && s[i] == close) { i++; break; }
				if (isObject)
				{
					string key = Parse(s, ref i, ref ok) as string;
					Skip(s, ref i);
					// A key must decode to a string, so {1:2} fails here.
					if (key == null || i >= s.Length || s[i] != ':') { ok = false; break; }
					i++;
					table[key] = Parse(s, ref i, ref ok);
				}
				else list.Add(Parse(s, ref i, ref ok));
				Skip(s, ref i);
				if (i < s.Length && s[i] == ',') i++;
				else if (i >= s.Length || s[i] != close) ok = false;
			}
			// On error the partly filled container is still returned, but JsonDecode drops it
			// because ok is false.
			return isObject ? (object)table : list;
		}
		if (c == '"')
		{
			StringBuilder sb = new StringBuilder();
			for (i++; i < s.Length && s[i] != '"'; i++)
			{
				if (s[i] != '\\') { sb.Append(s[i]); continue; }
				if (++i >= s.Length) break;
				switch (s[i])
				{
					case 'n': sb.Append('\n'); break;
					case 't': sb.Append('\t'); break;
					case 'r': sb.Append('\r'); break;
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'u':
						if (i + 4 >= s.Length) { ok = false; return null; }
						sb.Append((char)int.Parse(s.Substring(i + 1, 4), NumberStyles.HexNumber));
						i += 4;
						break;
					// Escapes not listed above, such as \" \\ and \/, give the character itself.
					default: sb.Append(s[i]); break;
				}
			}
			// The text ran out before a closing quote.
			if (i >= s.Length) { ok = false; return null; }
			i++;
			return sb.ToString();
		}
		int start = i;
		while (i < s.Length && "{}[],:\" \t\r\n".IndexOf(s[i]) < 0) i++;
		string word = s.Substring(start, i - start);
		if (word == "true") return true;
		if (word == "false") return false;
		if (word == "null") return null;
		long l;
		// An integer that fits in a long gives a long; "12345678901234567890" overflows a long and
		// falls through to a double.
		if (long.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out l)) return l;
		double d;
		if (double.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) return d;
		ok = false;
		return null;
	}
}
