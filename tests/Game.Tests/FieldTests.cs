using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LitJson;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>Stage select, the field and the battle, typed and touched as the player would, from the start.</summary>
[Collection("server")]
public class FieldTests
{
	/// <summary>Another player, registered earlier on another device, whose leader (a level 15 Blaze Hound)
	/// comes along as a helper: the server offers its user id in mission_helper_list.</summary>
	internal static long Helper(string unit = "0,4,15,0,0,0,1,0;")
	{
		string reg = Api("register_tutorial", "user_data", "{}")["id"].ToString();
		helperName = "Helper" + (++helpers);
		return long.Parse(Api("register", "registration_id", reg, "user_data", "{\"user_name\":\"" + helperName + "\",\"lv\":20,\"use_deck\":1,\"deck1\":\"" + unit
			+ "\",\"leader_monster\":\"" + unit + "\",\"monster_list_have\":\"" + unit + "\",\"tutorial_num\":100}")["user_status"][0]["user_id"].ToString());
	}

	internal static long helperId;
	internal static int helpers;
	internal static string helperName;
	/// <summary>A new player from the start: title, terms and download to the tutorial's main menu; then the
	/// debug menu cuts the tutorial to the battle (the first party) and opens the registration panel,
	/// whose name and OK register the account as the tutorial's end does.</summary>
	internal static GameRun NewPlayer()
	{
		// The server offers the players who registered last first.
		helperId = Helper();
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
		Assert.Equal(Tutorial.TUTO_END, UserData.TutorialNum);
		return run;
	}

	internal const string Stage = "send Footer DiscButtonMessage 1", World0Stage0 = "send StageSelectPanel/World_0/0/0 OnClick",
		Area0 = "send AreaList/0/Start OnClick", Go = "send Monsterbrief/BtnSel OnClick";

	/// <summary>The helper asked this player for friendship on the server and was accepted: friends are always offered first.</summary>
	internal static void Befriend(long helper)
	{
		Api("friend_request", "user_id", helper.ToString(), "friend_id", UserData.UserID.ToString());
		Api("friend_approval", "user_id", UserData.UserID.ToString(), "friend_id", helper.ToString(), "type", "0");
	}

	/// <summary>The debug menu's level page adds experience; the level-up fills the stamina.</summary>
	internal static GameRun LevelUp(GameRun run, int exp = 110)
	{
		return run.Do("send DebugMenu Open ETO_DebugMenu(User Lv Change)", "guitext 0 " + exp, "gui User Lv Change", "send DebugMenu Close", "wait 0.5");
	}

	/// <summary>The helper list's entry of this test's helper (by its name), else the first entry.</summary>
	internal static string Helper0(GameRun run)
	{
		for (int i = 0; GameObject.Find("FriendList/" + i + "/labelName") != null; i++)
			if (GameObject.Find("FriendList/" + i + "/labelName").GetComponent<UILabel>().text == helperName) return "send FriendList/" + i + " OnClick";
		return "send FriendList/0 OnClick";
	}

	/// <summary>Stage select to the field of the first area with the helper; the setup runs first (e.g. friends made on the server).</summary>
	internal static GameRun Field(Action<GameRun> setup = null)
	{
		GameRun run = NewPlayer();
		if (setup != null) setup(run);
		LevelUp(run).Do(Stage, "wait 1", World0Stage0, "wait 1", Area0, "wait 1");
		run.Do(Helper0(run), "wait 1", Go);
		run.WaitForLog("SceneRoot:Awake FieldScene");
		run.Do("wait 5");
		return run;
	}

