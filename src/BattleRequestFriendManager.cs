using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using protectWeb;

/// <summary>
/// After a stage clear, offers a friend request to the helper who came along when that helper
/// is not a friend yet; on OK the request is sent with the friend_request API.
/// </summary>
public class BattleRequestFriendManager : MonoBehaviour
{
	const int STEP_START = 0;
	const int STEP_RUN = 1;
	const int STEP_END = 2;
	int step = STEP_START;

	PWWebConnect connect;
	bool inConnect;

	/// <summary>Called every frame of the request step; returns 1 once it is finished.</summary>
	public int MainLoop()
	{
		if (step == STEP_START)
		{
			step = STEP_RUN;
			StartCoroutine(CoroutineRequest());
		}
		return step == STEP_END ? 1 : 0;
	}

	IEnumerator CoroutineRequest()
	{
		int friendID = 0;
		int friendState = 0;
		UserData.GetToTakeFriend(ref friendID, ref friendState);
		// 0 is no helper; a state other than 0 is a helper who is already a friend.
		if (friendID <= 0 || friendState != 0)
		{
			step = STEP_END;
			yield break;
		}

		FriendDlgManager dlgManager = GetComponent<FriendDlgManager>();
		if (dlgManager == null) dlgManager = gameObject.AddComponent<FriendDlgManager>();
		string res = string.Empty;
		yield return StartCoroutine(dlgManager.CoroutineFriendRequest(gameObject, (string str) => { res = str; }));

		if (res == "BtnOk")
		{
			if (connect == null) connect = gameObject.AddComponent<PWWebConnect>();
			connect.Init(Constants.URLs.API.friend_request_url, false, false);
			connect.AddCallBack(new PWEventDelegate(this, "ConnectRequest"));
			connect.AddForm("user_id", UserData.UserID.ToString(), true);
			connect.AddForm("friend_id", friendID.ToString(), true);
			if (!string.IsNullOrEmpty(SaveUser.Token)) connect.AddForm("token", SaveUser.Token, true);
			inConnect = true;
			connect.Connect();
			while (inConnect) yield return null;
		}
		step = STEP_END;
	}

	/// <summary>A server error is shown without a retry; the clear goes on either way.</summary>
	void ConnectRequest(bool result, object notice)
	{
		inConnect = false;
		WWW www = notice as WWW;
		if (!result || www == null)
		{
			Debug.Log("friend_request: connection error");
			return;
		}
		Dictionary<string, object> dic = LitJsonMapper.ToDictionary(www.text);
		object code = dic != null ? dic.GetSafeValue("error_code") : null;
		int errorCode = 0;
		if (code != null && int.TryParse(code.ToString(), out errorCode) && errorCode != 0)
			ErrorCodeCheck.instance.DrawPopUp(errorCode, ref connect, false, false, false);
	}
}
