/*
 * Shared constants: prefab paths, server endpoint paths, and numeric codes for purchases, friends,
 * gacha, presents, login bonuses, timing and texture atlases. Const members are fixed at compile
 * time and copied into callers. Static readonly members are built when their type is first used,
 * which lets the endpoint fields be joined onto the server base at that point.
 */
namespace Constants
{
	// Popup table keys.
	public enum POPUPKEY { CONNECT_ERROR = 11 }

	// Prefab file path.
	public struct PrefabFilePath
	{
		/// <summary>
		/// Static initializers run in text order, so this folder prefix must stay above the fields
		/// that append to it. If it were moved below them, it would still be null when they run,
		/// and LobbyFloor would become just "EntranceFloor".
		/// </summary>
		private static readonly string PrefabFilePathForFloor = "FloorsRes/";
		private static readonly string PrefabNameLobbyFloor = "EntranceFloor";
		// Lobby Floor File Path.
		public static readonly string LobbyFloor = PrefabFilePathForFloor + PrefabNameLobbyFloor;
		
		/// <summary>
		/// Unlike the lobby name, this one carries the ".prefab" extension, so BossFloor ends up as
		/// "FloorsRes/BossFloor.prefab" while LobbyFloor is "FloorsRes/EntranceFloor".
		/// </summary>
		private static readonly string PrefabNameBossFloor = "BossFloor.prefab";
		// Boss Floor File Path.
		public static readonly string BossFloor = PrefabFilePathForFloor + PrefabNameBossFloor;
		
	}
	
	// Prefab name.
	public struct PrefabName
	{
		// Application data.
		public static readonly string PrefabNameForApplicationData = "ApplicationData";
	}
	
	public struct ColorCode
	{
		public static readonly string DefaultColor = "[634D4F]";
	}
		
	/// URL.
	public struct URLs
	{
	// Server root URL.
	public const string ServerRootURL = "http://203.0.113.10/eto/";
	// Server URL.
	public const string ServerURL = "http://203.0.113.10/eto/web/";

		/// <summary>
		/// Many _jp and _en pairs below hold the same value. Keeping them as separate fields lets
		/// one language change without touching callers that pick by language.
		/// </summary>
		public const string official_url_jp = "http://apps.publisher.example/mfg";
		public const string official_url_en = "http://apps.publisher.example/mfg";
		public const string official_useragreement_en = "http://203.0.113.10/eto/web/view/terms/Terms_01.html";
		public const string official_useragreement_jp = "http://203.0.113.10/eto/web/view/terms/Terms_02.html";
		/// <summary>
		/// These are joined to ServerRootURL rather than ServerURL, so the script paths lack the
		/// web/ segment that ServerURL adds. Being const on both sides, the join happens at compile
		/// time.
		/// </summary>
		public const string webview_java_script_ios = ServerRootURL + "view/js/iOSJavascript.js";
		public const string webview_java_script_common = ServerRootURL + "view/js/CommonJavascript.js";
		public const string official_restoration_jp = "";
		public const string official_restoration_en = "";
		public const string faq_url_jp = "http://apps.publisher.example/mfg";
		public const string faq_url_en = "http://apps.publisher.example/mfg";
		public const string contact_url_jp = "http://apps.publisher.example/mfg";
		public const string contact_url_en = "http://apps.publisher.example/mfg";
		public const string twitter_official_url_jp = "https://twitter.com/";
		public const string twitter_official_url_en = "https://twitter.com/";
		public const string facebook_official_url_jp = "https://www.facebook.com/ExampleGamePage";
		public const string facebook_official_url_en = "https://www.facebook.com/ExampleGamePage";
		
		public const string inquiry_mail = "support@mail.publisher.example";
		
