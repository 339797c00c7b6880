using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Collections.Generic;
using LitJson;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Xunit;

/// <summary>The server stand-in, started once for the tests on a free port of 127.0.0.1;
/// GAME_SERVER points the game at it.</summary>
public sealed class ServerFixture : IDisposable
{
	readonly Process server;

	public ServerFixture()
	{
		var l = new TcpListener(System.Net.IPAddress.Loopback, 0);
		l.Start();
		int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
		l.Stop();
		string dll = Path.Combine(AppContext.BaseDirectory, "..", "..", "..", "..", "..", "stubs", "GameServer", "bin", "Debug", "net10.0", "GameServer.dll");
		server = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + port) { RedirectStandardOutput = true, UseShellExecute = false });
		while (!server.StandardOutput.ReadLine().Contains("ready")) { }
		new System.Threading.Thread(() => { while (server.StandardOutput.ReadLine() != null) { } }) { IsBackground = true }.Start();
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
	}

	public void Dispose() { server.Kill(); }
}

[CollectionDefinition("server")]
public class ServerCollection : ICollectionFixture<ServerFixture> { }

/// <summary>A fresh run of the Player: a new save folder, scene 0 loaded, typed commands.</summary>
public class GameRun
{
	public readonly Player Player = new Player();

	public GameRun()
	{
		string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
		Player.Boot();
	}

	/// <summary>Quits and starts the app again on this device (same save folder) once its save holds these
	/// ids, as an earlier session left them.</summary>
	public GameRun Relaunch(string userId, string tutorialId = "", string token = "")
	{
		SaveUser.UserId = userId;
		SaveUser.TutorialId = tutorialId;
		SaveUser.Token = token;
		SaveUser.IsUserAgreement = true;
		SaveUser.Single.SaveOnly();
		Do("wait 0.1");
		return Restart();
	}

	/// <summary>Starts the app again on this device as a new process (no user data in memory): Title loads.</summary>
	public GameRun Restart()
	{
		UserData.Clear();
		Player.Boot();
		return this;
	}

	/// <summary>From the title of a registered player's start to the main menu, on this menu.</summary>
	public GameRun ToMenu(string menu = "MenuHome")
	{
		Do("wait 8", "send TitleManager DiscButtonMessage BtnStart");
		WaitForLog("Call Menu " + menu, 20);
		return Do("wait 1");
	}

	/// <summary>A player who registered on an earlier run (register_tutorial, then register with these user_data fields)
	/// starts the game again on this device: Title leads to the main menu's home, or to the horoscope while today's is unread.</summary>
	public static GameRun Returning(string userData, bool horoscopeRead = true)
	{
		string reg = Api("register_tutorial", "user_data", "{\"tutorial_num\":100}")["id"].ToString();
		string user = Api("register", "registration_id", reg, "user_data", userData)["user_status"][0]["user_id"].ToString();
		if (horoscopeRead) Api("horoscope_update", "user_id", user, "rank", "3");
		UserData.Clear();
		return new GameRun().Relaunch(user, reg).ToMenu(horoscopeRead ? "MenuHome" : "OtherZodiacPanel");
	}

	/// <summary>Runs typed commands, as piped into the start command.</summary>
	public GameRun Do(params string[] commands)
	{
		foreach (string c in commands) Player.Command(c);
		return this;
	}

	/// <summary>Runs frames until the game logs a line containing the text, or fails after the seconds given.</summary>
	public void WaitForLog(string text, float seconds = 10f)
	{
		for (float t = 0; t < seconds; t += 0.1f)
		{
			if (Logged(text)) return;
			Player.Wait(0.1f);
		}
		Assert.Fail("never logged: " + text);
	}

	static readonly HttpClient http = new HttpClient();

	/// <summary>A request to the server stand-in with the form fields the client sends, as another device or an
	/// earlier session on this one made it.</summary>
	public static JsonData Api(string name, params string[] kv)
	{
		var form = new List<KeyValuePair<string, string>>();
		for (int i = 0; i + 1 < kv.Length; i += 2) form.Add(new KeyValuePair<string, string>(kv[i], kv[i + 1]));
		string url = Environment.GetEnvironmentVariable("GAME_SERVER") + "/eto/web/api/" + name + ".php";
		return JsonMapper.ToObject(http.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
	}

	public bool Logged(string text) { lock (Debug.History) return Debug.History.Any(l => l.Contains(text)); }
}
