using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>The monster menus' jobs (party, strengthen, evolve, sell, picture book), typed from a returning player's start.</summary>
[Collection("server")]
public class MonsterTests
{
	/// <summary>An account registered with these starting monsters ("no,id,lv,exp,hp,atk,skill,fav;"), deck 1 and
	/// the leader its first monster; then the app starts on this device with the saved ids and goes to the main menu.</summary>
	static GameRun MainMenu(string box, long money = 1000)
	{
		// Keeps the box up to and including its first ';', so "0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;"
		// gives "0,1,5,0,0,0,1,0;". This single entry becomes both deck1 and the leader.
		string first = box.Substring(0, box.IndexOf(';') + 1);
		// The box goes into a JSON string without escaping, so it must not contain quotes. Money
		// defaults to 1000, and every expected price below is worked from that.
		GameRun run = Returning("{\"user_name\":\"Tamer\",\"tutorial_num\":100,\"money\":" + money
			+ ",\"monster_list_have\":\"" + box + "\",\"deck1\":\"" + first + "\",\"leader_monster\":\"" + first + "\",\"monster_list_picture_books\":\"1\"}");
		// The sign ranked first today pays 70%; the player's sign (kept from earlier runs) is set to one that is not, so prices are fixed.
		SOLNERENDivination.SetBirthday(Enumerable.Range(0, 12).Select(i => (SOLNERENDivination.CONSTELLATION)i).First(c => DivinationLibrary.GetRank((int)c + 1) != 1));
		return run;
	}

	/// <summary>
	/// Each call makes a new user_status_get request for the id that Relaunch saved in SaveUser. It
	/// does not use the client's cached values.
	/// </summary>
	static JsonData Status() { return Api("user_status_get", "user_id", SaveUser.UserId)["user_status"][0]; }

	/// <summary>
	/// Slot takes a slot index appended to it. Empty is how the server stores an unused slot in
	/// deck1, which, by the assertions, holds four entries.
	/// </summary>
	const string Slot = "Party0/WindowParty/MonsterInfoList/", Empty = "-1,-1,0,0,0,0,1,0;";

	[Fact]
	public void PartyEditPutsABoxMonsterInTheDeckMakesItLeaderAndSavesOnBack()
	{
		GameRun run = MainMenu("0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;2,7,1,0,0,0,1,0;");
		// Taps the second box monster, puts it in slot 1, then taps slot 0 and slot 1. The
		// expected deck shows that those last two taps swap the two members.
		run.Do("send Footer/2 OnClick", "wait 0.5", "send MenuBtnPartyEdit OnClick", "wait 0.5",
			"send ListMonster_01 OnClick", "send " + Slot + "1 OnClick", "send " + Slot + "0 OnClick", "send " + Slot + "1 OnClick",
			"send MenuMonsterPartyEdit/BtnBack OnClick", "wait 1");
		// The Lv 3 monster is now first, the original leader second, and the last two slots are
		// empty.
		Assert.Equal("1,2,3,0,0,0,1,0;0,1,5,0,0,0,1,0;" + Empty + Empty, Status()["deck1"].ToString());
		// The leader follows whatever member is in the deck's first slot.
		Assert.Equal("1,2,3,0,0,0,1,0;", Status()["leader_monster"].ToString());
		Assert.Equal("MenuMonster", UIController.Instance.CurrentStringID);
	}

	[Fact]
	public void LeavingPartyEditByTheFooterSavesFirst()
	{
		GameRun run = MainMenu("0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;");
		// Puts the monster in slot 2, so slot 1 stays empty. Footer/0 then leaves the screen
		// without pressing back.
		run.Do("send Footer/2 OnClick", "wait 0.5", "send MenuBtnPartyEdit OnClick", "wait 0.5",
			"send ListMonster_01 OnClick", "send " + Slot + "2 OnClick", "send Footer/0 OnClick", "wait 1");
		// The deck the server holds already includes the change, so leaving through the footer
		// saved it before switching menus.
		Assert.Equal("0,1,5,0,0,0,1,0;" + Empty + "1,2,3,0,0,0,1,0;" + Empty, Status()["deck1"].ToString());
		Assert.Equal("MenuHome", UIController.Instance.CurrentStringID);
	}