		public const string facebook_posting_link = "";
		public const string facebook_posting_linkname = "";
		public const string facebook_posting_image_url = "";
		/// <summary>
		/// These outer entries overlap with URLs.API. shop_list_url and use_crystal_url resolve to
		/// the same paths as their API twins. user_status_update_url and shop_buy_crystal_url here
		/// omit the api/ segment that API.user_status_update_url and API.shop_buy_url include, so
		/// those names reach different paths.
		/// </summary>
		public static readonly string shop_list_url		= ServerURL + "api/shop_list.php";
		public static readonly string user_status_update_url	= ServerURL + "user_status_update.php";
		public static readonly string shop_buy_crystal_url		= ServerURL + "shop_buy.php";
		public static readonly string use_crystal_url			= ServerURL + "api/use_crystal.php";
		public static readonly string android_market_url = "https://play.google.com";
		public static readonly string android_mycard_market_url = "https://play.google.com";
		public static readonly string app_store_url = "https://itunes.apple.com";

		/// API.
		public struct API
		{
			/// <summary>
			/// Each API entry is ServerURL plus a script path, built once when URLs.API is first
			/// touched. Changing ServerURL moves every entry here together.
			/// </summary>
			public static readonly string app_version_ios_url			= ServerURL + "version/app_version_ios.php";
			public static readonly string app_version_android_url		= ServerURL + "version/app_version_android.php";
			public static readonly string app_version_mycard_url		= ServerURL + "version/app_version_mycard.php";			
			/// <summary>
			/// The version and download entries come in ios, android and mycard variants with
			/// parallel paths.
			/// </summary>
			public static readonly string download_list_ios_url			= ServerURL + "download/download_list_ios.php";
			public static readonly string download_list_android_url		= ServerURL + "download/download_list_android.php";
			public static readonly string download_list_mycard_url		= ServerURL + "download/download_list_mycard.php";
			public static readonly string user_status_get_url			= ServerURL + "api/user_status_get.php";
			public static readonly string user_status_update_url		= ServerURL + "api/user_status_update.php";
			public static readonly string register_url					= ServerURL + "api/register.php";
			public static readonly string login_bonus_url				= ServerURL + "api/login_bonus.php";
			public static readonly string present_list_url				= ServerURL + "api/present_list.php";
			public static readonly string present_update_url			= ServerURL + "api/present_update.php";
			public static readonly string present_num_url				= ServerURL + "api/present_num.php";
			public static readonly string information_url				= ServerURL + "api/information.php";
			public static readonly string shop_list_url					= ServerURL + "api/shop_list.php";
			public static readonly string shop_buy_url					= ServerURL + "api/shop_buy.php";
			public static readonly string use_crystal_url				= ServerURL + "api/use_crystal.php";
			public static readonly string mycard_update_url				= ServerURL + "api/mycard_update.php";
			public static readonly string mission_helper_list_url		= ServerURL + "api/mission_helper_list.php";
			public static readonly string mission_clear_area_url		= ServerURL + "api/mission_clear_area.php";
			public static readonly string mission_clear_stage_url		= ServerURL + "api/mission_clear_stage.php";
			public static readonly string gacha_result_url				= ServerURL + "api/gacha_result.php";
			public static readonly string evolution_result_url			= ServerURL + "api/evolution_result.php";
			public static readonly string strength_result_url			= ServerURL + "api/strength_result.php";
			public static readonly string monster_sell_url				= ServerURL + "api/monster_sell.php";
			public static readonly string monster_edit_url				= ServerURL + "api/monster_edit.php";
			public static readonly string friend_search_url				= ServerURL + "api/friend_search.php";
			public static readonly string friend_list_url				= ServerURL + "api/friend_list.php";
			public static readonly string friend_request_url			= ServerURL + "api/friend_request.php";
			public static readonly string friend_reauest_cancel_url		= ServerURL + "api/friend_request_cancel.php";
			public static readonly string friend_approval_url			= ServerURL + "api/friend_approval.php";
			public static readonly string friend_release_url			= ServerURL + "api/friend_release.php";
			public static readonly string np_update_url					= ServerURL + "api/np_update.php";
			public static readonly string login_gameid_url				= ServerURL + "api/login_gameid.php";
			public static readonly string login_facebook_url			= ServerURL + "api/login_facebook.php";
			public static readonly string login_facebook_account_change_url	= ServerURL + "api/login_facebook_account_change.php";
			public static readonly string register_tutorial_url					= ServerURL + "api/register_tutorial.php";
			public static readonly string user_registration_get_url				= ServerURL + "api/user_registration_get.php";
			public static readonly string user_registration_update_url			= ServerURL + "api/user_registration_update.php";
			public static readonly string serial_code_update_url				= ServerURL + "api/serial_code_update.php";
			public static readonly string horoscope_get_last_url				= ServerURL + "api/horoscope_get_last.php";
			public static readonly string horoscope_update_url					= ServerURL + "api/horoscope_update.php";
			public static readonly string invite_facebook_list_url				= ServerURL + "api/invite_facebook_list.php";
			public static readonly string invite_facebook_update_url			= ServerURL + "api/invite_facebook_update.php";
			public static readonly string push_update_url						= ServerURL + "api/push_update.php";
			public static readonly string mission_record_url					= ServerURL + "api/mission_record_get.php";
			public static readonly string gacha_ads_get_url						= ServerURL + "api/gacha_ads_get.php";
			
		}
	}
	public class AccountingItemDefine
	{
		/// <summary>
		/// The general count equals the Android count, and the iOS count is one lower, 7 against 8.
		/// </summary>
		public const int ACCOUNTING_ITEMS_NUM = 8;			//アイテム数
		public const int ACCOUNTING_ITEMS_NUM_ANDROID = 8;	//Android
		public const int ACCOUNTING_ITEMS_NUM_IOS = 7;			//iphone
		public const bool ACCOUNTING_ITEMS_SYMBOL_IS_JAPAN = true;
		/// <summary>
		/// Platform selectors 0 and 1, kept apart from the per-platform item counts above.
		/// </summary>
		public const int ACCOUNTING_ITEMS_PLATFORM_ANDROID = 0;
		public const int ACCOUNTING_ITEMS_PLATFORM_IOS = 1;
	}
	
