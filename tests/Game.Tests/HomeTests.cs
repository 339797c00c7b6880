using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>The main menu's home jobs, by typed commands, from the start of a returning player.</summary>
[Collection("server")]
public class HomeTests
{
	/// <summary>A player who registered earlier with the fields MenuUserNameSetting sends starts the game again
	/// (horoscopeRead: today's horoscope was already seen, so the menu opens on MenuHome).</summary>
	static GameRun Start(bool horoscopeRead = true, long money = 500)
	{
		// Two semicolon-terminated entries; the same string serves as both the deck and the owned
		// list, and the leader repeats the first entry.
		string box = "0,1,5,0,0,0,1,0;1,2,3,0,0,0,1,0;";
		// Money is spliced in as a bare JSON number so the cap test can start at 999999500;
		// horoscopeRead also decides which menu ToMenu waits for.
		return Returning("{\"user_type\":0,\"user_name\":\"Tester\",\"lv\":3,\"exp\":0,\"max_stamina\":20,\"money\":" + money +
			",\"area_id\":0,\"use_deck\":1,\"deck1\":\"" + box + "\",\"leader_monster\":\"0,1,5,0,0,0,1,0;\",\"monster_list_picture_books\":\"1,2\",\"monster_list_have\":\"" + box +
			"\",\"max_monsters\":50,\"max_friends\":20,\"friend_points\":0,\"tutorial_num\":100,\"zodiac_sign\":4,\"horoscope_rank\":3}", horoscopeRead);
	}

	static string Menu { get { return UIController.Instance.CurrentStringID; } }
	/// <summary>
	/// Assumes the path exists: a missing object ends the test with a null-reference exception, not
	/// an assert message.
	/// </summary>
	static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

	/// <summary>
	/// An object that Find does not return counts as not active.
	/// </summary>
	static bool Active(string path) { return GameObject.Find(path) != null; }

	[Fact]
	public void FooterTabsOpenTheirMenusAfterTheVersionCheck()
	{
		var run = Start();
		Assert.Equal("MenuHome", Menu);
		string[] menus = { "MenuHome", "MenuStage", "MenuMonster", "MenuShop", "MenuCapsuleToysPlay", "MenuFriend" };
		// The tabs are visited 1 to 5, then 0, so the last switch checks that tab 0 brings
		// MenuHome back from another menu; menus is indexed by tab number.
		foreach (int tab in new[] { 1, 2, 3, 4, 5, 0 })
		{
			run.Do("send Footer DiscButtonMessage " + tab, "wait 0.5");
			Assert.Equal(menus[tab], Menu);
			Assert.True(Active("MenuSystem/" + menus[tab]));
		}
	}

	[Fact]
	public void HomeShowsThePartyAndALongPressOpensTheMonsterDetail()
	{
		var run = Start();
		Assert.Equal("Ember Pup", Text("MonsterInfo/LabelName"));
		Assert.Equal("5", Text("MemberInfo/Level/Num"));
		Assert.True(Active("RotationCenter/0/Shell/MonsterIcon") && Active("RotationCenter/1/Shell/MonsterIcon"));
		Assert.False(Active("RotationCenter/2/Shell/MonsterIcon"));
		// Held for 0.3 s the detail is not yet open; released after 0.8 s in all, it opens.
		run.Do("send MenuHome OnPress true", "wait 0.3");
		Assert.False(Active("MenuHome/MonsterDetailInfo"));
		run.Do("wait 0.5", "send MenuHome OnPress false");
		Assert.Equal("Ember Pup", Text("MenuHome/MonsterDetailInfo/AnchorBottom/MonsterDetailWindow/MonsterDetailWindowGrid/1_Status/Name/LabelName"));
		Assert.False(Active("MenuHome/AnchorTop"));
		run.Do("send DetailBackground OnClick", "wait 0.2");
		Assert.False(Active("MenuHome/MonsterDetailInfo"));
		Assert.True(Active("MenuHome/AnchorTop"));
	}

