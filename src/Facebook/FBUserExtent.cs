/*
 * Holds Facebook profile data for the signed-in player (User) and for each friend (FriendData). A
 * friend's picture can be downloaded from a URL by the LoadPicter coroutine, which sets
 * inloadTexture once the attempt has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Facebook
{
	/// <summary>
	/// FBのユーザーデータ
	/// </summary>
	public class User
	{
		public string name;
		public string id;
		public string first_name;
		public string last_name;
		public string link;
		public string birthday;
		public string gender;
		public string locale;
		
		public Texture2D pic;
		public bool inPic;
		
		public GameObject mainobj;
		
		/// <summary>
		/// Every string field starts as an empty string, so code that reads a profile before it is
		/// parsed gets "" rather than null.
		/// </summary>
		public User()
		{
			name = string.Empty;
			id = string.Empty;
			first_name = string.Empty;
			last_name = string.Empty;
			link = string.Empty;
			birthday = string.Empty;
			gender = string.Empty;
			locale = string.Empty;
			pic = null;
		}
	}
	/// <summary>
	/// FB上の友達情報
	/// <remarks>
	/// Inivite＆選択したProfileイメージ＆名前
	/// </remarks>
	/// </summary>
	public class FriendData
	{
		public Texture2D userPic;
		public bool inloadTexture;
		
		public string userID = string.Empty;
		public string userName = string.Empty;
		public string userURL = string.Empty;
		
		
		public FriendData()
		{
		}
		
		/// <summary>
		/// データ取得
		/// </summary>
		public void getFacebookPicter()
		{
			// When userURL is already set, the method returns with nothing changed. Otherwise it
			// only clears inloadTexture and logs the id.
			if (!string.IsNullOrEmpty(userURL))
			{
				return;
			}
			
			inloadTexture = false;
			Debug.Log("userID : " + userID);
		}
		
		/// <summary>
		/// 取得完了
		/// </summary>
		private void getFacebookPicterComplete(Texture2D completionHandler)
		{
			Debug.Log("getFacebookPicterComplete = " + userID);
			userPic = completionHandler;
			inloadTexture = true;
		}
		
		/// <summary>
		/// URLより画像の読み取り
		/// </summary>
		public IEnumerator LoadPicter(string url)
		{
			WWW www = new WWW(url);
			yield return www;
			
			// After a failed download, userPic keeps its old value. inloadTexture still becomes
			// true below, so it marks that the attempt is over, not that it succeeded.
			if (string.IsNullOrEmpty(www.error))
			{
				userPic = www.texture;
				www.Dispose();
			}
			
			// This waits one more frame before setting the flag.
			yield return null;
			inloadTexture = true;
		}
	}
}
