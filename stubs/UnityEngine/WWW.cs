// Stand-in for the Unity engine: WWW and WWWForm over real HTTP (file:// reads the file), and
// AssetBundle, whose file here is a zip archive of the assets as text files (a .wav entry is a blank AudioClip).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		/// <summary>Kept with the form (only the Facebook stand-in is given one; WWW posts the text fields).</summary>
		internal readonly List<KeyValuePair<string, byte[]>> binaryData = new List<KeyValuePair<string, byte[]>>();
		/// <summary>
		/// The file name is dropped, and data encodes only the text fields, whereas Unity's WWWForm
		/// sends binary data as a multipart form with its file name.
		/// </summary>
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { binaryData.Add(new KeyValuePair<string, byte[]>(fieldName, contents ?? new byte[0])); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value)))); } }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> inFlight = new List<WWW>();
		readonly Task task;
		byte[] body = new byte[0];

		public string url { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Only 0 or 1 in this stub; Unity reports progress between them while the download runs.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public byte[] bytes { get { return body; } }
		public int bytesDownloaded { get { return isDone ? body.Length : 0; } }
		public ThreadPriority threadPriority { get; set; } = ThreadPriority.Normal;
		public string text { get { return Encoding.UTF8.GetString(body); } }
		/// <summary>
		/// Each read gives a fresh blank 8x8 texture whatever was downloaded, whereas Unity decodes
		/// the image in the response.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(8, 8); } }
		public AssetBundle assetBundle { get { return error == null ? AssetBundle.FromBytes(body) : null; } }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			task = Run(url, form);
			lock (inFlight) inFlight.Add(this);
		}

		async Task Run(string address, WWWForm form)
		{
			try
			{
				if (address.StartsWith("file://"))
				{
					string path = address.Substring(7);
					if (File.Exists(path)) body = File.ReadAllBytes(path);
					else error = "Couldn't open file " + path;
					return;
				}
				address = Route(address);
				HttpResponseMessage res = form == null
					? await client.GetAsync(address).ConfigureAwait(false)
					: await client.PostAsync(address, new FormUrlEncodedContent(form.fields)).ConfigureAwait(false);
				body = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
		}

		/// <summary>The setting GAME_SERVER (e.g. http://127.0.0.1:5080) sends every http request to that
		/// server, path and query kept; with none set, no request leaves this machine.</summary>
		static string Route(string address)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server)) throw new InvalidOperationException("GAME_SERVER is not set");
			var uri = new Uri(address);
			return server.TrimEnd('/') + uri.PathAndQuery;
		}

		/// <summary>The frame loop waits here for requests in flight, so a run is the same every time.</summary>
		internal static void WaitForRequests()
		{
			WWW[] list;
			lock (inFlight) { list = inFlight.ToArray(); inFlight.Clear(); }
			foreach (WWW w in list) w.task.Wait(TimeSpan.FromSeconds(35));
		}

		/// <summary>
		/// The version is ignored and nothing is cached, unlike Unity, which serves a cached copy
		/// of the same version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
		public static string UnEscapeURL(string s) { return Uri.UnescapeDataString((s ?? "").Replace('+', ' ')); }
		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static AssetBundle CreateFromFile(string path)
		{
			return File.Exists(path) ? FromBytes(File.ReadAllBytes(path)) : null;
		}
		internal static AssetBundle FromBytes(byte[] data)
		{
			var bundle = new AssetBundle();
			try
			{
				using (var zip = new ZipArchive(new MemoryStream(data), ZipArchiveMode.Read))
					foreach (ZipArchiveEntry e in zip.Entries)
					{
						if (e.Length == 0 && e.FullName.EndsWith("/")) continue;
						using (var s = new MemoryStream())
						{
							e.Open().CopyTo(s);
							string name = Path.GetFileNameWithoutExtension(e.Name);
							byte[] b = s.ToArray();
							bundle.assets[name] = e.Name.EndsWith(".prefab")
								? (Object)Engine.Build(Encoding.UTF8.GetString(b), true)[0]
								: e.Name.EndsWith(".wav") ? new AudioClip { name = name }
								: new TextAsset { name = name, bytes = b, text = Encoding.UTF8.GetString(b) };
						}
					}
			}
			catch (InvalidDataException) { return null; }
			return bundle;
		}
		public Object Load(string name) { return assets.TryGetValue(name, out Object o) ? o : null; }
		public Object Load(string name, Type type) { Object o = Load(name); return type.IsInstanceOfType(o) ? o : null; }
		public Object[] LoadAll() { return assets.Values.ToArray(); }
		public bool Contains(string name) { return assets.ContainsKey(name); }
		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
