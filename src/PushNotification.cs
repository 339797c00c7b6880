/*
 * Registers this device for push delivery. On start it asks the native plugin for a device token,
 * which arrives asynchronously through CallbackGetDeviceToken, and IEUpdateAPI posts that token
 * with optional user fields to a server URL. GetDeviceTokenAndUpdateAPI requests a fresh token and
 * makes the upload coroutine wait for the callback. UpdateAPI uploads at once, and only if a token
 * is already held. The allUpdate and inUpdateAPI flags are the handshake between the callback and
 * the coroutine, and both are cleared when an upload finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Rensaren;

/// <summary>
/// Push通知をするためのクラス
/// </summary>
public class PushNotification : Singleton<PushNotification>
{
	private string NativeToken { get; set;}
	/// <summary>
	/// Set true by the token callback; while allUpdate is true, the upload coroutine polls this to
	/// know the token has arrived.
	/// </summary>
	private bool inUpdateAPI = false;
	private bool allUpdate = false;
	
	#region MonoBehaviour Messages
	protected override void Awake()
	{
		base.Awake();
		// Kept across scene loads so the native callback, addressed by this object's name, still
		// finds a receiver.
		DontDestroyOnLoad(gameObject);
	}
	
	protected override void Start()
	{
		base.Start();
		GetDeviceToken();
	}

	protected override void OnDestroy()
	{
		Debug.Log("PushNotification : OnDestroy");
		base.OnDestroy();
	}
	#endregion
	
	/// <summary>
	/// デバイスID取得＆APIアップデート
	/// </summary>
	/// <param name='URL'>
	/// URL.
	/// </param>
	/// <param name='status'>
	/// Status.
	/// </param>
	/// <param name='user_id'>
	/// User_id.
	/// </param>
	/// <param name='registration_id'>
	/// Registration_id.
	/// </param>
	/// <param name='token'>
	/// Token.
	/// </param>
	public void GetDeviceTokenAndUpdateAPI(string URL, int status, string user_id = "", string registration_id = "", string token = "")
	{
		Debugger.PushLog("GetDeviceTokenAndUpdateAPI");
		// Turning allUpdate on and inUpdateAPI off before requesting the token makes IEUpdateAPI
		// wait for this new callback instead of posting whatever token is currently held.
		allUpdate = true;
		inUpdateAPI = false;
		GetDeviceToken();
		StartCoroutine(IEUpdateAPI(URL, status, user_id, registration_id, token));
	}
	
	/// <summary>
	/// デバイスIDを取得を呼び出す
	/// </summary>
	public void GetDeviceToken()
	{
		// The plugin reports back by calling the named method on the object with this name, so
		// renaming either one breaks delivery.
		NativePushPlugin.GetDeviceToken(gameObject.name, "CallbackGetDeviceToken");
	}
	
	/// <summary>
	/// デバイスIDを取得CallBack
	/// </summary>
	/// <param name='strText'>
	/// 取得が完了したらデバイスIDが入って帰ってくる
	/// </param>
	private void CallbackGetDeviceToken(string strText)
	{
		inUpdateAPI = true;
		Debugger.PushLog("strText : " + strText);
		if(string.IsNullOrEmpty(strText))
		{
			NativeToken = string.Empty;
		}
		NativeToken = strText;
	}
	
	/// <summary>
	/// APIアップデート
	/// </summary>
	/// <param name='URL'>
	/// URL.
	/// </param>
	/// <param name='status'>
	/// Status.
	/// </param>
	/// <param name='user_id'>
	/// User_id.
	/// </param>
	/// <param name='registration_id'>
	/// Registration_id.
	/// </param>
	/// <param name='token'>
	/// Token.
	/// </param>
	public void UpdateAPI(string URL, int status, string user_id = "", string registration_id = "", string token = "")
	{
		Debugger.PushLog("UpdateAPI");
		// Without a token there is nothing to register, so the call is dropped rather than queued.
		if(string.IsNullOrEmpty(NativeToken))
		{
			Debugger.PushLog("not Get Token");
			return;
		}
		allUpdate = false;
		inUpdateAPI = true;
		StartCoroutine(IEUpdateAPI(URL, status, user_id, registration_id, token));
	}
	
	/// <summary>
	/// APIアップデート
	/// </summary>
	/// <returns>
	/// The update API.
	/// </returns>
	IEnumerator IEUpdateAPI(string URL, int status, string user_id, string registration_id, string token)
	{
		Debugger.PushLog("IEUpdateAPI::Start");
		Debugger.PushLog("user_id : " + user_id);
		Debugger.PushLog("registration_id : " + registration_id);
		Debugger.PushLog("token : " + (string.IsNullOrEmpty(token) ? string.Empty : "***"));
		// Checked once per fixed update; after inUpdateAPI turns true, the loop yields one more
		// time and then exits.
		while(allUpdate)
		{
			if(inUpdateAPI)
			{
				allUpdate = false;
			}
			yield return new WaitForFixedUpdate();
		}
		yield return null;
		
		Debugger.PushLog("IEUpdateAPI::WWWForm");
		WWWForm form = new WWWForm();
		Debugger.PushLog(NativeToken);
		if(string.IsNullOrEmpty(NativeToken))
		{
			// A callback that delivered an empty token ends the upload here, before any request is
			// made.
			yield break;
		}
		// The token and identifying fields are passed through PWEncryption.CalcEncrypt, while
		// status and app_type go as plain integers; empty optional fields are left out of the
		// form.
		form.AddField("device_token", protectWeb.PWEncryption.CalcEncrypt(NativeToken));
		int app_type = 0;
		form.AddField("app_type", app_type);
		form.AddField("status", status);
		if(!string.IsNullOrEmpty(user_id))
		{
			form.AddField("user_id", protectWeb.PWEncryption.CalcEncrypt(user_id));
		}
		if(!string.IsNullOrEmpty(registration_id))
		{
			form.AddField("registration_id", protectWeb.PWEncryption.CalcEncrypt(registration_id));
		}
		if(!string.IsNullOrEmpty(token))
		{
			form.AddField("token", protectWeb.PWEncryption.CalcEncrypt(token));
		}
		Debugger.PushLog(URL);
		WWW www = new WWW(URL, form);
		yield return www;
	
		if(string.IsNullOrEmpty(www.error))
		{
			Dictionary<string, object> root = LitJsonMapper.ToDictionary(www.text);
			// The response is expected to be JSON with error_code and error_text; the code is only
			// logged, so callers get no result back.
			int error_code = int.Parse(root.GetSafeValue("error_code").ToString());
			string error_text = root.GetSafeValue("error_text").ToString();
			Debugger.PushLog("Error_code : " + error_code);
		}
		else
		{
			Debugger.PushLog("Network : Error");
		}
		Debugger.PushLog("IEUpdateAPI::End");
		// Clearing both flags returns the handshake to idle for the next request.
		allUpdate = false;
		inUpdateAPI = false;
	}
	
	/// <summary>
	/// OnApplicationPause
	/// </summary>
	/// <param name='pauseStatus'>
	/// pauseStatus.
	/// </param>
	void OnApplicationPause(bool pauseStatus)
	{
		
	}

}
