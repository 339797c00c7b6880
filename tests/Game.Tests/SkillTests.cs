using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>Active skills (a member's icon touched, then the skill button: cut-in, then the effect) and the
/// leader skills the field applies at its start, with the helper's monster as the party's fifth member.</summary>
[Collection("server")]
public class SkillTests
{
	const string HelperIcon = "touch 161 71", LeaderIcon = "touch 577 160", SkillButton = "touch 320 269";
	// A level 15 Tide Newt: Cool Rain heals 30% of the party's HP max, anywhere, every 6 turns; leader skill water HP x1.5.
	const string TideNewt = "0,5,15,0,0,0,1,0;";
	static FieldAndBattle.CommonData CD { get { return FieldTests.CD; } }
	static int BattleStep { get { return FieldTests.BattleStep; } }

	/// <summary>The field with a helper of this unit, made a friend first: the stage select lists friends
	/// before three helpers drawn at random, so a friend is the helper a test can count on.</summary>
	static GameRun Field(string unit)
	{
		return FieldTests.Field(r => FieldTests.Befriend(FieldTests.Helper(unit)));
	}

	/// <summary>The first enemy's battle, one card a turn, until the helper's skill is ready and the enemies
	/// have taken more than 30% of the party's HP.</summary>
	static ActiveSkillData Hurt(GameRun run)
	{
		int[] c = FieldTests.Find(4);
		run.Do(FieldTests.Touch(c[0], c[1]), "wait 1", FieldTests.Touch(c[0], c[1]), "wait 4");
		ActiveSkillData skill = CD.PartyCharacter[4].PossessActiveSkill[0];
		for (float t = 0; t < 300 && !(BattleStep == 10 && skill.m_InvokeRemnantTurn <= 0 && CD.PlayerHP < CD.PlayerHPMax * 7 / 10); t += 0.2f)
		{
			if (BattleStep == 10) run.Do("drag 64 255 64 376");
			run.Player.Wait(0.2f);
		}
		Assert.Equal(10, BattleStep);
		return skill;
	}

	/// <summary>Wins the battle playing the whole hand each turn: each element's cards into the place above its
	/// first card, but each rainbow card (6) straight up into a place of its own, since two of them in one
	/// place heal (a drag picks up the cards of the same element it passes over).</summary>
	static void WinWithoutHealing(GameRun run)
	{
		for (float t = 0; t < 600 && FieldTests.FieldStep == 80; t += 0.2f)
		{
			if (CD.IsBattle == 1 && BattleStep == 10)
			{
				int[] el = Hand();
				for (int i = 0; i < 5; i++)
				{
					int e = Hand()[i], k = e == 6 ? i : Array.IndexOf(el, e);
					if (e == el[i]) run.Do("drag " + (64 + 125 * i) + " 255 " + (64 + 125 * k) + " 376");
				}
			}
			run.Player.Wait(0.2f);
		}
	}
	static int[] Hand()
	{
		Array hand = (Array)FieldTests.Get(FieldTests.BM, "m_HandCard");
		return Enumerable.Range(0, 5).Select(i => (int)FieldTests.Get(hand.GetValue(i), "m_Element")).ToArray();
	}

	[Fact]
	public void InBattleTheHelpersHealSkillRestoresPartyHpAfterItsCutInAndRefusesASecondUseUntilItsTurnsPassAndTheLeadersHurtsTheEnemies()
	{
		GameRun run = Field(TideNewt);
		ActiveSkillData skill = Hurt(run);
		int hp = CD.PlayerHP;
		run.Do(HelperIcon, "wait 0.5", SkillButton, "wait 0.5");
		Assert.Equal(22, BattleStep);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ActiveSkillCutInScript>());
		Assert.Equal(hp, CD.PlayerHP);
		run.Do("wait 3");
		Assert.Equal(hp + CD.PlayerHPMax * 30 / 100, CD.PlayerHP);
		Assert.Equal(10, BattleStep);
		Assert.Equal(6, skill.m_InvokeRemnantTurn);
		run.Do(HelperIcon, "wait 0.5");
		Assert.Equal(21, BattleStep);
		Assert.Contains("6", GameObject.Find("ActiveSkillButtonLabel").GetComponent<UILabel>().text);
		run.Do(SkillButton, "wait 1");
		Assert.Equal(21, BattleStep);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ActiveSkillCutInScript>());
		run.Do(HelperIcon, "wait 0.5");
		Assert.Equal(10, BattleStep);

		// The leader's Blaze (ready after 5 turns) hurts every enemy after its cut-in.
		BattleEnemyData[] enemies = (BattleEnemyData[])FieldTests.Get(FieldTests.BM, "m_BattleEnemyData");
		int enemyHp = enemies.Sum(e => Math.Max(0, e.m_HP));
		run.Do(LeaderIcon, "wait 0.5", SkillButton, "wait 0.5");
		Assert.Equal(22, BattleStep);
		Assert.Equal(enemyHp, enemies.Sum(e => Math.Max(0, e.m_HP)));
		run.Do("wait 3");
		Assert.True(enemies.Sum(e => Math.Max(0, e.m_HP)) < enemyHp);
	}

	[Fact]
	public void InBattleTheHelpersWindWallLastsItsThreeTurns()
	{
		// A Breeze Kit: Wind Wall halves the damage taken for 3 turns.
		GameRun run = Field("0,3,1,0,0,0,1,0;");
		Hurt(run);
		run.Do(HelperIcon, "wait 0.5", SkillButton, "wait 4");
		Assert.Equal(10, BattleStep);
		Assert.Equal(3, CD.ActiveBuffTurn[(int)ElementDefinition.BUFFEND]);
	}

	[Fact]
	public void InTheFieldTheHealSkillRestoresPartyHpAfterItsCutInWhileTheLeadersBattleOnlySkillIsRefused()
	{
		GameRun run = Field(TideNewt);
		ActiveSkillData skill = Hurt(run);
		WinWithoutHealing(run);
		Assert.Equal(50, FieldTests.FieldStep);
		int hp = CD.PlayerHP;
		Assert.True(CD.PartyCharacter[0].PossessActiveSkill[0].m_InvokeRemnantTurn <= 0);
		run.Do(LeaderIcon, "wait 0.5", SkillButton, "wait 1");
		Assert.Equal(61, FieldTests.FieldStep);
		Assert.Null(UnityEngine.Object.FindObjectOfType<ActiveSkillCutInScript>());
		run.Do(LeaderIcon, "wait 0.5");
		Assert.Equal(50, FieldTests.FieldStep);
		run.Do(HelperIcon, "wait 0.5", SkillButton, "wait 0.5");
		Assert.Equal(62, FieldTests.FieldStep);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<ActiveSkillCutInScript>());
		Assert.Equal(hp, CD.PlayerHP);
		run.Do("wait 3");
		Assert.Equal(hp + CD.PlayerHPMax * 30 / 100, CD.PlayerHP);
		Assert.Equal(50, FieldTests.FieldStep);
		Assert.Equal(6, skill.m_InvokeRemnantTurn);
	}

	/// <summary>Each member's attack and HP max against its own parameters: the leader's Fire Spirit raises fire
	/// members' attack x1.5, a friend helper's leader skill (if any) raises the stone race's (3) HP x2; the field's
	/// HP label shows the party's HP.</summary>
	static void AssertLeaderSkills(int hpRace3)
	{
		int sum = 0;
		for (int i = 0; i < 5; i++)
		{
			CharacterParameter p = i < 4 ? UserData.myParty.monsters[i] : UserData.myParty.friend;
			CharacterData c = CD.PartyCharacter[i];
			Assert.Equal(p.atkpoint * (c.Element == 0 ? 150 : 100) / 100, c.Attack);
			Assert.Equal(p.hitpoint * (c.Race == 3 ? hpRace3 : 100) / 100, c.HPMax);
			sum += c.HPMax;
		}
		Assert.Equal(sum, CD.PlayerHPMax);
		Assert.Equal(sum, CD.PlayerHP);
		Assert.Equal(sum + "/" + sum, GameObject.Find("HPValue").GetComponent<UILabel>().text);
	}

	[Fact]
	public void TheLeadersAndAFriendlyHelpersLeaderSkillsRaiseTheMatchingMembersOnceAtTheFieldsStart()
	{
		// The friend's Stone Sage (race 3) brings Stone Heart; the leader is an Ember Pup (fire).
		GameRun run = Field("0,14,15,0,0,0,1,0;");
		Assert.Equal(60, CD.PartyCharacter[0].Attack);
		Assert.Equal(2 * UserData.myParty.friend.hitpoint, CD.PartyCharacter[4].HPMax);
		AssertLeaderSkills(200);
		int[] k = FieldTests.Find(6);
		run.Do(FieldTests.Touch(k[0], k[1]), "wait 3", FieldTests.Door, "wait 2", FieldTests.RightButton, "wait 5");
		Assert.Equal(1, CD.FloorNumber);
		AssertLeaderSkills(200);
	}

	[Fact]
	public void AHelperWhoIsNoFriendBringsNoLeaderSkill()
	{
		// Every helper the server offers leads with a leader skill that would raise one of the members.
		FieldTests.Field();
		AssertLeaderSkills(100);
	}
}
