/*
 * Drives a returning account, via Home, from the main menu through pause, quit and restart, the
 * debug menu's pages and each test scene, typing commands to the Player as a user would. Results
 * are read back from UserData, the scene tree, the server's answers and Debug.History.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>The save file through the Player, the debug menu pages and the test scenes.</summary>
[Collection("server")]
public class DebugTests
{
	/// <summary>A player registered on the server starts the game again and goes from the title to the main menu.</summary>
	static GameRun Home()
	{
		// One monster entry, reused below as the deck, the leader and the owned list, so the
		// account starts with a party.
		string unit = "1,1,5,0,0,0,1,0;";
		GameRun run = Returning("{\"user_name\":\"Debugger\",\"money\":500,\"use_deck\":1,\"deck1\":\"" + unit
			+ "\",\"leader_monster\":\"" + unit + "\",\"monster_list_have\":\"" + unit + "\",\"monster_list_picture_books\":\"1\",\"tutorial_num\":100}");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		return run;
	}

	[Fact]
	public void PauseAndQuitSaveTheUserFileAndARestartResumesTheAccount()
	{
		GameRun run = Home();
		// Taken before the restart so the resumed account can be checked to be the same one.
		uint user = UserData.UserID;
		// Changed only in memory, so finding it again after Restart shows that the pause wrote the
		// save file.
		SaveUser.Token = "kept on pause";
		run.Do("pause 0").Restart().ToMenu();
		Assert.Equal("kept on pause", SaveUser.Token);
		Assert.True(run.Logged("GetUserStatusCallback"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(user, UserData.UserID);
		Assert.Equal("Debugger", UserData.PlayerName);

		SaveUser.Token = "kept on quit";
		run.Do("quit");
		Assert.True(run.Player.Quit);
		run.Player.Boot();
		Assert.Equal("kept on quit", SaveUser.Token);
	}

	/// <summary>
	/// Gives the latest history line with the given prefix, or null, reading under the lock the
	/// tests take on Debug.History.
	/// </summary>
	static string Last(string start) { lock (Debug.History) return Debug.History.LastOrDefault(l => l.StartsWith(start)); }

	[Fact]
	public void ADebugPageButtonPostsToUserStatusUpdate()
	{
		GameRun run = Home();
		long money = UserData.Money;
		Assert.Equal("", run.Player.Command("send DebugMenu Open ETO_DebugMenu(Money+Crystal+FriendPoint)"));
		Assert.Equal("", run.Player.Command("guitext 0 700"));
		// A stray letter in another amount's box stops no send.
		Assert.Equal("", run.Player.Command("guitext 1 7x"));
		Assert.Equal("", run.Player.Command("gui addCoin"));
		run.WaitForLog("result:::");
		Assert.Equal(money + 700, UserData.Money);
		// "result:::" is 9 characters, so Substring(9) leaves the JSON after it; the server's
		// user_status[0].money must also be the old amount plus 700.
		Assert.Equal(money + 700, (int)JsonMapper.ToObject(Last("result:::").Substring(9))["user_status"][0]["money"]);
	}

	[Fact]
	public void TheResetPageRestartsAtTheTitle()
	{
		Home().Do("send DebugMenu Open ゲームリセット", "gui リ　セ　ッ　ト", "wait 2");
		Assert.Equal("Title", Application.loadedLevelName);
	}

	[Fact]
	public void TheMaintenancePageShowsAndHidesTheMaintenancePopup()
	{
		GameRun run = Home().Do("send DebugMenu Open メンテナンス画面操作", "gui メンテ表示", "wait 0.5");
		Assert.Equal("ただいまメンテナンス中です。", GameObject.Find("PopUpWindow/Base/LabelText").GetComponent<UILabel>().text);
		run.Do("gui メンテ非表示", "wait 0.5");
		Assert.Null(GameObject.Find("PopUpWindow"));
	}

	[Fact]
	public void MonstersAddedOnTheDebugPageAreInTheBoxAfterARestart()
	{
		GameRun run = Home().Do("send DebugMenu Open ETO_DebugMenu(Monster Add)", "guitext 0 3", "guitext 1 5", "guitext 2 0", "gui Add Monster", "wait 1",
			"guitext 0 7", "guitext 1 2", "gui Add Monster", "wait 1");
		run.Restart().ToMenu();
		// After the restart the list holds the account's starting monster and both added ones, in
		// this order: 3 at level 5, then 7 at level 2.
		Assert.Equal(new[] { "1 5", "3 5", "7 2" }, UserData.GetPostDBMonsterList().Select(m => m.monsterID + " " + m.level));
	}

	static GameObject Find(string path) { return GameObject.Find(path); }

	[Fact]
	public void EachTestSceneLoadsAndRunsItsOwnWork()
	{
		// The title's download brings the tables and bundles the test scenes use.
		GameRun run = Home();
		int start;
		// Marks where this test's log lines start, so the check at the end sees only exceptions
		// raised in these scenes.
		lock (Debug.History) start = Debug.History.Count;
		// Loads through the _SceneManager object and fails at once if the scene is not the loaded
		// level after 0.2 s.
		void Load(string scene) { run.Do("send _SceneManager LoadLevel " + scene, "wait 0.2"); Assert.Equal(scene, Application.loadedLevelName); }

		Load("SoundTest");
		Assert.Equal("", run.Player.Command("gui SE01"));
		Assert.Equal(new[] { "SE01" }, Find("SoundUtil").GetComponents<AudioSource>().Where(s => s.isPlaying).Select(s => s.clip.name));

		Load("BossEffectTest");
		Assert.Null(Find("BossEffectObjects"));
		run.Do("gui 演出開始", "wait 0.5");
		Assert.True(Find("BossEffectObjects/FeedRed").GetComponent<UISprite>().alpha > 0.5f);

		Load("ClearEffectTest");
		Assert.False(run.Logged("ClearEffectScript Awake()"));
		run.Do("gui 演出開始", "wait 0.3");
		Assert.True(run.Logged("ClearEffectScript Awake()"));
		Assert.True(Find("ClearEffect/ClearStringSprite").activeSelf);

		Load("EnemyObjectTest");
		Assert.Equal("enemy_M_97", Find("AllObject/EnemyObject/EnemySprite").GetComponent<UISprite>().spriteName);
		run.Do("gui 演出開始", "wait 0.2");
		Assert.True(Find("AllObject/EnemyObject/DeadLights").activeSelf);
		Assert.Null(Find("AllObject/EnemyObject/EnemySprite"));

		Load("TimerTest");
		Assert.Equal("countdown_5", Find("TimerObjects/TimerNum").GetComponent<UISprite>().spriteName);

		Load("Tutotest");
		// Held before Button8 so the arrow can still be checked once it is hidden.
		GameObject arrow = Find("_Tutorial_Arrow");
		run.Do("send Tutotest Button8");
		Assert.False(arrow.activeSelf);
		lock (Debug.History) Assert.DoesNotContain(Debug.History.Skip(start), l => l.StartsWith("Exception"));
	}
}