	public class FriendDefine
	{
		public const int FRIEND_STATE_ANOTEHR_PERSON		= 0;	//!< 他人
		public const int FRIEND_STATE_FRIEND				= 1;	//!< 友達
		public const int FRIEND_STATE_REQUESTED				= 2;	//!< 友達申請しているか、されている
		
		/// <summary>
		/// A friend yields 20 points, twice the 10 earned with anyone else.
		/// </summary>
		public const int POINT_GET_ANOTHER_PERSON			= 10;	//!< 交流ポイント
		public const int POINT_GET_FRIEND					= 20;	//!< 交流ポイント
	}
	
	public class GachaDefine
	{
		
		// ガチャのタイプ種別
		public const int GACHA_TYPE_TUTORIAL				= 0;	// チュートリアルガチャ
		public const int GACHA_TYPE_NORMAL					= 1;	// 通常ガチャ
		public const int GACHA_TYPE_CRYSTAL					= 2;	// プレミアムガチャ
		public const int GACHA_TYPE_TICKET					= 3;	// ミッションガチャ
		public const int GACHA_TYPE_LIMIT					= 4;	// 期間限定ガチャ
		

		/// <summary>
		/// GACHA_INFO_ codes share one numbering: 0 to 3 name a kind, and 4 to 7 are the NO_
		/// states. As a result, no two info codes collide.
		/// </summary>
		public const int GACHA_INFO_NORMAL					= 0;
		public const int GACHA_INFO_CRYSTAL					= 1;
		public const int GACHA_INFO_POINT					= 2;
		public const int GACHA_INFO_TICKET					= 3;

		public const int GACHA_INFO_NO_FRIENDPOINT			= 4;
		public const int GACHA_INFO_NO_CRYSTAL				= 5;
		public const int GACHA_INFO_NO_POINT				= 6;
		public const int GACHA_INFO_NO_TICKET				= 7;
		
