// Stand-in for the game's server: HTTP plumbing and routing by path (the client's fixed addresses reach it through GAME_SERVER).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Hosting;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	/// <summary>One request: its form fields (query fields too) read as plain text.</summary>
	public class Req
	{
		public Dictionary<string, string> Form = new Dictionary<string, string>();
		public string F(string key) { return Form.TryGetValue(key, out string v) ? Codec.Plain(v, out _) : ""; }
		public bool Tampered { get { return Form.Values.Any(v => { Codec.Plain(v, out bool bad); return bad; }); } }
		public long L(string key) { long.TryParse(F(key), out long v); return v; }
		public JsonObject J(string key)
		{
			string s = F(key);
			if (s == "") return new JsonObject();
			try { return JsonNode.Parse(s) as JsonObject ?? new JsonObject(); } catch (JsonException) { return null; }
		}
	}

	/// <summary>protectWeb's tamper check: a field sent with encrypt carries "value|" + 16 hex digits, the first
	/// 8 bytes of HMAC-SHA256("protectWeb", value); other fields are plain.</summary>
	public static class Codec
	{
		static readonly byte[] Key = Encoding.UTF8.GetBytes("protectWeb");
		static readonly Regex Signed = new Regex("^(.*)\\|([0-9a-f]{16})$", RegexOptions.Singleline);
		public static string Plain(string v, out bool bad)
		{
			bad = false;
			Match m = Signed.Match(v ?? "");
			if (!m.Success) return v ?? "";
			using (var h = new HMACSHA256(Key))
				bad = Convert.ToHexString(h.ComputeHash(Encoding.UTF8.GetBytes(m.Groups[1].Value)), 0, 8).ToLowerInvariant() != m.Groups[2].Value;
			return m.Groups[1].Value;
		}
	}

	public static class Program
	{
		static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static int Main(string[] args)
		{
			int port = 5080;
			string p = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
			for (int i = 0; i < args.Length - 1; i++) if (args[i] == "--port") p = args[i + 1];
			if (!string.IsNullOrEmpty(p) && !int.TryParse(p, out port)) { Console.Error.WriteLine("bad port " + p); return 2; }
			string data = Environment.GetEnvironmentVariable("GAME_SERVER_DATA");
			for (int i = 0; i < args.Length - 1; i++) if (args[i] == "--data") data = args[i + 1];
			Bundles.Folder = string.IsNullOrEmpty(data) ? Path.Combine(AppContext.BaseDirectory, "Data") : data;
			Game.StateFile = Environment.GetEnvironmentVariable("GAME_SERVER_STATE");
			for (int i = 0; i < args.Length - 1; i++) if (args[i] == "--state") Game.StateFile = args[i + 1];
			Game.Load();

			var builder = WebApplication.CreateSlimBuilder();
			builder.Logging.ClearProviders();
			builder.WebHost.UseUrls("http://127.0.0.1:" + port);
			var app = builder.Build();
			app.Run(Handle);
			app.Start();
			Console.WriteLine("GameServer ready on http://127.0.0.1:" + port + " (data " + Bundles.Folder + ")");
			app.WaitForShutdown();
			return 0;
		}

		static async Task Handle(HttpContext ctx)
		{
			var req = new Req();
			foreach (var q in ctx.Request.Query) req.Form[q.Key] = q.Value.ToString();
			if (ctx.Request.HasFormContentType)
				foreach (var f in await ctx.Request.ReadFormAsync()) req.Form[f.Key] = f.Value.ToString();
			string path = ctx.Request.Path.Value ?? "/";
			string[] seg = path.Trim('/').Split('/');
			string last = seg[seg.Length - 1];
			string name = Path.GetFileNameWithoutExtension(last);
			object reply;
			string type = "application/json; charset=utf-8";
			lock (Game.Lock)
			{
				if (path.StartsWith("/eto/web/api/") || path == "/eto/web/shop_buy.php" || path == "/eto/web/user_status_update.php")
				{
					reply = !Game.Api.TryGetValue(name, out Func<Req, object> h) ? null : req.Tampered ? Game.Tampered() : h(req);
					Game.Save();
				}
				else if (path.StartsWith("/eto/web/version/app_version_"))
					reply = Game.Version();
				else if (name.StartsWith("download_list_") && (path.StartsWith("/game/web/download/") || path.StartsWith("/eto/web/download/")))
					reply = Bundles.List();
				else if (path.StartsWith("/game/web/download/AssetBundle/") && seg.Length == 7)
				{ reply = Bundles.Zip(last); type = "application/zip"; }
				else if (path.StartsWith("/eto/view/js/") && last.EndsWith(".js"))
				{ reply = Game.Script(name); type = "application/javascript"; }
				else if (path.StartsWith("/eto/web/view/terms/") && last.EndsWith(".html"))
				{ reply = Game.Terms(name); type = "text/html; charset=utf-8"; }
				else reply = null;
			}
			Console.WriteLine(ctx.Request.Method + " " + path + (reply == null ? " -> 404" : ""));
			if (reply == null) { ctx.Response.StatusCode = 404; return; }
			ctx.Response.ContentType = type;
			byte[] body = reply as byte[] ?? Encoding.UTF8.GetBytes(reply as string ?? JsonSerializer.Serialize(reply, Json));
			await ctx.Response.Body.WriteAsync(body, 0, body.Length);
		}
	}
}
