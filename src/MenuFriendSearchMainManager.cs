/*
 * Friend-search menu that opens either the ID search or the Facebook friend-request screen. When
 * no Facebook session is valid, a tap starts a login. A successful profile fetch sends the
 * Facebook ID to the server, and the reply either stores the token and retries the tap, or offers
 * a popup to switch to the account linked to that Facebook ID. Choosing yes sends the
 * account-change request, whose callback rebuilds local user data and reloads the Title scene.
 * Choosing no logs out of Facebook.
 */
using UnityEngine;
using System.Collections.Generic;
using protectWeb;
using Rensaren;
using System;

public class MenuFriendSearchMainManager : UISubController
{
	public UIButton serach_Btn;
	public UIButton SNS_friend_Request_btn;
	
	public PWWebConnect connect;
	public PWWebConnect accountChange;
	
	private bool tapRequest = false;
	
	private void Awake()
	{
        // The delegates look up the handlers by name string, so renaming the methods disconnects
        // the buttons.
        serach_Btn.onClick.Add(new EventDelegate(this, "OnPushSerach"));
        SNS_friend_Request_btn.onClick.Add(new EventDelegate(this, "ONPushSNSFriendRequest"));
	}
	
	public override void Init()
	{
        base.gameObject.transform.FindChild("AncherTop/BtnRequest/Label").gameObject.GetComponent<UILabel>().text = Localization.Localize("Btn_Request");
        base.gameObject.transform.FindChild("AncherTop/BtnSearch/Label").gameObject.GetComponent<UILabel>().text = Localization.Localize("Btn_Search");

        string strBtnTitle = Localization.Localize("MenuFriendSc_Title");
        string strBtnFacebookTitle = Localization.Localize("FacebookfriendInvite");

		serach_Btn.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = strBtnTitle;
		SNS_friend_Request_btn.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = strBtnFacebookTitle;
	}
	
	public override void Close()
	{
	}
	
	void OnPushSerach()
	{
		UIController.Instance.CallMenu("MenuFriendSearch", 0, true, false, true, false);	
	}
	
	void ONPushSNSFriendRequest()
	{
		// After a successful login and server check, CallBack calls this method again, and it then
		// takes this branch.
		if(Singleton<SNSFacebookManager>.Instance.facebook.isSessionValid)
		{
			UIController.Instance.CallMenu("MenuFriendSNSRequest", 0, true, false);
		}
		else
		{
			Singleton<SNSFacebookManager>.Instance.Clear();
			
			// Subscribes only once while a login is pending. Both Facebook callbacks unsubscribe
			// and clear the flag, so a later tap can try again.
			if(tapRequest == false)
			{
				Singleton<SNSFacebookManager>.Instance.facebook.OnGetMeComplete += facebook_e_f_OnGetMeComplete;
				Singleton<SNSFacebookManager>.Instance.facebook.LoginFailedEvent += facebook_e_f_loginFailedEvent;
				tapRequest = true;
				
				Singleton<SNSFacebookManager>.Instance.facebook.Login();
			}
		}
	}
	
	void facebook_e_f_loginFailedEvent(FBResult obj)
	{
		// Removes both handlers, whichever event fired, so neither runs again for this login
		// attempt.
		Singleton<SNSFacebookManager>.Instance.facebook.OnGetMeComplete -= facebook_e_f_OnGetMeComplete;
		Singleton<SNSFacebookManager>.Instance.facebook.LoginFailedEvent -= facebook_e_f_loginFailedEvent;
		
		tapRequest = false;
	}
	
