/*
 * A MonoBehaviour that wraps Facebook SDK calls and reports their outcomes through events. Init
 * must run first: it resets the static user and friend lists, adds permission names and calls
 * FB.Init. FB.Init's SetInit callback raises SessionOpenedEvent if a session already exists.
 * Login, getMe, the friend-list methods, PostPicture and InivitableRequest each start one
 * asynchronous call. In the callback, they check result.Error and then FB.IsLoggedIn, raising the
 * matching error event with the SDK message or "NOT INIT LOGGEDIN". On success they parse the JSON
 * with MiniJSON into the static data and raise the completion event. Because user and the lists
 * are static, every instance shares and overwrites them.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Facebook;
using Facebook.MiniJSON;

/// <summary>
/// FacebookのSDKを使用したシステムクラス
/// </summary>
public class SNSFB_SDK : MonoBehaviour
{

	/// <summary>
	/// Init appends four names on every call, so calling Init twice repeats them.
	/// </summary>
	public List<string> publicPermissions = new List<string>();

	public static User user = new User();

	public static List<Facebook.FriendData> friendData = new List<Facebook.FriendData>();
	public static List<Facebook.FriendData> invitable_friends = new List<Facebook.FriendData>();
	public static List<Facebook.FriendData> taggable_friends = new List<Facebook.FriendData>();

	/// <summary>
	/// This is true only after a successful Login callback. It is cleared by Logout and at the
	/// start of every Login callback.
	/// </summary>
	public bool inLogin = false;
	private static HideUnityDelegate delegate_fb;

	/// <summary>
	/// セッションが開いた時
	/// </summary>
	public event sessionOpenedEvent SessionOpenedEvent;
	public delegate void sessionOpenedEvent();

	/// <summary>
	/// ログインに失敗した時
	/// </summary>
	public event loginFailedEvent LoginFailedEvent;
	public delegate void loginFailedEvent(FBResult obj);

	/// <summary>
	/// login前に成功時
	/// </summary>
	public event preLoginSucceededEvent PreLoginSucceededEvent;
	public delegate void preLoginSucceededEvent();

	/// <summary>
	/// getMeエラー時
	/// </summary>
	public event onGetMeError OnGetMeError;
	public delegate void onGetMeError(string result);

	/// <summary>
	/// getMe成功時
	/// </summary>
	public event onGetMeComplete OnGetMeComplete;
	public delegate void onGetMeComplete();

	/// <summary>
	/// FriendList更新完了
	/// </summary>
	public event getFriendsComplete GetFriendsComplete;
	public delegate void getFriendsComplete(List<Facebook.FriendData> data);

	/// <summary>
	/// FriendList更新失敗
	/// </summary>
	public event getFriendsError GetFriendsError;
	public delegate void getFriendsError(string error);

	/// <summary>
	/// InvitableFriendList更新完了
	/// </summary>
	public event getInvitableFriendsComplete GetInvitableFriendsComplete;
	public delegate void getInvitableFriendsComplete(List<Facebook.FriendData> data);

	/// <summary>
	/// InvitableFriendList更新失敗
	/// </summary>
	public event getInvitableFriendsError GetInvitableFriendsError;
	public delegate void getInvitableFriendsError(string error);

	/// <summary>
	/// getTaggable更新完了
	/// </summary>
	public event getTaggableFriendsComplete GetTaggableFriendsComplete;
	public delegate void getTaggableFriendsComplete(List<Facebook.FriendData> data);

	/// <summary>
	/// getTaggable更新失敗
	/// </summary>
	public event getTaggableFriendsError GetTaggableFriendsError;
	public delegate void getTaggableFriendsError(string error);

	/// <summary>
	/// postPicture完了
	/// </summary>
	public event postPictureComplete PostPictureComplete;
	public delegate void postPictureComplete(object result);

	/// <summary>
	/// postPicture失敗
	/// </summary>
	public event postPictureError PostPictureError;
	public delegate void postPictureError(string error);

	/// <summary>
	/// InivitableRequest完了
	/// </summary>
	public event inivitableRequestComplete InivitableRequestComplete;
	public delegate void inivitableRequestComplete(object result);

	/// <summary>
	/// InivitableRequest失敗
	/// </summary>
	public event inivitableRequestError InivitableRequestError;
	public delegate void inivitableRequestError(string error);


	/// <summary>
	/// 成功すると、どういう動きになるか判らないので、基本的には
	/// isSessionValidでチェックすること
	/// </summary>
	public bool isSessionValid { get { return FB.IsLoggedIn; } }

	/// <summary>
	/// 初期化処理
	/// ログインのチェックをする。
	/// </summary>
	public void Init()
	{		
		// New objects replace the old ones, so lists passed earlier through completion events are
		// no longer updated.
		user		 = new User ();
		friendData   = new List<Facebook.FriendData> ();
		invitable_friends   = new List<Facebook.FriendData> ();
		taggable_friends   = new List<Facebook.FriendData> ();

		publicPermissions.Add ("email");
		publicPermissions.Add ("user_friends");
		publicPermissions.Add ("publish_actions");
		publicPermissions.Add ("user_photos");

		// FBにインスタンスを登録＆引数にコールバックを追加
		FB.Init(SetInit, OnHideUnity);
	}

	/// <summary>
	/// ログイン処理
	/// </summary>
	public void Login()
	{
		// The names are joined with commas: "email,user_friends,publish_actions,user_photos" after
		// Init.
		string permissions = string.Empty;
		foreach (var publicPermission in publicPermissions) 
		{
			if(!string.IsNullOrEmpty(permissions)){
				permissions += ",";
			}
			permissions += publicPermission;
		}


		FB.Login(permissions,delegate (FBResult result) 
		{
			// Clearing the flag first means both failure branches leave it false.
			inLogin = false;
			
			if (!string.IsNullOrEmpty (result.Error)) 
			{
				Debug.Log("login failed error : " + result.Error);
				
				if (LoginFailedEvent != null) 
				{
					LoginFailedEvent (result);
				}
			} 
			else if(FB.IsLoggedIn == false )
			{
				Debug.Log("NOT INIT LOGGEDIN");
				
				if (LoginFailedEvent != null) 
				{
					LoginFailedEvent (result);
				}
			}
			else
			{
				// Success raises PreLoginSucceededEvent, not SessionOpenedEvent, which only
				// SetInit raises.
				inLogin = true;
				Debug.Log("succeeded Login");
				
				if (PreLoginSucceededEvent != null) 
				{
					
					PreLoginSucceededEvent ();
				}
			}
		});
	}
	
	/// <summary>
	/// ログアウト処理
	/// </summary>
	public void Logout()
	{
		inLogin = false;
		// The SDK logout is not awaited. The flag is cleared right away.
		FB.Logout();
	}


	/// <summary>
	/// 自身のプロフィール情報取得
	/// </summary>
	public void getMe()
	{
		FB.API("/me", HttpMethod.GET, delegate(FBResult result)
		{
			// user is replaced before the checks, so after an error the static user is an empty
			// User.
			user = new User();
			
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("friends error : " + result.Error) ;
				
				if (OnGetMeError != null )
				{
					OnGetMeError(result.Error); 
				}
				return;
			}else if(FB.IsLoggedIn == false )
			{
				Debug.Log("NOT INIT LOGGEDIN");
				
				if (OnGetMeError != null )
				{
					OnGetMeError("NOT INIT LOGGEDIN"); 
				}
				return;
			}
			
			// The dictionary indexer throws if a key is missing from the reply, and then
			// OnGetMeComplete is not raised. birthday is not read and stays empty.
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			user.name = dict["name"] as string;
			user.id = dict["id"] as string;
			user.first_name = dict["first_name"] as string;
			user.last_name = dict["last_name"] as string;
			user.link = dict["link"] as string;
			user.gender = dict["gender"] as string;
			user.locale = dict["locale"] as string;	
			
			
			if (OnGetMeComplete != null )
			{
				OnGetMeComplete(); 
			}
		});
	}
	
	/// <summary>
	/// 友達情報の取得
	/// </summary>
	public void getFriendList()
	{
		FB.API("/me/friends", HttpMethod.GET, delegate(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("friends error : " + result.Error);
			
				if (GetFriendsError != null) 
				{
					GetFriendsError (result.Error);
				}

				return;
			}else if(FB.IsLoggedIn == false )
			{
				Debug.Log("NOT INIT LOGGEDIN");
				
				if (GetFriendsError != null) 
				{
					GetFriendsError ("NOT INIT LOGGEDIN");
				}
				return;
			}

			// FriendListの初期化
			if(friendData != null){
				
				// Clearing keeps the same list instance, so anyone holding it sees the new
				// contents.
				friendData.Clear();
			}else{
				
				friendData = new List<Facebook.FriendData>();
			}


		
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			var friends = dict["data"] as List<object>;
			
			// No picture URL is read for these entries, so getFacebookPicter only resets
			// inloadTexture.
			foreach (Dictionary<string, object> data in friends)
			{
				string name = data["name"] as string;
				string uid = data["id"] as string;
				
				Facebook.FriendData friend = new Facebook.FriendData ();
				friend.userName = name;
				friend.userID = uid;
				Debug.Log ( "data.userID : " + friend.userID + "\ndata.userName : " + friend.userName + "\n");
				friend.getFacebookPicter();

				friendData.Add(friend);
			}

			if (GetFriendsComplete != null) {
				GetFriendsComplete (friendData);
			}
		});
	}

	/// <summary>
	/// 友達情報の取得
	/// </summary>
	public void getInvitableFriendList()
	{

		FB.API("//me/invitable_friends", HttpMethod.GET, delegate(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("invitable friends error : " + result.Error);
				
				if (GetInvitableFriendsError != null) 
				{
					GetInvitableFriendsError (result.Error);
				}
				return;
			}else if(FB.IsLoggedIn == false )
			{
				Debug.Log("NOT INIT LOGGEDIN");
				
				if (GetInvitableFriendsError != null) 
				{
					GetInvitableFriendsError ("NOT INIT LOGGEDIN");
				}
				return;
			}


			// FriendListの初期化
			if(invitable_friends != null){
				invitable_friends.Clear();
			}else{
				invitable_friends = new List<Facebook.FriendData>();
			}

			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			var friends = dict["data"] as List<object>;

			foreach (Dictionary<string, object> m in friends)
			{
				Facebook.FriendData data = new Facebook.FriendData ();
				data.userID = m["id"] as string;
				data.userName = m["name"] as string;
			
				// The picture URL is nested as picture, then data, then url. It is stored in
				// userURL and no download starts here, so LoadPicter must be started separately.
				Dictionary<string, object> picDict = (m["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>;
				data.userURL = picDict["url"] as string;

				invitable_friends.Add (data);
			}
			Debug.Log (result.Text);

			if (GetInvitableFriendsComplete != null) 
			{
				GetInvitableFriendsComplete (invitable_friends);
			}
		});
	}

	/// <summary>
	/// 友達情報の取得
	/// </summary>
	public void getTaggableFriendList()
	{
		FB.API("/me/taggable_friends", HttpMethod.GET, delegate(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("Taggable friends error : " + result.Error);

				if (GetTaggableFriendsError != null) 
				{
					GetTaggableFriendsError (result.Error);
				}
				return;
			}else if(FB.IsLoggedIn == false )
			{
				Debug.Log("NOT INIT LOGGEDIN");
				
				if (GetTaggableFriendsError != null) 
				{
					GetTaggableFriendsError ("NOT INIT LOGGEDIN");
				}
				return;
			}

		
			// FriendListの初期化
			if(taggable_friends != null){
				taggable_friends.Clear();
			}else{
				taggable_friends = new List<Facebook.FriendData>();
			}
			
			var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
			var friends = dict["data"] as List<object>;
			
			foreach (Dictionary<string, object> m in friends)
			{
				Facebook.FriendData data = new Facebook.FriendData ();
				data.userID = m["id"] as string;
				data.userName = m["name"] as string;
				
				// This uses the same nested picture path as the invitable list.
				Dictionary<string, object> picDict = (m["picture"] as Dictionary<string, object>)["data"] as Dictionary<string, object>;
				data.userURL = picDict["url"] as string;
				
				taggable_friends.Add (data);
			}
			Debug.Log (result.Text);
			
			if (GetTaggableFriendsComplete != null) 
			{
				GetTaggableFriendsComplete (taggable_friends);
			}
		});
	}

	public void PostPicture(string message , Texture2D texture)
	{
		if (texture == null) 
		{
			Debug.Log ("PostPicture::ERROR");
			return;
		}

		Debug.Log ("PostPicture::???");

		var wwwForm = new WWWForm();
		// The PNG bytes are sent as the multipart field "image" and the message as a text field.
		// The form goes to FB.API as its last argument with POST.
		wwwForm.AddBinaryData("image", texture.EncodeToPNG(), "screenshot.png");
		wwwForm.AddField("message", message);

		FB.API("/me/photos", HttpMethod.POST, delegate(FBResult result)
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("photo error : " + result.Error);
				
				if (PostPictureError != null) 
				{
					PostPictureError (result.Error);
				}
				return;
			}else if(FB.IsLoggedIn == false )
			{
				Debug.Log("NOT INIT LOGGEDIN");
				
				if (PostPictureError != null) 
				{
					PostPictureError ("NOT INIT LOGGEDIN");
				}
				return;
			}

			Debug.Log ("Complete Photo");

			if (PostPictureComplete != null) 
			{
				// The event's object argument is the static taggable_friends list, not the API
				// reply.
				PostPictureComplete (taggable_friends);
			}
		}
		,wwwForm);
	}
	
	/// <summary>
	/// 友達招待
	/// InivitableRequest
	/// </summary>
	public void InivitableRequest(string title , string message,string ids)
    {
		// An empty ids string passes null as the recipient list, while "a,b" gives two ids.
		string[] idCollect = (ids == string.Empty) ? null : ids.Split(',');

		// The message, recipient ids, title and callback are supplied, and the other arguments are
		// null or empty.
		FB.AppRequest(message, idCollect, null, null, null, string.Empty, title, delegate (FBResult result) 
		{
			
			if (!string.IsNullOrEmpty(result.Error))
			{
				Debug.Log("InivitableRequest error : " + result.Error);
				
				if (InivitableRequestError != null) 
				{
					InivitableRequestError (result.Error);
				}
				return;
			}else if(FB.IsLoggedIn == false )
			{
				Debug.Log ("NOT INIT LOGGEDIN");
				
				if (InivitableRequestError != null) 
				{
					InivitableRequestError ("NOT INIT LOGGEDIN");
				}
				return;
			}

			Debug.Log ("Complete InivitableRequest");
			
			if (InivitableRequestComplete != null) 
			{
				// As in PostPicture, the event receives the static taggable_friends list.
				InivitableRequestComplete (taggable_friends);
			}
		});
	}

	/// <summary>
	/// InivitableRequestのコールバック
	/// </summary>
	void CallBackInvitableFriends(FBResult result)
	{
		// This applies the same checks and events as the callback inside InivitableRequest, as a
		// named FBResult handler.
		if (!string.IsNullOrEmpty(result.Error))
		{
			Debug.Log("InivitableRequest error : " + result.Error);
			
			if (InivitableRequestError != null) 
			{
				InivitableRequestError (result.Error);
			}
			return;
		}else if(FB.IsLoggedIn == false )
		{
			Debug.Log ("NOT INIT LOGGEDIN");
			
			if (InivitableRequestError != null) 
			{
				InivitableRequestError ("NOT INIT LOGGEDIN");
			}
			return;
		}
		
		Debug.Log ("Complete InivitableRequest");
		
		if (InivitableRequestComplete != null) 
		{
			InivitableRequestComplete (taggable_friends);
		}
	}


	/// <summary>
	/// OnHideUnityのコールバック
	/// </summary>
	private void OnHideUnity(bool isGameShown)
	{
		// FB.Init calls this when the SDK hides or shows the game. It only logs.
		Debug.Log("Is game showing? " + isGameShown);
	}

	/// <summary>
	/// FBinitのコールバック
	/// </summary>
	private void SetInit()
	{
		Debug.Log("FB.Init completed: Is user logged in? " + FB.IsLoggedIn);

		// The event fires only when a session already exists at init. Otherwise the caller must
		// use Login.
		if (FB.IsLoggedIn) 
		{
			if (SessionOpenedEvent != null) 
			{
				SessionOpenedEvent();
			}
		}
	}
}
