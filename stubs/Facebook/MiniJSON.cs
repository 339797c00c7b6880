// Replacement of the Facebook SDK's MiniJSON: real JSON to and from Dictionary<string,object>, List<object>, string, long, double, bool and null, over System.Text.Json.
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Facebook.MiniJSON
{
	public static class Json
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		/// <summary>The value the text holds; null when the text is not JSON.</summary>
		public static object Deserialize(string json)
		{
			if (json == null) return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json)) return Value(doc.RootElement);
			}
			catch (JsonException) { return null; }
		}

		static object Value(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					var dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Value(p.Value);
					return dict;
				case JsonValueKind.Array:
					var list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray()) list.Add(Value(item));
					return list;
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number:
					long l;
					return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}

		public static string Serialize(object obj)
		{
			return JsonSerializer.Serialize(obj, options);
		}
	}
}
