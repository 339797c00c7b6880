using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;
using static FieldTests;
using Random = UnityEngine.Random;

/// <summary>The field's panels and floor retry and the battle's rules, touched as the player would, on a floor laid
/// out the same each time.</summary>
[Collection("server")]
public class FieldRuleTests
{
	/// <summary>Runs frames, the engine's random source restarting from the seed before each, until done: each roll the
	/// game makes in them comes from the seed's first draws.</summary>
	static void Seeded(GameRun run, int seed, Func<bool> done)
	{
		for (int i = 0; i < 300 && !done(); i++) { Random.seed = seed; run.Player.Wait(0.01f); }
		Assert.True(done());
	}

	/// <summary>The first seed whose draws pass the check (which draws as the game does); the source is left on it.</summary>
	static int Seed(Func<bool> ok)
	{
		for (int s = 0; ; s++) { Random.seed = s; if (ok()) { Random.seed = s; return s; } }
	}

	static void Until(GameRun run, Func<bool> done, float seconds = 30)
	{
		for (float t = 0; t < seconds && !done(); t += 0.1f) run.Player.Wait(0.1f);
		Assert.True(done());
	}

	/// <summary>Stage select to the field as FieldTests.Field does, with the helper made a friend (so always offered), the
	/// first floor laid out from seed 3: enemies at (0,0) and (0,3) yellow, (4,3) blue, heal (3,0), egg (1,0), key (0,2)
	/// (column, row).</summary>
	static GameRun Floor(Action<GameRun> setup = null)
	{
		GameRun run = NewPlayer();
		if (setup != null) setup(run);
		Befriend(helperId);
		LevelUp(run).Do(Stage, "wait 1", World0Stage0, "wait 1", Area0, "wait 1");
		run.Do(Helper0(run), "wait 1", Go);
		run.WaitForLog("SceneRoot:Awake FieldScene");
		Seeded(run, 3, () => FM != null && FieldStep >= 11);
		Until(run, () => FieldStep == 50);
		Assert.Equal("45020 00101 60013 40004 00001", string.Join(" ", Enumerable.Range(0, 5).Select(y => string.Concat(Enumerable.Range(0, 5).Select(x => Cell(x, y).m_Type)))));
		Assert.Equal(new[] { 1, 1, 0 }, new[] { Cell(0, 0).m_Danger, Cell(0, 3).m_Danger, Cell(4, 3).m_Danger });
		return run;
	}

	static void Open(GameRun run, int x, int y)
	{
		run.Do(Touch(x, y));
		Until(run, () => FieldStep == 50, 5);
	}

	static string EnemyCount { get { return GameObject.Find("GetEnemyNumLabel").GetComponent<UILabel>().text; } }
	static bool CapturedIcon(int i) { return ((UISprite[])Get(UnityEngine.Object.FindObjectOfType<DropEnemyViewManager>(), "IconObjectSprite"))[i].gameObject.activeSelf; }

	[Fact]
	public void OnceTheSpIsSpentEachPanelCostsAFifthOfTheMaxHpButLeavesOneAndTheHealPanelRestoresHp()
	{
		GameRun run = Floor();
		int max = CD.PlayerHPMax, sp = CD.PlayerStamina, hp = max;
		Assert.Equal(20, sp);
		// The enemies last: an opened enemy locks the closed cells around it.
		var cells = Enumerable.Range(0, 25).Select(i => new[] { i % 5, i / 5 }).OrderBy(c => Cell(c[0], c[1]).m_Type == 4).ToList();
		foreach (int[] c in cells)
		{
			Open(run, c[0], c[1]);
			if (sp > 0) sp--; else hp = Math.Max(1, hp - max / 5);
			Assert.Equal(sp, CD.PlayerStamina);
			Assert.Equal(hp, CD.PlayerHP);
		}
		Assert.Equal(1, hp);
		run.Do(Touch(3, 0), "wait 1.5");
		Assert.Equal(0, Cell(3, 0).m_Opened);
		Assert.Equal(1 + Cell(3, 0).m_Value, CD.PlayerHP);
	}

