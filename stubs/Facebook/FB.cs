// Stand-in for the Facebook SDK (FB, FBResult, delegates): sign-in and Graph answers from a local account the run sets
// (FB_STUB_USER_ID numeric, FB_STUB_USER_NAME, FB_STUB_FRIENDS and FB_STUB_INVITABLE as "id:name,id:name"); with no account, login is cancelled.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Facebook.MiniJSON;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public enum HttpMethod { GET, POST, DELETE }

public class FBResult
{
	public string Text { get; private set; }
	public string Error { get; private set; }
	internal FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
	static bool loggedIn;
	static int nextId = 1;

	public static bool IsLoggedIn { get { return loggedIn; } }
	/// <summary>
	/// In this stub AppId is always empty, while the SDK returns the app ID set in its settings.
	/// </summary>
	public static string AppId { get { return string.Empty; } }

	static string Env(string key) { return Environment.GetEnvironmentVariable(key) ?? string.Empty; }
	static string AccountId { get { return Env("FB_STUB_USER_ID"); } }

	static void Answer(FacebookDelegate callback, Func<FBResult> answer)
	{
		PluginMessages.Post(() =>
		{
			FBResult r = answer();
			Debug.Log("FB answers: " + (r.Error != null ? "error " + r.Error : r.Text));
			if (callback != null) callback(r);
		});
	}
	static FBResult Ok(object body) { return new FBResult(Json.Serialize(body), null); }

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
	{
		Debug.Log("FB.Init");
		if (onInitComplete != null) PluginMessages.Post(() => onInitComplete());
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		Debug.Log("FB.Login(" + scope + ")");
		Answer(callback, () =>
		{
			if (AccountId == string.Empty)
				return Ok(new Dictionary<string, object> { { "is_logged_in", false }, { "cancelled", true } });
			loggedIn = true;
			return Ok(new Dictionary<string, object> { { "is_logged_in", true }, { "user_id", AccountId }, { "granted_permissions", scope.Split(',') } });
		});
	}

	public static void Logout()
	{
		Debug.Log("FB.Logout");
		loggedIn = false;
	}

	/// <summary>
	/// This stub ignores formData, while the SDK sends it with the request, as for a photo upload.
	/// </summary>
	public static void API(string query, HttpMethod method, FacebookDelegate callback = null, WWWForm formData = null)
	{
		Debug.Log("FB.API " + method + " " + query);
		Answer(callback, () => Graph(query.TrimStart('/'), method));
	}

	static FBResult Graph(string path, HttpMethod method)
	{
		if (!loggedIn) return new FBResult(null, "not logged in: no active access token");
		if (method == HttpMethod.GET && path == "me") return Ok(Me());
		if (method == HttpMethod.GET && path == "me/friends") return Ok(Data(People("FB_STUB_FRIENDS", false)));
		if (method == HttpMethod.GET && path == "me/invitable_friends") return Ok(Data(People("FB_STUB_INVITABLE", true)));
		if (method == HttpMethod.GET && path == "me/taggable_friends")
		{
			List<object> all = People("FB_STUB_FRIENDS", true);
			all.AddRange(People("FB_STUB_INVITABLE", true));
			return Ok(Data(all));
		}
		if (method == HttpMethod.POST && path == "me/photos") return Ok(new Dictionary<string, object> { { "id", AccountId + "_" + nextId++ } });
		return new FBResult(null, "unsupported request " + method + " /" + path);
	}

	static Dictionary<string, object> Me()
	{
		string name = Env("FB_STUB_USER_NAME");
		if (name == string.Empty) name = AccountId;
		int sp = name.IndexOf(' ');
		return new Dictionary<string, object> {
			{ "id", AccountId }, { "name", name },
			{ "first_name", sp < 0 ? name : name.Substring(0, sp) }, { "last_name", sp < 0 ? string.Empty : name.Substring(sp + 1) },
			{ "link", "https://www.facebook.com/" + AccountId }, { "gender", string.Empty },
			{ "locale", CultureInfo.CurrentCulture.Name.Replace('-', '_') },
		};
	}

	static Dictionary<string, object> Data(List<object> list) { return new Dictionary<string, object> { { "data", list } }; }

	static List<object> People(string key, bool picture)
	{
		var list = new List<object>();
		foreach (string entry in Env(key).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
		{
			string[] p = entry.Split(new[] { ':' }, 2);
			var person = new Dictionary<string, object> { { "id", p[0].Trim() }, { "name", p.Length > 1 ? p[1].Trim() : p[0].Trim() } };
			if (picture)
				person["picture"] = new Dictionary<string, object> { { "data", new Dictionary<string, object> { { "url", "https://graph.facebook.com/" + p[0].Trim() + "/picture" } } } };
			list.Add(person);
		}
		return list;
	}

	public static void AppRequest(string message, string[] to = null, List<object> filters = null, string[] excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		Debug.Log("FB.AppRequest(" + title + ": " + message + ") to " + (to == null ? "(friend selector)" : string.Join(",", to)));
		Answer(callback, () =>
		{
			if (!loggedIn) return new FBResult(null, "not logged in: no active access token");
			if (to == null || to.Length == 0) return Ok(new Dictionary<string, object> { { "cancelled", true } });
			return Ok(new Dictionary<string, object> { { "request", (nextId++).ToString() }, { "to", to } });
		});
	}
}
