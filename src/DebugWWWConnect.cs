/*
 * MonoBehaviour singleton that sends the debug pages' status updates as coroutine POST requests.
 * Each public entry point starts a coroutine and returns at once, so callers never see the result.
 * Each coroutine rejects an empty url or payload and skips when SaveUser.UserId is "0". It then
 * encrypts the user ID with PWEncryption.CalcEncrypt, posts a form with scene, user_id and
 * update_user_status, and waits for the response. Finally it scans the JSON reply for error_code
 * and error_text and only logs them.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using protectWeb;

public class DebugWWWConnect : MonoBehaviour {

	/// <summary>
	/// Stays null until an instance's Awake runs. Callers dereference Single directly.
	/// </summary>
	private static DebugWWWConnect single = null;
	
	
	void Awake() {
		// The first instance wins, and any later one destroys its entire GameObject.
		if (single==null) {
			single = this;
		}
		else{
			Destroy(this.gameObject);
		}
	}
	
	
	public static DebugWWWConnect Single {
		get {
			return single;
		}
	}
	
	
	
	public void DebugConnectMonsterAdd(string url, string postParam) {
		StartCoroutine(CoroutineMonsterAdd(url, postParam));
	}
	
	private IEnumerator CoroutineMonsterAdd(string url, string postParam) {
		if (string.IsNullOrEmpty (url)) {
			Debug.Log ("url is nothing");
			yield break;
		}
		
		if (string.IsNullOrEmpty (postParam)) {
			Debug.Log ("postParam is nothing");
			yield break;
		}
		
		// A user ID of "0" ends the coroutine without a request or log message.
		if (SaveUser.UserId.Equals ("0")) {
			yield break;
		}
		
		string strUserID = PWEncryption.CalcEncrypt (SaveUser.UserId);
		WWWForm form = new WWWForm();
		form.AddField( "scene", 0);
		form.AddField( "user_id", strUserID );
		form.AddField( "update_user_status", postParam);
		
		// Constructing WWW starts the request, and yielding it suspends the coroutine until the
		// response or error arrives.
		WWW request = new WWW(url, form);
		
		yield return request;
		Debug.Log("result:::" + request.text);
		
		string haveList = null;
		string pictList = null;

		if (string.IsNullOrEmpty (request.error)) {
			
			JsonReader reader = new JsonReader(request.text);
			
			int error_code = 0;
			string error_text = null;
			// Tokens are read in order. When a token's text equals "error_code" or "error_text",
			// the next token is taken as its value. For {"error_code":0,"error_text":"ok"},
			// error_code becomes 0 and error_text becomes "ok".
			while(reader.Read()) {
				string value = (reader.Value != null ? reader.Value.ToString() : string.Empty);
				string type = reader.Token.ToString();
				
				if (value.Equals("error_code")) {
					reader.Read();
					error_code = int.Parse (reader.Value.ToString ());
				}
				
				if (value.Equals("error_text")) {
					reader.Read();
					Debug.Log("Error_text => " + value + ":" + reader.Value);
					error_text = reader.Value.ToString ();
				}
			}
			
		}
		else{
			Debug.Log("request.error : " + request.error);

		}

		yield break;
	}
	
	

		
		
	
	
	/// <summary>
	/// Same request as monster add, but it also logs the url and payload beforehand and logs the
	/// parsed error fields afterwards.
	/// </summary>
	public void DebugConnectUserLvelUp(string url, string postParam) {
		StartCoroutine(CoroutineUserLvelUp(url, postParam));
	}
	
	private IEnumerator CoroutineUserLvelUp(string url, string postParam) {
		if (string.IsNullOrEmpty (url)) {
			Debug.Log ("url is nothing");
			yield break;
		}
		
		if (string.IsNullOrEmpty (postParam)) {
			Debug.Log ("postParam is nothing");
			yield break;
		}
		
		Debug.Log (url);
		Debug.Log (postParam);
		
		if (SaveUser.UserId.Equals ("0")) {
			yield break;
		}
		
		string strUserID = PWEncryption.CalcEncrypt (SaveUser.UserId);
		WWWForm form = new WWWForm();
		form.AddField( "scene", 0);
		form.AddField( "user_id", strUserID );
		form.AddField( "update_user_status", postParam);
		
		WWW request = new WWW(url, form);
		
		yield return request;
		Debug.Log("result:::" + request.text);
		
		if (string.IsNullOrEmpty (request.error)) {
			JsonReader reader = new JsonReader(request.text);
			
			int error_code = 0;
			string error_text = null;
			while(reader.Read()) {
				string value = (reader.Value != null ? reader.Value.ToString() : string.Empty);
				string type = reader.Token.ToString();
				
				if (value.Equals("error_code")) {
					reader.Read();
					error_code = int.Parse (reader.Value.ToString ());
				}
				
				if (value.Equals("error_text")) {
					reader.Read();
					Debug.Log("Error_text => " + value + ":" + reader.Value);
					error_text = reader.Value.ToString ();
				}
			}
			
			Debug.Log ("error_code : " + error_code);
			Debug.Log ("error_text : " + error_text);
			
		}
		else{
			Debug.Log("request.error : " + request.error);
			
		}
		
		yield break;
	}
	
	
	
	/// <summary>
	/// Lets callers log through the singleton.
	/// </summary>
	public void WriteLog(string str) {
		Debug.Log (str);
	}
	
	
	

	
	/// <summary>
	/// Used by the coin and limit pages, one request per changed value.
	/// </summary>
	public void DebugConnectUserEtcStatusParam(string url, string postParam) {
		StartCoroutine(CoroutineUserEtcStatusParam(url, postParam));
	}
	
	private IEnumerator CoroutineUserEtcStatusParam(string url, string postParam) {
		if (string.IsNullOrEmpty (url)) {
			Debug.Log ("url is nothing");
			yield break;
		}
		
		if (string.IsNullOrEmpty (postParam)) {
			Debug.Log ("postParam is nothing");
			yield break;
		}
		
		Debug.Log (url);
		Debug.Log (postParam);
		
		if (SaveUser.UserId.Equals ("0")) {
			yield break;
		}
		
		string strUserID = PWEncryption.CalcEncrypt (SaveUser.UserId);
		WWWForm form = new WWWForm();
		form.AddField( "scene", 0);
		form.AddField( "user_id", strUserID );
		form.AddField( "update_user_status", postParam);
		
		WWW request = new WWW(url, form);
		
		yield return request;
		Debug.Log("result:::" + request.text);
		
		if (string.IsNullOrEmpty (request.error)) {
			JsonReader reader = new JsonReader(request.text);
			
			int error_code = 0;
			string error_text = null;
			while(reader.Read()) {
				string value = (reader.Value != null ? reader.Value.ToString() : string.Empty);
				string type = reader.Token.ToString();
				
				if (value.Equals("error_code")) {
					reader.Read();
					error_code = int.Parse (reader.Value.ToString ());
				}
				
				if (value.Equals("error_text")) {
					reader.Read();
					Debug.Log("Error_text => " + value + ":" + reader.Value);
					error_text = reader.Value.ToString ();
				}
			}
			
			Debug.Log ("error_code : " + error_code);
			Debug.Log ("error_text : " + error_text);
			
		}
		else{
			Debug.Log("request.error : " + request.error);
			
		}
		
		yield break;
	}
	
	
}// class DebugWWWConnect
