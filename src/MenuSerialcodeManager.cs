/*
 * Lets the player enter a serial code, sends it to the server and shows the granted rewards or the
 * reason it was refused. Windows in d_window are indexed by the State value: OpenMenu activates
 * the matching window and plays its tween forward, CloseMenu plays it backward, and EndTween runs
 * when that reverse tween finishes and picks the next state. On OK the request is sent while the
 * input window closes. _JsonDecode fills api_table, _ConnectEndReflect builds the result text, and
 * CoroutineAPIResult waits until state reaches None before it shows the result window or an error
 * popup. Closing the result window reopens input.
 */
using LitJson;
using protectWeb;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class MenuSerialcodeManager : UISubController
{
	private enum State
	{
		Input,
		Result,
		None
	}

	private enum Result
	{
		Success,
		Absent,
		Secondhand,
		Acquired,
		Timeout,
		Error
	}

	private const string API_KEY_STATUS = "status";
	private const string API_KEY_FRIEND = "friend_points";
	private const string API_KEY_CRYSTAL = "crystals_free";
	private const string API_KEY_MONEY = "money";
	private const string API_KEY_TICKET = "ticket";
	private const string API_KEY_MONSTER = "monster_id";
	private MenuSerialcodeManager.State state;
	[SerializeField]
	private UITweener[] d_window;
	[SerializeField]
	private UIInput text_input;
	[SerializeField]
	private UILabel label_result;
	private PWWebConnect connect;
	/// <summary>
	/// Holds the last server error code so that CoroutineAPIResult can hand it to the error popup
	/// after the window has closed.
	/// </summary>
	private int error_code;

	protected override void Awake()
	{
		base.Awake();
		this.connect = base.gameObject.AddComponent<PWWebConnect>();
		// Every window starts hidden and without finish handlers, so a stale EndTween cannot fire
		// on the first tween.
		for (int i = 0; i < this.d_window.Length; i++)
		{
			this.d_window[i].gameObject.SetActive(false);
			if (this.d_window[i].onFinished != null)
			{
				this.d_window[i].onFinished.Clear();
			}
		}
	}

	public override void Init()
	{
		base.Init();
		// Clears any EndTween left by an earlier CloseMenu before the menu is shown again.
		for (int i = 0; i < this.d_window.Length; i++)
		{
			if (this.d_window[i].onFinished != null)
			{
				this.d_window[i].onFinished.Clear();
			}
		}
		// Passing through None first hides every state window and sets state without a tween, so
		// Input then opens from a known state.
		this.OpenMenu(MenuSerialcodeManager.State.None);
		this.OpenMenu(MenuSerialcodeManager.State.Input);
	}

	public override void Close()
	{
		// Stops a CoroutineAPIResult that is still waiting, so a late result window cannot open
		// after the menu is gone.
		base.StopAllCoroutines();
	}

	private void CloseMenu()
	{
		if (this.state != MenuSerialcodeManager.State.None)
		{
			int index = (int)this.state;
            // EndTween is attached only on close, so it fires after the reverse tween and chooses
            // the next window.
            this.d_window[index].onFinished.Add(new EventDelegate(this, "EndTween"));
			// Setting the factor to 1 makes the reverse tween start from the fully open position.
			this.d_window[index].tweenFactor = 1f;
			this.d_window[index].PlayReverse();
		}
	}

	private void OpenMenu(MenuSerialcodeManager.State state)
	{
		int index = (int)state;
		int previousIndex = (int)this.state;
		this.state = state;
		for (int i = 0; i < this.d_window.Length; i++)
		{
			// Only the window for the new state stays active, and for None neither the Input
			// window nor the Result window remains active.
			this.d_window[i].gameObject.SetActive(i == index);
		}
		switch (state)
		{
		case MenuSerialcodeManager.State.Input:
			// Each time the input window opens, the text box is cleared.
			this.text_input.value = string.Empty;
			break;
		case MenuSerialcodeManager.State.Result:
			break;
		// None returns here, so it only hides windows and plays no tween.
		default:
			return;
		}
		if (state != MenuSerialcodeManager.State.None)
		{
			// The close handler is removed so that EndTween does not fire when the forward tween
			// finishes.
			this.d_window[(int)state].onFinished.Clear();
			this.d_window[index].tweenFactor = 0f;
			this.d_window[index].PlayForward();
		}
	}

	private void EndTween()
	{
		// After the input window closes, the menu settles in None, which CoroutineAPIResult is
		// waiting for. After the result window closes, input opens again.
		if (this.state != MenuSerialcodeManager.State.Result)
		{
			this.OpenMenu(MenuSerialcodeManager.State.None);
		}
		else
		{
			this.OpenMenu(MenuSerialcodeManager.State.Input);
		}
	}

	public void TapBackButton()
	{
		// Taps are ignored until the open tween has fully finished.
		if (this.state != MenuSerialcodeManager.State.None && this.d_window[(int)this.state].tweenFactor >= 1f)
		{
			switch (this.state)
			{
			case MenuSerialcodeManager.State.Input:
				UIController.Instance.CloseMenu();
				break;
			case MenuSerialcodeManager.State.Result:
				this.CloseMenu();
				break;
			}
		}
	}

	public void TapOKButton()
	{
		switch (this.state)
		{
		case MenuSerialcodeManager.State.Input:
			// Empty input is ignored. Otherwise the request starts while the input window animates
			// closed, and the reply is held until that closing is complete.
			if (!string.IsNullOrEmpty(this.text_input.value))
			{
				this.ConnectSerialAPI();
				this.CloseMenu();
			}
			break;
		case MenuSerialcodeManager.State.Result:
			this.TapBackButton();
			break;
		default:
			return;
		}
	}

	public void InputTextEnd()
	{
		// Strips hyphens and line breaks, so "ABCD-EFGH" becomes "ABCDEFGH" before it is sent.
		string text = this.text_input.value;
		if (text.Contains("-"))
		{
			text = text.Replace("-", string.Empty);
		}
		if (text.Contains("\n"))
		{
			text = text.Replace("\n", string.Empty);
		}
		this.text_input.value = text;
	}

	public override void ClosePopUp()
	{
		// After a popup closes, the input window opens again with an empty box.
		this.OpenMenu(MenuSerialcodeManager.State.Input);
	}

	private void ConnectSerialAPI()
	{
		this.connect.Init(Constants.URLs.API.serial_code_update_url, false, false);
		// The callback is registered by method name, so renaming _ConnectEndCallBack would
		// silently break the reply path.
		this.connect.AddCallBack(new PWEventDelegate(this, "_ConnectEndCallBack"));
		if (this.connect == null)
		{
			this.connect = base.gameObject.AddComponent<PWWebConnect>();
		}
		this.connect.AddForm("user_id", UserData.UserID.ToString(), true);
		this.connect.AddForm("serial_code", this.text_input.value, false);
		// The token is sent only when one has been saved.
		if (!string.IsNullOrEmpty(SaveUser.Token))
		{
			this.connect.AddForm("token", SaveUser.Token, true);
		}
		this.connect.Connect();
	}

	protected override int _JsonDecode(string json)
	{
		if (this.api_table == null)
		{
			this.api_table = new Dictionary<string, object>();
		}
		else
		{
			this.api_table.Clear();
		}
		this.error_code = 0;
		int monsterIndex = 0;
		// Reuses api_table. The status is stored as received so that _ConnectEndReflect can match
		// it on failure.
		Dictionary<string, object> dictionary = LitJsonMapper.ToDictionary(json);
		this.error_code = int.Parse(dictionary.GetSafeValue("error_code").ToString());
		this.api_table.Add("status", dictionary.GetSafeValue("status"));
		object bonusValue = dictionary.GetSafeValue("bonus_list");
		if (bonusValue != null)
		{
			List<Dictionary<string, object>> bonusList = bonusValue as List<Dictionary<string, object>>;
			// Sums friend_points, crystals_free, money and ticket across all bonus entries and
			// keeps one numbered key per monster_id. For example, entries with money 100 and 50
			// and monsters 12 and -1 give money 150, monster_id0 12 and monster_id1 -1. A null
			// entry is skipped and does not use up a monster index.
			for (int i = 0; i < bonusList.Count; i++)
			{
				Dictionary<string, object> bonus = bonusList[i];
				if (bonus != null)
				{
					if (!this.api_table.ContainsKey("friend_points"))
					{
						this.api_table.Add("friend_points", int.Parse(bonus.GetSafeValue("friend_points").ToString()));
					}
					else
					{
						int friendPoints = (int)this.api_table["friend_points"];
						friendPoints += int.Parse(bonus.GetSafeValue("friend_points").ToString());
						this.api_table["friend_points"] = friendPoints;
					}
					if (!this.api_table.ContainsKey("crystals_free"))
					{
						this.api_table.Add("crystals_free", int.Parse(bonus.GetSafeValue("crystals_free").ToString()));
					}
					else
					{
						int crystals = (int)this.api_table["crystals_free"];
						crystals += int.Parse(bonus.GetSafeValue("crystals_free").ToString());
						this.api_table["crystals_free"] = crystals;
					}
					if (!this.api_table.ContainsKey("money"))
					{
						this.api_table.Add("money", int.Parse(bonus.GetSafeValue("money").ToString()));
					}
					else
					{
						int money = (int)this.api_table["money"];
						money += int.Parse(bonus.GetSafeValue("money").ToString());
						this.api_table["money"] = money;
					}
					if (!this.api_table.ContainsKey("ticket"))
					{
						this.api_table.Add("ticket", int.Parse(bonus.GetSafeValue("ticket").ToString()));
					}
					else
					{
						int tickets = (int)this.api_table["ticket"];
						tickets += int.Parse(bonus.GetSafeValue("ticket").ToString());
						this.api_table["ticket"] = tickets;
					}
					this.api_table.Add("monster_id" + monsterIndex, int.Parse(bonus.GetSafeValue("monster_id").ToString()));
					monsterIndex++;
				}
			}
		}
		Debug.Log("error_code : " + this.error_code);
		return this.error_code;
	}

	protected override void _ConnectEndReflect(int error_code)
	{
		// Any outcome not matched below stays Error and is later shown as an error-code popup.
		MenuSerialcodeManager.Result result = MenuSerialcodeManager.Result.Error;
		if (error_code == 0)
		{
			result = MenuSerialcodeManager.Result.Success;
			// The success text lists positive coins, crystals, friend points and tickets in that
			// order, then the name of each non-negative monster, a blank line and the success
			// message. For example, money 150 and monster 12 give "150" plus the coin word, the
			// monster's name, an empty line and the message.
			StringBuilder stringBuilder = new StringBuilder();
			int value = 0;
			if (this.api_table.ContainsKey("money"))
			{
				value = (int)this.api_table["money"];
				if (value > 0)
				{
					stringBuilder.Append(value);
					stringBuilder.Append(Localization.Localize("Coin"));
					stringBuilder.Append('\n');
				}
			}
			if (this.api_table.ContainsKey("crystals_free"))
			{
				value = (int)this.api_table["crystals_free"];
				if (value > 0)
				{
					stringBuilder.Append(value);
					stringBuilder.Append(Localization.Localize("Crystal"));
					stringBuilder.Append('\n');
				}
			}
			if (this.api_table.ContainsKey("friend_points"))
			{
				value = (int)this.api_table["friend_points"];
				if (value > 0)
				{
					stringBuilder.Append(value);
					stringBuilder.Append(Localization.Localize("FriendPoint"));
					stringBuilder.Append('\n');
				}
			}
			if (this.api_table.ContainsKey("ticket"))
			{
				value = (int)this.api_table["ticket"];
				if (value > 0)
				{
					stringBuilder.Append(value);
					stringBuilder.Append(Localization.Localize("MenuHomeLB_Ticket"));
					stringBuilder.Append('\n');
				}
			}
			int monsterIndex = 0;
			while (this.api_table.ContainsKey("monster_id" + monsterIndex))
			{
				value = (int)this.api_table["monster_id" + monsterIndex];
				if (value >= 0)
				{
					// The character table is built on first use, before names are looked up.
					if (TableCharacterParameter.single == null)
					{
						TableGenerator.single.GenerateTable<TableCharacterParameter>();
					}
					bool found = false;
					string monsterName = TableCharacterParameter.single.GetStringValue("Name", value, ref found);
					stringBuilder.Append(monsterName);
					stringBuilder.Append('\n');
				}
				monsterIndex++;
			}
			stringBuilder.Append('\n');
			stringBuilder.Append(Localization.Localize("MenuSerialcode_success"));
			this.label_result.text = stringBuilder.ToString();
		}
		else
		{
			string status = string.Empty;
			if (this.api_table != null)
			{
				status = ((!this.api_table.ContainsKey("status")) ? string.Empty : this.api_table["status"].ToString());
			}
			// Each known status maps to its own message and result. The label is set now but shown
			// only when the result window opens.
			if (status != null)
			{
				if (!(status == "nothing"))
				{
					if (!(status == "you_got"))
					{
						if (!(status == "time_over"))
						{
							if (!(status == "other_got"))
							{
								result = MenuSerialcodeManager.Result.Error;
							}
							else
							{
								this.label_result.text = Localization.Localize("MenuSerialcode_other_got");
								result = MenuSerialcodeManager.Result.Secondhand;
							}
						}
						else
						{
							this.label_result.text = Localization.Localize("MenuSerialcode_time_over");
							result = MenuSerialcodeManager.Result.Timeout;
						}
					}
					else
					{
						this.label_result.text = Localization.Localize("MenuSerialcode_you_got");
						result = MenuSerialcodeManager.Result.Acquired;
					}
				}
				else
				{
					this.label_result.text = Localization.Localize("MenuSerialcode_nothing");
					result = MenuSerialcodeManager.Result.Absent;
				}
			}
		}
		if (this.api_table != null)
		{
			// Clearing here means the next decode starts from an empty table.
			this.api_table.Clear();
		}
		this.error_code = error_code;
		base.StartCoroutine("CoroutineAPIResult", result);
	}

	private IEnumerator CoroutineAPIResult(MenuSerialcodeManager.Result result)
	{
		// Polls once per frame until the input window's closing tween has ended and EndTween has
		// set state to None.
		while (this.state != MenuSerialcodeManager.State.None)
		{
			yield return 0;
		}
		if (result == MenuSerialcodeManager.Result.Error)
		{
			Debug.Log("MenuSerialcodeManager->CoroutineAPIResult");
			// Errors are shown through ErrorCodeCheck instead of the result window. The connection
			// is passed by reference together with the stored code.
			ErrorCodeCheck.instance.DrawPopUp(this.error_code, ref this.connect, false, false, true);
            yield break;
        }
		this.OpenMenu(MenuSerialcodeManager.State.Result);
		yield break;
	}

	public override void PopButtonYes()
	{
		if (this.popup != null)
		{
			int popupID = this.popup.popupID;
			// Only popup 11 triggers a resend, and it calls Connect again on the same connection.
			if (popupID != 11)
			{
				return;
			}
			this.connect.Connect();
		}
	}
}
