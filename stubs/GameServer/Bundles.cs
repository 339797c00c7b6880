// Stand-in for the game's server: the patch address's download list and asset bundles, built at request time from the Data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;

namespace GameServer
{
	/// <summary>Each file straight in Data/ is one bundle named after it; each sub-folder Data/X/ is bundle X
	/// holding its files. A bundle is a zip of its assets ("Name.txt" becomes the TextAsset "Name"); the
	/// download is a zip holding the bundle file; "BundleList" lists where each asset lives.</summary>
	public static class Bundles
	{
		public static string Folder;
		const int BaseVersion = 1;

		// bundle name -> (entry name, bytes)
		static Dictionary<string, List<KeyValuePair<string, byte[]>>> Read()
		{
			var all = new SortedDictionary<string, List<KeyValuePair<string, byte[]>>>(StringComparer.Ordinal);
			if (!Directory.Exists(Folder)) return new Dictionary<string, List<KeyValuePair<string, byte[]>>>();
			foreach (string f in Directory.GetFiles(Folder).OrderBy(x => x, StringComparer.Ordinal))
				all[Path.GetFileNameWithoutExtension(f)] = new List<KeyValuePair<string, byte[]>> { Entry(f) };
			foreach (string d in Directory.GetDirectories(Folder).OrderBy(x => x, StringComparer.Ordinal))
				all[Path.GetFileName(d)] = Directory.GetFiles(d).OrderBy(x => x, StringComparer.Ordinal).Select(Entry).ToList();
			var refs = all.SelectMany(b => b.Value.Select(e => new Dictionary<string, object> {
				{ "bundle", b.Key }, { "file", Path.GetFileNameWithoutExtension(e.Key) },
				{ "filetype", e.Key.EndsWith(".prefab") ? 1 : 3 }, { "reference", Path.GetFileNameWithoutExtension(e.Key) } }));
			all["BundleList"] = new List<KeyValuePair<string, byte[]>> { new KeyValuePair<string, byte[]>("BundleList.txt", Encoding.UTF8.GetBytes(JsonSerializer.Serialize(refs))) };
			return new Dictionary<string, List<KeyValuePair<string, byte[]>>>(all);
		}

		// Tables are read by the game's decoder, which takes no line breaks: they are removed.
		static KeyValuePair<string, byte[]> Entry(string file)
		{
			byte[] b = File.ReadAllBytes(file);
			if (file.EndsWith(".txt")) b = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(b).Replace("\r", "").Replace("\n", "").Trim());
			return new KeyValuePair<string, byte[]>(Path.GetFileName(file), b);
		}

		static int Version(List<KeyValuePair<string, byte[]>> entries)
		{
			using (var sha = SHA256.Create())
			{
				foreach (var e in entries) { byte[] n = Encoding.UTF8.GetBytes(e.Key); sha.TransformBlock(n, 0, n.Length, null, 0); sha.TransformBlock(e.Value, 0, e.Value.Length, null, 0); }
				sha.TransformFinalBlock(new byte[0], 0, 0);
				return (BitConverter.ToInt32(sha.Hash, 0) & 0x7fffffff) % 1000000000 + 1;
			}
		}

		static byte[] ZipOf(IEnumerable<KeyValuePair<string, byte[]>> entries)
		{
			var ms = new MemoryStream();
			using (var zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
				foreach (var e in entries)
					using (Stream s = zip.CreateEntry(e.Key).Open()) s.Write(e.Value, 0, e.Value.Length);
			return ms.ToArray();
		}

		/// <summary>download_list_*.php: [{"Key","Ver","Cap"}], with the base folder number under "AssetBundleVer".</summary>
		public static object List()
		{
			var list = new List<object> { new Dictionary<string, object> { { "Key", "AssetBundleVer" }, { "Ver", BaseVersion }, { "Cap", 0 } } };
			foreach (var b in Read())
				list.Add(new Dictionary<string, object> { { "Key", b.Key }, { "Ver", Version(b.Value) }, { "Cap", b.Value.Sum(e => e.Value.Length) } });
			return list;
		}

		/// <summary>AssetBundle/{platform}/{n}/{name}: a zip holding the bundle file {name}.</summary>
		public static byte[] Zip(string name)
		{
			if (!Read().TryGetValue(name, out var entries)) return null;
			return ZipOf(new[] { new KeyValuePair<string, byte[]>(name, ZipOf(entries)) });
		}

		/// <summary>Rows of a table in the game's format, for the server's own use (gacha line-ups).</summary>
		public static List<Dictionary<string, JsonElement>> Table(string name)
		{
			string f = Path.Combine(Folder ?? "", name + ".txt");
			if (!File.Exists(f)) return new List<Dictionary<string, JsonElement>>();
			try { return JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>>(File.ReadAllText(f), new JsonSerializerOptions { AllowTrailingCommas = true }); }
			catch (JsonException) { return new List<Dictionary<string, JsonElement>>(); }
		}
	}
}
