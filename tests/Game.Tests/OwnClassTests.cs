using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using UnityEngine;
using Xunit;

/// <summary>The game's own classes written for the build: the save file and protectWeb.</summary>
[Collection("server")]
public class OwnClassTests
{
	/// <summary>Registers a user on the server stand-in (as the tutorial's end does) and makes it the game's user.</summary>
	internal static void NewUser()
	{
		using var http = new HttpClient { BaseAddress = new Uri(Environment.GetEnvironmentVariable("GAME_SERVER")) };
		string Post(string api, params string[] kv)
		{
			var form = new Dictionary<string, string>();
			for (int i = 0; i < kv.Length; i += 2) form[kv[i]] = kv[i + 1];
			return http.PostAsync("/eto/web/api/" + api + ".php", new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result;
		}
		string reg = LitJsonMapper.ToDictionary(Post("register_tutorial", "user_data", "{}"))["id"].ToString();
		var status = (LitJsonMapper.ToDictionary(Post("register", "registration_id", reg, "user_data", "{\"user_name\":\"Tester\"}"))["user_status"] as List<Dictionary<string, object>>)[0];
		UserData.UserID = uint.Parse(status["user_id"].ToString());
	}

	[Fact]
	public void SaveUserLoadsWhatItSavedAfterARestart()
	{
		var run = new GameRun();
		SaveUser.UserId = "4321";
		SaveUser.Token = "tok-1";
		SaveUser.Single.Save();
		run.Do("wait 0.1");

		UserData.UserID = 0;
		run.Player.Boot();
		Assert.True(SaveUser.IsLoad);
		Assert.Equal(4321u, UserData.UserID);
		Assert.Equal("tok-1", SaveUser.Token);
	}

	[Fact]
	public void ProtectWebPostsTheShopListRequestAndHandsTheAnswerToItsCallback()
	{
		var run = new GameRun();
		NewUser();
		AccountManager am = AccountManager.instance;
		am.Initialize(true);
		run.Do("wait 1");
		Assert.True(am.isInitSetting);
		Assert.Equal(new[] { "crystal_001", "crystal_002", "crystal_003", "crystal_004", "crystal_005", "crystal_006" }, am.itemIdList);
		Assert.Equal(new[] { 6, 31, 65, 135, 350, 720 }, am.info.Select(i => i.num));
	}

	[Fact]
	public void JsonDecoderGivesNestedTablesByKeyAndNothingForBrokenText()
	{
		var hash = (System.Collections.Hashtable)JsonDecoder.JsonDecode("{\"1\":{\"mID\":1,\"m_divstr_rank01\":\"a\\u3042\",\"list\":[2,3.5,true,null,],},}");
		System.Collections.Hashtable row = JsonTxtDecoder.GetTableFromID("1", hash);
		Assert.Equal("1", row["mID"].ToString());
		Assert.Equal("a\u3042", row["m_divstr_rank01"]);
		Assert.Equal(new object[] { 2L, 3.5, true, null }, ((System.Collections.ArrayList)row["list"]).ToArray());
		Assert.Null(JsonDecoder.JsonDecode("{\"1\":{\"mID\":1}"));
	}
}
