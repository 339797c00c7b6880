/*
 * Draw-order depths for UI widgets, built in three tiers: a group index for each of 12 layers, a
 * base (CRITERION) per group mostly 1000 apart with a label sub-base 500 above it, and per-widget
 * depths placed at or just above a base. Larger values are meant to be in front, as the IN_FRONT
 * base and the tutorial hand placed near 9000 show, so widgets under a higher base cover those
 * under a lower one and labels cover their window parts. Several widgets deliberately share one
 * value, and a few small values lie below every nonzero base.
 */
namespace Constants
{
		/// <summary>
		/// Constants only; no state.
		/// </summary>
		public class DepthDefine
		{
		//階層グループの管理

		/// <summary>
		/// フィールドのMass
		/// </summary>
		public const int DEPTH_GROUP_STAGE_BACKGROUND		= 0;
		/// <summary>
		/// 使用頻度は問わない単一のオブジェクト
		/// </summary>
		public const int DEPTH_GROUP_WIDE_USE_1				= 1;
		/// <summary>
		/// フィールドのMass
		/// </summary>
		public const int DEPTH_GROUP_MASS_TYPE				= 2;
		/// <summary>
		/// Group indexes run 0 to 11 without gaps, and DEPTH_GROUP_MAX 12 is their count.
		/// </summary>
		public const int DEPTH_GROUP_MASS_TYPE_ENEMY		= 3;
		/// <summary>
		/// 使用頻度は問わない単一のオブジェクト
		/// </summary>
		public const int DEPTH_GROUP_WIDE_USE_2				= 4;
		/// <summary>
		/// 使用頻度は問わない単一のラベル
		/// </summary>
		public const int DEPTH_GROUP_WIDE_USE_2_FONT		= 5;
		/// <summary>
		/// 使用頻度が高いオブジェクト
		/// </summary>
		public const int DEPTH_GROUP_WIDE_USE_3				= 6;
		/// <summary>
		/// 使用頻度が高いラベル
		/// </summary>
		public const int DEPTH_GROUP_WIDE_USE_3_FONT		= 7;
		/// <summary>
		/// パーティメンバのユニットカード
		/// </summary>
		public const int DEPTH_GROUP_PARTY_MEMBER_UNIT		= 8;
		/// <summary>
		/// 使用頻度は問わない単一のオブジェクト（他グループに押し出されたもの)
		/// </summary>
		public const int DEPTH_GROUP_WIDE_USE_4				= 9;
		/// <summary>
		/// 使用頻度は問わない単一のラベル（他グループに押し出されたもの)
		/// </summary>
		public const int DEPTH_GROUP_IN_FRONT				= 10;
		/// <summary>
		/// 使用頻度は問わない単一のスペシャルエフェクト
		/// </summary>
		public const int DEPTH_GROUP_SPECIAL_EFFECT			= 11;
		/// <summary>
		/// グループの最大数
		/// </summary>
		public const int DEPTH_GROUP_MAX					= 12;

		//プレハブのデプスはDEPTH_GROUP_TYPEXの値を基準にDEPTH_CRITERIONの値を足して利用して行く運用とする
		//DEPTH_GROUP_STAGE_BACKGROUND
		public const int DEPTH_GROUP_STAGE_BACKGROUND_CRITERION			= 0;
		//DEPTH_GROUP_WIDE_USE_1
		public const int DEPTH_GROUP_WIDE_USE_1_CRITERION				= 1000;
		//DEPTH_GROUP_MASS_TYPE
		public const int DEPTH_GROUP_MASS_TYPE_CRITERION				= 2000;
		/// <summary>
		/// 2500 splits the 2000 range in half, the same 500 step used for label sub-bases.
		/// </summary>
		public const int DEPTH_GROUP_MASS_TYPE_ENEMY_CRITERION			= 2500;
		//DEPTH_GROUP_WIDE_USE_2
		public const int DEPTH_GROUP_WIDE_USE_2_CRITERION				= 3000;
		/// <summary>
		/// 3000 plus 500; labels here sit above every non-label widget from 3000 to 3499.
		/// </summary>
		public const int DEPTH_GROUP_WIDE_USE_2_FONT_CRITERION			= 3500;
		//戦闘
		public const int DEPTH_GROUP_BATTLE_ENEMY_CRITERION				= 4000;
		//DEPTH_GROUP_WIDE_USE_3
		public const int DEPTH_GROUP_WIDE_USE_3_CRITERION				= 5000;
		/// <summary>
		/// 5000 plus 500, the label layer for the 5000s windows below.
		/// </summary>
		public const int DEPTH_GROUP_WIDE_USE_3_FONT_CRITERION			= 5500;
		//パーティメニュー
		public const int DEPTH_GROUP_PARTYMENU_CRITERION				= 6000;
		//リザルト
		public const int DEPTH_GROUP_CLEAR_RESULT_CRITERION				= 7000;
		/// <summary>
		/// 7000 plus 500; result labels 7500 to 7504 use it.
		/// </summary>
		public const int DEPTH_GROUP_CLEAR_RESULT_FONT_CRITERION			= 7500;
		//チュートリアル用枠
		public const int DEPTH_GROUP_TUTORIAL_CRITERION					= 8000;
		/// <summary>
		/// 8500 is also used by the tutorial, level-up and stage-clear text depths.
		/// </summary>
		public const int DEPTH_GROUP_TUTORIAL_FONT_CRITERION			= 8500;
		//DEPTH_GROUP_IN_FRONT
		public const int DEPTH_GROUP_IN_FRONT_CRITERION					= 9002;
		//DPETH_GROUP_SPECIAL_EFFECT
		public const int DEPTH_GROUP_SPECIAL_EFFECT_CRITERION			= 10000;

