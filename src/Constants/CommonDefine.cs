/*
 * Game-wide shared codes: -1 sentinels for empty or missing data, party size and slot positions,
 * enumerations for element, race, rarity, touch phase, growth curve, continue mode, window mode
 * and enemy size, and assorted counts and timer values. The enumerations run from 0 upward and
 * most have a MAX equal to their count, so a MAX can serve as an array length or loop bound, while
 * -1 stays free for "none" and never matches a valid index.
 */
namespace Constants
{
        /// <summary>
        /// Holds only public constants; no instance state.
        /// </summary>
        public class CommonDefine
        {
		//空データ
		public const int CHARACTER_EMPTY = -1;
		/// <summary>
		/// Nine "none" or "empty" codes here are all -1, so each can be tested against index values
		/// that start at 0.
		/// </summary>
		public const int ACTIVESKILL_NONE = -1;
		public const int NORMALSKILL_NONE = -1;
		public const int LEADERSKILL_NONE = -1;
		public const int CARDPLACE_NONE = -1;
		/// <summary>
		/// Same value as FieldDefine.ENCOUNT_NONE.
		/// </summary>
		public const int ENCOUNT_NONE = -1;
		public const int SKILLWINDOW_CLOSED = -1;
		public const int GROUP_EMPTY = -1;
		public const int AREA_EMPTY = -1;

		//絆Lvアップすると、アップ分の売却金額の倍率を引き下げる
		public const int LEVELUP_USE_PRICE_RATE = 100;

		//空スキル
		public const string EMPTY_SKILL_NAME = "-";
		//進化に必要な素材数
		public const int EVOL_MATERIAL_NUM = 5;

		//パーティーの最大数
		public const int PARTY_MEMBER_MAX			= 5;
		/// <summary>
		/// Slots 0 to 3 hold the player's own members and slot 4 the friend, so the count without
		/// the friend is one less than PARTY_MEMBER_MAX of 5.
		/// </summary>
		public const int PARTY_MEMBER_MAX_WITHOUT_FRIEND			= 4;
		/// <summary>
		/// The leader is slot 0, the first of the four own-member slots.
		/// </summary>
		public const int PARTY_MEMBER_LEADER		= 0;
		//パーティー内でフレンドがいる場所　配列管理上４
		public const int PARTY_MEMBER_FRIEND		= 4;

		//レア衣装の星表示がここまで出せる
		public const int RARE_DISP_STAR_MAX			= 7;

		//パーティ数
		public const int PARTY_NUM = 5;

		//スタミナ最大値
		public const int STAMINA_MAX = 20;

		//敵ドロップの最大数
		public const int ENEMY_DROP_MAX = 20;

		//属性
		public const int ELEMENT_EMPTY	= -1;
		public const int ELEMENT_FIRE	= 0;
		public const int ELEMENT_WATER	= 1;
		public const int ELEMENT_WIND	= 2;
		public const int ELEMENT_LIGHT	= 3;
		public const int ELEMENT_DARK	= 4;
		public const int ELEMENT_VOID	= 5;
		public const int ELEMENT_HEAL	= 6;
		/// <summary>
		/// ALL is 7, equal to ELEMENT_MAX_WITH_HEAL, so it falls outside any range bounded by
		/// either element max.
		/// </summary>
		public const int ELEMENT_ALL	= 7;
		//属性最大
		public const int ELEMENT_MAX_WITH_HEAL	 = 7;
		/// <summary>
		/// WITH_HEAL 7 counts fire through heal (0 to 6); WITHOUT_HEAL 6 counts fire through void
		/// (0 to 5).
		/// </summary>
		public const int ELEMENT_MAX_WITHOUT_HEAL= 6;

		//種族
		public const int RACE_EMPTY			= -1;
		public const int RACE_BIRD			= 0;
		public const int RACE_BEAST			= 1;
		public const int RACE_DRAGON		= 2;
		public const int RACE_FURRY			= 3;
		public const int RACE_GODDESS		= 4;
		public const int RACE_HEAVENBEAST	= 5;
		public const int RACE_RABIDFANG		= 6;
		public const int RACE_STRENGTHEN	= 7;
		public const int RACE_SALE			= 8;
		/// <summary>
		/// RACE_MAX 9 is one past RACE_SALE 8, the count of races 0 to 8.
		/// </summary>
		public const int RACE_MAX			= 9;

		//レアリティランク
		public const int RARE_RANK_N	= 0;
		public const int RARE_RANK_NP	= 1;
		public const int RARE_RANK_G	= 2;
		public const int RARE_RANK_GP	= 3;
		public const int RARE_RANK_R	= 4;
		public const int RARE_RANK_RP	= 5;
		public const int RARE_RANK_SR	= 6;
		public const int RARE_RANK_SRP	= 7;
		/// <summary>
		/// Eight ranks in four pairs; each base rank is even and its P variant the next odd value,
		/// e.g. R 4 and RP 5.
		/// </summary>
		public const int RARE_RANK_MAX	= 8;