		public const int GACHA_CONTINUITY_NUM_MAX				= 10;
		
		/// <summary>
		/// Each MIN and MAX pair bounds a rarity range. Both gacha kinds hold the same 3 and 4 in
		/// separate fields, so changing one pair leaves the other alone.
		/// </summary>
		public const int GACHA_DEFAULT_FIX_RARE_MIN				= 3;	// 通常ガチャの確定レアリティ
		public const int GACHA_DEFAULT_FIX_RARE_MAX				= 4;	// 通常ガチャの確定レアリティ
		public const int GACHA_CRYSTAL_FIX_RARE_MIN				= 3;	// GP ガチャの確定レアリティ
		public const int GACHA_CRYSTAL_FIX_RARE_MAX				= 4;	// GP ガチャの確定レアリティ
		

	}
	public class PresentBoxDefine
	{
		/// <summary>
		/// Present type codes do not line up with LoginBonusDefine.BONUS_TYPE_ codes. Money is 0
		/// here but 1 there, and monster is 3 here but 4 there, so a value from one set cannot be
		/// read with the other.
		/// </summary>
		public const int PRESENT_TYPE_MONEY				= 0;
		public const int PRESENT_TYPE_FRIEND_POINT		= 1;
		public const int PRESENT_TYPE_CRYSTAL			= 2;
		public const int PRESENT_TYPE_MONSTER			= 3;	// プレゼントタイプがモンスター
		public const int PRESENT_TYPE_TICKET			= 4;
		public const int PRESENT_TYPE_POINT				= 5;
	}
	
	public class LoginBonusDefine
	{
		/// <summary>
		/// TYPE_ and BONUS_TYPE_ codes are separate sets that both start at 0. A 0 therefore means
		/// TYPE_CONTINUE in one set and BONUS_TYPE_NONE in the other.
		/// </summary>
		public const int TYPE_CONTINUE			= 0;	// 連続ボーナス
		public const int TYPE_ACCUMULATION		= 1;	// 累積ボーナス
		
		/// <summary>
		/// Reserving 0 for no bonus shifts every reward kind up by one compared with
		/// PresentBoxDefine.
		/// </summary>
		public const int BONUS_TYPE_NONE		= 0;
		public const int BONUS_TYPE_MONEY		= 1;
		public const int BONUS_TYPE_CRYSTAL		= 2;
		public const int BONUS_TYPE_FRIEND_POINT= 3;
		public const int BONUS_TYPE_MONSTER		= 4;
		public const int BONUS_TYPE_TICKET		= 5;
	}
	//共通設定
	public class TimeDefine{
		/// <summary>
		/// At 30 frames per second, one frame lasts about 33 milliseconds, and 90 frames make three
		/// seconds.
		/// </summary>
		public const int TIME_FRAME_RATE		= 30;	// fps
	}
	
	public class ResumeDefine{
		/// <summary>
		/// Three hours are 180 minutes, or 10800 seconds.
		/// </summary>
		public const int GO_TITLE_HOUR		= 3;	// タイトルに戻す時間
	}
	
	
	
	/// アトラス定数定義
	public class AtlasDefine
	{
		// フォルダ
		public const string		FOLDER_DIRECTORY							= "Atlas/Characters/";
		/// <summary>
		/// Each sub-folder name ends in a slash and has no leading one, so a file name can be
		/// appended directly.
		/// </summary>
		public const string		FOLDER_DIRECTORY_ENEMY						= "Body/Objects/";
		public const string		FOLDER_DIRECTORY_ENEMY_ICON					= "Icon/";
		public const string		FOLDER_DIRECTORY_BATTLE_ICON					= "BattleIcon/Objects/";
		public const string		FOLDER_DIRECTORY_CHARA_CUTIN					= "CutIn/";

		// フィールド／アイテム用
		public const string		FOLDER_DIRECTORY_STAGESELECT				= "Atlas/StageSelect/";
		// バトル／キャラ用
		public const string		FOLDER_DIRECTORY_BATTLESTAGE				= "Atlas/BattleStage/";
		
