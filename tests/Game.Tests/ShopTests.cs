using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>The capsule toys and the shop, run by typed commands from a returning player's start.</summary>
[Collection("server")]
public class ShopTests
{
	/// <summary>A player who registered and read today's horoscope on an earlier run starts the game again:
	/// Title leads to the main menu's home.</summary>
	static GameRun Returning()
	{
		string unit = "1,1,5,0,0,0,1,0;";
		return GameRun.Returning("{\"user_name\":\"Shopper\",\"lv\":3,\"deck1\":\"" + unit + "\",\"leader_monster\":\"" + unit +
			"\",\"monster_list_have\":\"" + unit + "\",\"monster_list_picture_books\":\"1\",\"tutorial_num\":100}");
	}

	/// <summary>The debug menu's coin page, as typed: puts amount into text field n and presses the button.</summary>
	static void DebugCoin(GameRun run, int field, int amount, string button)
	{
		run.Do("send DebugMenu Open ETO_DebugMenu(Money+Crystal+FriendPoint)", "guitext " + field + " " + amount, "gui " + button, "wait 0.5");
	}

	static int Owned() { return Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0]["monster_list_have"].ToString().Split(';').Count(u => u != ""); }
	static string Popup() { return GameObject.Find("LabelText").GetComponent<UILabel>().text; }
	static bool Active(string name) { return GameObject.Find(name) != null; }
	static int Count(string text) { lock (Debug.History) return Debug.History.Count(l => l.Contains(text)); }

	/// <summary>The capsule toy tab: one draw for friend points, then ten for crystals, drawn on the client from
	/// TableGachaDetail with one of rarity 3 or 4 guaranteed, shown hatching, and owned on the server.</summary>
	[Fact]
	public void OneDrawForFriendPointsAndTenForCrystalsAreOwnedAfterTheirEggsHatch()
	{
		GameRun run = Returning();
		DebugCoin(run, 3, 200, "addFriendPoint");
		DebugCoin(run, 2, 50, "addCrystalFree");
		run.Do("send Footer/4 OnClick", "wait 1", "send FriendSingle OnClick", "wait 1", "send MenuCapsuleToysEffect OnClick", "wait 3", "send screenCollider OnClick", "wait 4");
		Assert.True(Active("button_OK"));
		Assert.Equal(0, UserData.FriendPoint);
		Assert.Contains(UserData.lottery_chche[0].monsterID, new[] { 7, 8, 9, 12 });

		run.Do("send button_OK OnClick", "wait 1", "send CrystalMulti OnClick", "wait 1", "send MenuCapsuleToysEffect OnClick", "wait 3", "send screenCollider OnClick", "wait 16");
		Assert.True(Active("button_OK"));
		var drawn = UserData.lottery_chche.ToList();
		Assert.Equal(10, drawn.Count);
		Assert.All(drawn, m => Assert.Contains(m.monsterID, new[] { 1, 2, 3, 4, 5, 6, 9, 10, 11 }));
		Assert.Contains(drawn, m => m.rank >= 3);
		Assert.Equal(0, UserData.Crystal);
		Assert.Equal(12, UserData.GetMonsterList().Count);
		Assert.Equal(12, Owned());
		run.Do("send button_OK OnClick", "wait 1");
		Assert.Equal("MenuCapsuleToysPlay", UIController.Instance.CurrentStringID);
	}

	/// <summary>Short of friend points the draw sends the player to the stages; short of crystals (none for one
	/// draw, nine draws' worth for ten) to the crystal shop; nothing is drawn.</summary>
	[Fact]
	public void TooFewFriendPointsOrCrystalsLeadToTheStagesOrTheCrystalShop()
	{
		GameRun run = Returning();
		run.Do("send Footer/4 OnClick", "wait 1", "send FriendSingle OnClick", "wait 1");
		Assert.Equal("MenuStage", UIController.Instance.CurrentStringID);
		run.Do("send Footer/4 OnClick", "wait 1", "send CrystalSingle OnClick", "wait 1");
		Assert.Equal("MenuShopBuyCrystal", UIController.Instance.CurrentStringID);
		DebugCoin(run, 2, 45, "addCrystalFree");
		run.Do("send Footer/4 OnClick", "wait 1", "send CrystalMulti OnClick", "wait 1");
		Assert.Equal("MenuShopBuyCrystal", UIController.Instance.CurrentStringID);
		Assert.False(run.Logged("gacha_result"));
		Assert.Equal(45, UserData.Crystal);
	}

	/// <summary>The crystal shop lists the server's products on sale now; the store stand-in answers unpaid, so
	/// the game shows its failure popup and adds nothing, and the shop takes the next tap. Paid (set by this
	/// test only), the receipt goes to shop_buy and the crystals arrive.</summary>
	[Fact]
	public void BuyingCrystalsFailsUnpaidAndAddsThemWhenTheStoreAnswersPaid()
	{
		GameRun run = Returning().Do("send Footer/3 OnClick", "wait 1", "send BtnList/0 OnClick", "wait 1");
		Assert.Equal(new[] { "6", "31", "65", "135", "350", "720" }, GameObject.Find("itemListRootObj").transform.Cast<Transform>().Select(t => t.Find("LabelNameNum").GetComponent<UILabel>().text));
		run.Do("send itemListRootObj/0 OnClick", "wait 1");
		Assert.Equal(Localization.Localize("Purchase_failure"), Popup());
		Assert.Equal(0, UserData.Crystal);
		run.Do("send ButtonYes OnClick", "wait 1", "send itemListRootObj/0 OnClick", "wait 1");
		Assert.Equal(2, Count("GoogleIAB.purchaseProduct(crystal_001)"));
		run.Do("send ButtonYes OnClick", "wait 1");

		GoogleIAB.TestAnswersPaid = true;
		try { run.Do("send itemListRootObj/1 OnClick", "wait 1"); }
		finally { GoogleIAB.TestAnswersPaid = false; }
		Assert.Equal(Localization.Localize("MenuShopBC_BuyCrystalStr").Replace("$1", "31"), Popup());
		Assert.Equal(31, UserData.Crystal);
		Assert.Equal(31, (int)Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0]["crystals"]);
	}

	/// <summary>A pack that would take the crystals past 9,999 is refused before the store is asked.</summary>
	[Fact]
	public void APackPastTheCrystalCapIsRefusedBeforeBuying()
	{
		GameRun run = Returning();
		DebugCoin(run, 2, 9995, "addCrystalFree");
		run.Do("send Footer/3 OnClick", "wait 1", "send BtnList/0 OnClick", "wait 1", "send itemListRootObj/0 OnClick", "wait 1");
		Assert.Equal(Localization.Localize("MenuShopBC_HasCrystalMax"), Popup());
		Assert.False(run.Logged("GoogleIAB.purchaseProduct"));
	}

	/// <summary>MyCard: the buy button starts MyCard's billing (unpaid here); the update button asks mycard_update
	/// for what was paid, and with nothing paid the game says so and adds no crystals.</summary>
	[Fact]
	public void MyCardTopUpFindsNothingPaid()
	{
		GameRun run = Returning().Do("send Footer/3 OnClick", "wait 1", "send BtnList/0 OnClick", "wait 1", "send btnMyCardBuyObj OnClick", "wait 1");
		Assert.True(run.Logged("CallStatic(startBilling"));
		run.Do("send btnMyCardUpdateObj OnClick", "wait 1");
		Assert.Equal("購入されたクリスタルはありませんでした。", Popup());
		Assert.Equal(0, UserData.Crystal);
	}

	/// <summary>With no crystals the recovery and extension buttons are off and a tap spends nothing; a monster
	/// box at 600 (the debug menu's limit page) opens on the limit window.</summary>
	[Fact]
	public void WithoutCrystalsNothingIsSpentAndABoxOf600ShowsTheLimit()
	{
		GameRun run = Returning();
		UserData.Stamina -= 15;
		run.Do("send Footer/3 OnClick", "wait 1", "send BtnList/1 OnClick", "wait 1");
		Assert.False(GameObject.Find("BtnRecovery").GetComponent<UIButton>().isEnabled);
		run.Do("send BtnRecovery OnClick", "wait 1", "send AnchorTop/BtnBack OnClick", "wait 1", "send BtnList/2 OnClick", "wait 1", "send BtnExtension OnClick", "wait 1");
		Assert.True(Active("WindowStart"));
		Assert.Equal(50, UserData.MaxMonster);
		Assert.True(UserData.Stamina < UserData.MaxStamina);
		run.Do("send DebugMenu Open Eto-UserState Limit Setting", "guitext 0 600", "gui 適用", "wait 0.5");
		run.Do("send AnchorTop/BtnBack OnClick", "wait 1", "send BtnList/2 OnClick", "wait 1");
		Assert.True(Active("WindowMax"));
		Assert.False(Active("WindowStart"));
	}

	/// <summary>A crystal each (use_crystal, use_type 1, 4, 5) recovers stamina, adds five monster box places and
	/// five friend places; the screens show what user_status says after.</summary>
	[Fact]
	public void CrystalsRecoverStaminaAndExtendTheMonsterBoxAndFriendList()
	{
		GameRun run = Returning();
		DebugCoin(run, 2, 3, "addCrystalFree");
		UserData.Stamina -= 15;
		run.Do("send Footer/3 OnClick", "wait 1", "send BtnList/1 OnClick", "wait 1", "send BtnRecovery OnClick", "wait 1");
		Assert.Equal(UserData.MaxStamina, UserData.Stamina);
		Assert.True(Active("WindowResult"));
		run.Do("send BtnOk OnClick", "wait 1", "send BtnList/2 OnClick", "wait 1", "send BtnExtension OnClick", "wait 1");
		Assert.Equal(55, UserData.MaxMonster);
		run.Do("send BtnOk OnClick", "wait 1", "send BtnList/3 OnClick", "wait 1", "send BtnExtension OnClick", "wait 1");
		Assert.Equal(25, UserData.MaxFriend);
		Assert.Equal(Localization.Localize("MenuShopEF_NowFriendList") + "  " + Localization.Localize("Str_NumPeople").Replace("$1", "25"), GameObject.Find("WindowResult/LabelFriendList").GetComponent<UILabel>().text);
		Assert.Equal(0, UserData.Crystal);
		JsonData st = Api("user_status_get", "user_id", UserData.UserID.ToString())["user_status"][0];
		Assert.Equal(new[] { 0, 55, 25 }, new[] { (int)st["crystals_free"], (int)st["max_monsters"], (int)st["max_friends"] });
	}
}
