/*
 * Handles choosing a player name during registration: it rejects names with forbidden characters,
 * then posts a registration request carrying a JSON snapshot of the player's data. The reply
 * passes through ConnectEnd, then ConnectEndCheck, then JsonDecode. Only when all of them succeed
 * does UserSave end the tutorial, save, restore the footer and open the home menu. Failures show a
 * popup or only log.
 */
using LitJson;
using protectWeb;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MenuUserNameSettingManager : UISubController
{
	/// <summary>
	/// Popup id used for the forbidden-character warning.
	/// </summary>
	private const int POPID_BAN = 1;

	/// <summary>
	/// Popup id used when the server returns error 9004.
	/// </summary>
	private const int POPID_ERROR_INSERT = 2;

	public UILabel label;

	public UILabel labelBan;

	private PWWebConnect connect;

	/// <summary>
	/// Characters that may not appear in a name. The same list fills the warning label.
	/// </summary>
	private readonly string[] banChar = new string[]
	{
		"'",
		"\"",
		"@",
		"~",
		"[",
		"]",
		"{",
		"}",
		"<",
		">",
		"\\"
	};

	protected override void Awake()
	{
		base.Awake();
		this.connect = base.gameObject.AddComponent<PWWebConnect>();
		// The "[ff0000]" prefix is an NGUI colour tag that draws the list in red.
		this.labelBan.text = "[ff0000]" + this.GetBanString() + " " + Localization.Localize("Word_check");
	}

	public override void Init()
	{
		base.Init();
		// The footer stays hidden until UserSave shows it again.
		Footer.Single.gameObject.SetActive(false);
	}

	public void TapButton()
	{
		Debug.Log("input :" + this.label.text + "...");
		if (this.IsBanName())
		{
			string popupStr = string.Empty;
			string popupMessage = Localization.Localize("Word_ban");
			string popupButtonYes = Localization.Localize("Btn_Yes");
			base.popup = PopUPManager.Single.CreateWindow(base.gameObject, base.gameObject, 0, 0, popupStr, popupMessage, popupButtonYes, string.Empty, 1, 1);
		}
		else if (!string.IsNullOrEmpty(this.label.text) && !this.label.text.Contains("\n") && !this.label.text.Contains("\t"))
		{
			this.ConnectStert();
		}
	}

	private bool IsBanName()
	{
		for (int i = 0; i < this.banChar.Length; i++)
		{
			if (this.label.text.Contains(this.banChar[i]))
			{
				return true;
			}
		}
		return false;
	}

	private string GetBanString()
	{
		StringBuilder stringBuilder = new StringBuilder();
		for (int i = 0; i < this.banChar.Length; i++)
		{
			stringBuilder.Append(this.banChar[i]);
			// Separates entries with single spaces and leaves no trailing space, giving "' \" @ ~
			// ..." in list order.
			if (i < this.banChar.Length - 1)
			{
				stringBuilder.Append(' ');
			}
		}
		return stringBuilder.ToString();
	}

	private string GetPostJson()
	{
		// The app type is always sent as 0.
		int app_type = 0;
		string app_version = VersionCheckManager.now_version.ToString();
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("user_type", UserData.selectPartnerElement);
		dictionary.Add("user_name", this.label.text);
		dictionary.Add("lv", UserData.Level);
		dictionary.Add("exp", UserData.Exp);
		dictionary.Add("max_stamina", UserData.MaxStamina);
		dictionary.Add("money", UserData.Money);
		dictionary.Add("area_id", UserData.GetConversionProgressingAreaID());
		dictionary.Add("crystals", UserData.CrystalPay);
		dictionary.Add("crystals_free", UserData.CrystalFree);
		dictionary.Add("use_deck", UserData.myParty.post_use_deck);
		// Assumes at least five decks. The leader is taken from the first slot of
		// myParty.monsters.
		dictionary.Add("deck1", UserData.CreateCharacterListString(UserData.myParty.deckList[0]));
		dictionary.Add("deck2", UserData.CreateCharacterListString(UserData.myParty.deckList[1]));
		dictionary.Add("deck3", UserData.CreateCharacterListString(UserData.myParty.deckList[2]));
		dictionary.Add("deck4", UserData.CreateCharacterListString(UserData.myParty.deckList[3]));
		dictionary.Add("deck5", UserData.CreateCharacterListString(UserData.myParty.deckList[4]));
		dictionary.Add("leader_monster", UserData.CreateCharacterListString(UserData.myParty.monsters[0]));
		dictionary.Add("monster_list_picture_books", UserData.CreatePictureBookString());
		dictionary.Add("monster_list_have", UserData.CreateCharacterListString(UserData.GetPostDBMonsterList()));
		dictionary.Add("max_monsters", UserData.MaxMonster);
		dictionary.Add("max_friends", UserData.MaxFriend);
		dictionary.Add("max_friends_add", UserData.MaxAddFriendList);
		dictionary.Add("friend_points", UserData.FriendPoint);
		dictionary.Add("app_type", app_type);
		dictionary.Add("app_version", app_version);
		dictionary.Add("tutorial_num", UserData.TutorialNum);
		dictionary.Add("tutorial_text", UserData.TutorialText);
		dictionary.Add("zodiac_sign", UserData.PlayerConstellation);
		dictionary.Add("horoscope_rank", SOLNERENDivination.user_rankID);
		return JsonMapper.ToJson(dictionary);
	}

	private void ConnectStert()
	{
		// Set before GetPostJson runs, so the posted tutorial_num is 100.
		UserData.TutorialNum = 100L;
		this.connect.Init(Constants.URLs.API.register_url, false, true);
		this.connect.AddCallBack(new PWEventDelegate(this, "ConnectEnd"));
		this.connect.AddForm("registration_id", UserData.TutorialID.ToString(), true);
		this.connect.AddForm("user_data", this.GetPostJson(), true);
		if (!string.IsNullOrEmpty(SaveUser.Token))
		{
			this.connect.AddForm("token", SaveUser.Token, true);
		}
		this.connect.Connect();
	}

	private void ConnectEnd(bool result, object notice)
	{
		if (this.ConnectEndCheck(result, notice, new Func<string, bool>(this.JsonDecode)))
		{
			this.UserSave();
			Debug.Log("ConnectEnd Save");
		}
		else
		{
			Debug.Log("ConnectEnd error");
		}
	}

	private bool ConnectEndCheck(bool result, object notice, Func<string, bool> jsonDecodeAction)
	{
		// Fails when the request reported failure, the notice is missing or not a WWW, the WWW
		// carries an error, or decoding fails. The log labels (1) to (3) tell these cases apart.
		if (!result || notice == null)
		{
			return false;
		}
		WWW www = notice as WWW;
		if (www != null)
		{
			Debug.Log(www.text);
			if (string.IsNullOrEmpty(www.error))
			{
				if (!jsonDecodeAction(www.text))
				{
					Debug.Log("ConnectEnd error(1)");
					return false;
				}
			}
			else
			{
				Debug.Log("ConnectEnd error(2)");
				return false;
			}
		}
		else
		{
			Debug.Log("ConnectEnd error(3)");
			return false;
		}
		return true;
	}

	private bool JsonDecode(string json)
	{
		Dictionary<string, object> dictionary = LitJsonMapper.ToDictionary(json);
		int errorCode = int.Parse(dictionary["error_code"].ToString());
		// Error 9004 gets its own popup with the name-input message. Other non-zero codes go to
		// ErrorCodeCheck.
		if (errorCode == 9004)
		{
			string popupStr = string.Empty;
			string popupMessage = Localization.Localize("Name_input_error");
			string popupButtonYes = Localization.Localize("Btn_Yes");
			base.popup = PopUPManager.Single.CreateWindow(base.gameObject, base.gameObject, 0, 0, popupStr, popupMessage, popupButtonYes, string.Empty, 1, 2);
			return false;
		}
		if (errorCode != 0)
		{
			ErrorCodeCheck.instance.DrawPopUp(errorCode, ref this.connect, false, false, true);
			return false;
		}
		// A non-empty error_text also counts as failure, but no popup is shown.
		if (!string.IsNullOrEmpty(dictionary["error_text"].ToString()))
		{
			return false;
		}
		// Only the first user_status entry is applied to UserData.
		Dictionary<string, object> userStatus = (dictionary["user_status"] as List<Dictionary<string, object>>)[0];
		UserData.SetUserDataWithDictonary(userStatus, false);
		return true;
	}

	private void UserSave()
	{
		if (Tutorial.instance.isTutorial)
		{
			Tutorial.instance.TutorialEnd(null);
		}
		// The tutorial id is reset in both UserData and SaveUser and the tutorial text is cleared
		// before saving, so the saved data no longer refers to the registration tutorial.
		UserData.TutorialID = 0L;
		SaveUser.TutorialId = UserData.TutorialID.ToString();
		UserData.TutorialText = string.Empty;
		SaveUser.Single.Save();
		Footer.Single.gameObject.SetActive(true);
		UIController.Instance.CallMenu("MenuHome", 0, true, false, true);
	}
}