	/// <summary>
	/// Opens strengthen, chooses the box's second monster as the base and confirms it, which leaves
	/// the material list open. Callers then tap a material.
	/// </summary>
	static readonly string[] ToMaterials = { "send Footer/2 OnClick", "wait 0.5", "send MenuBtnBuildUp OnClick", "wait 0.5", "send ListMonster_01 OnClick", "send BtnSel OnClick", "wait 0.2" };

	static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	[Fact]
	public void StrengthenFeedsTheMaterialToTheBaseForMoneyAndShowsTheResult()
	{
		// The Lv 3 base needs 60 EXP; the Lv 1 material gives exactly 60.
		GameRun run = MainMenu("0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;2,8,1,0,0,0,1,0;").Do(ToMaterials).Do("send ListMonster_02 OnClick");
		Rensaren.Random_Xorshift.InitRandSeed(1); // its first draws roll no doubled EXP
		// BtnSkip skips the strengthen effect, so the result labels can be read straight away.
		run.Do("send BtnBuildUp OnClick", "wait 0.5", "send BtnSkip OnClick", "wait 0.1");
		JsonData st = Status();
		// 1000 - 700 = 300, the cost of strengthening with one material.
		Assert.Equal("700", st["money"].ToString());
		// The material entry is gone, and the base went from Lv 3 to Lv 4.
		Assert.Equal("0,1,5,0,0,0,1,0;1,2,4,0,0,0,1,0;", st["monster_list_have"].ToString());
		Assert.Equal("4", Label("BuildUpEffect/Base/Monster/LabelLv"));
		Assert.Equal("+1", Label("BuildUpEffect/After/Monster/LabelLv"));
	}

	[Fact]
	public void StrengthenAsksAgainForARank4MaterialAndIsRefusedWithoutTheMoney()
	{
		GameRun run = MainMenu("0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;2,10,1,0,0,0,1,0;");
		run.Do(ToMaterials).Do("send ListMonster_02 OnClick", "send BtnBuildUp OnClick", "wait 0.5");
		// A material with id 10 brings up a second confirmation first, and no money is taken until
		// ButtonYes is pressed.
		Assert.Equal(Localization.Localize("MenuMonsterBU_RareConf"), Label("LabelText"));
		Assert.Equal("1000", Status()["money"].ToString());
		run.Do("send ButtonYes OnClick", "wait 0.5");
		Assert.Equal("700", Status()["money"].ToString());

		// A new account and save folder, with 299 money, one short of the 300 cost. The material
		// here is id 7, so no confirmation comes up and the refusal can only come from the money.
		run = MainMenu("0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;2,7,1,0,0,0,1,0;", 299);
		run.Do(ToMaterials).Do("send ListMonster_02 OnClick", "send BtnBuildUp OnClick", "wait 0.5");
		Assert.False(run.Logged("strength_result"));
		Assert.Equal("0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;2,7,1,0,0,0,1,0;", Status()["monster_list_have"].ToString());
	}

	[Fact]
	public void SellingOneMonsterAsksTwiceForRank2AndPaysItsPrice()
	{
		GameRun run = MainMenu("0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;2,7,1,0,0,0,1,0;");
		run.Do("send Footer/2 OnClick", "wait 0.5", "send MenuBtnBox OnClick", "wait 0.5",
			"send ListMonster_02 OnClick", "send BtnSel OnClick", "wait 0.2", "send ButtonYes OnClick", "wait 0.5");
		// 1000 + 50: one confirmation was enough for the Lv 1 id 7 monster.
		Assert.Equal("1050", Status()["money"].ToString());
		Assert.Equal("0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;", Status()["monster_list_have"].ToString());
		// The client's own list drops the sold monster as well, not just the server's copy.
		Assert.Equal(2, UserData.GetMonsterList().Count);
		run.Do("send ListMonster_01 OnClick", "send BtnSel OnClick", "wait 0.2", "send ButtonYes OnClick", "wait 0.2");
		Assert.Equal(Localization.Localize("MenuMonsterBox_BundleSaleRareConf"), Label("LabelText"));
		// After the first Yes the second confirmation is showing, and nothing has been paid yet.
		Assert.Equal("1050", Status()["money"].ToString());
		run.Do("send ButtonYes OnClick", "wait 0.5");
		// 1050 + 150 is the price of the Lv 3 id 2 monster, and the client's money matches the
		// server's.
		Assert.Equal("1200", Status()["money"].ToString());
		Assert.Equal(1200, UserData.Money);
	}