	[Fact]
	public void NoticeAndPresentCountsFillTheBadgesAndReadNoticesStayRead()
	{
		var run = Start();
		Assert.Equal("1", Text("BtnList/0/InfoNum/Label"));
		Assert.Equal("2", Text("BtnList/1/InfoNum/Label"));
		run.Do("send BtnList/0 OnClick", "wait 0.5");
		Assert.Equal("MenuEtcInfo", Menu);
		Assert.Contains("Welcome!", Text("MenuEtcInfo/InfoScroll/notice_text"));
		// The quit message comes before Restart, so the read notice is kept in the same save
		// folder; after the reboot its badge is gone while the present count stays at 2.
		Engine.SendToAll("OnApplicationQuit");
		run.Restart().ToMenu();
		Assert.False(Active("BtnList/0/InfoNum"));
		Assert.Equal("2", Text("BtnList/1/InfoNum/Label"));
	}

	[Fact]
	public void LoginBonusShowsTheCalendarAndTodaysPopupUntilOk()
	{
		var run = Start();
		run.Do("wait 3");
		Assert.Equal(7, GameObject.Find("BonusItemList/ItemList").transform.childCount);
		Assert.Equal("1000", Text("ItemList/0/LabelVal"));
		Assert.Equal("連續登入第1天", Text("LogInBonusWindow/AnchorCenter/Result/TitleLabel"));
		Assert.Contains("1000", Text("LogInBonusWindow/AnchorCenter/Result/ResultLabel"));
		// The popup stays until TapPopUpOK, after which the whole window is gone.
		run.Do("send LogInBonusWindow TapPopUpOK", "wait 2");
		Assert.False(Active("UIController/LogInBonusWindow"));
	}

	[Fact]
	public void PresentBoxReceivesOneThenAllAndTheStatusFollows()
	{
		var run = Start();
		run.Do("send BtnList/1 OnClick", "wait 1");
		Assert.Equal("MenuHomePresentBox", Menu);
		// One approval takes the count from 2 to 1 and get-all takes it to 0; money rises from
		// Start's 500 to 1500.
		Assert.Equal("2/ 100", Text("Information/LabelNum"));
		run.Do("send BtnApproval OnClick", "wait 1");
		Assert.Equal("1/ 100", Text("Information/LabelNum"));
		run.Do("send BtnGetAll OnClick", "wait 1");
		Assert.Equal("0/ 100", Text("Information/LabelNum"));
		Assert.True(Active("MenuHomePresentBox/AnchorTop/NoneWindow"));
		Assert.Equal(1500, UserData.Money);
		Assert.Equal(5, UserData.Crystal);
		run.Do("send MenuHomePresentBox/AnchorTop/BtnBack OnClick", "wait 1");
		Assert.Equal("MenuHome", Menu);
	}

	[Fact]
	public void PresentThatWouldPassTheMoneyCapShowsTheCapPopup()
	{
		// Starting this close to the cap, get-all is refused as a whole: both presents stay and
		// the money is unchanged.
		var run = Start(money: 999999500);
		run.Do("send BtnList/1 OnClick", "wait 1", "send BtnGetAll OnClick", "wait 1");
		Assert.Equal(Localization.Localize("Presenterror_coin"), Text("PopUPPresentWindow/Base/LabelText"));
		Assert.Equal("2/ 100", Text("Information/LabelNum"));
		Assert.Equal(999999500, UserData.Money);
		run.Do("send PopUPPresentWindow/Base/Button3 OnClick", "wait 1");
		Assert.Equal("MenuMonsterBuildUp", Menu);
	}