		//スキルの保有個数
		public const int POSSESSION_NORMALSKILL	= 2;
		public const int POSSESSION_ACTIVESKILL = 1;
		/// <summary>
		/// Two normal skills but one active and one leader skill per character.
		/// </summary>
		public const int POSSESSION_LEADERSKILL = 1;
		//タッチ情報
		public const int TOUCH_NONE				= 0;
		public const int TOUCH_START			= 1;
		public const int TOUCH_MOVE				= 2;
		/// <summary>
		/// NONE is 0 and the phases follow in order start, move, end as 1, 2, 3.
		/// </summary>
		public const int TOUCH_END				= 3;

		//成長曲線
		public const int GROWTH_PROCESS_QUICK_VERY = 0;
		public const int GROWTH_PROCESS_QUICK = 1;
		public const int GROWTH_PROCESS_NORMAL= 2;
		public const int GROWTH_PROCESS_SLOW= 3;
		/// <summary>
		/// Curves are ordered from fastest at 0 to slowest at 4.
		/// </summary>
		public const int GROWTH_PROCESS_SLOW_VERY= 4;
		//真偽
		public const int TRUE	= 1;
		/// <summary>
		/// Integer truth values for fields stored as int rather than bool.
		/// </summary>
		public const int FALSE	= 0;

		//回答がまだ届いていない
		public const int ANSWER_WAIT = -1;

		//HP1CALCの値によって変化するDamageValueの値
		public const int HPGAUGE_VALUE_MOVE_PER_FRAME = 32;

		//コンテニューのモード
		public const int CONTINUE_MODE_GAMEOVER			= 0;
		public const int CONTINUE_MODE_FLOORCLEAR		= 1;
		/// <summary>
		/// Modes 0 to 2: game over, floor clear, quest clear.
		/// </summary>
		public const int CONTINUE_MODE_QUESTCLEAR		= 2;
		//共通メニューで表示させるウィンドウ
		public const int DROPENEMYVIEW_MODE_CLOSE		= 0;
		public const int DROPENEMYVIEW_MODE_DUNGEON_MENU= 1;
		/// <summary>
		/// CLOSE is 0, so a zero-initialized mode reads as closed.
		/// </summary>
		public const int DROPENEMYVIEW_MODE_CLEARRESULT	= 2;

		//一画面に置けるドロップアイコンの数
		//各画面ごとに行数が合っているので、横に置ける以下の場合
		//行が減ってしまうので注意
		//アイコン　Ｘ幅＝120px　基準　高さ＝幅の1/3ｐｘ
		public const int DROPENEMYVIEW_PUT_ICON_DUNGEON			= 5;
		/// <summary>
		/// Dungeon menu and clear result both place 5 icons per row.
		/// </summary>
		public const int DROPENEMYVIEW_PUT_ICON_RESULT			= 5;

		//パーティの全身立ち絵表示モード
		public const int SHOW_DETAIL_MODE_PARTY = 0;
		//リストの全身立ち絵表示モード
		public const int SHOW_DETAIL_MODE_LIST = 1;

		//敵のサイズ
		public const int ENEMY_SIZE_S		= 0;
		public const int ENEMY_SIZE_M		= 1;
		/// <summary>
		/// Sizes run small 0, medium 1, large 2.
		/// </summary>
		public const int ENEMY_SIZE_L		= 2;

		//ResultのEXPTextUpdateを更新するための値
		public const int CLEAR_RESULT_EXPTEXT_UPDATE_WAITTIME = 30;
		//ResultのDetailのシーケンスで一度に何体キャラを表示させるか
		public const int AREA_DISP_UNITS_NUM = 5;

		//チュートリアル時止める挙動
		public const int TUTORIAL_STOP_NONE				= 0;
		public const int TUTORIAL_STOP_FIELD			= 1;
		public const int TUTORIAL_STOP_BATTLE			= 2;
		/// <summary>
		/// Stop modes 0 to 3, with 0 meaning the tutorial stops nothing.
		/// </summary>
		public const int TUTORIAL_STOP_UNLOCK			= 3;

		//窓のエフェクトの動き
		public const int WINDOW_EFFECT_OPEN	= 0;	//窓が開くときのエフェクト
		/// <summary>
		/// OPEN 0 and CLOSE 1 select which window effect plays.
		/// </summary>
		public const int WINDOW_EFFECT_CLOSE= 1;	//窓を閉じるときのエフェクト

		//チュートリアルのステージ
		public const int TUTORIAL_STAGE_ID = -1;

		//攻撃エフェクトの種類ID
		public const int ATACK_EFFECT_ID_ONE = 0;	//単発
		public const int ATACK_EFFECT_ID_ALL = 1;	//全体
		public const int ATACK_EFFECT_ID_UP  = 2;	//上から
		/// <summary>
		/// Four attack effect kinds, 0 to 3.
		/// </summary>
		public const int ATACK_EFFECT_ID_DOWN= 3;	//下から

		//エフェクトのカメラ移動時間
		public const int EFFECT_TIME_MAX = 90;
		//ボス演出の時間
		public const int BOSS_EFFECT_TIME_MAX = 36;
	}
}
