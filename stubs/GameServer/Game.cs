// Stand-in for the game's server: per-user state kept in memory and the handlers of every /eto/web address the client calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Present { public long Id; public DateTime Set; public string Message; public long Money, Crystals, Fp, Ticket, Monster = -1; public bool Received; }

	public class Registration { public long Id, UserId; public string AppType = "0", AppVersion = "", TutorialText = "", FbId = ""; public long TutorialNum; }

	public class User
	{
		public long Id, GameId;
		public Dictionary<string, object> S = new Dictionary<string, object>();
		public string Token = "", Password = "", FbId = "", DeviceToken = "", NormalRecord = "", EventRecord = "";
		public HashSet<long> Friends = new HashSet<long>(), Asked = new HashSet<long>();
		public List<Present> Presents = new List<Present>();
		public HashSet<string> Serials = new HashSet<string>(), Invites = new HashSet<string>();
		public DateTime Login = DateTime.Now, BonusDay = DateTime.MinValue, HoroDay = DateTime.MinValue;
		public int BonusCount, BonusTotal, Rank;
		public long MyCardPending;
		public long N(string k) { return S.TryGetValue(k, out object v) && long.TryParse(v.ToString(), out long n) ? n : 0; }
		public string T(string k) { return S.TryGetValue(k, out object v) ? v.ToString() : ""; }
	}

	public static class Game
	{
		public static readonly object Lock = new object();
		static readonly Dictionary<long, User> users = new Dictionary<long, User>();
		static readonly Dictionary<long, Registration> regs = new Dictionary<long, Registration>();
		static readonly HashSet<string> receipts = new HashSet<string>();
		static readonly Dictionary<string, long> serialOwner = new Dictionary<string, long>();
		static long nextUser = 1, nextReg = 1, nextPresent = 1;
		const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
		static string Now { get { return DateTime.Now.ToString(TimeFormat); } }
		public static string AppVersion = Environment.GetEnvironmentVariable("GAME_APP_VERSION") ?? "1.0.0";

		// The players, kept in a file between starts when GAME_SERVER_STATE (or --state) names one, as a server keeps them.
		public static string StateFile;
		class State { public Dictionary<long, User> Users; public Dictionary<long, Registration> Regs; public HashSet<string> Receipts; public Dictionary<string, long> SerialOwner; public long[] Next; }
		static readonly JsonSerializerOptions StateJson = new JsonSerializerOptions { IncludeFields = true };
		public static void Load()
		{
			if (string.IsNullOrEmpty(StateFile) || !System.IO.File.Exists(StateFile)) return;
			State s = JsonSerializer.Deserialize<State>(System.IO.File.ReadAllText(StateFile), StateJson);
			foreach (var u in s.Users) users[u.Key] = u.Value;
			foreach (var g in s.Regs) regs[g.Key] = g.Value;
			receipts.UnionWith(s.Receipts);
			foreach (var o in s.SerialOwner) serialOwner[o.Key] = o.Value;
			nextUser = s.Next[0]; nextReg = s.Next[1]; nextPresent = s.Next[2];
		}
		public static void Save()
		{
			if (!string.IsNullOrEmpty(StateFile))
				System.IO.File.WriteAllText(StateFile, JsonSerializer.Serialize(new State { Users = users, Regs = regs, Receipts = receipts, SerialOwner = serialOwner, Next = new[] { nextUser, nextReg, nextPresent } }, StateJson));
		}

		// Keys the client may set in update_data / update_user_status; register and the debug update may set all.
		static readonly string[] Settable = { "lv", "exp", "max_stamina", "area_id", "monster_list_have", "use_deck", "deck1", "deck2", "deck3", "deck4", "deck5", "leader_monster", "monster_list_picture_books", "max_friends", "zodiac_sign" };
		static readonly string[] All = Settable.Concat(new[] { "user_type", "user_name", "money", "crystals", "crystals_free", "max_monsters", "max_friends_add", "friend_points", "ticket" }).ToArray();
		static readonly HashSet<string> Texts = new HashSet<string> { "user_name", "monster_list_have", "deck1", "deck2", "deck3", "deck4", "deck5", "leader_monster", "monster_list_picture_books" };
		// Amounts a request spends or gains: key -> (status keys, sign).
		static readonly Dictionary<string, (string[] keys, int sign)> Deltas = new Dictionary<string, (string[], int)> {
			{ "get_money", (new[] { "money" }, 1) }, { "use_money", (new[] { "money" }, -1) },
			{ "use_crystals", (new[] { "crystals" }, -1) }, { "use_crystals_free", (new[] { "crystals_free" }, -1) },
			{ "use_crystal", (new[] { "crystals" }, -1) }, { "use_crystal_free", (new[] { "crystals_free" }, -1) },
			{ "use_friend_point", (new[] { "friend_points" }, -1) }, { "use_ticket", (new[] { "ticket" }, -1) },
			{ "add_max_monster", (new[] { "max_monsters" }, 1) }, { "add_max_friend", (new[] { "max_friends_add", "max_friends" }, 1) } };
		static readonly Dictionary<string, object> Defaults = new Dictionary<string, object> {
			{ "user_type", 0L }, { "user_name", "" }, { "lv", 1L }, { "exp", 0L }, { "max_stamina", 20L }, { "money", 0L }, { "area_id", 0L },
			{ "crystals", 0L }, { "crystals_free", 0L }, { "max_monsters", 50L }, { "monster_list_have", "" }, { "use_deck", 1L },
			{ "deck1", "" }, { "deck2", "" }, { "deck3", "" }, { "deck4", "" }, { "deck5", "" }, { "leader_monster", "" },
			{ "monster_list_picture_books", "" }, { "max_friends", 20L }, { "max_friends_add", 0L }, { "friend_points", 0L }, { "zodiac_sign", 0L }, { "ticket", 0L } };

		// Login bonus: (type, amount) per day; type 1 money, 2 crystals, 3 friend points, 4 monster, 5 ticket.
		const int LoopDays = 3;
		static readonly (int type, int val)[] BonusDays = { (1, 1000), (3, 50), (2, 1), (1, 2000), (3, 100), (1, 3000), (2, 3) };
		static readonly (int days, int type, int val)[] BonusTotals = { (5, 2, 5), (10, 2, 5), (30, 2, 10) };
		// Shop rows: an offer that has ended (7) and one off sale (sale_flg 1, 8) are listed but not sold.
		const string Forever = "2099-12-31 23:59:59";
		static readonly (long id, long num, int price, string product, string end, int sale)[] Shop = { (1, 6, 120, "crystal_001", Forever, 0), (2, 31, 600, "crystal_002", Forever, 0), (3, 65, 1200, "crystal_003", Forever, 0),
			(4, 135, 2400, "crystal_004", Forever, 0), (5, 350, 6000, "crystal_005", Forever, 0), (6, 720, 12000, "crystal_006", Forever, 0), (7, 1500, 24000, "crystal_007", "2014-12-31 23:59:59", 0), (8, 12, 120, "crystal_008", Forever, 1) };
		// Serial codes: code -> (money, crystals_free, friend points, ticket, monster id, last day, one user only).
		static readonly Dictionary<string, (long money, long cr, long fp, long ticket, long mon, DateTime end, bool single)> SerialCodes = new Dictionary<string, (long, long, long, long, long, DateTime, bool)> {
			{ "WELCOME", (5000, 0, 0, 0, -1, new DateTime(2099, 12, 31), false) }, { "GIFT0001", (0, 5, 0, 0, -1, new DateTime(2099, 12, 31), true) }, { "OLDCODE", (1000, 0, 0, 0, -1, new DateTime(2014, 1, 1), false) } };
		static readonly (long id, string date, string message)[] Notices = { (1, "2014-04-01 00:00:00", "Welcome!") };

		public static readonly Dictionary<string, Func<Req, object>> Api = new Dictionary<string, Func<Req, object>> {
			{ "register_tutorial", RegisterTutorial }, { "user_registration_get", RegistrationGet }, { "user_registration_update", RegistrationUpdate },
			{ "register", Register }, { "user_status_get", Auth((r, u) => { u.Login = DateTime.Now; return Ok(u); }) },
			{ "user_status_update", Auth((r, u) => Update(u, DebugBox(u, r.J("update_user_status")), All) ?? Ok(u)) },
			{ "horoscope_get_last", Auth((r, u) => Ok(null, "is_today", u.HoroDay == DateTime.Today ? 1 : 0)) },
			{ "horoscope_update", Auth((r, u) => { u.HoroDay = DateTime.Today; u.Rank = (int)r.L("rank"); return Ok(null); }) },
			{ "login_bonus", Auth(LoginBonus) }, { "information", Auth((r, u) => Ok(null, "info_list", Notices.Select(n => new Dictionary<string, object> { { "id", n.id }, { "start_datetime", n.date }, { "message", n.message } }).ToList())) },
			{ "present_num", Auth((r, u) => Ok(null, "present_num", u.Presents.Count(p => !p.Received))) },
			{ "present_list", Auth(PresentList) }, { "present_update", Auth(PresentUpdate) },
			{ "shop_list", Auth((r, u) => Ok(null, "shop_list", Shop.Select(s => new Dictionary<string, object> { { "id", s.id }, { "product_id", s.product }, { "price", s.price }, { "num", s.num }, { "sale_flg", s.sale }, { "start_datetime", "2014-01-01 00:00:00" }, { "end_datetime", s.end } }).ToList())) },
			{ "shop_buy", Auth(ShopBuy) }, { "mycard_update", Auth((r, u) => { long c = u.MyCardPending; u.MyCardPending = 0; u.S["crystals"] = u.N("crystals") + c; return Ok(u, "get_crystal", c); }) },
			{ "use_crystal", Auth((r, u) => Update(u, r.J("update_data"), Settable) ?? Ok(u)) },
			{ "gacha_ads_get", GachaAds }, { "gacha_result", Auth(GachaResult) },
			{ "evolution_result", Auth((r, u) => Owns(u, r.J("update_data"), "monster_base", "monster_list_use") ?? Update(u, r.J("update_data"), Settable) ?? Ok(u)) },
			{ "strength_result", Auth((r, u) => Owns(u, r.J("update_data"), "monster_base", "monster_list_use") ?? Update(u, r.J("update_data"), Settable) ?? Ok(u)) },
			{ "monster_sell", Auth((r, u) => Owns(u, r.J("update_data"), "monster_list_sell") ?? Update(u, r.J("update_data"), Settable) ?? Ok(u)) },
			{ "monster_edit", Auth((r, u) => Update(u, r.J("update_data"), Settable) ?? Ok(u)) },
			{ "mission_helper_list", Auth(HelperList) }, { "mission_clear_area", Auth(MissionClear) }, { "mission_clear_stage", Auth(MissionClear) },
			{ "mission_record_get", Auth((r, u) => Ok(null, "normal_record", u.NormalRecord, "event_record", u.EventRecord)) },
			{ "friend_search", Auth(FriendSearch) }, { "friend_list", Auth(FriendList) }, { "friend_request", Auth(FriendRequest) },
			{ "friend_request_cancel", Auth((r, u) => u.Asked.Remove(r.L("friend_id")) ? Ok(null) : Err(33001)) },
			{ "friend_approval", Auth(FriendApproval) },
			{ "friend_release", Auth((r, u) => { long f = r.L("friend_id"); if (!u.Friends.Remove(f)) return Err(32001); if (users.TryGetValue(f, out User o)) o.Friends.Remove(u.Id); return Ok(null); }) },
			{ "np_update", Auth((r, u) => { string np = r.F("np"); if (np.Length < 6 || np.Length > 32) return Err(30010); u.Password = np; return Ok(null); }) },
			{ "login_gameid", LoginGameId }, { "login_facebook", LoginFacebook }, { "login_facebook_account_change", FacebookAccountChange },
			{ "serial_code_update", Auth(Serial) }, { "push_update", PushUpdate },
			{ "invite_facebook_list", Auth((r, u) => Ok(null, "invite_fbid_list", u.Invites.ToList())) },
			{ "invite_facebook_update", Auth((r, u) => { string n = r.F("invite_fbname"); if (n == "") return Err(38001); u.Invites.Add(n); return Ok(null); }) },
		};

		// ---- replies ----
		static Dictionary<string, object> Ok(User u, params object[] kv)
		{
			var d = new Dictionary<string, object> { { "error_code", 0 }, { "error_text", "" } };
			if (u != null) d["user_status"] = Status(u);
			for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
			return d;
		}
		static Dictionary<string, object> Err(int code, params object[] kv)
		{
			var d = new Dictionary<string, object> { { "error_code", code }, { "error_text", "error " + code } };
			for (int i = 0; i + 1 < kv.Length; i += 2) d[(string)kv[i]] = kv[i + 1];
			return d;
		}
		static List<Dictionary<string, object>> Status(User u)
		{
			var d = new Dictionary<string, object>(u.S) { ["user_id"] = u.Id, ["game_id"] = u.GameId };
			return new List<Dictionary<string, object>> { d };
		}
		static List<Dictionary<string, object>> RegRow(Registration g)
		{
			return new List<Dictionary<string, object>> { new Dictionary<string, object> { { "id", g.Id }, { "app_type", g.AppType }, { "app_version", g.AppVersion }, { "tutorial_num", g.TutorialNum }, { "tutorial_text", g.TutorialText } } };
		}
		static Dictionary<string, object> Brief(User u)
		{
			return new Dictionary<string, object> { { "user_id", u.Id }, { "user_name", u.T("user_name") }, { "lv", u.N("lv") }, { "leader_monster", u.T("leader_monster") }, { "login_datetime", u.Login.ToString(TimeFormat) } };
		}

		/// <summary>Finds the user named by user_id; a token other than the one issued means the account moved (99007).</summary>
		static Func<Req, object> Auth(Func<Req, User, object> h)
		{
			return r =>
			{
				if (!users.TryGetValue(r.L("user_id"), out User u)) return Err(10001);
				string t = r.F("token");
				if (u.Token != "" && t != "" && t != u.Token) return Err(99007);
				return h(r, u);
			};
		}

		static string Str(JsonNode n) { return n == null ? "" : n is JsonValue v && v.TryGetValue(out string s) ? s : n.ToJsonString(); }
		static long Num(JsonNode n) { long.TryParse(Str(n).Trim('"'), out long v); if (v == 0 && double.TryParse(Str(n), out double d)) v = (long)d; return v; }

		/// <summary>Applies the amounts spent or gained (refusing overdrafts with 10003), then stores the keys the request may set.</summary>
		static object Update(User u, JsonObject data, string[] keys)
		{
			if (data == null) return Err(10002);
			var after = new Dictionary<string, long>();
			foreach (var kv in data)
				if (Deltas.TryGetValue(kv.Key, out var d))
					foreach (string k in d.keys) after[k] = (after.TryGetValue(k, out long a) ? a : u.N(k)) + d.sign * Num(kv.Value);
			if (after.Values.Any(v => v < 0)) return Err(10003);
			foreach (var kv in data)
				if (keys.Contains(kv.Key)) u.S[kv.Key] = Texts.Contains(kv.Key) ? (object)Str(kv.Value) : Num(kv.Value);
			foreach (var a in after) u.S[a.Key] = a.Value;
			return null;
		}

		// Monster records "no,id,lv,exp,hp,atk,skill,fav;" that a request uses up must be in the box the server holds,
		// matched by monster id (the client renumbers "no" as it takes each one out of its box).
		static object Owns(User u, JsonObject data, params string[] keys)
		{
			if (data == null) return Err(10002);
			var box = Units(u.T("monster_list_have")).Select(x => x[1]).ToList();
			foreach (string k in keys)
				foreach (string[] x in Units(Str(data[k])))
					if (!box.Remove(x[1])) return Err(14001);
			return null;
		}
		// The debug page's Monster Add sends the whole box as "id,lv,exp,hp,atk;" records. It is kept in the game's own
		// form, numbered as the client numbers its box: the monsters already held keep their records and places, the
		// new ones follow as new monsters (hp and atk 0 as the client writes them, skill level 1, not a favourite).
		static JsonObject DebugBox(User u, JsonObject d)
		{
			if (d?["monster_list_have"] == null) return d;
			var sent = Units(Str(d["monster_list_have"])).ToList();
			var kept = Units(u.T("monster_list_have")).Where(y => sent.Remove(sent.Find(x => x.Take(3).SequenceEqual(y.Skip(1).Take(3))))).Select(y => y.Skip(1));
			var box = kept.ToList().Concat(sent.Select(x => x.Take(3).Concat(new[] { "0", "0", "1", "0" })));
			d["monster_list_have"] = string.Concat(box.Select((x, i) => i + "," + string.Join(",", x) + ";"));
			return d;
		}
		static IEnumerable<string[]> Units(string list) { return list.Split(';').Select(s => s.Split(',')).Where(x => x.Length >= 2 && x[0] != ""); }

		static void Give(User u, string message, long money, long cr, long fp, long ticket, long mon)
		{
			u.Presents.Add(new Present { Id = nextPresent++, Set = DateTime.Now, Message = message, Money = money, Crystals = cr, Fp = fp, Ticket = ticket, Monster = mon });
		}

		// ---- registration and accounts ----
		static void SetReg(Registration g, JsonObject d)
		{
			if (d == null) return;
			if (d["app_type"] != null) g.AppType = Str(d["app_type"]);
			if (d["app_version"] != null) g.AppVersion = Str(d["app_version"]);
			if (d["tutorial_num"] != null) g.TutorialNum = Num(d["tutorial_num"]);
			if (d["tutorial_text"] != null) g.TutorialText = Str(d["tutorial_text"]);
		}
		static Registration NewReg(JsonObject d)
		{
			var g = new Registration { Id = nextReg++, AppVersion = AppVersion };
			SetReg(g, d);
			regs[g.Id] = g;
			return g;
		}
		static object RegisterTutorial(Req r)
		{
			JsonObject d = r.J("user_data");
			if (d == null) return Err(40001);
			var g = NewReg(d);
			return Ok(null, "id", g.Id, "tutorial_num", g.TutorialNum, "tutorial_text", g.TutorialText);
		}
		static object RegistrationGet(Req r)
		{
			if (!regs.TryGetValue(r.L("registration_id"), out Registration g)) return Err(42001);
			if (g.UserId != 0 && users.TryGetValue(g.UserId, out User u)) return Ok(u, "is_end_tutorial", 1);
			return Ok(null, "is_end_tutorial", 0, "user_registration", RegRow(g));
		}
		static object RegistrationUpdate(Req r)
		{
			if (!regs.TryGetValue(r.L("registration_id"), out Registration g)) return Err(42001);
			JsonObject d = r.J("user_data");
			if (d == null) return Err(42002);
			SetReg(g, d);
			return Ok(null, "id", g.Id, "tutorial_num", g.TutorialNum, "tutorial_text", g.TutorialText);
		}
		static object Register(Req r)
		{
			if (!regs.TryGetValue(r.L("registration_id"), out Registration g)) return Err(42001);
			if (g.UserId != 0) return Err(42003);
			JsonObject d = r.J("user_data");
			if (d == null) return Err(42002);
			string name = Str(d["user_name"]).Trim();
			if (name == "" || name.Length > 12 || name.IndexOfAny("\"\\<>&'".ToCharArray()) >= 0) return Err(9004);
			var u = new User { Id = nextUser++, S = new Dictionary<string, object>(Defaults) };
			u.GameId = 100000000 + u.Id * 7919 % 900000000;
			Update(u, d, All);
			u.S["user_name"] = name;
			u.Rank = (int)Num(d["horoscope_rank"]);
			users[u.Id] = u;
			g.UserId = u.Id;
			SetReg(g, d);
			u.FbId = g.FbId;
			Give(u, "Welcome present", 0, 5, 0, 0, -1);
			return Ok(u);
		}
		static object LoginGameId(Req r)
		{
			long gid = r.L("game_id");
			User u = users.Values.FirstOrDefault(x => x.GameId == gid);
			if (u == null) return Err(30001);
			if (u.Password == "") return Err(30003);
			if (u.Password != r.F("lp")) return Err(30002);
			u.Token = Guid.NewGuid().ToString("N");
			u.Login = DateTime.Now;
			return Ok(u, "token", u.Token);
		}
		static object PushUpdate(Req r)
		{
			if (users.TryGetValue(r.L("user_id"), out User u)) u.DeviceToken = r.F("device_token");
			else if (!regs.ContainsKey(r.L("registration_id"))) return Err(10001);
			return Ok(null);
		}

		/// <summary>Signs in with a Facebook id: links it to the caller, or answers is_change 1 when it belongs to another account.</summary>
		static object LoginFacebook(Req r)
		{
			string fb = r.F("fbid");
			if (fb == "") return Err(36002);
			users.TryGetValue(r.L("user_id"), out User me);
			regs.TryGetValue(r.L("registration_id"), out Registration myReg);
			User owner = users.Values.FirstOrDefault(x => x.FbId == fb);
			Registration ownerReg = regs.Values.FirstOrDefault(x => x.FbId == fb && x.UserId == 0);
			if ((owner != null && owner != me) || (owner == null && ownerReg != null && ownerReg != myReg && me == null))
				return Ok(null, "is_change", 1);
			if (me != null)
			{
				me.FbId = fb;
				if (me.Token == "") me.Token = Guid.NewGuid().ToString("N");
				return Ok(me, "is_change", 0, "is_end_tutorial", 1, "token", me.Token);
			}
			Registration g = myReg ?? ownerReg ?? NewReg(r.J("user_data"));
			g.FbId = fb;
			return Ok(null, "is_change", 0, "is_end_tutorial", 0, "token", "", "user_registration", RegRow(g));
		}
		static object FacebookAccountChange(Req r)
		{
			string fb = r.F("fbid");
			User owner = users.Values.FirstOrDefault(x => x.FbId == fb && fb != "");
			if (owner != null)
			{
				owner.Token = Guid.NewGuid().ToString("N");
				return Ok(owner, "is_end_tutorial", 1, "token", owner.Token);
			}
			Registration g = regs.Values.FirstOrDefault(x => x.FbId == fb && fb != "" && x.UserId == 0);
			if (g == null) return Err(36002);
			return Ok(null, "is_end_tutorial", 0, "token", "", "user_registration", RegRow(g));
		}

		// ---- daily things ----
		static object LoginBonus(Req r, User u)
		{
			u.Login = DateTime.Now;
			if (u.BonusDay == DateTime.Today) return Ok(null);
			u.BonusCount = u.BonusDay == DateTime.Today.AddDays(-1) ? u.BonusCount + 1 : 1;
			u.BonusTotal++;
			u.BonusDay = DateTime.Today;
			// The first days follow the original list; after it the last LoopDays of it repeat.
			int day = u.BonusCount <= BonusDays.Length ? u.BonusCount - 1 : BonusDays.Length - LoopDays + (u.BonusCount - BonusDays.Length - 1) % LoopDays;
			var b = BonusDays[day];
			long[] got = Reward(b.type, b.val);
			Give(u, "Login bonus day " + u.BonusCount, got[0], got[1], got[2], got[3], got[4]);
			var list = BonusDays.Select((x, i) => (object)new Dictionary<string, object> { { "order", i + 1 }, { "type", x.type }, { "id_or_num", x.val } }).ToList();
			object total = "";
			foreach (var t in BonusTotals.Where(t => t.days == u.BonusTotal))
			{
				long[] tg = Reward(t.type, t.val);
				Give(u, "Login bonus total " + t.days, tg[0], tg[1], tg[2], tg[3], tg[4]);
				total = new List<object> { new Dictionary<string, object> { { "total_days", t.days }, { "money", tg[0] }, { "crystals_free", tg[1] }, { "friend_points", tg[2] }, { "ticket", tg[3] }, { "monster_id", Math.Max(tg[4], 0) } } };
			}
			return Ok(null, "user_bonus_count", u.BonusCount, "user_bonus_count_total", u.BonusTotal,
				"login_bonus_every_days", new List<object> { new Dictionary<string, object> { { "original_days", BonusDays.Length }, { "loop_days", LoopDays }, { "original_bonuses_list", list }, { "loop_bonuses_list", BonusDays.Skip(BonusDays.Length - LoopDays).Select((x, i) => (object)new Dictionary<string, object> { { "order", i + 1 }, { "type", x.type }, { "id_or_num", x.val } }).ToList() } } },
				"get_login_bonus_every_days", new List<object> { new Dictionary<string, object> { { "order", day + 1 }, { "money", got[0] }, { "crystals_free", got[1] }, { "friend_points", got[2] }, { "ticket", got[3] }, { "monster_id", Math.Max(got[4], 0) } } },
				"get_login_bonus_total_days", total);
		}
		// money, crystals_free, friend points, ticket, monster (-1 none)
		static long[] Reward(int type, long val)
		{
			return new[] { type == 1 ? val : 0, type == 2 ? val : 0, type == 3 ? val : 0, type == 5 ? val : 0, type == 4 ? val : -1 };
		}

		static object PresentList(Req r, User u)
		{
			var open = u.Presents.Where(p => !p.Received).ToList();
			var rows = open.Select(p => new Dictionary<string, object> { { "id", p.Id }, { "data_set", p.Set.ToString(TimeFormat) }, { "message", p.Message }, { "read_flg", 0 },
				{ "friend_points", p.Fp }, { "crystals_free", p.Crystals }, { "money", p.Money }, { "ticket", p.Ticket }, { "monster_id", p.Monster } }).ToList();
			return Ok(null, "present_all_num", open.Count, "present_list", open.Count == 0 ? (object)"" : rows);
		}
		/// <summary>Receives the presents named in present_id; monsters arrive in the box the client sends with them.</summary>
		static object PresentUpdate(Req r, User u)
		{
			JsonObject d = r.J("update_data");
			if (d == null) return Err(12001);
			var ids = Str(d["present_id"]).Split(',').Where(s => s != "").Select(s => long.TryParse(s, out long v) ? v : -1).ToList();
			var take = u.Presents.Where(p => !p.Received && ids.Contains(p.Id)).ToList();
			if (take.Count == 0 || take.Count != ids.Distinct().Count()) return Err(12002);
			foreach (Present p in take)
			{
				p.Received = true;
				u.S["money"] = u.N("money") + p.Money; u.S["crystals_free"] = u.N("crystals_free") + p.Crystals;
				u.S["friend_points"] = u.N("friend_points") + p.Fp; u.S["ticket"] = u.N("ticket") + p.Ticket;
			}
			return Update(u, d, Settable) ?? Ok(u);
		}

		// ---- shop ----
		/// <summary>Credits a purchase only for a store receipt naming the bought product, once per receipt.</summary>
		static object ShopBuy(Req r, User u)
		{
			JsonObject d = r.J("update_data");
			if (d == null) return Err(20001);
			long id = Num(d["shop_id"]);
			var item = Shop.FirstOrDefault(s => s.id == id && s.sale == 0 && string.CompareOrdinal(s.end, Now) > 0);
			string receipt = Str(d["receipt"]);
			if (item.id == 0) return Err(20002);
			if (receipt == "" || receipt == "null" || !receipt.Contains(item.product)) return Err(20003);
			if (!receipts.Add(receipt)) return Err(20004);
			u.S["crystals"] = u.N("crystals") + item.num;
			return Ok(u, "status", 1);
		}

		// ---- capsule toys ----
		static List<long> LineUp(long type)
		{
			var gachas = Bundles.Table("TableGacha");
			if (type < 0 || type >= gachas.Count || !gachas[(int)type].TryGetValue("GachaId", out JsonElement gid)) return new List<long>();
			return Bundles.Table("TableGachaDetail").Where(x => x.TryGetValue("GachaId", out JsonElement g) && g.ToString() == gid.ToString() && x.ContainsKey("MonsterId"))
				.Select(x => (long)x["MonsterId"].GetDouble()).Distinct().ToList();
		}
		static object GachaAds(Req r)
		{
			if (!users.ContainsKey(r.L("user_id")) && !regs.ContainsKey(r.L("registration_id"))) return Err(10001);
			return Ok(null, "monster_list", string.Join(",", LineUp(r.L("gacha_id"))));
		}
		static object GachaResult(Req r, User u)
		{
			JsonObject g = r.J("gacha_data");
			if (g == null || Num(g["play_count"]) <= 0) return Err(16001);
			var gachas = Bundles.Table("TableGacha");
			int row = gachas.FindIndex(x => x.TryGetValue("GachaId", out JsonElement id) && id.ToString() == Str(g["gacha_id"]));
			if (row >= 0)
			{
				var line = LineUp(row);
				if (line.Count > 0 && Str(g["monster_id_list"]).Split(',').Where(s => s != "" && s != "-1").Any(s => !line.Contains(long.Parse(s)))) return Err(16002);
			}
			return Update(u, g, new string[0]) ?? Update(u, r.J("update_user_status"), Settable) ?? Ok(u);
		}

		// ---- missions ----
		/// <summary>Friends, then the players who registered last, as helpers.</summary>
		static object HelperList(Req r, User u)
		{
			var friends = u.Friends.Where(users.ContainsKey).Select(f => { var d = Brief(users[f]); d["category"] = 1; return d; }).ToList();
			var helpers = users.Values.Where(x => x != u && !u.Friends.Contains(x.Id) && x.T("leader_monster") != "").OrderByDescending(x => x.Id).Take(10)
				.Select(x => { var d = Brief(x); d["category"] = 0; return d; }).ToList();
			return Ok(null, "friend_list", friends, "helper_list", helpers);
		}
		static object MissionClear(Req r, User u)
		{
			JsonObject m = r.J("mission_data"), h = r.J("horoscope_data"), rec = r.J("mission_record_data"), us = r.J("update_user_status");
			if (m == null || h == null || rec == null || us == null) return Err(43001);
			long fp = h["get_friend_points_raw"] != null ? Num(h["get_friend_points_raw"]) * Math.Max(Num(h["get_friend_points_rate"]), 100) / 100 : Num(m["get_friend_points"]);
			var gain = new JsonObject { ["get_money"] = Num(m["get_money"]) };
			object e = Update(u, gain, new string[0]) ?? Update(u, us, Settable);
			if (e != null) return e;
			u.S["friend_points"] = u.N("friend_points") + fp;
			if (rec["normal_record"] != null) u.NormalRecord = Str(rec["normal_record"]);
			if (rec["event_record"] != null) u.EventRecord = Str(rec["event_record"]);
			return Ok(u);
		}

		// ---- friends ----
		static object FriendSearch(Req r, User u)
		{
			long gid = r.L("search_id");
			User o = users.Values.FirstOrDefault(x => x.GameId == gid);
			if (o == null) return Err(27003);
			if (o == u) return Err(27004);
			return Ok(null, "now_datetime", Now, "friend_status", new List<object> { Brief(o) });
		}
		static object FriendList(Req r, User u)
		{
			Func<IEnumerable<long>, List<Dictionary<string, object>>> rows = ids => ids.Where(users.ContainsKey).Select(i => Brief(users[i])).ToList();
			return Ok(null, "now_datetime", Now, "friend_list", rows(u.Friends), "friend_requests", rows(u.Asked),
				"friend_approval", rows(users.Values.Where(x => x.Asked.Contains(u.Id)).Select(x => x.Id)));
		}
		static bool Full(User x) { return x.Friends.Count >= x.N("max_friends"); }
		static object FriendRequest(Req r, User u)
		{
			long f = r.L("friend_id");
			if (f == u.Id) return Err(29002);
			if (!users.TryGetValue(f, out User o)) return Err(29001);
			if (u.Friends.Contains(f)) return Err(29008);
			if (u.Asked.Contains(f) || o.Asked.Contains(u.Id)) return Err(29009);
			if (Full(u)) return Err(u.N("max_friends_add") >= 100 ? 29005 : 29004);
			if (Full(o)) return Err(29006);
			u.Asked.Add(f);
			return Ok(null);
		}
		static object FriendApproval(Req r, User u)
		{
			long f = r.L("friend_id");
			if (!users.TryGetValue(f, out User o) || !o.Asked.Contains(u.Id)) return Err(31001);
			if (r.F("type") == "0")
			{
				if (Full(u)) return Err(31004);
				if (Full(o)) return Err(31005);
				u.Friends.Add(f); o.Friends.Add(u.Id);
			}
			o.Asked.Remove(u.Id);
			return Ok(null);
		}

		/// <summary>A serial code's bonus goes to the present box: status "nothing", "you_got", "time_over" or "other_got" when refused.</summary>
		static object Serial(Req r, User u)
		{
			string code = r.F("serial_code").Trim().ToUpperInvariant();
			if (!SerialCodes.TryGetValue(code, out var s)) return Err(35001, "status", "nothing");
			if (u.Serials.Contains(code)) return Err(35002, "status", "you_got");
			if (DateTime.Today > s.end) return Err(35003, "status", "time_over");
			if (s.single && serialOwner.ContainsKey(code)) return Err(35004, "status", "other_got");
			u.Serials.Add(code);
			if (s.single) serialOwner[code] = u.Id;
			Give(u, "Serial code " + code, s.money, s.cr, s.fp, s.ticket, s.mon);
			return Ok(null, "status", "ok", "bonus_list", new List<object> { new Dictionary<string, object> { { "money", s.money }, { "crystals_free", s.cr }, { "friend_points", s.fp }, { "ticket", s.ticket }, { "monster_id", s.mon } } });
		}

		public static object Tampered() { return Err(99001); }

		// ---- fixed pages ----
		public static object Version() { return new Dictionary<string, object> { { "error_code", 0 }, { "version", AppVersion }, { "url", "https://play.google.com" } }; }
		// The web views run these: links opened out of a page go to the game as "callBrowser?strURL=...".
		static readonly Dictionary<string, string> Scripts = new Dictionary<string, string> {
			{ "CommonJavascript", "document.addEventListener('click',function(e){var a=e.target.closest&&e.target.closest('a');if(a&&a.target=='_blank'){e.preventDefault();window.Unity.call('callBrowser?strURL='+encodeURIComponent(a.href));}});" },
			{ "iOSJavascript", "window.Unity={call:function(m){location.href='unity:'+m;}};" } };
		public static string Script(string name) { return Scripts.TryGetValue(name, out string s) ? s : null; }
		public static string Terms(string name)
		{
			if (name != "Terms_01" && name != "Terms_02") return null;
			string lang = name == "Terms_01" ? "en" : "ja";
			return "<!DOCTYPE html><html lang=\"" + lang + "\"><head><meta charset=\"utf-8\"><title>" + name + "</title></head><body><h1>" + (lang == "en" ? "Terms of Use" : "利用規約") + "</h1><p>" + (lang == "en" ? "By playing you agree to these terms." : "本アプリをご利用の前に本規約に同意してください。") + "</p></body></html>";
		}
	}
}
