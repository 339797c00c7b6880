// Request encoding (the game server reads it back): every field goes as a plain form field
// (application/x-www-form-urlencoded POST; a GET query when Init's isGet is set). A field added
// with encrypt = true carries PWEncryption.CalcEncrypt(value): the value itself, then '|' and 16
// lower-case hex digits, the first 8 bytes of HMAC-SHA256(PWEncryption.KEY, value) in UTF-8.
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace protectWeb
{
	public class PWWebConnectBase : MonoBehaviour
	{
		/// <summary>Requests in flight that show the indicator (IndicatorManager reads it).</summary>
		public static int connect_count = 0;

		protected List<PWEventDelegate> callbacks = new List<PWEventDelegate>();
		List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		string url = string.Empty;
		bool isGet = false;
		bool isBackground = false;
		int counted = 0;

		/// <summary>Starts a new request: isGet sends the fields as a GET query instead of a POST form;
		/// isBackground leaves it out of connect_count, so no indicator shows for it.</summary>
		public void Init(string url, bool isGet = false, bool isBackground = false)
		{
			Clear();
			callbacks.Clear();
			this.url = url;
			this.isGet = isGet;
			this.isBackground = isBackground;
		}

		/// <summary>encrypt: the value is sent as PWEncryption.CalcEncrypt(value).</summary>
		public void AddForm(string key, string value, bool encrypt = false)
		{
			fields.Add(new KeyValuePair<string, string>(key, encrypt ? PWEncryption.CalcEncrypt(value) : (value ?? "")));
		}

		/// <summary>Logs the request about to be sent.</summary>
		public void Check()
		{
			if (string.IsNullOrEmpty(url)) Debug.LogWarning("PWWebConnect: Init was not called");
			Debug.Log("PWWebConnect " + url + " fields: " + fields.Count);
		}

		/// <summary>Sends the request; may be called again to resend the same one.</summary>
		public void Connect()
		{
			StartCoroutine(Send());
		}

		/// <summary>Drops the form fields.</summary>
		public void Clear()
		{
			fields.Clear();
		}

		IEnumerator Send()
		{
			WWW www;
			if (isGet)
			{
				List<string> q = new List<string>();
				foreach (KeyValuePair<string, string> f in fields) q.Add(WWW.EscapeURL(f.Key) + "=" + WWW.EscapeURL(f.Value));
				www = new WWW(q.Count == 0 ? url : url + (url.Contains("?") ? "&" : "?") + string.Join("&", q.ToArray()));
			}
			else
			{
				WWWForm form = new WWWForm();
				foreach (KeyValuePair<string, string> f in fields) form.AddField(f.Key, f.Value);
				www = new WWW(url, form);
			}
			bool count = !isBackground;
			if (count) { connect_count++; counted++; }
			yield return www;
			if (count) { connect_count--; counted--; }
			bool result = string.IsNullOrEmpty(www.error);
			foreach (PWEventDelegate d in callbacks.ToArray()) d.Execute(result, www);
		}

		protected virtual void OnDestroy()
		{
			connect_count -= counted;
			counted = 0;
		}
	}
}
