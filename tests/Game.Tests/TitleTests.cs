/*
 * Drives the title scene through the GameRun harness and checks both the game's static state and
 * the server's replies. The helpers build on each other: Fresh clears UserData and starts a new
 * run, Title waits for the start button, Registered presses it and waits for the terms, and Agreed
 * accepts them. Account creates a finished account directly through Api, so restore, resume and
 * login tests have a server row to work against. Tests that change environment variables or static
 * flags put them back in finally blocks, because UserData, SaveUser and VersionCheckManager are
 * static and live on into later tests of the collection.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>The Title scene's jobs, typed as the player would, against the server stand-in.</summary>
[Collection("server")]
public class TitleTests
{
	/// <summary>A fresh install: the user data a new process starts with (as the game's own data clear
	/// leaves it) and a new save folder.</summary>
	static GameRun Fresh()
	{
		// UserData is static, so without this clear a user id or tutorial id from an earlier test
		// in the same process would carry into the new run.
		UserData.Clear();
		return new GameRun();
	}

	/// <summary>A fresh run waited on until the title's start button takes clicks.</summary>
	static GameRun Title()
	{
		GameRun run = Fresh();
		// The log line only marks the switch into the title; the fixed wait covers the time until
		// BtnStart's collider is enabled, which the boot test asserts.
		run.WaitForLog("Title Manager switching");
		run.Do("wait 4");
		return run;
	}

	/// <summary>
	/// Presses start with no saved ids and returns once the user agreement state has been logged.
	/// </summary>
	static GameRun Registered()
	{
		GameRun run = Title().Do("send BtnStart OnClick");
		run.WaitForLog("ST.USER_AGREEMENT");
		return run.Do("wait 0.5");
	}

	/// <summary>
	/// Both toggles must be on before agree does anything (the terms test shows one toggle opens no
	/// popup); ButtonYes confirms the agree popup.
	/// </summary>
	static GameRun Agreed()
	{
		return Registered().Do("send Toggle1 OnClick", "send Toggle2 OnClick", "send buttonAgree OnClick", "wait 0.5", "send ButtonYes OnClick");
	}

	/// <summary>A finished account on the server: its user_status row.</summary>
	static JsonData Account(string name)
	{
		// Two calls are needed: register_tutorial returns a registration id, and register turns it
		// into an account with the given user data. Callers read user_id and game_id from the
		// returned row.
		string reg = Api("register_tutorial", "user_data", "{}")["id"].ToString();
		JsonData u = Api("register", "registration_id", reg, "user_data", "{\"user_name\":\"" + name + "\",\"use_deck\":2,"
			+ "\"monster_list_have\":\"0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,1;\",\"deck2\":\"1,2,3,0,0,0,1,1;\",\"leader_monster\":\"1,2,3,0,0,0,1,1;\","
			+ "\"monster_list_picture_books\":\"1,2;\"}");
		return u["user_status"][0];
	}


	/// <summary>
	/// GameObject.Find gives null for a missing object, so a missing path fails here as a
	/// NullReferenceException rather than as an assertion.
	/// </summary>
	static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static string PopupText() { return Find<UILabel>("LabelText").text; }

	[Fact]
	public void BootChecksTheVersionAndPushTokenThenOffersStart()
	{
		// After 1.5 seconds the splash logo is fully opaque; after two more seconds its alpha has
		// faded to zero or below.
		GameRun run = Fresh().Do("wait 1.5");
		Assert.Equal(1f, GameObject.Find("SplashLogo").renderer.material.color.a);
		run.Do("wait 2");
		Assert.True(GameObject.Find("SplashLogo").renderer.material.color.a <= 0f);
		run = Title();
		// The server reports 1.0.0, and no update is flagged, so the run goes on to the title.
		Assert.Equal("1.0.0", VersionCheckManager.new_version);
		Assert.False(VersionCheckManager.isNewVersion);
		Assert.True(run.Logged("push_update.php"));
		Assert.True(run.Logged("IEUpdateAPI::End"));
		Assert.True(GameObject.Find("BtnStart").collider.enabled);
		Assert.Equal(Localization.Localize("Button_login"), Find<UILabel>("labelStart").text);
	}

	[Fact]
	public void AnOlderAppThanTheServersShowsTheUpdatePopupAndGoesNoFurther()
	{
		// The app version comes from this variable here, so 0.9.0 makes the app older than the
		// server's 1.0.0.
		Environment.SetEnvironmentVariable("APP_VERSION_NAME", "0.9.0");
		try
		{
			GameRun run = Fresh();
			run.WaitForLog("Open Popup B");
			Assert.True(VersionCheckManager.isNewVersion);
			Assert.Equal(Localization.Localize("Version_Up_Text"), PopupText());
			run.Do("wait 6", "send ButtonYes OnClick");
			Assert.True(run.Logged("Application.OpenURL: https://play.google.com"));
			// After the update popup the run never reaches the title's switch.
			Assert.False(run.Logged("Title Manager switching"));
		}
		finally
		{
			Environment.SetEnvironmentVariable("APP_VERSION_NAME", null);
			// A new process starts without a pending update; nothing in the game clears it.
			typeof(VersionCheckManager).GetProperty("isNewVersion").SetValue(null, false);
		}
	}

	[Fact]
	public void StartWithNoSavedIdsRegistersAndOpensTheTerms()
	{
		GameRun run = Registered();
		// Registration stores the tutorial id in memory and in the saved user data, and the two
		// must agree.
		Assert.True(UserData.TutorialID > 0);
		Assert.Equal(UserData.TutorialID.ToString(), SaveUser.TutorialId);
		Assert.True(run.Logged("LoadURL(http://203.0.113.10/eto/web/view/terms/Terms_01.html)"));
		Assert.True(run.Logged("LoadURL(http://203.0.113.10/eto/web/view/terms/Terms_02.html)"));
	}

	[Fact]
	public void TermsAgreeNeedsBothTogglesAndDisagreeGoesBackToTheStart()
	{
		// With only Toggle1 on, agree opens no popup. Disagree and Yes then return to LOAD_AFTER
		// with the agreement unsaved and the restore button shown.
		GameRun run = Registered().Do("send Toggle1 OnClick", "send buttonAgree OnClick", "wait 0.5");
		Assert.Null(GameObject.Find("PopUpWindow"));
		run.Do("send BtnDisagree OnClick", "wait 0.5", "send ButtonYes OnClick", "wait 1.5");
		Assert.Equal(GameState.LOAD_AFTER, Find<TitleManager>("TitleManager").GetState());
		Assert.Null(GameObject.Find("UserAgreement"));
		Assert.False(SaveUser.IsUserAgreement);
		Assert.NotNull(GameObject.Find("BtnRestore"));

		// Only Toggle2 is clicked on the second try, so the agree goes through only if Toggle1
		// stayed on from the first attempt. The unchanged tutorial id shows that no second
		// registration happened.
		long id = UserData.TutorialID;
		run.Do("send BtnStart OnClick", "wait 0.5", "send Toggle2 OnClick", "send buttonAgree OnClick", "wait 0.5", "send ButtonYes OnClick");
		run.WaitForLog("new appUrl");
		Assert.True(SaveUser.IsUserAgreement);
		Assert.Equal(id, UserData.TutorialID);
	}

	[Fact]
	public void DownloadFetchesEveryListedBundleAndShowsTheCount()
	{
		GameRun run = Agreed();
		run.WaitForLog("END");
		// The appVersion file lists one more top-level entry than there are bundles, so a file
		// with 5 entries means 4 bundles, and the title's max-count label must show that number.
		string data = Path.Combine(Application.persistentDataPath, "data");
		string list = File.ReadAllText(Path.Combine(data, "appVersion"));
		int bundles = LitJson.JsonMapper.ToObject(list).Count - 1;
		Assert.True(bundles > 1);
		Assert.Equal(bundles.ToString(), GameObject.Find("TitleManager").GetComponent<TitleManager>().bundle_maxnum.text);
		Assert.True(File.Exists(Path.Combine(data, "BundleList")));
		Assert.NotNull(AssetBundleManager.Instance.GetObject("TableEventStage"));
		// The sound bundle's clips are registered with it, and the title's BGM starts.
		Assert.True(GameObject.Find("SoundUtil").GetComponents<AudioSource>().Single(s => s.clip.name == "Title").isPlaying);
	}

	[Fact]
	public void AFailedDownloadShowsPopup11AndRetries()
	{
		GameRun run = Registered();
		// The current server address is kept so the finally block can restore it. Port 9 on
		// loopback makes the download fail.
		string server = Environment.GetEnvironmentVariable("GAME_SERVER");
		Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:9");
		try
		{
			run.Do("send Toggle1 OnClick", "send Toggle2 OnClick", "send buttonAgree OnClick", "wait 0.5", "send ButtonYes OnClick", "wait 2");
			// If no popup appears, the test fails with the player's dump so the screen state can
			// be seen.
			if (GameObject.Find("PopUpWindow") == null) Assert.Fail(Player.Show());
			Assert.Equal(2, Find<PopUPWindow>("PopUpWindow").popupID);
			Assert.StartsWith("通信に失敗しました", PopupText());
		}
		finally { Environment.SetEnvironmentVariable("GAME_SERVER", server); }
		// The address is restored before Yes, so the retry reaches the working server and the run
		// goes on to the main menu.
		run.Do("send ButtonYes OnClick");
		run.WaitForLog("SceneRoot:Awake MainMenu", 20);
	}

	[Fact]
	public void ANewPlayerReachesTheMainMenuWithTheServersAnswers()
	{
		GameRun run = Agreed();
		run.WaitForLog("SceneRoot:Awake MainMenu", 20);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// After a full start the version the app runs equals the one the server reports.
		Assert.Equal(VersionCheckManager.now_version, VersionCheckManager.new_version);
		Assert.Equal(AssetBundleManager.AssetBundleProgress.END_LOAD, AssetBundleManager.Instance.bundleProgress);
		Assert.True(UserData.TutorialID > 0);
		Assert.NotNull(TableEventStage.single);
	}

	[Fact]
	public void ASavedAccountResumesFromUserStatusIntoUserData()
	{
		// Relaunch with only a saved user id makes the title resume the account from its
		// user_status row.
		string id = Account("Resumer")["user_id"].ToString();
		GameRun run = Fresh().Do("wait 1").Relaunch(id);
		run.WaitForLog("GetUserStatusCallback");
		Assert.Equal(uint.Parse(id), UserData.UserID);
		Assert.Equal("Resumer", UserData.PlayerName);
		run.Do("wait 8", "send BtnStart OnClick");
		run.WaitForLog("CoroutineSceneOut", 20);
		// Account saved two monster_list_have entries, so two monsters come back. use_deck 2 on
		// the server becomes deckIndex 1 locally, and the picture book string "1,2;" becomes the
		// list {1, 2}.
		Assert.Equal(2, UserData.GetMonsterList().Count);
		Assert.Equal(1, UserData.myParty.deckIndex);
		Assert.Equal(new[] { 1, 2 }, UserData.myPictureBookList);
		Assert.True(run.Logged("Error_code : 0"));
		run.WaitForLog("SceneRoot:Awake MainMenu");
	}

	[Fact]
	public void RestoreByGameIdRefusesAWrongPasswordAndOtherwiseReplacesTheLocalUser()
	{
		JsonData account = Account("Restorer");
		string gid = account["game_id"].ToString(), uid = account["user_id"].ToString();
		// Sets the account's restore password on the server.
		Api("np_update", "user_id", uid, "np", "pass1234");
		// The game id is typed into three boxes: its first three characters, the next three, and
		// the rest, so "123456789" becomes "123", "456" and "789".
		string[] typeId = { "send box1_label OnInput \"" + gid.Substring(0, 3) + "\"", "send box2_label OnInput \"" + gid.Substring(3, 3) + "\"",
			"send box3_label OnInput \"" + gid.Substring(6) + "\"" };
		GameRun run = Title().Do("send BtnRestore OnClick", "wait 0.2").Do(typeId).Do("send passwd_lavel OnInput wrong123", "send ok_btn OnClick", "wait 0.5");
		Assert.Equal(Localization.Localize("MenuEtcDR_RestoreNgStr"), PopupText());

		// back_btn closes the refusal, and the whole form is filled in again with the right
		// password.
		run.Do("send back_btn OnClick", "wait 0.2", "send BtnRestore OnClick", "wait 0.2").Do(typeId).Do("send passwd_lavel OnInput pass1234", "send ok_btn OnClick");
		run.WaitForLog("GetUserStatusCallback");
		Assert.Equal(uid, SaveUser.UserId);
		Assert.Equal("Restorer", UserData.PlayerName);
		Assert.NotEqual("", SaveUser.Token);
	}

	[Fact]
	public void FacebookLoginOfAnotherAccountAsksThenSwitchesToIt()
	{
		string uid = Account("FbOwner")["user_id"].ToString();
		// Links the account to this Facebook id, and the environment variable makes the Facebook
		// login return it. The finally block clears the variable and logs out so the next test
		// starts with no Facebook session.
		Api("login_facebook", "user_id", uid, "fbid", "700001");
		Environment.SetEnvironmentVariable("FB_STUB_USER_ID", "700001");
		try
		{
			GameRun run = Title().Do("send FaceBookLoginBtn OnClick", "wait 1");
			Assert.Equal(36001, Find<PopUPWindow>("PopUpWindow").popupID);
			run.Do("send ButtonYes OnClick");
			run.WaitForLog("FacebookAccountChangeCallback");
			Assert.Equal(uid, SaveUser.UserId);
			Assert.Equal("700001", SaveUser.FacebookID);
			Assert.Equal("FbOwner", UserData.PlayerName);
			run.Do("wait 1", "send BtnStart OnClick");
			run.WaitForLog("SceneRoot:Awake MainMenu", 20);
		}
		finally { Environment.SetEnvironmentVariable("FB_STUB_USER_ID", null); FB.Logout(); }
	}

	[Fact]
	public void FacebookLoginOfATutorialFromAnOlderAppResetsItsTutorialOnTheServer()
	{
		// The registration is saved as made by app 0.9.0 at chapter 5. After the Facebook login
		// the server row must show 1.0.0 and chapter 0.
		string reg = Api("register_tutorial", "user_data", "{\"app_version\":\"0.9.0\",\"tutorial_num\":5}")["id"].ToString();
		Environment.SetEnvironmentVariable("FB_STUB_USER_ID", "700002");
		try
		{
			GameRun run = Fresh().Do("wait 1").Relaunch("", reg);
			run.WaitForLog("Title Manager switching");
			run.Do("wait 4", "send FaceBookLoginBtn OnClick");
			run.WaitForLog("Tutorial Update Api callback calling.");
			JsonData row = Api("user_registration_get", "registration_id", reg)["user_registration"][0];
			Assert.Equal("1.0.0", row["app_version"].ToString());
			Assert.Equal("0", row["tutorial_num"].ToString());
		}
		finally { Environment.SetEnvironmentVariable("FB_STUB_USER_ID", null); FB.Logout(); }
	}

	[Fact]
	public void ATokenTheServerNoLongerKnowsClearsTheDataAndRestarts()
	{
		JsonData account = Account("Moved");
		string uid = account["user_id"].ToString();
		Api("np_update", "user_id", uid, "np", "pass1234");
		// Logging in by game id on the server gives the account a new token, so a relaunch with
		// "old-token" is refused.
		Api("login_gameid", "game_id", account["game_id"].ToString(), "lp", "pass1234");
		GameRun run = Fresh().Do("wait 1").Relaunch(uid, "", "old-token");
		run.WaitForLog("Token error 99007");
		run.Do("wait 1");
		Assert.Equal(string.Format(Localization.Localize("DataClear_ID_Pas"), UserData.PlayerName), PopupText());
		run.Do("send ButtonYes OnClick");
		run.WaitForLog("SceneRoot:Awake DeleteScene");
		run.WaitForLog("Title Manager switching");
		// After the data clear and restart, the saved user id is no longer the old account's and
		// the token is empty.
		Assert.NotEqual(uid, SaveUser.UserId);
		Assert.Equal("", SaveUser.Token);
	}

	[Fact]
	public void OnlyAPauseOfMoreThanThreeHoursRestartsTheGame()
	{
		// A two-second pause must not restart the game.
		GameRun run = Title().Do("pause 2", "wait 0.5");
		Assert.False(run.Logged("SceneRoot:Awake DeleteScene"));
		Engine.SendToAll("OnApplicationPause", true);
		// The device clock moves on five hours while the app sleeps.
		ResumeManager resume = Find<ResumeManager>("ResumeManager");
		// PauseStartTime is private, so reflection moves it five hours back before the resume
		// event, instead of waiting.
		typeof(ResumeManager).GetField("PauseStartTime", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(resume, DateTime.Now.AddHours(-5));
		Engine.SendToAll("OnApplicationPause", false);
		run.WaitForLog("SceneRoot:Awake DeleteScene");
		run.WaitForLog("SceneRoot:Awake Title");
	}

	[Fact]
	public void TheBackKeyAtTheTitleAsksToQuitAndWorksAgainAfterNo()
	{
		// Escape opens the quit popup. No closes it, and Escape must open it again; Yes then sets
		// the player's Quit flag.
		GameRun run = Title().Do("key Escape", "wait 1");
		Assert.Equal("ゲームを終了しますか？", PopupText());
		run.Do("send ButtonNo OnClick", "wait 1.5");
		Assert.Null(GameObject.Find("PopUpWindow"));
		run.Do("key Escape", "wait 1");
		Assert.Equal("ゲームを終了しますか？", PopupText());
		run.Do("send ButtonYes OnClick");
		Assert.True(run.Player.Quit);
	}
}