		//各CRITERIONから数えた固有の深度
		public const int PLAYER_WINDOW_DEPTH					= 3000;
		/// <summary>
		/// These count up from 3000, the WIDE_USE_2 base: player window 3000, battle window 3001
		/// and so on.
		/// </summary>
		public const int BATTLE_WINDOW_DEPTH					= 3001;
		//属性一覧は、フィールド画面の下にあるメニュー
		public const int ELEMENT_LIST_DEPTH						= 3002;
		/// <summary>
		/// Card place 3003 and empty card 3004 follow the element list at 3002.
		/// </summary>
		public const int CARDPLACE_DEPTH						= 3003;

		//空のカード
		public const int EMPTYCARD_DEPTH						= 3004;
		/// <summary>
		/// 戦闘時のいやあ...空気読めよ的な用途で使う.
		/// 空気読まなくなって数年すでに用途不明とか言えない
		/// </summary>
		public const int HANDCARD_NONSELECT_DEPTH				= 3100;
		/// <summary>
		/// 敵選択状態に起こすブロック
		/// </summary>
		public const int SELECT_ENEMY_DEPTH						= 5000;
		/// <summary>
		/// スキルロックのブロック
		/// </summary>
		public const int SKILL_BLOCK_DEPTH						= 5000;
		/// <summary>
		/// スキルウィンドウの非スキル名前ダイアログ
		/// </summary>
		public const int ACTIVESKILL_WINDOW_DEPTH				= 9;
		/// <summary>
		/// スキルウィンドウのスキル名ダイアログ
		/// </summary>
		public const int NORMALSKILL_WINDOW_DEPTH				= 10;
		/// <summary>
		/// チュートリアル演出用の指タップは画面よりも前に置く
		/// </summary>
		public const int TUTORIAL_HAND_DEPTH					= 9004;
		/// <summary>
		/// 敵配置
		/// </summary>
		public const int ENEMY_DEPTH							= 4005;
		/// <summary>
		/// Equals the party menu base 6000; the icon itself sits 5 above at 6005.
		/// </summary>
		public const int CHARA_ICON_BACKGROUND_CRITERION		= 6000;
		public const int CHARA_ICON_DEPTH_CRITERION				= 6005;
		/// <summary>
		/// パーティーメニューのデプス群
		/// </summary>
		public const int PARTY_MENU_DEPTH						= 6010;
		/// <summary>
		/// パーティーメニューのデプス群の内HPゲージ
		/// </summary>
		public const int PARTY_MENU_HPGAUGE_DEPTH				= 6011;
		/// <summary>
		/// パーティーメニューのデプス群のHPバーの光る下地
		/// </summary>
		public const int PARTY_MENU_HPGAUGELIGHT_DEPTH			= 6012;
		/// <summary>
		/// パーティーメニューのデプス群のHP文字
		/// </summary>
		public const int PARTY_MENU_HPVALUE_DEPTH				= 6013;
		/// <summary>
		/// パーティーメニューのデプス群のSPのバー下地
		/// </summary>
		public const int PARTY_MENU_SPGAUGEBASE_DEPTH			= 6014;
		/// <summary>
		/// パーティーメニューのデプス群のSPの現在文字
		/// </summary>
		public const int PARTY_MENU_SPGAUGE_DEPTH				= 6015;
		/// <summary>
		/// パーティーメニューのデプス群のSPの最大文字
		/// </summary>
		public const int PARTY_MENU_SPMAX_DEPTH					= 6016;
		/// <summary>
		/// パーティーメニューのデプス群のSPの最大文字
		/// </summary>
		public const int PARTY_MENU_SPNOW_DEPTH					= 6017;
		/// <summary>
		/// パーティーメニューのデプス群の画像初期レイアウト基準
		/// </summary>
		public const int PARTY_MENU_BASE_GLAYOUT_DEPTH			= 6018;
		/// <summary>
		/// Frame 6016 and frame element 6021 are placed between the party menu parts at 6010 to
		/// 6018 and the layout depth 6030.
		/// </summary>
		public const int CHARA_FRAME_DEPTH_CRITERION			= 6016;
		public const int CHARA_FRAME_ELEMENT_DEPTH_CRITERION	= 6021;
		public const int PARTY_CANINVOKE_CHARA_DEPTH			= 6022;
		/// <summary>
		/// 6030 is above every party menu part listed at 6010 to 6022.
		/// </summary>
		public const int PARTY_GLAYOUT_CHARA_DEPTH				= 6030;
		/// <summary>
		/// パーティメニューの中の下の文字まで（特殊攻撃が生きているか)はこの深度以下で出現
		/// </summary>
		public const int PARTY_UNDER_DEPTH						= 6036;
		/// <summary>
		/// Weak-hit 6038 and damage number 6039 are the highest values in the 6000s, above
		/// PARTY_UNDER_DEPTH 6036.
		/// </summary>
		public const int DAMAGE_WEAK_DEPTH						= 6038;
		public const int DAMAGE_NUMBER_DEPTH					= 6039;

