using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;

/// <summary>Stage select, the field and the battle, typed and touched as the player would, from the start.</summary>
[Collection("server")]
public partial class FieldTests
{
	static readonly HttpClient http = new HttpClient();

	static JsonData Api(string name, params string[] kv)
	{
		var form = new List<KeyValuePair<string, string>>();
		for (int i = 0; i + 1 < kv.Length; i += 2) form.Add(new KeyValuePair<string, string>(kv[i], kv[i + 1]));
		string url = Environment.GetEnvironmentVariable("GAME_SERVER") + "/eto/web/api/" + name + ".php";
		return JsonMapper.ToObject(http.PostAsync(url, new FormUrlEncodedContent(form)).Result.Content.ReadAsStringAsync().Result);
	}

	/// <summary>Another player, registered earlier on another device, whose leader (a level 15 Blaze Hound)
	/// comes along as a helper: the server offers its user id in mission_helper_list.</summary>
	static long Helper()
	{
		string reg = Api("register_tutorial", "user_data", "{}")["id"].ToString();
		string unit = "0,4,15,0,0,0,1,0;";
		return long.Parse(Api("register", "registration_id", reg, "user_data", "{\"user_name\":\"Helper\",\"lv\":20,\"use_deck\":1,\"deck1\":\"" + unit
			+ "\",\"leader_monster\":\"" + unit + "\",\"monster_list_have\":\"" + unit + "\",\"tutorial_num\":100}")["user_status"][0]["user_id"].ToString());
	}

	/// <summary>A new player from the start: title, terms and download to the tutorial's main menu; then the
	/// debug menu cuts the tutorial to the battle (the first party) and opens the registration panel,
	/// whose name and OK register the account as the tutorial's end does.</summary>
	static GameRun NewPlayer()
	{
		Helper();
		UserData.Clear();
		var run = new GameRun();
		run.WaitForLog("Title Manager switching");
		run.Do("wait 4", "send BtnStart OnClick");
		run.WaitForLog("ST.USER_AGREEMENT");
		run.Do("wait 0.5", "send Toggle1 OnClick", "send Toggle2 OnClick", "send buttonAgree OnClick", "wait 1", "send ButtonYes OnClick");
		run.WaitForLog("Call Menu MenuHome", 30);
		run.Do("send DebugMenu Open Eto-Tutorial Setting", "gui バトルのチュートリアルまでカット",
			"send DebugMenu Open Eto-UserState Limit Setting", "gui ユーザ登録画面へ", "send DebugMenu Close", "wait 1",
			"send NameInput OnInput Tester", "send BtnOK OnClick", "wait 2");
		Assert.Equal(100, UserData.TutorialNum);
		return run;
	}

	const string Stage = "send Footer DiscButtonMessage 1", World0Stage0 = "send StageSelectPanel/World_0/0/0 OnClick",
		Area0 = "send AreaList/0/Start OnClick", Helper0 = "send FriendList/0 OnClick", Go = "send Monsterbrief/BtnSel OnClick";

	/// <summary>The debug menu's crystal page gives the player free crystals.</summary>
	static void Crystals(GameRun run, int n)
	{
		run.Do("send DebugMenu Open ETO_DebugMenu(Money+Crystal+FriendPoint)", "guitext 2 " + n, "gui addCrystalFree", "send DebugMenu Close", "wait 0.5");
	}

	/// <summary>A new player (no stamina yet, see StageSelect test) refills stamina with a crystal at the
	/// area's start, picks the first helper and goes to the field of the first area.</summary>
	static GameRun Field()
	{
		GameRun run = NewPlayer();
		Crystals(run, 2);
		run.Do(Stage, "wait 1", World0Stage0, "wait 1", Area0, "wait 0.5", "send ButtonYes OnClick", "wait 1", "send ButtonYes OnClick", "wait 1",
			Helper0, "wait 1", Go);
		run.WaitForLog("SceneRoot:Awake FieldScene");
		run.Do("wait 5");
		return run;
	}

	static object Get(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null) return f.GetValue(o);
		}
		return null;
	}
	static FieldManager FM { get { return UnityEngine.Object.FindObjectOfType<FieldManager>(); } }
	static BattleManagerScript BM { get { return UnityEngine.Object.FindObjectOfType<BattleManagerScript>(); } }
	static FieldAndBattle.CommonData CD { get { return UnityEngine.Object.FindObjectOfType<FieldAndBattle.CommonData>(); } }
	static int FieldStep { get { return (int)Get(FM, "m_FieldStep"); } }
	static int BattleStep { get { return (int)Get(BM, "m_BattleStep"); } }
	static Mass Cell(int x, int y) { return ((Mass[,])Get(FM, "m_Mass"))[x, y]; }

	/// <summary>The finger on field cell x (column), y (row from the top): screen 640x960, origin bottom left.</summary>
	static string Touch(int x, int y) { return "touch " + (65 + 128 * x) + " " + (763 - 128 * y); }
	const string Door = "touch 320 888", RightButton = "touch 483 413", LeftButton = "touch 163 413";

	/// <summary>The first unfinished cell of a type (1 coins, 2 heal, 3 SP, 4 enemy, 5 egg, 6 key).</summary>
	static int[] Find(int type)
	{
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 5; x++)
				if (Cell(x, y).m_Type == type && Cell(x, y).m_Opened != 0) return new[] { x, y };
		return null;
	}

	/// <summary>One player turn: every hand card of the element the hand holds most of (fire first on a
	/// tie), dragged one by one into the first slot (a new card is drawn in each one's place).</summary>
	static void Turn(GameRun run)
	{
		Array hand = (Array)Get(BM, "m_HandCard");
		int[] el = Enumerable.Range(0, 5).Select(i => (int)Get(hand.GetValue(i), "m_Element")).ToArray();
		int best = new[] { 0, 1, 2 }.OrderByDescending(e => el.Count(x => x == e)).First();
		for (int i = 0; i < 5; i++)
			if (el[i] == best) run.Do("drag " + (64 + 125 * i) + " 255 64 376");
	}

	/// <summary>Plays turns until the battle is over (the field takes over again).</summary>
	static void Fight(GameRun run, float seconds = 300)
	{
		for (float t = 0; t < seconds && FieldStep == 80; t += 0.2f)
		{
			if (CD.IsBattle == 1 && BattleStep == 10) Turn(run);
			run.Player.Wait(0.2f);
		}
	}
}