	void facebook_e_f_OnGetMeComplete()
	{
		Singleton<SNSFacebookManager>.Instance.facebook.OnGetMeComplete -= facebook_e_f_OnGetMeComplete;
		Singleton<SNSFacebookManager>.Instance.facebook.LoginFailedEvent -= facebook_e_f_loginFailedEvent;
		
		tapRequest = false;
		
		// Reuses the assigned connection, then one already on this object, and adds a component
		// only if neither exists.
		if(connect == null)
		{
			if((connect = base.gameObject.GetComponent<PWWebConnect>()) == null)
			{
				connect = base.gameObject.AddComponent<PWWebConnect>();	
			}
		}
		
		Debug.Log("LoginComplete::connect");
		connect.Clear();
		
		connect.Init(Constants.URLs.API.login_facebook_url, false);
		
		connect.AddCallBack(new PWEventDelegate(this, "CallBack"));
		connect.AddForm("scene", 1.ToString());

		connect.AddForm("user_id", UserData.UserID.ToString(), true);
		connect.AddForm("app_type", 0.ToString());
		connect.AddForm("app_version", VersionCheckManager.now_version.ToString());
		connect.AddForm("fbid", SNSFB_SDK.user.id, true);
        Rensaren.Debugger.PushLog("token chack : " + (string.IsNullOrEmpty(SaveUser.Token) ? "empty" : "set"));
        // A stored token equal to the text "Null" is sent as an empty value.
        connect.AddForm("token", (SaveUser.Token == "Null") ? string.Empty : SaveUser.Token, true);
        connect.Connect();
	}	
	
	void DiscButtonMessage(string str)
	{
		if (str.Equals("BtnBack"))
		{
			UIController.Instance.CallMenu("MenuFriend", 0, true, false);	
		}
		if (str.Equals("BtnRequest"))
		{
			UIController.Instance.CallMenu("MenuFriendRequest", 0, true, false);
		}
	}
	
	void CallBack(bool result, object notice)
	{
		Rensaren.Debugger.PushLog("facebookにログインしたからAPIでチェック");
		if(result)
		{
			using(WWW www = notice as WWW)
			{
				if(string.IsNullOrEmpty(www.error))
				{
					Dictionary<string, object>  dic = LitJsonMapper.ToDictionary(www.text);
					// Only error_code 0 is treated as success. Other codes go to the shared error
					// popup, and a transport error or failed request shows code -1.
					int error_code = int.Parse(dic.GetSafeValue("error_code").ToString());
					
					if(error_code == 0)
					{
						int isChange = int.Parse(dic.GetSafeValue("is_change").ToString());
						
						// An is_change of 0 means the Facebook ID can be used with the current
						// account. Any other value asks the user, through popup 17, whether to
						// switch accounts.
						if(isChange == 0)
						{
							// 続行
							Rensaren.Debugger.PushLog("token : " + (string.IsNullOrEmpty(dic.GetSafeValue("token").ToString()) ? "empty" : "received"));
							SaveUser.Token = dic.GetSafeValue("token").ToString();
							UserData.FaceBookID = long.Parse(SNSFB_SDK.user.id);
							SaveUser.FacebookID = SNSFB_SDK.user.id;
							SaveUser.Single.SaveAndLoad();
							// Calls the tap handler again so the friend-request menu opens now
							// that the IDs are saved.
							ONPushSNSFriendRequest();
						}
						else
						{
							Rensaren.Debugger.PushLog("userID : " + UserData.UserID.ToString());
							Rensaren.Debugger.PushLog("fbid : " + SNSFB_SDK.user.id);
							popup = PopUPManager.Single.CreateWindow(base.gameObject, base.gameObject, 17, 0);
							if(popup == null)
							{
								Rensaren.Debugger.PushLog("NO CREATE!!!!!!");	
							}
							else
							{
								Rensaren.Debugger.PushLog("pos : " + popup.gameObject.transform.localPosition);
								Rensaren.Debugger.PushLog("parent Name : " + popup.gameObject.transform.parent.name);
							}
						}
					}
					else
					{
						ErrorCodeCheck.instance.DrawPopUp(error_code, ref connect, false, false, true );
					}
				}
				else
				{
					ErrorCodeCheck.instance.DrawPopUp(-1, ref connect, false, false, true);	
				}
			}
		}
		else
		{
			ErrorCodeCheck.instance.DrawPopUp(-1, ref connect, false, false, true);	
		}
	}
	
	void LoginFacebookAccountChange()
	{
		connect.Clear();
		connect.Init(Constants.URLs.API.login_facebook_account_change_url, false);
		connect.AddForm("scene", 1.ToString());
		
		connect.AddForm("is_change", 1.ToString());
		
		connect.AddForm("user_id", UserData.UserID.ToString(), true);
		connect.AddForm("fbid", SNSFB_SDK.user.id, true);
		connect.AddForm("app_type", 0.ToString());
		connect.AddForm("app_version", VersionCheckManager.now_version.ToString());
		
		connect.AddCallBack(new PWEventDelegate(this, "CallBackLoginFacebookAccountChange"));
		
		if(!String.IsNullOrEmpty(SaveUser.Token)) 
		{
			connect.AddForm("token", SaveUser.Token, true);
		}
		
		connect.Connect();
	}
	