	[Fact]
	public void BatchSaleSellsTheCheckedMonstersButNotOneInADeck()
	{
		GameRun run = MainMenu("0,1,5,0,0,0,1,0;1,7,3,0,0,0,1,0;2,8,1,0,0,0,1,0;");
		// ListMonster_00 is the leader and in deck1, so choosing it to sell opens no popup at all.
		run.Do("send Footer/2 OnClick", "wait 0.5", "send MenuBtnBox OnClick", "wait 0.5", "send ListMonster_00 OnClick", "send BtnSel OnClick", "wait 0.2");
		Assert.Null(GameObject.Find("PopUpWindow"));
		// All three are checked for the batch sale, including the deck member.
		run.Do("send BtnBack OnClick", "send BundleSaleButton OnClick", "send ListMonster_00 OnClick", "send ListMonster_01 OnClick", "send ListMonster_02 OnClick",
			"send BtnOk OnClick", "send BtnYes OnClick", "wait 0.5");
		// 1000 + 100 for the two monsters outside the deck. The deck member is kept.
		Assert.Equal("1100", Status()["money"].ToString());
		Assert.Equal("0,1,5,0,0,0,1,0;", Status()["monster_list_have"].ToString());
	}

	[Fact]
	public void PictureBookOpensTheDetailOfAnOwnedIdOnly()
	{
		GameRun run = MainMenu("0,1,5,0,0,0,1,0;");
		// The account's picture book field is "1". Tapping Monster_0001 must neither throw nor
		// open the detail.
		run.Do("send Footer/2 OnClick", "wait 0.5", "send MenuBtnPictureBook OnClick", "wait 0.5", "send Monster_0001 OnClick", "wait 0.2");
		Assert.False(run.Logged("Exception"));
		Assert.Null(GameObject.Find("MonsterDetailInfo"));
		run.Do("send Monster_0000 OnClick", "wait 0.2");
		Assert.Equal("Ember Pup", Label("MonsterDetailInfo/AnchorBottom/MonsterDetailWindow/MonsterDetailWindowGrid/1_Status/Name/LabelName"));
	}

	[Fact]
	public void EvolutionIsRefusedBelowMaxLevelThenTheStrengthenedBaseAndItsMaterialsBecomeTheNextForm()
	{
		// The base is id 1 at Lv 5, the id 10 monster is used to strengthen it, and ids 7 and 8
		// are left to be consumed by the evolution.
		GameRun run = MainMenu("0,1,5,0,0,0,1,0;1,10,2,0,0,0,1,0;2,7,1,0,0,0,1,0;3,8,1,0,0,0,1,0;");
		string[] evolve = { "send Footer/2 OnClick", "wait 0.5", "send MenuBtnEvolution OnClick", "wait 0.5", "send ListMonster_00 OnClick", "send BtnSel OnClick", "wait 0.2", "send BtnEvolution OnClick", "wait 0.5" };
		run.Do(evolve);
		Assert.Equal(Localization.Localize("MenuMonsterEV_NoLv"), Label("LabelText"));
		Assert.False(run.Logged("MonsterEvolutionRestore"));
		// The first ButtonYes closes the NoLv popup. The later one answers the confirmation that
		// the id 10 material brings up.
		run.Do("send ButtonYes OnClick", "send Footer/2 OnClick", "wait 0.5", "send MenuBtnBuildUp OnClick", "wait 0.5", "send ListMonster_00 OnClick", "send BtnSel OnClick", "wait 0.2",
			"send ListMonster_01 OnClick", "send BtnBuildUp OnClick", "wait 0.5", "send ButtonYes OnClick", "wait 0.5", "send BtnSkip OnClick", "wait 0.1", "send BtnEnd OnClick", "wait 0.5");
		// The strengthening took the base from Lv 5 to Lv 10, which the evolution then accepts.
		Assert.StartsWith("0,1,10,", Status()["monster_list_have"].ToString());
		run.Do(evolve).Do("wait 0.5");
		Assert.Equal("MenuMonsterEvolutionEffect", UIController.Instance.CurrentStringID);
		// The 1000 is all spent across the strengthening and the evolution.
		Assert.Equal("0", Status()["money"].ToString());
		// The base is now id 4 at Lv 1, and both remaining materials are gone.
		Assert.Equal("0,4,1,0,0,0,1,0;", Status()["monster_list_have"].ToString());
		// The wait lets the evolution effect finish before Touch_Btn opens the new form's detail.
		run.Do("wait 8", "send Touch_Btn OnClick", "wait 0.5");
		Assert.Equal("Blaze Hound", Label("MonsterDetailInfo/AnchorBottom/MonsterDetailWindow/MonsterDetailWindowGrid/1_Status/Name/LabelName"));
	}