	internal static object Get(object o, string name)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null) return f.GetValue(o);
		}
		return null;
	}
	internal static FieldManager FM { get { return UnityEngine.Object.FindObjectOfType<FieldManager>(); } }
	internal static BattleManagerScript BM { get { return UnityEngine.Object.FindObjectOfType<BattleManagerScript>(); } }
	internal static FieldAndBattle.CommonData CD { get { return UnityEngine.Object.FindObjectOfType<FieldAndBattle.CommonData>(); } }
	internal static int FieldStep { get { return (int)Get(FM, "m_FieldStep"); } }
	internal static int BattleStep { get { return (int)Get(BM, "m_BattleStep"); } }
	internal static Mass Cell(int x, int y) { return ((Mass[,])Get(FM, "m_Mass"))[x, y]; }

	/// <summary>The finger on field cell x (column), y (row from the top): screen 640x960, origin bottom left.</summary>
	internal static string Touch(int x, int y) { return "touch " + (65 + 128 * x) + " " + (763 - 128 * y); }
	internal const string Door = "touch 320 888", RightButton = "touch 483 413", LeftButton = "touch 163 413";

	/// <summary>The first unfinished cell of a type (1 coins, 2 heal, 3 SP, 4 enemy, 5 egg, 6 key).</summary>
	internal static int[] Find(int type)
	{
		for (int y = 0; y < 5; y++)
			for (int x = 0; x < 5; x++)
				if (Cell(x, y).m_Type == type && Cell(x, y).m_Opened != 0) return new[] { x, y };
		return null;
	}

	/// <summary>One player turn: each element the hand holds two or more of goes, card by card, into a slot
	/// of its own (a new card is drawn in each one's place).</summary>
	internal static void Turn(GameRun run)
	{
		Array hand = (Array)Get(BM, "m_HandCard");
		int[] el = Enumerable.Range(0, 5).Select(i => (int)Get(hand.GetValue(i), "m_Element")).ToArray();
		int slot = 0;
		foreach (int e in el.Distinct().Where(e => el.Count(x => x == e) >= 2).ToList())
		{
			for (int i = 0; i < 5; i++)
				if (el[i] == e) run.Do("drag " + (64 + 125 * i) + " 255 " + (64 + 125 * slot) + " 376");
			slot++;
		}
		if (slot == 0) run.Do("drag 64 255 64 376");
	}

	/// <summary>Plays turns until the battle is over (the field takes over again).</summary>
	internal static void Fight(GameRun run, float seconds = 900)
	{
		for (float t = 0; t < seconds && FieldStep == 80; t += 0.2f)
		{
			if (CD.IsBattle == 1 && BattleStep == 10) Turn(run);
			run.Player.Wait(0.2f);
		}
	}

	[Fact]
	public void StageSelectListsTheAreaInProgressAndTheHelperAndStartSpendsItsStaminaOnTheWayToTheField()
	{
		GameRun run = LevelUp(NewPlayer()).Do(Stage, "wait 1", World0Stage0, "wait 1");
		Assert.Equal(2, UserData.Level);
		Assert.Equal(21, UserData.Stamina);
		Assert.Equal("Meadow Path", GameObject.Find("AreaList/0/LabelStage").GetComponent<UILabel>().text);
		Assert.EndsWith(" 0 / 1", GameObject.Find("StageProgress").GetComponent<UILabel>().text);
		run.Do(Area0, "wait 1");
		Assert.NotNull(GameObject.Find("FriendList/0/labelName"));
		run.Do(Helper0(run), "wait 1", Go);
		run.WaitForLog("SceneRoot:Awake FieldScene");
		Assert.Equal(18, UserData.Stamina);
		int friendId = 0, friendState = -1;
		UserData.GetToTakeFriend(ref friendId, ref friendState);
		Assert.True(friendId > 0);
		Assert.Equal(0, friendState);
		run.Do("wait 5");
		Assert.Equal("1/3", GameObject.Find("MenuButtonFloorLabel").GetComponent<UILabel>().text);
		Assert.Equal(50, FieldStep);
	}

	[Fact]
	public void OpeningPanelsCostSpAndGiveCoinsAndTheKeyOpensTheDoorToTheNextFloor()
	{
		GameRun run = Field();
		int sp = CD.PlayerStamina, money = CD.GetMoney;
		int[] c = Find(1);
		int value = Cell(c[0], c[1]).m_Value;
		run.Do(Touch(c[0], c[1]), "wait 1");
		Assert.Equal(sp - 1, CD.PlayerStamina);
		Assert.Equal(money + value, CD.GetMoney);
		run.Do(Door, "wait 1");
		Assert.Equal(50, FieldStep);
		c = Find(6);
		run.Do(Touch(c[0], c[1]), "wait 3");
		Assert.Equal(1, (int)Get(FM, "m_GetKey"));
		Assert.Equal(50, FieldStep);
		run.Do(Door, "wait 2");
		Assert.Equal(102, FieldStep);
		run.Do(RightButton, "wait 3");
		Assert.Equal(1, CD.FloorNumber);
		Assert.Equal("2/3", GameObject.Find("MenuButtonFloorLabel").GetComponent<UILabel>().text);
	}

	[Fact]
	public void AnOpenedEnemyTouchedStartsABattleThatCardsInSlotsWin()
	{
		GameRun run = Field();
		int[] c = Find(4);
		run.Do(Touch(c[0], c[1]), "wait 1");
		Assert.Equal(50, FieldStep);
		run.Do(Touch(c[0], c[1]), "wait 4");
		Assert.Equal(80, FieldStep);
		BattleEnemyData[] enemies = (BattleEnemyData[])Get(BM, "m_BattleEnemyData");
		Assert.Contains(enemies, e => e.m_HP > 0);
		Fight(run);
		Assert.Equal(0, CD.IsBattle);
		Assert.Equal(50, FieldStep);
		Assert.All(enemies, e => Assert.True(e.m_HP <= 0));
		Assert.Equal(0, Cell(c[0], c[1]).m_Opened);
	}

	/// <summary>Key and door on each floor to the boss, the boss battle, then "go next" to the clear.</summary>
	internal static void ToClear(GameRun run)
	{
		for (int f = 0; f < 3; f++)
		{
			int[] c = Find(6);
			run.Do(Touch(c[0], c[1]), "wait 3", Door, "wait 2");
			if (f < 2) run.Do(RightButton, "wait 3");
		}
		run.Do("wait 3");
		Assert.Equal(1, CD.IsBattle);
		Fight(run);
		// The boss's fall passes through the floor-progress effect (101) on its way to the floor window (102).
		for (int i = 0; i < 50 && FieldStep == 101; i++) run.Player.Wait(0.1f);
		Assert.Equal(102, FieldStep);
		run.Do(RightButton, "wait 3");
	}
	internal const string ResultOk = "touch 320 264", LevelUpOk = "touch 320 445", StageClearOk = "touch 320 352";

	[Fact]
	public void ClearingTheBossPostsTheRewardsShowsTheLevelUpAndEggsOffersTheHelperFriendshipAndReturnsToTheMenu()
	{
		GameRun run = Field();
		int helper = 0, state = -1;
		UserData.GetToTakeFriend(ref helper, ref state);
		ToClear(run);
		int rank = SOLNERENDivination.user_rankID, exp = 50 * (2 <= rank && rank <= 5 ? 130 : 100) / 100;
		string drops = CD.GetUnitToString();
		Assert.NotEqual("", drops);
		run.WaitForLog("ClearPostDB  Sucess");
		Assert.Equal(exp.ToString(), GameObject.Find("ClearResultObjects/GetItemObjects/GetExpLabel").GetComponent<UILabel>().text);
		Assert.Equal(3, UserData.Level);
		Assert.Equal(60 + exp - 100, UserData.Exp);
		JsonData st = Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0];
		Assert.Equal(3, (int)st["lv"]);
		// The clear opens the next stage: its first area (Blue Lake's Lake Shore) is now the one in progress.
		Assert.Equal(4, (int)st["area_id"]);
		Assert.Equal(4 + drops.Split(',', StringSplitOptions.RemoveEmptyEntries).Length, st["monster_list_have"].ToString().Split(';', StringSplitOptions.RemoveEmptyEntries).Length);
		Assert.NotEqual("", UserData.GetAreaRecordString(0));
		run.Do("wait 4", ResultOk, "wait 1");
		Assert.NotNull(GameObject.Find("ClearResultObjects/LevelUpObjects"));
		Assert.Equal("RANK 3", GameObject.Find("ClearResultObjects/GetItemObjects/ViewLevelLabel").GetComponent<UILabel>().text);
		run.Do(LevelUpOk, "wait 1", ResultOk, "wait 2", ResultOk, "wait 1", StageClearOk, "wait 1");
		Assert.Equal(140, FieldStep);
		Assert.NotNull(GameObject.Find("FriendConfDlg(Clone)"));
		run.Do("send FriendConfDlg(Clone)/BtnOk OnClick", "wait 1", "send PopUpWindow/Base/ButtonYes OnClick", "wait 4");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal("MenuStage", UIController.Instance.CurrentStringID);
		JsonData asked = Api("friend_list", "user_id", helper.ToString())["friend_approval"];
		Assert.Single(asked);
		Assert.Equal(UserData.UserID.ToString(), asked[0]["user_id"].ToString());
	}

	[Fact]
	public void AClearPostThatFailsIsSentAgainOnceByThePopupsYes()
	{
		GameRun run = Field();
		long money = (long)Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0]["money"];
		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
		try
		{
			ToClear(run);
			run.Do("wait 3");
			Assert.NotNull(GameObject.Find("PopUpWindow"));
		}
		finally { Environment.SetEnvironmentVariable("GAME_SERVER", server); }
		run.Do("send PopUpWindow/Base/ButtonYes OnClick");
		run.WaitForLog("ClearPostDB  Sucess");
		run.Do("wait 2");
		Assert.Equal(money + CD.GetMoney, (long)Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0]["money"]);
	}

	[Fact]
	public void AHelperWhoIsAlreadyAFriendIsOfferedNoRequestAfterTheClear()
	{
		// With the clear's EXP the level ends on exactly 0: the level-up window shows all the same.
		GameRun run = Field(r =>
		{
			int rank = SOLNERENDivination.user_rankID;
			LevelUp(r, 190 - 50 * (2 <= rank && rank <= 5 ? 130 : 100) / 100);
			Befriend(helperId);
		});
		int helper = 0, state = -1;
		UserData.GetToTakeFriend(ref helper, ref state);
		Assert.NotEqual(0, state);
		ToClear(run);
		run.WaitForLog("ClearPostDB  Sucess");
		Assert.Equal(0, UserData.Exp);
		run.Do("wait 4", ResultOk, "wait 1");
		Assert.NotNull(GameObject.Find("ClearResultObjects/LevelUpObjects"));
		Assert.Equal("RANK 4", GameObject.Find("ClearResultObjects/GetItemObjects/ViewLevelLabel").GetComponent<UILabel>().text);
		run.Do(LevelUpOk, "wait 1", ResultOk, "wait 2", ResultOk, "wait 1", StageClearOk, "wait 4");
		Assert.Null(GameObject.Find("FriendConfDlg(Clone)"));
		Assert.Equal("MenuStage", UIController.Instance.CurrentStringID);
	}

	internal const string MenuButton = "touch 593 933", DungeonTab = "touch 160 288", RetireTab = "touch 480 288", RetireYes = "touch 496 397";

	[Fact]
	public void TheMenuShowsTheCapturedMonstersAndRetireReturnsToTheMenuWithNothingPosted()
	{
		GameRun run = Field();
		JsonData before = Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0];
		DropEnemyViewManager view = UnityEngine.Object.FindObjectOfType<DropEnemyViewManager>();
		run.Do(MenuButton, "wait 1");
		Assert.Equal(1, (int)Get(view, "Mode"));
		Assert.True((bool)Get(view, "nowActive"));
		run.Do(RetireTab, "wait 1");
		Assert.False((bool)Get(view, "nowActive"));
		run.Do(DungeonTab, "wait 1");
		Assert.True((bool)Get(view, "nowActive"));
		run.Do(RetireTab, "wait 1", RetireYes, "wait 4");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(run.Logged("ClearPostDB"));
		JsonData after = Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0];
		Assert.Equal(before["area_id"].ToString(), after["area_id"].ToString());
		Assert.Equal(before["lv"].ToString(), after["lv"].ToString());
	}

	/// <summary>An enemy's battle in which one card a turn is played until the enemies have beaten the party.</summary>
	internal static GameRun Defeat(int crystals)
	{
		GameRun run = Field(r => { if (crystals > 0) r.Do("send DebugMenu Open ETO_DebugMenu(Money+Crystal+FriendPoint)", "guitext 2 " + crystals, "gui addCrystalFree", "send DebugMenu Close", "wait 0.5"); });
		int[] c = Find(4);
		run.Do(Touch(c[0], c[1]), "wait 1", Touch(c[0], c[1]), "wait 4");
		for (float t = 0; t < 900 && BattleStep != 80; t += 0.2f)
		{
			if (BattleStep == 10) run.Do("drag 64 255 64 376");
			run.Player.Wait(0.2f);
		}
		Assert.Equal(80, BattleStep);
		run.Do("wait 1");
		return run;
	}

	[Fact]
	public void AContinueAfterADefeatSpendsACrystalAndRestoresTheHp()
	{
		GameRun run = Defeat(2);
		Assert.Equal(2, UserData.Crystal);
		run.Do(RightButton, "wait 1", RightButton, "wait 2");
		Assert.Equal(1, UserData.Crystal);
		Assert.Equal(1, (int)Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0]["crystals_free"]);
		run.Do("wait 2");
		Assert.Equal(CD.PlayerHPMax, CD.PlayerHP);
		Assert.Equal(10, BattleStep);
		// What the free crystals can't cover comes from the paid ones.
		UserData.CrystalPay = 5;
		Assert.True(UserData.UseCrystal(2));
		Assert.Equal(0, UserData.CrystalFree);
		Assert.Equal(4, UserData.CrystalPay);
	}

	[Fact]
	public void WithoutCrystalsTheContinueOpensTheShopAndNoEndsTheGameInTheMainMenu()
	{
		GameRun run = Defeat(0);
		run.Do(RightButton, "wait 1", RightButton, "wait 1");
		GameObject shop = GameObject.Find("MenuShopBuyCrystal");
		Assert.True(shop.activeSelf);
		run.Do("send MenuShopBuyCrystal/btnCloseObj OnClick", "wait 1");
		Assert.False(shop.activeSelf);
		run.Do(LeftButton, "wait 1", RightButton, "wait 4");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TooLittleStaminaOffersACrystalRefillThatWithoutCrystalsOpensTheShopAndWithOneRefills()
	{
		GameRun run = NewPlayer();
		for (int k = 0; k < 10 && UserData.Stamina >= 3; k++)
		{
			run.Do(Stage, "wait 1", World0Stage0, "wait 1", Area0, "wait 1");
			run.Do(Helper0(run), "wait 1", Go);
			run.WaitForLog("SceneRoot:Awake FieldScene");
			run.Do("wait 5", MenuButton, "wait 1", RetireTab, "wait 1", RetireYes, "wait 4");
		}
		Assert.True(UserData.Stamina < 3);
		run.Do(Stage, "wait 1", World0Stage0, "wait 1", Area0, "wait 1");
		Assert.Equal(0, UserData.Crystal);
		run.Do("send PopUpWindow/Base/ButtonYes OnClick", "wait 1");
		Assert.True(GameObject.Find("MenuShopBuyCrystal").activeSelf);
		run.Do("send MenuShopBuyCrystal/btnCloseObj OnClick", "wait 1",
			"send DebugMenu Open ETO_DebugMenu(Money+Crystal+FriendPoint)", "guitext 2 1", "gui addCrystalFree", "send DebugMenu Close", "wait 0.5");
		run.Do(Stage, "wait 1", World0Stage0, "wait 1", Area0, "wait 1", "send PopUpWindow/Base/ButtonYes OnClick", "wait 2");
		Assert.Equal(UserData.MaxStamina, UserData.Stamina);
		Assert.Equal(0, UserData.Crystal);
		Assert.Equal(0, (int)Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0]["crystals_free"]);
	}
}