	void CallBackLoginFacebookAccountChange(bool result, object notice)
	{
		if(result)
        {
			Dictionary<string, object> response = null;

			using (WWW www = notice as WWW)
			{
				// A missing response counts as a failure: the Facebook login is reverted and
				// nothing else changes.
				if (www == null)
				{
					Debug.Log("Response error");
					LogoutFacebook();
					return;
				}

				response = LitJsonMapper.ToDictionary(www.text);
			}

			// エラーコード
			string error_code = response["error_code"].ToString();
			string error_text = response["error_text"].ToString();

			// The error code is compared as text. Any value other than "0" logs out of Facebook
			// and shows the error popup.
			if (error_code != "0")
			{
				Debug.Log("error code : " + error_code + "\n" + error_text);
				LogoutFacebook();
				ErrorCodeCheck.instance.DrawPopUp(int.Parse(error_code), ref connect, false, false, true);
				return;
			}

			bool is_end_tutorial = false;
			// Without is_end_tutorial the reply is treated as no account change, and the method
			// returns before any local data is written.
			if(response.ContainsKey("is_end_tutorial"))
			{
				is_end_tutorial = (response["is_end_tutorial"].ToString() == "1") ? true : false;
			}
			else
			{
				Debug.Log("No Change of account");
				return;
			}

			// チュートリアルが既にクリアされているか
			if (is_end_tutorial)
			{		
				// When the tutorial is finished, the first entry of user_status is written
				// straight into the local user data.
				Dictionary<string, object> ditSetList = (response["user_status"] as List<Dictionary<string, object>>)[0];
                UserData.SetUserDataWithDictonary(ditSetList, false);
				UserData.RecoverStamina();
			}
			else
			{
                Dictionary<string, object> ditSetList = (response["user_registration"] as List<Dictionary<string, object>>)[0];
				string coAppver = ditSetList["app_version"].ToString();
				string coAppVal = ditSetList["app_type"].ToString();
				// When the tutorial is not finished, local save data is wiped, the user ID is
				// reset to 0, and the tutorial state is taken from the first user_registration
				// entry.
				SaveData.Delete();
				UserData.Clear();
				Tutorial.instance.ResetData();
				UserData.UserID = 0;
				SaveUser.UserId = "0";
				UserData.TutorialText = ditSetList["tutorial_text"].ToString();
				SaveUser.TutorialId = ditSetList["id"].ToString();
				UserData.TutorialID = System.Int64.Parse(SaveUser.TutorialId);
				UserData.TutorialNum = System.Int64.Parse(ditSetList["tutorial_num"].ToString());
				
				UserData.GetTutorialText();
				UserData.RecoverStamina();
			}

			// The stored token is replaced only when the reply carries one.
			if(response.ContainsKey("token"))
			{
				SaveUser.Token = response["token"].ToString();	
			}

			UserData.FaceBookID = long.Parse(SNSFB_SDK.user.id);
			SaveUser.FacebookID = SNSFB_SDK.user.id;
			SaveUser.Single.SaveAndLoad();

			// Reloads the Title scene so the switched account starts again from the beginning.
			UnityEngine.Application.LoadLevelAsync("Title");
		}
		else
		{
			Debug.Log("Connection error");
			LogoutFacebook();
		}
	}

	void LogoutFacebook()
	{
		// Clears the Facebook ID and the token and saves them before logging out, so the next tap
		// starts a fresh login.
		UserData.FaceBookID = 0;
		SaveUser.Token = string.Empty;
        SaveUser.Single.Save();
		Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.Logout();
	}
	
	public override void PopButtonYes()
	{
		// Sends the account-change request first and then closes the popup, if one was created.
		LoginFacebookAccountChange();
		
		if(popup != null)
		{
			popup.DestroyPopUP();
		}
	}
	
	public override void PopButtonNo()
	{
		LogoutFacebook();
		
		if(popup != null)
		{
			popup.DestroyPopUP();
		}
	}
}
