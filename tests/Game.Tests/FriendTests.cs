/*
 * Drives the friend screens, Facebook linking, the Etc menu, data transfer and serial codes end to
 * end. Each test makes fresh accounts straight through the server API with Account and seeds
 * server state such as friend requests or Facebook links with Api. It then launches the client as
 * one of those accounts with Play and steers it with send, touch and wait commands. Assertions
 * check both the UI labels (through Find and Text) and what the server's friend_list, user_status
 * and present_list calls report afterwards. WithFacebook sets the Facebook identity for one test
 * body and clears it afterwards, so the next test starts signed out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;
using static GameRun;

/// <summary>Friends, Facebook, the Etc menu and the tutorial's registration panels, typed as the player would.</summary>
[Collection("server")]
public class FriendTests
{

	/// <summary>An account registered as the tutorial does it (register_tutorial, then register with
	/// MenuUserNameSetting's fields): its registration id, user id and game id.</summary>
	static long[] Account(string name, int maxFriends = 20)
	{
		// The registration id returned here is both passed on to register and kept as the
		// account's first element, which Play later hands to Relaunch.
		string reg = Api("register_tutorial", "user_data", "{\"app_type\":0,\"app_version\":\"1.0.0\",\"tutorial_num\":0,\"tutorial_text\":\"\"}")["id"].ToString();
		// One entry in the comma-separated, semicolon-terminated unit form, used as deck, leader
		// and owned list alike, so the account owns exactly this one monster.
		string unit = "1,1,5,0,0,0,1,0;";
		// max_friends comes from maxFriends, so passing 0 gives a friend list that is already
		// full.
		JsonData st = Api("register", "registration_id", reg, "user_data", "{\"user_type\":0,\"user_name\":\"" + name + "\",\"lv\":3,\"exp\":0,\"max_stamina\":20,\"money\":500,\"area_id\":0,"
			+ "\"use_deck\":1,\"deck1\":\"" + unit + "\",\"deck2\":\"\",\"deck3\":\"\",\"deck4\":\"\",\"deck5\":\"\",\"leader_monster\":\"" + unit + "\",\"monster_list_picture_books\":\"1\","
			+ "\"monster_list_have\":\"" + unit + "\",\"max_monsters\":50,\"max_friends\":" + maxFriends + ",\"max_friends_add\":0,\"friend_points\":0,\"app_type\":0,\"app_version\":\"1.0.0\","
			+ "\"tutorial_num\":100,\"tutorial_text\":\"\",\"zodiac_sign\":4,\"horoscope_rank\":3}")["user_status"][0];
		// The order is fixed: [0] registration id, [1] user id, [2] game id. Play, Id and the
		// game-id searches all index into this order.
		return new[] { long.Parse(reg), long.Parse(st["user_id"].ToString()), long.Parse(st["game_id"].ToString()) };
	}

	/// <summary>The account's owner starts the game on a device whose save holds its ids, and reaches the main menu.</summary>
	GameRun Play(long[] account)
	{
		// Clears the static player state left by the previous test, so the relaunch loads only
		// this account.
		UserData.Clear();
		// Relaunch takes the user id first, then the registration id. The back button on
		// OtherZodiacPanel dismisses that panel before the test's own steps begin.
		return new GameRun().Do("wait 0.5").Relaunch(account[1].ToString(), account[0].ToString()).ToMenu("OtherZodiacPanel")
			.Do("wait 1", "send OtherZodiacPanel DiscButtonMessage BackButton", "wait 1");
	}

	/// <summary>
	/// Unity's GameObject.Find returns null for missing or inactive objects, so this throws rather
	/// than failing an assertion. Where absence is expected, the tests call GameObject.Find
	/// directly.
	/// </summary>
	static T Find<T>(string path) where T : Component { return GameObject.Find(path).GetComponent<T>(); }
	static string Text(string path) { return Find<UILabel>(path).text; }

	/// <summary>Typing digits one key at a time (a typed "007" would arrive as the number 7).</summary>
	static string[] Type(string input, string text) { return text.Select(c => "send " + input + " OnInput " + c).ToArray(); }

	/// <summary>
	/// The user id, which the friend APIs take, unlike the search screen, which takes the game id.
	/// </summary>
	static string Id(long[] account) { return account[1].ToString(); }

	[Fact]
	public void TheFriendListApprovesDeniesAndDeletesFromItsRows()
	{
		long[] a = Account("Alice"), b = Account("Bob"), c = Account("Carol");
		// Both requests go to the first account, so its list opens with two pending rows. The
		// counter 2/20 counts pending requests together with friends.
		Api("friend_request", "user_id", Id(b), "friend_id", Id(a));
		Api("friend_request", "user_id", Id(c), "friend_id", Id(a));
		GameRun run = Play(a).Do("send Footer/5 OnClick", "wait 1");
		Assert.Equal("2/20", Text("MenuFriend/AnchorTop/LabelFriendNum"));
		Assert.Equal("Bob", Text("FriendList/0/LabelName"));
		// Only a pending request's row shows an approval button.
		Assert.True(GameObject.Find("FriendList/0/BtnApproval").activeSelf);

		run.Do("send FriendList/0/BtnApproval OnClick", "wait 1");
		Assert.Equal(Localization.Localize("MenuFriend_ApprovalCompletionStr"), Text("ConfDlg/LabelStr"));
		run.Do("send ConfDlg/BtnOk2 OnClick", "wait 1");
		// Carol's request first, then the friend Bob with a delete button.
		Assert.Equal("Carol", Text("FriendList/0/LabelName"));
		Assert.Equal("Bob", Text("FriendList/1/LabelName"));
		Assert.True(GameObject.Find("FriendList/1/BtnDel").activeSelf);
		// The other side's friend_list also holds the friendship, so approval is stored for both
		// accounts.
		Assert.Single(Api("friend_list", "user_id", Id(b))["friend_list"]);

		// Denial first asks for confirmation (BtnOk1); then the result popup must be closed
		// (BtnOk3) before the counter updates.
		run.Do("send FriendList/0/BtnDenial OnClick", "wait 0.5", "send ConfDlg/BtnOk1 OnClick", "wait 1");
		Assert.Equal(Localization.Localize("MenuFriendRq_DelRequestComplete"), Text("Confpop/LabelTitle"));
		// The denied request disappears from the requester's own friend_requests.
		Assert.Equal(0, Api("friend_list", "user_id", Id(c))["friend_requests"].Count);
		run.Do("send Confpop/BtnOk3 OnClick", "wait 1");
		Assert.Equal("1/20", Text("MenuFriend/AnchorTop/LabelFriendNum"));

		// With the request gone, the remaining friend has moved up to row 0.
		run.Do("send FriendList/0/BtnDel OnClick", "wait 0.5");
		Assert.Equal(Localization.Localize("MenuFriend_DelFriendConf"), Text("ConfDlg/LabelStr"));
		run.Do("send ConfDlg/BtnOk1 OnClick", "wait 1");
		Assert.Equal("0/20", Text("MenuFriend/AnchorTop/LabelFriendNum"));
		// Deleting removes the friendship from the other account's list too.
		Assert.Equal(0, Api("friend_list", "user_id", Id(b))["friend_list"].Count);
	}

	[Fact]
	public void ASentRequestIsCancelledFromTheRequestList()
	{
		long[] a = Account("Alice"), d = Account("Dave");
		Api("friend_request", "user_id", Id(a), "friend_id", Id(d));
		// BtnRequest switches to the list of requests this player has sent.
		GameRun run = Play(a).Do("send Footer/5 OnClick", "wait 1", "send MenuFriend/AnchorTop/BtnRequest OnClick", "wait 1");
		const string list = "MenuFriendRequest/AnchorTop/FriendListArea/FriendList/";
		Assert.Equal("Dave", Text(list + "0/LabelName"));
		// This list's counter has a cap of 50, not the account's max_friends of 20.
		Assert.Equal("1/50", Text("MenuFriendRequest/AnchorTop/LabelFriendNum"));
		run.Do("send " + list + "0/BtnDel OnClick", "wait 0.5", "send MenuFriendRequest/AnchorTop/ConfDlg/BtnOk OnClick", "wait 1");
		Assert.Equal(Localization.Localize("MenuFriendRq_DelRequestComplete"), Text("MenuFriendRequest/AnchorTop/Confpop/LabelTitle"));
		Assert.Equal("0/50", Text("MenuFriendRequest/AnchorTop/LabelFriendNum"));
		// Cancelling removes the request from the recipient's friend_approval.
		Assert.Equal(0, Api("friend_list", "user_id", Id(d))["friend_approval"].Count);
	}

	[Fact]
	public void SearchFindsAPlayerByGameIdAndSendsTheRequest()
	{
		long[] a = Account("Alice"), e = Account("Eve");
		// The search field takes the game id (e[2]), not the user id.
		GameRun run = Play(a).Do("send Footer/5 OnClick", "wait 1", "send MenuFriend/AnchorTop/BtnSearch OnClick", "wait 0.5",
			"send serach_Btn OnClick", "wait 0.5", "send FriendIdInput OnInput " + e[2], "send MenuFriendSearch/AncherTop/BtnSearch OnClick", "wait 1");
		Assert.Equal("Eve", Text("FriendConfDlg(Clone)/FriendDataTab/LabelName"));
		Assert.Equal(Localization.Localize("MenuFriendSc_FriendRequestConf"), Text("FriendConfDlg(Clone)/LabelStr"));
		// The first OK sends the request. The dialog stays open with a new message, and a second
		// OK moves on to the request list.
		run.Do("send FriendConfDlg(Clone)/BtnOk OnClick", "wait 1");
		Assert.Equal(Localization.Localize("MenuFriend_Application"), Text("FriendConfDlg(Clone)/LabelStr"));
		Assert.Single(Api("friend_list", "user_id", Id(e))["friend_approval"]);
		run.Do("send FriendConfDlg(Clone)/BtnOk OnClick", "wait 1");
		Assert.Equal("Eve", Text("MenuFriendRequest/AnchorTop/FriendListArea/FriendList/0/LabelName"));
	}

	[Fact]
	public void AnUnknownIdAndAFullFriendListShowTheirDialogs()
	{
		long[] a = Account("Alice", 0), e = Account("Eve");
		string id = e[2].ToString();
		// Only the first eight digits are typed, so the search finds no player.
		GameRun run = Play(a).Do("send Footer/5 OnClick", "wait 1", "send MenuFriend/AnchorTop/BtnSearch OnClick", "wait 0.5",
			"send serach_Btn OnClick", "wait 0.5", "send FriendIdInput OnInput " + id.Substring(0, 8), "send MenuFriendSearch/AncherTop/BtnSearch OnClick", "wait 1");
		Assert.Equal(Localization.Localize("MenuFriend_Unexisted"), Text("FriendConfDlg(Clone)/LabelStr"));
		run.Do("send FriendConfDlg(Clone)/BtnOk OnClick", "wait 1");

		// OnInput appends, so the remaining digits complete the full game id. The OK that would
		// send the request instead meets the full list of the first account.
		run.Do("send FriendIdInput OnInput " + id.Substring(8), "send MenuFriendSearch/AncherTop/BtnSearch OnClick", "wait 1", "send FriendConfDlg(Clone)/BtnOk OnClick", "wait 1");
		Assert.Equal(Localization.Localize("MenuFriend_MyFriend_Extension"), Text("FriendConfDlg(Clone)/LabelStr"));
		// No request is stored when the sender's list is full.
		Assert.Equal(0, Api("friend_list", "user_id", Id(e))["friend_approval"].Count);
		run.Do("send FriendConfDlg(Clone)/BtnOk OnClick", "wait 1");
		// Confirming the full-list message leads to the shop screen.
		Assert.Equal("MenuShop", UIController.Instance.CurrentStringID);
	}

	/// <summary>Runs with the Facebook stand-in signed in as this account; signs out after.</summary>
	static void WithFacebook(string id, string name, string invitable, Action act)
	{
		// These three variables set the Facebook user id, the name and the invitable friends
		// (id:name pairs, comma separated) that the game's Facebook login reports.
		Environment.SetEnvironmentVariable("FB_STUB_USER_ID", id);
		Environment.SetEnvironmentVariable("FB_STUB_USER_NAME", name);
		Environment.SetEnvironmentVariable("FB_STUB_INVITABLE", invitable);
		try { act(); }
		finally
		{
			// Setting a variable to null removes it, so later tests see no Facebook identity.
			Environment.SetEnvironmentVariable("FB_STUB_USER_ID", null);
			Environment.SetEnvironmentVariable("FB_STUB_USER_NAME", null);
			Environment.SetEnvironmentVariable("FB_STUB_INVITABLE", null);
			// Logging out ends the session that the test's login opened.
			FB.Logout();
		}
	}

	[Fact]
	public void InvitingAFacebookFriendLogsInLinksAndReportsTheInvite()
	{
		long[] a = Account("Alice");
		// The second invitable pair is expected in grid row 1.
		WithFacebook("7001", "Alice Smith", "8001:Hana Mori,8002:Ken Ito", () =>
		{
			GameRun run = Play(a).Do("send Footer/5 OnClick", "wait 1", "send MenuFriend/AnchorTop/BtnSearch OnClick", "wait 0.5",
				"send SNS_friend_Request_btn OnClick", "wait 2");
			// Opening the SNS request screen logged in with the set id and saved it.
			Assert.Equal("7001", SaveUser.FacebookID);
			Assert.False(run.Logged("Exception"));
			const string grid = "MenuFriendSNSRequest/AncherTop/FriendArea/grid/";
			Assert.Equal("Ken Ito", Text(grid + "1/name"));
			// The list still offers an invited friend, so a second invite is answered as the first.
			for (int i = 0; i < 2; i++)
			{
				run.Do("send " + grid + "1 OnClick", "wait 1");
				Assert.Equal(string.Format(Localization.Localize("Invitationconfirmation"), "Ken Ito"), Text("LabelText"));
				// Debug.History is read under its lock. The count of invite lines to 8002 equals
				// the number of taps so far, so each tap sends exactly one invite.
				lock (Debug.History) Assert.Equal(i + 1, Debug.History.Count(l => l.Contains(") to 8002")));
				// The row is hidden while the confirmation is up and comes back after Yes.
				Assert.Null(GameObject.Find(grid + "1"));
				run.Do("send PopUpWindow/Base/ButtonYes OnClick", "wait 1");
				Assert.NotNull(GameObject.Find(grid + "1"));
			}
		});
	}

	[Fact]
	public void TheEtcMenuLinksUnlinksAndSwitchesToTheAccountOfAnotherFacebookId()
	{
		long[] a = Account("Alice"), b = Account("Bob");
		// This links the second account to id 7102 on the server before the client starts, so a
		// later login as 7102 finds existing data.
		Api("login_facebook", "user_id", Id(b), "fbid", "7102");
		WithFacebook("7101", "Alice Smith", "", () =>
		{
			GameRun run = Play(a).Do("send MenuHome DiscButtonMessage BtnHelp", "wait 1", "send MenuEtc/AnchorTop/BtnList/2 OnClick", "wait 2");
			Assert.Equal("7101", SaveUser.FacebookID);
			// Row 1 is hidden while Facebook is linked and shown again after the logout (573).
			Assert.Null(GameObject.Find("MenuEtc/AnchorTop/BtnList/1"));
			run.Do("send MenuEtc/AnchorTop/BtnList/3 OnClick", "wait 0.5");
			Assert.Equal(Localization.Localize("FacebookLogoutConfirmation"), Text("PopUpWindow/Base/LabelText"));
			run.Do("send PopUpWindow/Base/ButtonYes OnClick", "wait 1");
			// Confirming the logout clears both the stored Facebook id and the session.
			Assert.Equal(0, UserData.FaceBookID);
			Assert.False(FB.IsLoggedIn);
			Assert.NotNull(GameObject.Find("MenuEtc/AnchorTop/BtnList/1"));

			// Changing the variable mid-test changes which id the next login reports.
			Environment.SetEnvironmentVariable("FB_STUB_USER_ID", "7102");
			run.Do("send MenuEtc/AnchorTop/BtnList/2 OnClick", "wait 2");
			// That id belongs to another account, so nothing is linked yet; a popup asks first.
			Assert.Equal(0, UserData.FaceBookID);
			Assert.StartsWith("このアカウントには別のデータ", Text("PopUpWindow/Base/LabelText"));
			// Yes returns to the Title scene with the save switched to the other account's user
			// id, name and Facebook id.
			run.Do("send PopUpWindow/Base/ButtonYes OnClick", "wait 1");
			Assert.Equal("Title", Application.loadedLevelName);
			Assert.Equal(Id(b), SaveUser.UserId);
			Assert.Equal("Bob", UserData.PlayerName);
			Assert.Equal("7102", SaveUser.FacebookID);
		});
	}

	[Fact]
	public void AHatchedMonsterIsSharedOnFacebookAfterTheLoginItAsksFor()
	{
		long[] a = Account("Alice");
		WithFacebook("7201", "Alice Smith", "", () =>
		{
			// Fifty free crystals from the debug menu pay for a multi draw. The waits let the
			// capsule and hatch animations finish.
			GameRun run = Play(a).Do("send DebugMenu Open ETO_DebugMenu(Money+Crystal+FriendPoint)", "guitext 2 50", "gui addCrystalFree", "wait 0.5",
				"send Footer/4 OnClick", "wait 1", "send CrystalMulti OnClick", "wait 1", "send MenuCapsuleToysEffect OnClick", "wait 3", "send screenCollider OnClick", "wait 16");
			// This is the first of up to ten hatch results that show a share button; First throws
			// if none does.
			int egg = Enumerable.Range(0, 10).First(i => GameObject.Find("EggFb" + i) != null);
			// Each share taps that button, records the popup's question, then answers Yes.
			Func<string> share = () =>
			{
				run.Do("send EggFb" + egg + " OnClick", "wait 0.5");
				string asked = Text("PopUpWindow/Base/LabelText");
				run.Do("send PopUpWindow/Base/ButtonYes OnClick", "wait 2");
				return asked;
			};
			// The first share asks, logs in and shows the posting detail, but posts no photo
			// (606). Only the second share posts (609).
			Assert.Equal(string.Format(Localization.Localize("FacebookPostingConfirmation"), UserData.lottery_chche[egg].name), share());
			Assert.Equal(UserData.lottery_chche[egg].name, Text("PostingDetailInfo/AnchorBottom/MonsterDetailWindow/MonsterDetailWindowGrid/1_Status/Name/LabelName"));
			Assert.Equal("7201", SaveUser.FacebookID);
			Assert.False(run.Logged("FB.API POST /me/photos"));

			share();
			Assert.True(run.Logged("FB.API POST /me/photos"));
			Assert.Equal(Localization.Localize("FacebookPostingpopup"), Text("PopUpWindow/Base/LabelText"));
		});
	}

	[Fact]
	public void TheEtcMenuReachesNoticesHelpAndTheOutsideLinks()
	{
		// Row 0 of the Etc list opens the notices screen.
		GameRun run = Play(Account("Alice")).Do("send objBtnHelp OnClick", "wait 1", "send MenuEtc/AnchorTop/BtnList/0 OnClick", "wait 1");
		Assert.Equal("MenuEtcInfo", UIController.Instance.CurrentStringID);
		run.Do("send InfoBtnBack OnClick", "wait 1", "send MenuEtc/AnchorTop/BtnList/5 OnClick", "wait 1");
		Assert.Equal("Evolution", Text("HelpList/2/Label"));
		run.Do("send HelpList/2 OnClick", "wait 3");
		Assert.Equal("Evolution", Text("ScrollWindow(Clone)/labelTitle"));
		Assert.StartsWith("A monster with the listed materials", Text("ScrollWindow(Clone)/ScrollArea/labelText"));
		// The first back press closes the scroll window and the second leaves help.
		run.Do("send MenuEtcHelp/AnchorTop/BtnBack OnClick", "wait 2", "send MenuEtcHelp/AnchorTop/BtnBack OnClick", "wait 1");
		Assert.Null(GameObject.Find("ScrollWindow(Clone)"));
		Assert.Equal("MenuEtc", UIController.Instance.CurrentStringID);

		// Row 6 shows the contact address; rows 7 and 9 confirm before leaving the game.
		run.Do("send MenuEtc/AnchorTop/BtnList/6 OnClick", "wait 0.5");
		Assert.EndsWith("support@mail.publisher.example", Text("LabelText"));
		run.Do("send ButtonYes OnClick", "wait 0.5", "send MenuEtc/AnchorTop/BtnList/7 OnClick", "wait 0.5");
		Assert.Equal(Localization.Localize("External_Links"), Text("LabelText"));
		run.Do("send ButtonYes OnClick", "wait 0.5", "send MenuEtc/AnchorTop/BtnList/9 OnClick", "wait 0.5", "send ButtonYes OnClick", "wait 0.5");
		// The two Yes answers are checked through the log lines that Application.OpenURL leaves.
		Assert.True(run.Logged("Application.OpenURL: http://203.0.113.10/eto/web/view/terms/Terms_01.html"));
		Assert.True(run.Logged("Application.OpenURL: https://www.facebook.com/ExampleGamePage"));
	}

	[Fact]
	public void DataTransferSetsAPasswordAndAnotherDeviceRestoresWithIt()
	{
		long[] a = Account("Alice"), b = Account("Bob");
		GameRun run = Play(a).Do("send MenuHome DiscButtonMessage BtnHelp", "wait 1", "send MenuEtc/AnchorTop/BtnList/1 OnClick", "wait 1",
			"send MenuBtnList/0 OnClick", "wait 0.5");
		string gid = a[2].ToString();
		// The game id is shown in three hyphenated groups, e.g. 123456789 becomes 123-456-789.
		Assert.Equal(gid.Substring(0, 3) + "-" + gid.Substring(3, 3) + "-" + gid.Substring(6), Text("GameId/SpTextBoxGameId/Label"));
		run.Do("send BtnResetPassword OnClick", "wait 0.5", "send PasswordReset/SpTextBoxPassword OnInput a12345", "send BtnEnter OnClick", "wait 0.5");
		// "a12345" is refused with the password-terms popup, so the server rejects a login with it
		// (648).
		Assert.StartsWith(Localization.Localize("MenuEtcDR_PassResetTerms1"), Text("LabelText"));
		run.Do("send ButtonYes OnClick", "wait 0.5");
		Assert.Equal(30003, (int)Api("login_gameid", "game_id", gid, "lp", "a12345")["error_code"]);
		// One more letter makes the typed "a12345b" a password the code accepts.
		run.Do("send PasswordReset/SpTextBoxPassword OnInput b", "send BtnEnter OnClick", "wait 2");
		Assert.Equal("a12345b", UserData.Password);
		// The label masks one asterisk per character: seven for "a12345b".
		Assert.Equal("*******", Text("GameId/SpTextBoxPassword/Label"));

		// Play as the second account stands for the other device. The game id is typed one digit
		// at a time into its three boxes.
		run = Play(b).Do("send MenuHome DiscButtonMessage BtnHelp", "wait 1", "send MenuEtc/AnchorTop/BtnList/1 OnClick", "wait 1",
			"send MenuBtnList/1 OnClick", "wait 0.5").Do(Type("SpTextBoxGameId1", gid.Substring(0, 3))).Do(Type("SpTextBoxGameId2", gid.Substring(3, 3)))
			.Do(Type("SpTextBoxGameId3", gid.Substring(6))).Do("send DataRestore/SpTextBoxPassword OnInput a12345b", "send BtnDataRestore OnClick", "wait 2");
		Assert.Equal(Localization.Localize("MenuEtcDR_RestoreOkStr"), Text("RestoreWait/LabelInfo"));
		// After the restore the client holds the first account's user id and name. The cast
		// matches UserID's unsigned type.
		Assert.Equal((uint)a[1], UserData.UserID);
		Assert.Equal("Alice", UserData.PlayerName);
		run.Do("send RestoreWait/Btn OnClick");
		// The restore window's button returns to the Title scene.
		run.WaitForLog("SceneRoot:Awake Title");
	}

	[Fact]
	public void SerialCodesShowTheirBonusOrWhyTheyAreRefused()
	{
		long[] a = Account("Alice");
		GameRun run = Play(a).Do("send MenuHome DiscButtonMessage BtnHelp", "wait 1", "send MenuEtc/AnchorTop/BtnList/4 OnClick", "wait 2");
		// Each code is typed, submitted and its result text read, and the result window closed
		// before the next code.
		Func<string, string> redeem = code =>
		{
			run.Do("send SerialInput OnInput " + code, "send InputWindow/BtnOK OnClick", "wait 3");
			string shown = Text("ResultWindow/label_result");
			run.Do("send ResultWindow/BtnOK OnClick", "wait 3");
			return shown;
		};
		// The first use shows the bonus, and the server's present list gains a present with money
		// 5000.
		Assert.StartsWith("5000" + Localization.Localize("Coin") + "\n", redeem("WELCOME"));
		Assert.Contains(Api("present_list", "user_id", Id(a))["present_list"].Cast<JsonData>(), p => p["money"].ToString() == "5000");
		// The same code a second time is refused as already received; the other two codes give the
		// expired and unknown messages.
		Assert.Equal(Localization.Localize("MenuSerialcode_you_got"), redeem("WELCOME"));
		Assert.Equal(Localization.Localize("MenuSerialcode_time_over"), redeem("OLDCODE"));
		Assert.Equal(Localization.Localize("MenuSerialcode_nothing"), redeem("NOSUCHCODE"));
	}
}
