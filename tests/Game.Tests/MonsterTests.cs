using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>The monster menus' jobs (party, strengthen, evolve, sell, picture book), typed from a returning player's start.</summary>
[Collection("server")]
public class MonsterTests
{
	static readonly HttpClient http = new HttpClient();

	static JsonData Api(string name, params string[] kv)
	{
		var form = new List<KeyValuePair<string, string>>();
		for (int i = 0; i + 1 < kv.Length; i += 2) form.Add(new KeyValuePair<string, string>(kv[i], kv[i + 1]));
		string url = Environment.GetEnvironmentVariable("GAME_SERVER") + "/eto/web/api/" + name + ".php";
		return JsonMapper.ToObject(http.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
	}

	/// <summary>An account registered with these starting monsters ("no,id,lv,exp,hp,atk,skill,fav;"), deck 1 and
	/// the leader its first monster; then the app starts on this device with the saved ids and goes to the main menu.</summary>
	static GameRun MainMenu(string box, long money = 1000)
	{
		string first = box.Substring(0, box.IndexOf(';') + 1);
		string reg = Api("register_tutorial", "user_data", "{\"tutorial_num\":100}")["id"].ToString();
		JsonData u = Api("register", "registration_id", reg, "user_data", "{\"user_name\":\"Tamer\",\"tutorial_num\":100,\"money\":" + money
			+ ",\"monster_list_have\":\"" + box + "\",\"deck1\":\"" + first + "\",\"leader_monster\":\"" + first + "\",\"monster_list_picture_books\":\"1\"}");
		string id = u["user_status"][0]["user_id"].ToString();
		Api("horoscope_update", "user_id", id, "rank", "3");
		GameRun run = new GameRun().Do("wait 1");
		SaveUser.UserId = id;
		SaveUser.TutorialId = reg;
		SaveUser.IsUserAgreement = true;
		SaveUser.Single.SaveOnly();
		run.Do("wait 0.1");
		UserData.Clear();
		run.Player.Boot();
		run.WaitForLog("Title Manager switching", 20);
		run.Do("wait 4", "send BtnStart OnClick");
		run.WaitForLog("SceneRoot:Awake MainMenu", 30);
		run.Do("wait 2");
		return run;
	}

	[Fact]
	public void Probe()
	{
		GameRun run = MainMenu("0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;2,7,1,0,0,0,1,0;");
		int mark = Debug.History.Count;
		for (int d = 0; d < 2; d++) foreach (var m in UserData.myParty.deckList[d]) Console.WriteLine("PRE " + d + " " + (m == null ? "null" : m.no + " " + m.monsterID + " '" + m.iconSpriteName + "' '" + m.spriteName + "'"));
		run.Do("send Footer/2 OnClick", "wait 1", "send MenuBtnPartyEdit OnClick", "wait 1");
		foreach (var m in UserData.GetMonsterList()) Console.WriteLine("MON " + m.no + " " + m.monsterID + " '" + m.iconSpriteName + "' '" + m.spriteName + "' " + m.name + " lv" + m.level + "/" + m.levelMax);
		for (int d = 0; d < 5; d++) foreach (var m in UserData.myParty.deckList[d]) Console.WriteLine("DECK " + d + " " + (m == null ? "null" : m.no + " " + m.monsterID + " '" + m.iconSpriteName + "' '" + m.spriteName + "'"));
		try { GameObject.Find("Party0/WindowParty/MonsterInfoList/0").GetComponent<MonsterIconFunc>().Param = UserData.GetMonsterList()[0]; Console.WriteLine("SETOK"); } catch (Exception e) { Console.WriteLine("SETFAIL " + e); }
		Console.WriteLine("ATL " + AssetBundleManager.Instance.GetObject("CharacterIconAtlas_0") + " | " + AssetBundleManager.Instance.GetObject("AtlasBanner") + " | " + (FieldAndBattle.AtlasData.Single.GetEnemyIconAtlas("icon_001") == null));
		var b = GameObject.Find("Party0/WindowParty/MonsterInfoList/0").GetComponent<UIMultiEventButton>();
		Console.WriteLine("TCT " + (b.tweenColorTarget == null ? "null" : b.tweenColorTarget.Length + " " + (b.tweenColorTarget[0] == null)) + " now:" + (b.GetComponentInChildren<UIWidget>() == null) + " " + b.isEnabled_Tap);
		foreach (var l in Debug.History.Skip(mark)) Console.WriteLine("LOG " + l);
	}
}