		//スキル発動ウィンドウ
		public const int SKILLWINDOW_FADE_DEPTH					= 59;
		/// <summary>
		/// Skill window parts run 5001 to 5003 on the 5000 base, with their labels at 5500 and 5501
		/// on the label sub-base.
		/// </summary>
		public const int SKILLWINDOW_DEPTH						= 5001;
		public const int SKILLWINDOW_ELEMENTICON_DEPTH			= 5002;
		public const int SKILLWINDOW_ACTIVESKILL_BUTTON_DEPTH	= 5003;
		public const int SKILLWINDOW_ACTIVESKILL_BUTTON_LABEL_DEPTH	= 5500;
		public const int SKILLWINDOW_TITLE_LABEL_DEPTH				= 5501;
		/// <summary>
		/// The skill effect base shares 5000 with the select-enemy and skill-block depths.
		/// </summary>
		public const int SKILL_EFFECT_BASE						= 5000;			//発動時のベース画像
		/// <summary>
		/// Same 5001 as SKILLWINDOW_DEPTH, so depth alone does not order these two against each
		/// other.
		/// </summary>
		public const int SKILL_EFFECT_ELEMENT					= 5001;			//発動時のアイコン画像
		/// <summary>
		/// 5003 matches SKILLWINDOW_ACTIVESKILL_BUTTON_DEPTH.
		/// </summary>
		public const int SKILL_EFFECT_CHARA						= 5003;			//発動時のキャラクター画像
		/// <summary>
		/// 5502 places the comment above the skill window labels at 5500 and 5501.
		/// </summary>
		public const int SKILL_EFFECT_LABEL						= 5502;			//発動時のコメント

		//共通メニュー
		public const int COMMONMENU_BASE_DEPTH					= 5006;

