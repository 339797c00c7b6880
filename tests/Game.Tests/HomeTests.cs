using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using UnityEngine;
using Xunit;

/// <summary>The main menu's home jobs, run by typed commands from a returning player's start.</summary>
[Collection("server")]
public class HomeTests
{
	static Dictionary<string, JsonElement> Post(string api, params string[] kv)
	{
		var form = new Dictionary<string, string>();
		for (int i = 0; i + 1 < kv.Length; i += 2) form[kv[i]] = kv[i + 1];
		using (var http = new HttpClient())
		{
			string url = Environment.GetEnvironmentVariable("GAME_SERVER") + "/eto/web/api/" + api + ".php";
			string text = http.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
			return JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(text);
		}
	}

	/// <summary>A player who registered before (register_tutorial, then register with the fields
	/// MenuUserNameSetting sends) starts the game again: the saved ids lead Title to MainMenu.</summary>
	static GameRun Returning(string extra = "")
	{
		long reg = Post("register_tutorial", "user_data", "{\"app_type\":0,\"app_version\":\"1.0.0\",\"tutorial_num\":100,\"tutorial_text\":\"\"}")["id"].GetInt64();
		string unit = "1,1,5,0,0,0,1,0;";
		var st = Post("register", "registration_id", reg.ToString(), "user_data", "{\"user_type\":0,\"user_name\":\"Tester\",\"lv\":3,\"exp\":0,\"max_stamina\":20,\"money\":500,\"area_id\":0," +
			"\"use_deck\":1,\"deck1\":\"" + unit + "\",\"deck2\":\"\",\"deck3\":\"\",\"deck4\":\"\",\"deck5\":\"\",\"leader_monster\":\"" + unit + "\",\"monster_list_picture_books\":\"1\"," +
			"\"monster_list_have\":\"" + unit + "\",\"max_monsters\":50,\"max_friends\":20,\"max_friends_add\":0,\"friend_points\":0,\"app_type\":0,\"app_version\":\"1.0.0\"," +
			"\"tutorial_num\":100,\"tutorial_text\":\"\",\"zodiac_sign\":4,\"horoscope_rank\":3" + extra + "}");
		long user = st["user_status"][0].GetProperty("user_id").GetInt64();
		var run = new GameRun();
		run.Do("wait 0.5");
		SaveUser.UserId = user.ToString();
		SaveUser.TutorialId = reg.ToString();
		SaveUser.IsUserAgreement = true;
		SaveUser.Single.Save();
		run.Do("wait 0.5");
		run.Player.Boot();
		return run;
	}

	[Fact]
	public void Probe()
	{
		var run = Returning();
		run.Do("wait 8", "send TitleManager DiscButtonMessage BtnStart", "wait 10");
		Console.WriteLine(Player.Show());
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