	[Fact]
	public void AFullBoxStopsTheStageTheCapsuleToysAndAStageBannerAndLinksToExtendStrengthenAndSell()
	{
		// Fifty Lv 1 id 1 monsters, numbered 0 to 49.
		GameRun run = MainMenu(string.Concat(Enumerable.Range(0, 50).Select(i => i + ",1,1,0,0,0,1,0;")));
		run.Do("send Footer/1 OnClick", "wait 0.5");
		Assert.Equal("MenuMonsterBoxOver", UIController.Instance.CurrentStringID);
		Assert.Equal(Localization.Localize("MenuCapsuleToys_BoxOver"), Label("MenuMonsterBoxOver/labelInformation"));
		run.Do("send Footer/0 OnClick", "wait 0.5", "send Footer/4 OnClick", "wait 0.5");
		Assert.Equal("MenuMonsterBoxOver", UIController.Instance.CurrentStringID);
		// The stage banner in the campaign carousel is blocked the same way as the stage and
		// capsule-toy footers.
		run.Do("send Footer/0 OnClick", "wait 0.5", "send CampaignBanner OnTapCurrentBanner", "wait 0.5");
		Assert.Equal("MenuMonsterBoxOver", UIController.Instance.CurrentStringID);
		string[] links = { "MenuShopExtMonsterBox", "MenuMonsterBuildUp", "MenuMonsterBox" };
		for (int i = 0; i < 3; i++)
		{
			// The footer is tapped again on each pass because the previous link left the box-over
			// screen. BoxOverAdd0, 1 and 2 lead to the links in that order.
			run.Do("send Footer/1 OnClick", "wait 0.5", "send BoxOverAdd" + i + " OnClick", "wait 0.5");
			Assert.Equal(links[i], UIController.Instance.CurrentStringID);
		}
		// The loop ended on the box menu, so selling one monster there (with two confirmations)
		// brings the box to 49, and the stage menu opens.
		run.Do("send ListMonster_01 OnClick", "send BtnSel OnClick", "wait 0.2", "send ButtonYes OnClick", "wait 0.2", "send ButtonYes OnClick", "wait 0.5", "send Footer/1 OnClick", "wait 0.5");
		Assert.Equal("MenuStage", UIController.Instance.CurrentStringID);
	}

	[Fact]
	public void SortingTheBoxByLevelReordersTheListThatTapsPickFrom()
	{
		GameRun run = MainMenu("0,1,3,0,0,0,1,0;1,7,1,0,0,0,1,0;2,8,4,0,0,0,1,0;");
		// Base/BtnList/1 picks the level sort.
		run.Do("send Footer/2 OnClick", "wait 0.5", "send MenuBtnBox OnClick", "wait 0.5", "send BoxMember/SortBtn OnClick", "wait 0.2", "send Base/BtnList/1 OnClick", "wait 0.2");
		Assert.Equal(Localization.Localize("Sort_Lv"), Label("BoxMember/SortBtn/Label"));
		// Levels are 3, 1 and 4. Unsorted, index 2 would be id 8. The sort puts id 7 (Lv 1) at
		// index 2, so that is the one sold.
		run.Do("send ListMonster_02 OnClick", "send BtnSel OnClick", "wait 0.2", "send ButtonYes OnClick", "wait 0.5");
		// Compares sorted id strings, so the order in which the server keeps the remaining
		// monsters does not matter.
		Assert.Equal(new[] { "1", "8" }, Status()["monster_list_have"].ToString().Split(';', StringSplitOptions.RemoveEmptyEntries).Select(m => m.Split(',')[1]).OrderBy(x => x));
	}
}