		/// <summary>
		/// The common menu button at 5008 sits above the base at 5006.
		/// </summary>
		public const int COMMONMENU_MAINBUTTON_DEPTH			= 5008;
		/// <summary>
		/// 5000 puts the fade below every common menu part from 5006 to 5014.
		/// </summary>
		public const int COMMONMENU_WINDOW_FADE_DEPTH			= 5000;
		public const int COMMONMENU_WINDOW_BASE_DEPTH			= 5011;
		public const int COMMONMENU_WINDOW_DUNGEON_DEPTH		= 5012;
		public const int COMMONMENU_WINDOW_OPTION_DEPTH			= 5013;
		/// <summary>
		/// Common menu windows occupy 5011 to 5014 in order base, dungeon, option, retire.
		/// </summary>
		public const int COMMONMENU_WINDOW_RETIRE_DEPTH			= 5014;
		/// <summary>
		/// Like 9, 10 and 59 above, 15 lies below the 1000 base of WIDE_USE_1, unlike the other
		/// window depths.
		/// </summary>
		public const int COMMONMENU_SCORE_DEPTH					= 15;
		/// <summary>
		/// 3510 and 3511 sit just above the 3500 label sub-base of WIDE_USE_2.
		/// </summary>
		public const int ALWAYS_DISP_GETMONEY_DEPTH				= 3510;
		public const int ALWAYS_DISP_GETENEMY_DEPTH				= 3511;
		/// <summary>
		/// Derived as 5500 plus 12, giving 5512, the same number COMMONMENU_LABEL_FLOOR_DEPTH
		/// writes as a literal; changing either means changing the other.
		/// </summary>
		public const int ALWAYS_DISP_FLOORNUM_DEPTH				= DEPTH_GROUP_WIDE_USE_3_FONT_CRITERION + 12;

		/// <summary>
		/// Stage, area and floor labels take 5510, 5511 and 5512.
		/// </summary>
		public const int COMMONMENU_LABEL_STAGE_DEPTH			= 5510;
		public const int COMMONMENU_LABEL_AREA_DEPTH			= 5511;
		public const int COMMONMENU_LABEL_FLOOR_DEPTH			= 5512;//ALWAYS_DISP_FLOORNUM_DEPTHと同じにしないと一緒に見えない...

		//リタイアウィンドウ
		public const int COMMONMENU_RETIRE_YES_DEPTH			= 5015;
		/// <summary>
		/// Yes and no buttons share 5015, so depth alone does not order them against each other.
		/// </summary>
		public const int COMMONMENU_RETIRE_NO_DEPTH				= 5015;
		/// <summary>
		/// Button labels 5520 and 5521 and body text 5522 sit above the retire buttons at 5015.
		/// </summary>
		public const int COMMONMENU_RETIRE_YES_LABEL_DEPTH		= 5520;
		public const int COMMONMENU_RETIRE_NO_LABEL_DEPTH		= 5521;
		public const int COMMONMENU_BODY_TEXT_DEPTH				= 5522;


		//敗北コンテニューウィンドウ
		public const int CONTINUE_WINDOW_BASE_DEPTH				= 5000;
		/// <summary>
		/// Continue window parts use 5000 to 5003 and its labels 5500 to 5507.
		/// </summary>
		public const int CONTINUE_WINDOW_TITLE_DEPTH			= 5003;
		public const int CONTINUE_WINDOW_TEXT					= 5500;
		public const int CONTINUE_WINDOW_YES_DEPTH				= 5001;
		public const int CONTINUE_WINDOW_NO_DEPTH				= 5002;
		public const int CONTINUE_WINDOW_YES_LABEL_DEPTH		= 5501;
		public const int CONTINUE_WINDOW_NO_LABEL_DEPTH			= 5502;
		/// <summary>
		/// The get-money labels at 5503 and 5504 follow the yes and no labels at 5501 and 5502.
		/// </summary>
		public const int CONTINUE_GET_MONEY_LABEL				= 5503;
		public const int CONTINUE_GET_MONEY_TITLE_LABEL			= 5504;
		public const int CONTINUE_OPEN_MONEYMASS_LABEL			= 5505;
		public const int CONTINUE_OPEN_MONEYMASS_TITLE_LABEL	= 5506;
		/// <summary>
		/// An icon placed at 5507 in the label range, sharing that value with CLEAR_WINDOW_TEXT.
		/// </summary>
		public const int CONTINUE_OPEN_MONEYMASS_ICON			= 5507;

		//エリアクリアウィンドウ
		public const int CLEAR_WINDOW_BASE_DEPTH				= 5004;
		/// <summary>
		/// 5507 is also CONTINUE_OPEN_MONEYMASS_ICON.
		/// </summary>
		public const int CLEAR_WINDOW_TEXT						= 5507;
		public const int CLEAR_WINDOW_YES_DEPTH					= 5005;
		/// <summary>
		/// Yes and no share 5005, one above the clear window base 5004.
		/// </summary>
		public const int CLEAR_WINDOW_NO_DEPTH					= 5005;