		// エネミーグラフィック（敵キャラ、背景、フィールドアイコン）最大ロード枚数
		public const int			ENEMY_GRAPHIC_LOAD_NUM						= 8;
		/// <summary>
		/// Load limits for the other graphic kinds, next to ENEMY_GRAPHIC_LOAD_NUM: 5 enemy icons,
		/// 12 battle icons and 11 cut-ins.
		/// </summary>
		public const int			ENEMY_ICON_GRAPHIC_LOAD_NUM					= 5;
		public const int			BATTLE_ICON_GRAPHIC_LOAD_NUM				= 12;
		public const int			CHARA_CUTIN_GRAPHIC_LOAD_NUM				= 11;
		
		// エネミーグラフィックパック数
		// 小キャラ「Small」
		public const int			ENEMY_GRAPHIC_PACK_SMALL_NUM				= 1;
		// 中キャラ「Midium」
		public const int			ENEMY_GRAPHIC_PACK_MIDIUM_NUM				= 1;
		// 大キャラ「Large」
		public const int			ENEMY_GRAPHIC_PACK_LARGE_NUM				= 1;

		// フィールドアイコンパック数（PVR圧縮前のPNG枚数）
		public const int			FIELD_ICON_PACK_NUM							= 50;
		// フィールド背景パック数（PVR圧縮前のPNG枚数）
		public const int			FIELD_BG_PACK_NUM							= 50;
		
		// キャラアイコンパック数（PVR圧縮前のPNG枚数）
		public const int			ENEMY_ICON_PACK_NUM							= 144;
		//バトルアイコンパック数（PVR圧縮前のPNG枚数）
		public const int			BATTLE_ICON_PACK_NUM						= 60;
		//カットインアイコンパック数（PVR圧縮前のPNG枚数）
		public const int			CHARA_CUTIN_PACK_NUM						= 33;
		
		// エネミーアトラスの枚数（毎回変る数）
		public const int			ENEMY_ATLAS_SMALL_NUM						= 200;
		/// <summary>
		/// Small, medium and large enemy atlas counts are equal at 200 each, 600 in all.
		/// </summary>
		public const int			ENEMY_ATLAS_MIDIUM_NUM						= 200;
		public const int			ENEMY_ATLAS_LARGE_NUM						= 200;

		// アイコンアトラス（概ね 30枚にしておく：各アトラスサイズ 2048×2048 アイコンサイズ 128×128）
		public const int			ENEMY_ICON_ATLAS_NUM						= 30;
		/// <summary>
		/// With 2048 by 2048 atlases and 128 by 128 icons, each atlas holds 16 by 16 = 256 icons,
		/// so 30 atlases give 7680 icon slots.
		/// </summary>
		public const int			BATTLE_ICON_ATLAS_NUM						= 30;
		public const int			FIELD_ICON_ATLAS_NUM						= 30;
		public const int			FIELD_BG_ATLAS_NUM							= 30;

		/// <summary>
		/// Event field icon and background atlases have their own counts, equal to the regular 30.
		/// </summary>
		public const int			FIELD_EVENT_ICON_ATLAS_NUM					= 30;
		public const int			FIELD_EVENT_BG_ATLAS_NUM					= 30;

		
		// バトルステージアトラス（各アトラスサイズ 1024×1024 ）
		public const int			BATTLE_STAGE_ATLAS_NUM						= 30;
		/// <summary>
		/// Event battle stages likewise get a separate count, matching the regular 30 at 1024 by
		/// 1024 each.
		/// </summary>
		public const int			EVENT_BATTLE_STAGE_ATLAS_NUM				= 30;
		
		// キャラカットイン（概ね 30枚にしておく：各アトラスサイズ 2048×2048 アイコンサイズ 128×128）
		public const int			CHARA_CUTIN_ATLAS_NUM						= 30;
	}
}
