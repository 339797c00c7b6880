/*
 * Plays a new account's tutorial chapter by chapter, the way a player would, and checks each
 * chapter against the server's saved registration. NewPlayer goes through the title into the main
 * menu. Resume instead seeds the server with a tutorial registration at a chosen chapter and saved
 * text, then relaunches with that registration id, so each test can start in the middle of the
 * tutorial. Saved and Registration read the server row for the current tutorial id, and Popup
 * reads the tutorial popup only while it is on screen. The field and battle test reads manager
 * fields through Get and picks touches and drags from the tutorial's progress code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using static GameRun;
using static FieldTests;
using static Constants.FieldTutorialProgressDefine;

/// <summary>The tutorial of a new account, typed as the player would, against the server stand-in.</summary>
[Collection("server")]
public class TutorialTests
{
	/// <summary>
	/// Most tutorial steps are confirmed with the popup's yes button.
	/// </summary>
	const string Ok = "send ButtonYes OnClick";

	/// <summary>A new player from the start (README's commands) to the main menu, where the tutorial begins.</summary>
	static GameRun NewPlayer()
	{
		UserData.Clear();
		GameRun run = new GameRun().Do("wait 9", "send BtnStart OnClick", "wait 1", "send Toggle1 OnClick", "send Toggle2 OnClick",
			"send buttonAgree OnClick", "wait 1", Ok);
		run.WaitForLog("Call Menu MenuHome", 20);
		return run.Do("wait 1");
	}

	/// <summary>The saved state of a tutorial account after the partner select (partner Drip Newt, party 7, 8, 12).</summary>
	const string FirstParty = "1_3300_1_0_0_100_0_0_0_0,2,1,0,0,0,1,0;1,7,1,0,0,0,1,0;2,8,1,0,0,0,1,0;3,12,1,0,0,0,1,0;_0,2,1,0,0,0,1,0;1,7,1,0,0,0,1,0;"
		+ "2,8,1,0,0,0,1,0;3,12,1,0,0,0,1,0;_0_0_0_0_2,7,8,12";

	/// <summary>A tutorial account saved on the server at this chapter starts the app again on its device: Title, start, main menu.</summary>
	static GameRun Resume(long chapter, string text = FirstParty)
	{
		// The chapter and the saved text are spliced into the registration's JSON. With an empty
		// user id and this registration id, the relaunch resumes the tutorial account.
		string reg = Api("register_tutorial", "user_data", "{\"app_type\":0,\"app_version\":\"1.0.0\",\"tutorial_num\":" + chapter
			+ ",\"tutorial_text\":\"" + text + "\"}")["id"].ToString();
		UserData.Clear();
		GameRun run = new GameRun().Do("wait 1").Relaunch("", reg);
		run.WaitForLog("Title Manager switching");
		run.Do("wait 4", "send BtnStart OnClick");
		run.WaitForLog("Call Menu MenuHome", 20);
		return run.Do("wait 1");
	}

	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
	/// <summary>The text of the tutorial's popup while it is shown (it hides by moving away).</summary>
	static string Popup()
	{
		GameObject p = GameObject.Find("TutorialPopup");
		// The popup is hidden by moving it away, so any position other than the origin counts as
		// hidden and returns null.
		return p.transform.localPosition == Vector3.zero ? Text("TutorialPopup/Base/LabelText") : null;
	}
	/// <summary>
	/// The chapter number saved on the server for the current tutorial id.
	/// </summary>
	static string Saved() { return Registration(UserData.TutorialID)["tutorial_num"].ToString(); }
	static int[] Party() { return UserData.myParty.monsters.Select(m => m.monsterID).ToArray(); }
	static int Owned(int id) { return UserData.GetMonsterList().Count(m => m.monsterID == id); }
	static JsonData Registration(long id) { return Api("user_registration_get", "registration_id", id.ToString())["user_registration"][0]; }

	[Fact]
	public void ThePartnerPickedAtTheStartMakesTheFirstPartyAndTheChapterIsSaved()
	{
		// A new account must reach the home screen without logging any exception.
		GameRun run = NewPlayer();
		// The first box's party (UserData.CreateParty) shows on the home without an error.
		Assert.False(run.Logged("Exception"));
		Assert.Equal(Localization.Localize("Tuto_GameStart"), Popup());
		run.Do(Ok, "wait 1", Ok, "wait 1");
		Assert.Equal("MenuPartnerSelect", UIController.Instance.CurrentStringID);
		Assert.Equal("Ember Pup", Text("labelName"));
		// BtnR moves to the next partner. Decide followed by No backs out, so nothing is owned and
		// the chapter stays at TUTO_START.
		run.Do("send BtnR OnClick", "send BtnDecide OnClick", "wait 1", "send ButtonNo OnClick", "wait 1");
		Assert.Equal("Breeze Kit", Text("labelName"));
		Assert.Equal(0, Owned(3));
		Assert.Equal(Tutorial.TUTO_START.ToString(), Saved());

		// Deciding and confirming makes monster 3 lead the first party and saves the battle
		// chapter.
		run.Do("send BtnDecide OnClick", "wait 1", Ok, "wait 2");
		Assert.Equal(new[] { 3, 7, 8, 12 }, Party());
		JsonData saved = Registration(UserData.TutorialID);
		Assert.Equal(Tutorial.TUTO_BATTLE.ToString(), saved["tutorial_num"].ToString());
		Assert.StartsWith("2_", saved["tutorial_text"].ToString());
		Assert.Equal(Localization.Localize("Tuto_BattleReady"), Popup());
	}

	[Fact]
	public void TheNameAtTheTutorialsEndRegistersTheAccountUnlessItIsEmptyOrRefused()
	{
		GameRun run = Resume(Tutorial.TUTO_NAME).Do(Ok, "wait 1");
		Assert.Equal("MenuUserNameSetting", UIController.Instance.CurrentStringID);
		// OK with no input only logs it and opens no popup. A name of spaces gives the name error
		// and registers no user.
		run.Do("send BtnOK OnClick", "wait 1");
		Assert.True(run.Logged("input :..."));
		Assert.Null(GameObject.Find("PopUpWindow"));
		run.Do("send NameInput OnInput \"   \"", "send BtnOK OnClick", "wait 1");
		Assert.Equal(Localization.Localize("Name_input_error"), Text("PopUpWindow/Base/LabelText"));
		Assert.Equal(0u, UserData.UserID);

		// A real name registers the account: a user id is issued and saved, the saved tutorial id
		// becomes "0", and the tutorial ends at the home screen.
		run.Do(Ok, "wait 1", "send NameInput OnInput Tester", "send BtnOK OnClick", "wait 2");
		Assert.Equal("Tester", UserData.PlayerName);
		Assert.True(UserData.UserID > 0);
		Assert.Equal(UserData.UserID.ToString(), SaveUser.UserId);
		Assert.Equal("0", SaveUser.TutorialId);
		Assert.Equal(Tutorial.TUTO_END, UserData.TutorialNum);
		Assert.Equal("MenuHome", UIController.Instance.CurrentStringID);
		Assert.Equal(new[] { 2, 7, 8, 12 }, Party());
	}

	/// <summary>After the quest, in short: the first party and a Shade Bat (the quest's own drops vary with its egg).</summary>
	static readonly string AfterQuest = FirstParty.Replace("3,12,1,0,0,0,1,0;_0,2", "3,12,1,0,0,0,1,0;4,9,1,0,0,0,1,0;_0,2");

	[Fact]
	public void ThePartyEditBuildUpAndEvolutionChaptersEachSaveTheirProgress()
	{
		// In party edit, the second slot's monster 7 is swapped for the Shade Bat (9) that
		// AfterQuest adds.
		GameRun run = Resume(Tutorial.TUTO_PARTY, AfterQuest);
		Assert.Equal(Localization.Localize("Tuto_PartyEditA"), Popup());
		run.Do(Ok, "wait 1", "send Party0/WindowParty/MonsterInfoList/1 OnClick", "wait 0.5", "send ListMonster_04 OnClick", "wait 1");
		Assert.Equal(new[] { 2, 9, 8, 12 }, Party());
		Assert.Equal(Tutorial.TUTO_BUILD.ToString(), Saved());

		Assert.Equal(Localization.Localize("Tuto_SyntheticReady"), Popup());
		run.Do(Ok, "wait 1", "send ListMonster_00 OnClick", "wait 0.5", "send BtnSel OnClick", "wait 0.5");
		// After the build-up selection, two of the tutorial's synthesis monster are owned.
		Assert.Equal(2, Owned(TableTutorialSetting.GetSynMonsterID()));
		Assert.Equal(Localization.Localize("Tuto_SyntheticC"), Popup());
		// The build-up uses one monster 7 as material and brings monster 2 to level 10.
		run.Do(Ok, "wait 1", "send ListMonster_05 OnClick", "wait 0.5", "send BtnBuildUp OnClick", "wait 1", "send BtnSkip OnClick", "wait 1");
		Assert.Equal(1, Owned(7));
		Assert.Equal(10, UserData.GetMonsterList().First(m => m.monsterID == 2).level);
		Assert.Equal(Tutorial.TUTO_EVO.ToString(), Saved());

		Assert.Equal(Localization.Localize("Tuto_EvolutionReady"), Popup());
		run.Do(Ok, "wait 1", "send ListMonster_00 OnClick", "wait 0.5", "send BtnSel OnClick", "wait 0.5", Ok, "wait 1", "send BtnEvolution OnClick", "wait 9",
			"send Touch_Btn OnClick", "wait 1", "send DetailBackground OnClick", "wait 0.5", "send MenuMonsterEvolution/BtnBack OnClick", "wait 1");
		Assert.Equal(Localization.Localize("Tuto_EvolutionE"), Popup());
		// After evolving, monster 2 is gone and monster 5 is owned instead.
		run.Do(Ok, "wait 2");
		Assert.Equal(0, Owned(2));
		Assert.Equal(1, Owned(5));
		Assert.Equal(Tutorial.TUTO_GATYA.ToString(), Saved());
		Assert.Equal(Localization.Localize("Tuto_GatyaA"), Popup());
	}

	[Fact]
	public void TheCapsuleToyAndHoroscopeChaptersGiveAMonsterAndTheSignThenAskForTheName()
	{
		GameRun run = Resume(Tutorial.TUTO_GATYA, AfterQuest);
		int owned = UserData.GetMonsterList().Count;
		run.Do(Ok, "wait 1", "send TutorialSingle OnClick", "wait 1", "send MenuCapsuleToysEffect OnClick", "wait 3", "send screenCollider OnClick", "wait 4",
			"send button_OK OnClick", "wait 1", "send DetailBackground OnClick", "wait 1");
		// The single capsule draw adds exactly one monster.
		Assert.Equal(owned + 1, UserData.GetMonsterList().Count);
		Assert.Equal(Localization.Localize("Tuto_GatyaC"), Popup());
		run.Do(Ok, "wait 2");
		Assert.Equal(Tutorial.TUTO_FORTUNE.ToString(), Saved());

		Assert.Equal(Localization.Localize("Tuto_FortuneA"), Popup());
		run.Do(Ok, "wait 1", "send objTitleLogo OnClick", "wait 1", "send Zodiac3 OnClick", "wait 8");
		Assert.Equal(Localization.Localize("Tuto_FortuneB"), Popup());
		// user_rankID is one-based and the zodiac objects are zero-based, so rank 4 means clicking
		// Zodiac3.
		run.Do(Ok, "wait 1", "send Zodiac" + (SOLNERENDivination.user_rankID - 1) + " OnClick", "wait 1");
		Assert.Equal("HoroscopeResultPanel", UIController.Instance.CurrentStringID);
		run.Do("send okButton OnClick", "wait 1", Ok, "wait 2");
		Assert.Equal(Tutorial.TUTO_NAME.ToString(), Saved());
		// The ninth underscore-separated field of the saved text must be "3".
		Assert.Equal("3", Registration(UserData.TutorialID)["tutorial_text"].ToString().Split('_')[8]);
		Assert.Equal(Localization.Localize("Tuto_UserSaveReady"), Popup());
	}

	/// <summary>One battle turn: the hand's cards of its most common element (the boss lesson's heal cards too) dragged into the first slot.</summary>
	static void Turn(GameRun run)
	{
		// The manager's hand is read as a plain Array, and each of the five cards' elements is
		// read from it.
		Array hand = (Array)Get(UnityEngine.Object.FindObjectOfType<BattleManagerScript>(), "m_HandCard");
		int[] el = Enumerable.Range(0, 5).Select(i => (int)Get(hand.GetValue(i), "m_Element")).ToArray();
		// The element is sorted by how often it appears, and a stable sort keeps hand order on
		// ties: for elements [2,1,2,3,1], 2 and 1 both appear twice, and 2 comes first.
		int best = el.OrderByDescending(e => el.Count(x => x == e)).First();
		for (int i = 0; i < 5; i++)
			if (el[i] == best) run.Do("drag " + (64 + 125 * i) + " 255 64 376");
		run.Do("wait 3");
	}

	[Fact]
	public void ThePracticeQuestTeachesTheFieldAndTheBattlesThenItsClearSavesTheChapter()
	{
		GameRun run = Resume(Tutorial.TUTO_BATTLE).Do(Ok);
		run.WaitForLog("SceneRoot:Awake FieldScene");
		run.Do("wait 6");
		var seen = new List<int>();
		TutorialFieldManager field = UnityEngine.Object.FindObjectOfType<TutorialFieldManager>();
		// At most 120 rounds; each round reads the progress code and gives the input that state
		// waits for.
		for (int k = 0; k < 120 && field.GetTutorialProgress() != WAIT_END; k++)
		{
			int p = field.GetTutorialProgress();
			seen.Add(p);
			TutorialManager tm = UnityEngine.Object.FindObjectOfType<TutorialManager>();
			// Codes 1000 to 1999 are taken as messages and are closed by touching the screen
			// centre.
			if (p >= 1000 && p < 2000) run.Do("touch 320 352", "wait 1.5");
			else if (p < 1000) run.Do(Touch(k % 5, k / 5 % 5), "wait 2");
			else if (p == WAIT_ENEMYSELECT) run.Do(Touch((int)Get(tm, "OpeningMassEnemyX"), (int)Get(tm, "OpeningMassEnemyY")), "wait 3");
			else if (p == WAIT_BOSSSELECT) run.Do(Door, "wait 3");
			else if (p == WAIT_BOSS_USE_ACTIVESKILL) run.Do("touch 577 160", "wait 1");
			else if (p == WAIT_BOSS_SKILL_BUTTON_ON) run.Do("touch 320 269", "wait 1");
			else if (p >= WAIT_FIRSTENEMY_FIRST && p != PLAYING_EXAMPLE) Turn(run);
			else run.Do("wait 2");
		}
		// On failure, the message lists every code seen and the current one.
		Assert.True(field.GetTutorialProgress() == WAIT_END, string.Join(",", seen) + " now " + field.GetTutorialProgress());
		// Every listed state must have been seen at least once; their order is not checked.
		Assert.Subset(new HashSet<int>(seen), new HashSet<int> { SEARCHING_COIN, SEARCHING_ENEMY, WAIT_ENEMYSELECT, PLAYING_EXAMPLE, WAIT_FIRSTENEMY_FIRST, MESSAGE_SUCCESS_ATTACK, MESSAGE_BATTLE_END,
			SEARCHING_SPHEAL, SEARCHING_HPHEAL, SEARCHING_EGG, SEARCHING_KEY, WAIT_BOSSSELECT, MESSAGE_DOOR_TOUCH, WAIT_BOSS_FIRST_TURN, WAIT_BOSS_SECOND_TURN,
			WAIT_BOSS_USE_ACTIVESKILL, WAIT_BOSS_SKILL_BUTTON_ON, WAIT_BOSS_ENDEFFECT_SKILL, WAIT_BOSS_KILL, MESSAGE_CLEAR });

		ClearManager clear = UnityEngine.Object.FindObjectOfType<ClearManager>();
		// At most 12 presses while still in the field. Clear step 11 gets LevelUpOk and any other
		// step ResultOk.
		for (int k = 0; k < 12 && Application.loadedLevelName == "FieldScene"; k++)
			run.Do((int)Get(clear, "ClearStep") == 11 ? LevelUpOk : ResultOk, "wait 1");
		run.Do("wait 2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(Tutorial.TUTO_PARTY.ToString(), Saved());
		// The saved monsters: the first party's four and what the quest brought home (the two battles' drops and the egg).
		Assert.Equal(7, Registration(UserData.TutorialID)["tutorial_text"].ToString().Split('_')[9].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Length);
		Assert.Equal(Localization.Localize("Tuto_PartyEditA"), Popup());
	}
}