	[Fact]
	public void BannersLeadToThePanelTheirTypeNames()
	{
		var run = Start();
		run.Do("send CampaignBanner OnTapCurrentBanner", "wait 0.5");
		Assert.Equal("MenuStage", Menu);
		// Each tap starts again from home (footer 0); two steps right reach the capsule banner,
		// one step right the build-up banner.
		run.Do("send Footer DiscButtonMessage 0", "wait 0.5", "send BtnRight OnClick", "send BtnRight OnClick", "wait 0.5", "send CampaignBanner OnTapCurrentBanner", "wait 0.5");
		Assert.Equal("MenuCapsuleToysPlay", Menu);
		run.Do("send Footer DiscButtonMessage 0", "wait 0.5", "send BtnRight OnClick", "wait 0.5", "send CampaignBanner OnTapCurrentBanner", "wait 0.5");
		Assert.Equal("MenuMonsterBuildUp", Menu);
		// Two steps left from the first banner lead to a stage banner again.
		run.Do("send Footer DiscButtonMessage 0", "wait 0.5", "send BtnLeft OnClick", "send BtnLeft OnClick", "wait 0.5", "send CampaignBanner OnTapCurrentBanner", "wait 0.5");
		Assert.Equal("MenuStage", Menu);
	}

	[Fact]
	public void DailyHoroscopeRevealsTheRankAndItsPopupLeadsHome()
	{
		// The readings are read once a process; a new Player process starts without them.
		typeof(DivinationLibrary).GetField("isLoad", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(null, false);
		var run = Start(horoscopeRead: false);
		Assert.Equal("OtherZodiacPanel", Menu);
		// The rank is read before the reveal so the labels and popup can be checked against it.
		int rank = SOLNERENDivination.user_rankID;
		run.Do("send objTitleLogo OnClick", "wait 1", "send objSkipButton OnClick", "wait 0.5");
		Assert.Equal("HoroscopeResultPanel", Menu);
		Assert.Equal(DivinationLibrary.GetRankString(rank), Text("HoroscopeResultPanel/userRank"));
		Assert.Equal(DivinationLibrary.GetTextDivination(rank), Text("HoroscopeResultPanel/adviceLabel"));
		Assert.Equal(DivinationLibrary.GetTextAdvice(rank), Text("HoroscopeResultPanel/fortunePointLabel"));
		Assert.NotEqual("aaaaa", Text("HoroscopeResultPanel/adviceLabel"));
		run.Do("send okButton OnClick", "wait 0.5");
		string title = Text("PopUpWindow/Base/LabelTitle");
		// Ranks 10 to 12 bring no effect, and their text names no rank.
		string effect = rank <= 1 ? "Effect_good" : rank <= 5 ? "Effect_normal" : rank <= 9 ? "Effect_notgood" : "Effect_nothing";
		Assert.Equal(Localization.Localize(effect + "_title"), title);
		// For example, rank 4 picks Effect_normal and the text must contain 第4名; ranks 10 to 12
		// must contain the localized effect text instead.
		Assert.Contains(rank <= 9 ? "第" + rank + "名" : Localization.Localize(effect), Text("PopUpWindow/Base/LabelText"));
		run.Do("send ButtonYes OnClick", "wait 1");
		Assert.Equal("MenuHome", Menu);

		// Reopening the horoscope from the home list with the first sign shows rank 1's string.
		run.Do("send BtnList/3 OnClick", "wait 0.5", "send Zodiac0 OnClick", "wait 0.5");
		Assert.Equal(DivinationLibrary.GetRankString(1), Text("HoroscopeResultPanel/userRank"));
		run.Do("send okButton OnClick", "wait 0.5");
		Assert.Equal("MenuHome", Menu);
	}

	[Fact]
	public void TheBackKeyAsksAndItsYesReturnsToTheTitle()
	{
		// Escape asks about returning to the title, and its Yes loads the Title scene.
		var run = Start().Do("key Escape", "wait 1");
		Assert.Equal("タイトルに戻りますか？", Text("PopUpWindow/Base/LabelText"));
		run.Do("send ButtonYes OnClick", "wait 2");
		Assert.Equal("Title", Application.loadedLevelName);
	}
}