		//リザルトウィンドウ
		public const int RESULT_BACK_DEPTH						= 7004;
		/// <summary>
		/// Result window parts step from 7004 to 7009 in the 7000 range.
		/// </summary>
		public const int RESULT_WINDOW_BASE_DEPTH				= 7005;
		public const int RESULT_WINDOW_OKBUTTON_DEPTH			= 7006;
		public const int RESULT_WINDOW_EXPGAUGE_DEPTH			= 7007;
		public const int RESULT_WINDOW_VIEWLEVEL_DEPTH			= 7008;
		public const int RESULT_WINDOW_LEVELUP_EFFECT_DEPTH		= 7009;

		/// <summary>
		/// Result labels 7500 to 7504 sit on the 7500 label sub-base.
		/// </summary>
		public const int RESULT_WINDOW_OKBUTTON_LABEL_DEPTH		= 7500;
		public const int RESULT_WINDOW_GETEXP_LABEL_DEPTH		= 7501;
		public const int RESULT_WINDOW_GETMONEY_LABEL_DEPTH		= 7502;
		public const int RESULT_WINDOW_AREANAME_DEPTH			= 7503;
		public const int RESULT_WINDOW_QUESTNAME_DEPTH			= 7504;

		/// <summary>
		/// Scroll base 7507 and knob 7508 sit one step apart, with the knob in front.
		/// </summary>
		public const int ENEMYVIEW_SCROLL_BASE					= 7507;
		public const int ENEMYVIEW_SCROLL_KNOB					= 7508;

		//レベルアップ終了ウィンドウ
		public const int LEVELUP_BACK_DEPTH						= 7999;
		/// <summary>
		/// The backdrop at 7999 is one below the 8000 window base so it stays just behind.
		/// </summary>
		public const int LEVELUP_WINDOW_BASE_DEPTH				= 8000;
		public const int LEVELUP_WINDOW_TEXT_CRITERION			= 8500;

		//クリア終了ウィンドウ
		public const int STAGECLEAR_WINDOW_BASE_DEPTH			= 8000;
		/// <summary>
		/// Stage clear reuses the level-up values 8000 and 8500.
		/// </summary>
		public const int STAGECLEAR_WINDOW_TEXT_CRITERION		= 8500;

		//クリスタル購入ウィンドウ
		public const int BUY_CRYSTAL_WINDOW_DEPTH				= 9002;

		/// <summary>
		/// 9000 is two below the IN_FRONT base 9002.
		/// </summary>
		public const int BATTLE_TIMER_DEPTH						= 9000;

		//チュートリアルのウィンドウ
		public const int TUTORIAL_WINDOW_DEPTH					= 8001;
		/// <summary>
		/// Tutorial windows run 8001 to 8003 with their text at 8500 to 8503.
		/// </summary>
		public const int TUTORIAL_WINDOW_TEXT_DEPTH				= 8500;
		public const int TUTORIAL_SMALLWINDOW_DEPTH				= 8002;
		public const int TUTORIAL_SMALLWINDOW_TEXT_DEPTH		= 8501;
		public const int TUTORIAL_BUTTON_DEPTH					= 8003;
		public const int TUTORIAL_BUTTON_TEXT_DEPTH				= 8502;
		public const int TUTORIAL_WINDOW_TITLE_DEPTH			= 8503;
		/// <summary>
		/// Aliases follow the referenced values: arrows take 8003 and tap takes 8002.
		/// </summary>
		public const int TUTORIAL_ARROWS_DEPTH					= TUTORIAL_BUTTON_DEPTH;
		public const int TUTORIAL_TAP_DEPTH						= TUTORIAL_SMALLWINDOW_DEPTH;

		//ボス演出の画像の制御演算
		public const int GAMEOVER_SPRITE_DEPTH					= 9002;

		//エリアクリア演出の画像の制御演算
		//keyは9001でそれに1ずつ上げた数字がエフェクト
		public const int CLEAR_EFFECT_STAMP_DEPTH				= 9002;
		/// <summary>
		/// Clear effect parts step by one from 9002 to 9006, with the stamp sharing 9002 with the
		/// IN_FRONT base and game-over sprite.
		/// </summary>
		public const int CLEAR_EFFECT_STRING_DEPTH				= 9003;
		public const int CLEAR_EFFECT_STRING_ADD_DEPTH			= 9004;
		public const int CLEAR_EFFECT_LINE_AFTER_FRONT_DEPTH	= 9005;
		public const int CLEAR_EFFECT_LINE_BEFORE_FRONT_DEPTH	= 9006;

		/// <summary>
		/// -1 lies below the stage background base of 0.
		/// </summary>
		public const int WORLDMAP_BACKGROUND					= -1;

	}
}