	[Fact]
	public void TheFloorRetrySpendsACrystalAndTakesBackTheEggCapturedOnTheFloorWhichGoingOnKeeps()
	{
		GameRun run = Floor(r => r.Do("send DebugMenu Open ETO_DebugMenu(Money+Crystal+FriendPoint)", "guitext 2 2", "gui addCrystalFree", "send DebugMenu Close", "wait 0.5"));
		Open(run, 1, 0);
		int egg = CD.DropFloorEnemys[0].CharacterID;
		Assert.NotEqual(-1, egg);
		Assert.Equal("1", EnemyCount);
		Assert.True(CapturedIcon(0));
		Open(run, 0, 2);
		run.Do(Door, "wait 2");
		Assert.Equal(102, FieldStep);
		run.Do(LeftButton, "wait 1", RightButton, "wait 1");
		Assert.Equal(1, UserData.Crystal);
		Assert.Equal(1, (int)Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0]["crystals_free"]);
		Until(run, () => FieldStep == 50);
		Assert.Equal(0, CD.FloorNumber);
		Assert.Equal(20, CD.PlayerStamina);
		Assert.Equal(0, (int)Get(FM, "m_GetKey"));
		Assert.Equal("0", EnemyCount);
		Assert.False(CapturedIcon(0));
		Assert.Equal(2, Cell(1, 0).m_Opened);
		Open(run, 1, 0);
		Open(run, 0, 2);
		run.Do(Door, "wait 2", RightButton);
		Until(run, () => FieldStep == 50);
		Assert.Equal(1, CD.FloorNumber);
		Assert.Equal(egg, CD.DropEnemys[0].CharacterID);
		Assert.Equal("1", EnemyCount);
		Assert.True(CapturedIcon(0));
	}

	/// <summary>No first strike nor back attack on any cell / a first strike on a blue cell, a back attack on a yellow one.</summary>
	static readonly Func<bool> Calm = () => Random.Range(0, 100) >= 40, Low = () => Random.Range(0, 100) < 10;

	/// <summary>Opens the enemy cell and touches it; the roll for a first strike or a back attack is the first draw of the
	/// frame the battle starts in, and the next frame sets the enemies up (its rolls from the start seed, if given).</summary>
	static BattleEnemyData[] Battle(GameRun run, int x, int y, Func<bool> roll, Func<bool> start = null)
	{
		Open(run, x, y);
		run.Do(Touch(x, y));
		Seeded(run, Seed(roll), () => CD.IsBattle == 1);
		if (start != null) Seeded(run, Seed(start), () => BattleStep != 1);
		Until(run, () => BattleStep == 10);
		return (BattleEnemyData[])Get(BM, "m_BattleEnemyData");
	}

	static int Hand(int i) { return (int)Get(((Array)Get(BM, "m_HandCard")).GetValue(i), "m_Element"); }

	/// <summary>Hand card i dragged into slot j; the card drawn in its place (the first draw of the frame the card lands
	/// in) is of the element given.</summary>
	static void Place(GameRun run, int card, int slot, int next)
	{
		Seed(() => CD.UseElements[Random.Range(0, CD.UseElementsNum)] == next);
		run.Do("drag " + (64 + 125 * card) + " 255 " + (64 + 125 * slot) + " 376");
		Assert.Equal(next, Hand(card));
	}

	static int Target { get { return (int)Get(BM, "m_SelectEnemy"); } }
	static int[] Countdowns(BattleEnemyData[] e) { return e.Where(x => x.m_CharacterID != -1).Select(x => x.m_ActionRemnantTurn).ToArray(); }

	[Fact]
	public void ATouchedEnemyTakesTheSingleHitsAndASecondTouchLetsItGo()
	{
		GameRun run = Floor();
		BattleEnemyData[] e = Battle(run, 4, 3, Calm);
		string enemy3 = "touch " + (int)(e[3].m_PositionX / 0.75f) + " " + (int)(960 - (e[3].m_PositionY - 50) / 0.75f);
		run.Do(enemy3);
		Assert.Equal(3, Target);
		run.Do(enemy3);
		Assert.Equal(-1, Target);
		run.Do(enemy3);
		Assert.Equal(3, Target);
		// Two fire cards in a slot: the leader's and the helper's Fire Fang, single hits, both on the target.
		Place(run, 0, 4, 0);
		Place(run, 0, 0, 0);
		Place(run, 0, 0, 1);
		Until(run, () => BattleStep == 10);
		Assert.True(e[3].m_HP <= 0);
		Assert.Equal(new[] { e[1].m_HPMax, e[2].m_HPMax }, new[] { e[1].m_HP, e[2].m_HP });
		// A fallen target is let go.
		Assert.Equal(-1, Target);
	}

	/// <summary>Who uses a normal skill from a slot, by party member: the leader Ember Pup (Fire Fang: 2 fire), Pebble
	/// and Glow Moth (Tackle: fire and wind), Mud Blob (Water Jet: 2 water), the helper's Blaze Hound (Fire Fang;
	/// Flame Storm: 3 fire).</summary>
	static string Skills(int slot)
	{
		return string.Join(" ", ((UseNormalSkill[])Get(BM, "m_UseNormalSkill")).Select(u =>
		{
			string k = string.Join(",", Enumerable.Range(0, u.GetSkillInfoLength(slot)).Select(i => u.GetSkillInfo(slot, i)).Where(i => i != -1));
			return k == "" ? "-" : k;
		}));
	}

	[Fact]
	public void TwoFireCardsCallBothFireFangsAThirdMakesTheHelpersFlameStormAndFireWithWindIsTackle()
	{
		GameRun run = Floor();
		Battle(run, 0, 0, Calm);
		Place(run, 0, 4, 0);
		Place(run, 0, 0, 0);
		Place(run, 0, 0, 0);
		Assert.Equal("0 - - - 0", Skills(0));
		Place(run, 0, 0, 2);
		Assert.Equal("0 - - - 1", Skills(0));
		Place(run, 0, 1, 0);
		Place(run, 0, 1, 0);
		Assert.Equal("- 0 0 - -", Skills(1));
	}

	static void OneCard(GameRun run)
	{
		run.Do("drag 64 255 64 376");
		Until(run, () => BattleStep == 10);
	}

	[Fact]
	public void EnemiesCountTheTurnsDownAndAtZeroHitThePartyTheWaterBlobTwiceAsHardAgainstTheFireLeader()
	{
		GameRun run = Floor();
		// Glow Moth (light, attack 25) and Mud Blob (water, attack 20), each acting every second turn.
		BattleEnemyData[] e = Battle(run, 0, 0, Calm);
		int hp = CD.PlayerHP;
		Assert.Equal(new[] { 2, 2 }, Countdowns(e));
		OneCard(run);
		Assert.Equal(new[] { 1, 1 }, Countdowns(e));
		Assert.Equal(hp, CD.PlayerHP);
		OneCard(run);
		Assert.Equal(new[] { 2, 2 }, Countdowns(e));
		Assert.Equal(hp - 25 - 40, CD.PlayerHP);
	}

	[Fact]
	public void TheSameLowRollIsAFirstStrikeOnABlueCellAndABackAttackOnAYellowOne()
	{
		GameRun run = Floor();
		// Mud Blob, Shade Bat, Mud Blob: every 2, 3, 2 turns; a first strike gives each one turn more.
		BattleEnemyData[] e = Battle(run, 4, 3, Low);
		Assert.Equal("Fast", ((UISprite)Get(BM, "SpecializeAttackTypeStringSprite")).spriteName);
		Assert.Equal(new[] { 3, 4, 3 }, Countdowns(e));
		Fight(run);
		// Glow Moth and Mud Blob, every 2 turns: in a back attack they count a turn down before the party's first.
		e = Battle(run, 0, 0, Low);
		Assert.Equal("Back", ((UISprite)Get(BM, "SpecializeAttackTypeStringSprite")).spriteName);
		Assert.Equal(new[] { 1, 1 }, Countdowns(e));
	}

	[Fact]
	public void AnEnemyMarkedToDropLeavesItsEggInTheCapturedListWhenTheBattleIsWon()
	{
		GameRun run = Floor();
		// Every roll of the frame that sets the enemies up comes out small (the group's drop roll, 30%, among them); not
		// zero, which would boost a slot and draw more.
		BattleEnemyData[] e = Battle(run, 0, 3, Calm, () => Enumerable.Range(0, 8).All(_ => Random.Range(0, 100) is > 0 and < 30));
		int drop = Assert.Single(e, x => x.m_Drop == 1).m_CharacterID;
		Assert.Equal("0", EnemyCount);
		Fight(run);
		Assert.Equal(drop, CD.DropFloorEnemys[0].CharacterID);
		Assert.Equal("1", EnemyCount);
		Assert.True(CapturedIcon(0));
	}
}
