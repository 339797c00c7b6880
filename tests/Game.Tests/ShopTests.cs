using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The capsule toys and the shop, run by typed commands from a returning player's start.</summary>
[Collection("server")]
public class ShopTests
{
	static JsonData Api(string name, params string[] kv)
	{
		var form = new Dictionary<string, string>();
		for (int i = 0; i + 1 < kv.Length; i += 2) form[kv[i]] = kv[i + 1];
		using (var http = new HttpClient())
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER") + "/eto/web/api/" + name + ".php";
			return JsonMapper.ToObject(http.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
		}
	}

	/// <summary>A player who registered and read today's horoscope on an earlier run starts the game again:
	/// Title leads to the main menu's home.</summary>
	static GameRun Returning()
	{
		string reg = Api("register_tutorial", "user_data", "{\"tutorial_num\":100}")["id"].ToString();
		string unit = "1,1,5,0,0,0,1,0;";
		JsonData st = Api("register", "registration_id", reg, "user_data", "{\"user_name\":\"Shopper\",\"lv\":3,\"deck1\":\"" + unit + "\",\"leader_monster\":\"" + unit +
			"\",\"monster_list_have\":\"" + unit + "\",\"monster_list_picture_books\":\"1\",\"tutorial_num\":100}");
		string user = st["user_status"][0]["user_id"].ToString();
		Api("horoscope_update", "user_id", user, "rank", "3");
		UserData.Clear();
		var run = new GameRun();
		SaveUser.UserId = user;
		SaveUser.TutorialId = reg;
		SaveUser.IsUserAgreement = true;
		SaveUser.Single.SaveOnly();
		run.Do("wait 0.1");
		run.Player.Boot();
		run.Do("wait 8", "send TitleManager DiscButtonMessage BtnStart");
		run.WaitForLog("Call Menu MenuHome", 20);
		return run.Do("wait 1");
	}

	/// <summary>The debug menu's coin page, as typed: puts amount into text field n and presses the button.</summary>
	static void Debug(GameRun run, int field, int amount, string button)
	{
		run.Do("send DebugMenu Open ETO_DebugMenu(Money+Crystal+FriendPoint)", "guitext " + field + " " + amount, "gui " + button, "wait 0.5");
	}

	[Fact]
	public void Probe()
	{
		var run = Returning();
		run.Do("send Footer/3 OnClick", "wait 1", "send BtnList/0 OnClick", "wait 2");
		Console.WriteLine(Player.Show());
		run.Do("send itemListRootObj/0 OnClick", "wait 2");
		Console.WriteLine(Player.Show());
		Console.WriteLine("CRYSTAL " + UserData.Crystal);
		run.Do("send ButtonYes OnClick", "wait 1");
		GoogleIAB.TestAnswersPaid = true;
		try { run.Do("send itemListRootObj/1 OnClick", "wait 2"); }
		finally { GoogleIAB.TestAnswersPaid = false; }
		Console.WriteLine(Player.Show());
		Console.WriteLine("CRYSTAL " + UserData.Crystal);
	}
}
