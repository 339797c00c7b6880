/*
 * Fixed layout numbers for a 480 by 720 base screen, grouped by screen section: battle windows,
 * party portraits, cards, field cells, menus, result, level up and tutorial windows. Every member
 * is a compile-time const, mostly float with some int groups, so a change reaches only code that
 * is recompiled against it. Many values depend on each other through simple arithmetic, such as
 * widths that add up to 480 or text placed at a button's half size. Changing one number usually
 * means re-checking its neighbours.
 */
using UnityEngine;
namespace Constants
{
  /// <summary>
  /// Has no instance state; members are read through the class name, and most are measured against
  /// the 480 by 720 frame declared first.
  /// </summary>
  public class PositionDefine
    {
        //ポジション系
        public const float STANDERD_SCREEN_WIDTH = 480;     //画面サイズ基本横サイズ	
		public const float STANDERD_SCREEN_HEIGHT = 720;	//画面サイズ基本縦サイズ
		/// <summary>
		/// Width and height form a 2:3 frame; the 540 width against the same 720 height gives 3:4,
		/// 1.125 times the base width.
		/// </summary>
		public const float STANDERD_SCREEN_IPAD_WIDTH = 540;	//画面サイズiPad横サイズ
		
		public const float HEAL_EFFECT_POSITION_Y = 570;			//かいふくExＰＯＳＩＴＩＯＮ
		public const float CHARA_ICON_SIZE_X = 89;					//キャラアイコンサイズX
		public const float CHARA_ICON_SIZE_Y = 79;					//キャラアイコンサイズY
		
		public const float BUTTON_YES_SIZE_X = 185;					//はいボタン大きさX
		public const float BUTTON_YES_SIZE_Y = 48;					//はいボタン大きさY
		public const float BUTTON_NO_SIZE_X = 185;					//いいえボタン大きさX
		/// <summary>
		/// Both answer buttons are 185 by 48, the same size as the clear result OK button and the
		/// tutorial button further down.
		/// </summary>
		public const float BUTTON_NO_SIZE_Y = 48;					//いいえボタン大きさY
		
// (1)戦闘ポジション

		//バトルウインドウ座標
		public const int BATTLE_WINDOW_POSITION_X = 0;
		/// <summary>
		/// This battle group is declared as int, unlike most of the file; it widens to float
		/// automatically when mixed into float math.
		/// </summary>
		public const int BATTLE_WINDOW_POSTTION_Y = 48;
		//プレイヤーウインドウ座標
		public const int PLAYER_WINDOW_POSITION_X = 0;
		public const int PLAYER_WINDOW_POSTTION_Y = 338;
		//HPゲージ座標
		public const int HPGAUGE_POSITION_X = 25;
		public const int HPGAUGE_POSITION_Y = 580;
		//SPゲージ土台座標
		public const int SPGAUGEBASE_POSITION_X = 16;
		public const int SPGAUGEBASE_POSITION_Y = 632;
		//SPゲージ座標
		public const int SPGAUGE_POSITION_X = 22;
		/// <summary>
		/// The SP gauge is inset 6 on each axis from its base (22 against 16, 638 against 632).
		/// </summary>
		public const int SPGAUGE_POSITION_Y = 638;
		//SP表示座標
		public const int SPNOW_POSITION_X = 51;
		public const int SPNOW_POSITION_Y = 675;
		public const int SPMAX_POSITION_X = 72;
		/// <summary>
		/// The max SP label is offset 21 in X and 16 in Y from the current SP label (72 minus 51,
		/// 691 minus 675).
		/// </summary>
		public const int SPMAX_POSITION_Y = 691;
		//ターン表示座標
		public const int TIMER_POSITION_X = 240;
		/// <summary>
		/// 240 is half the 480 base width, so the turn display's X is the horizontal centre.
		/// </summary>
		public const int TIMER_POSITION_Y = 150;
		
		//属性リスト座標
		public const int ELEMENT_LIST_X = 4;
		public const int ELEMENT_LIST_Y = 100;
		
		
		
// (2)戦闘ステージポジション画面座標

		
		//パーティーウインドウ座標
		public const float PARTYWINDOW_POSITION_X = 0;
		public const float PARTYWINDOW_POSITION_Y = 564;
		//パーティーウインドウ下部座標
		public const float PARTYUNDER_POSITION_X = 240;
		/// <summary>
		/// The party window starts 156 short of the 720 height; 240 for the lower part is again the
		/// horizontal centre.
		/// </summary>
		public const float PARTYUNDER_POSITION_Y = 678;
		//キャラクター0座標
		public const float PARTYCHARACTER_0_POSITION_X = 386;
		public const float PARTYCHARACTER_0_POSITION_Y = 558;
		public const float PARTYCHARACTER_0_SIZE_X = 94;
		/// <summary>
		/// Slot 0's X plus width is 386 plus 94, exactly 480, and its Y plus height is 558 plus
		/// 162, exactly 720, so it reaches both frame limits.
		/// </summary>
		public const float PARTYCHARACTER_0_SIZE_Y = 162;
		//キャラクター1座標
		public const float PARTYCHARACTER_1_POSITION_X = 318;
		public const float PARTYCHARACTER_1_POSITION_Y = 565;
		public const float PARTYCHARACTER_1_SIZE_X = 88;
		public const float PARTYCHARACTER_1_SIZE_Y = 150;
		//キャラクター2座標
		public const float PARTYCHARACTER_2_POSITION_X = 237;
		public const float PARTYCHARACTER_2_POSITION_Y = 578;
		public const float PARTYCHARACTER_2_SIZE_X = 89;
		public const float PARTYCHARACTER_2_SIZE_Y = 141;
		//キャラクター3座標
		public const float PARTYCHARACTER_3_POSITION_X = 156;
		public const float PARTYCHARACTER_3_POSITION_Y = 600;
		public const float PARTYCHARACTER_3_SIZE_X = 85;
		public const float PARTYCHARACTER_3_SIZE_Y = 119;
		//キャラクター4座標
		public const float PARTYCHARACTER_4_POSITION_X = 81;
		public const float PARTYCHARACTER_4_POSITION_Y = 614;
		public const float PARTYCHARACTER_4_SIZE_X = 80;
		/// <summary>
		/// Slots step left (386, 318, 237, 156, 81) while shrinking from 94 by 162 to 80 by 106; Y
		/// plus height gives 720, 715, 719, 719 and 720, all at or near the 720 limit.
		/// </summary>
		public const float PARTYCHARACTER_4_SIZE_Y = 106;
		
		//プレイヤーダメージ表示座標
		public const float PLAYER_DAMAGE_DISP_X = 50;
		/// <summary>
		/// Y 614 equals slot 4's Y, and X 50 falls left of that slot's 81.
		/// </summary>
		public const float PLAYER_DAMAGE_DISP_Y = 614;
		
		//属性的中スキル表示座標
		public const float SKILL_EFFECT_WIN_ARRIVAL_POSITION_X = 480;
		/// <summary>
		/// X 480 is the base width, so this arrival point lies on the right border; 396 is also the
		/// card place row's Y.
		/// </summary>
		public const float SKILL_EFFECT_WIN_ARRIVAL_POSITION_Y = 396;
		
		//手札補充の際に表示する座標
		public const float NEW_HANDCARD_DISTANCE_Y = 100;
		
		//カード置き場座標
		public const float CARD_PLACE_SIZE_X = 86;
		public const float CARD_PLACE_SIZE_Y = 85;
		public const float HANDCARD_SIZE_X = 86;				//ハンドカードサイズ
		/// <summary>
		/// Hand cards share the card places' 86 by 85 size, so a card and a place outline match.
		/// </summary>
		public const float HANDCARD_SIZE_Y = 85;				//ハンドカードサイズ
		
		public const float CARD_PLACE_DEFAULT_X = 5;
		public const float CARD_PLACE_DEFAULT_Y = 396;
		/// <summary>
		/// The 94 step exceeds the 86 width by 8, the gap between neighbours; a fifth slot stepped
		/// from X 5 starts at 5 plus 4 times 94, 381, and ends at 467, within 480.
		/// </summary>
		public const float CARD_PLACE_MARGIN_X = 94;
		
		//手札の座標
		public const float HAND_CARD_SELECT_MARGIN_X = 25;
		public const float HAND_CARD_SELECT_MARGIN_Y = 25;
		public const float HAND_CARD_DEFAULT_X = 5;
		public const float HAND_CARD_DEFAULT_Y = 486;
		/// <summary>
		/// Hand cards reuse the place row's X start and step; Y 486 is 90 past 396, leaving 5
		/// between a place's far edge at 481 and the hand row.
		/// </summary>
		public const float HAND_CARD_MARGIN_X = 94;
		
		//スキルブロック座標
		public const float SKILLBLOCK_SIZE_Y = 20;
		public const float SKILLBLOCK_DEFAULT_X = 5;
		public const float SKILLBLOCK_DEFAULT_Y = 360;
		public const float SKILLBLOCK_MARGIN_X = 94;
		/// <summary>
		/// Skill blocks use the card columns (start 5, step 94); with height 20 and row step 22,
		/// rows are 2 apart, the first spanning Y 360 to 380.
		/// </summary>
		public const float SKILLBLOCK_MARGIN_Y = 22;
		
		
		
		//敵表示座標
		public const float ENEMY_SIZE_X = 80;
		public const float ENEMY_SIZE_Y = 80;
		public const float ENEMY_DISP_MARGIN_X = 90;
		public const float ENEMY_DISP_DEFAULT_X = 50;
		public const float ENEMY_DISP_DEFAULT_Y = 280;
		/// <summary>
		/// Enemies are 80 by 80 stepped by 90, a 10 gap, starting at (50, 280); the touch
		/// correction of 50 exceeds half the 80 height.
		/// </summary>
		public const float ENEMY_TOUCH_CENTER_CORRECTION_Y = 50;	//敵タッチ時の補正
		
		//キャラクター方向座標
		public const float CHARACTER_TURN_DIRRECTION_POSITION_X_S = 0;
		public const float CHARACTER_TURN_DIRRECTION_POSITION_X_M = -30;
		public const float CHARACTER_TURN_DIRRECTION_POSITION_X_L = -185;
		/// <summary>
		/// Horizontal offsets for size classes S, M and L are 0, -30 and -185; the Y offset is 0
		/// for all three.
		/// </summary>
		public const float CHARACTER_TURN_DIRRECTION_POSITION_Y = 0;
		//次のキャラ
		public const float CHARACTER_NEXT_TURN_DIRRECTION_TRUNNUM_POSITION_X = -10;
		public const float CHARACTER_NEXT_TURN_POSITION_Y = 0;
		/// <summary>
		/// The gauge is offset -14 in Y, while the next-turn marker keeps Y 0.
		/// </summary>
		public const float CHARACTER_GAUGE_POSITION_Y = -14;
		
// (3)ダンジョン戦闘 フィールド座標系
		
		//マスの座標
		public const float FIELD_MASS_DEFAULT_X = 1;
		public const float FIELD_MASS_DEFAULT_Y = 100;
		public const float FIELD_MASS_SIZE_X = 96;
		public const float FIELD_MASS_SIZE_Y = 96;
		public const float FIELD_MASS_MARGIN_X = 96;
		/// <summary>
		/// Cells are 96 square and stepped by 96, so they touch with no gap; five columns span 480,
		/// exactly the base width.
		/// </summary>
		public const float FIELD_MASS_MARGIN_Y = 96;
		
		//タイプマス位置補正
		public const float MASSTYPE_ENEMY_CORRECTION_X = -2;
		public const float MASSTYPE_ENEMY_CORRECTION_Y = 2;
		public const int MASSTYPE_ENEMY_SIZE_X =	94;
		/// <summary>
		/// The enemy marker is 94 square, 2 less than a 96 cell, shifted -2 in X and +2 in Y; its
		/// sizes are int, unlike the float offsets.
		/// </summary>
		public const int MASSTYPE_ENEMY_SIZE_Y =	94;
		
		//ドア座標
		public const float FIELD_DOOR_POSITION_X = 183;
		public const float FIELD_DOOR_POSITION_Y = 8;
		
		//ドアサイズ
		public const float FIELD_DOOR_SIZE_X = 114;
		/// <summary>
		/// X 183 plus half of this 114 width is 240, centring the door horizontally at Y 8.
		/// </summary>
		public const float FIELD_DOOR_SIZE_Y = 92;
		
		//常時表示情報の座標
		public const float ALWAYS_DISP_FLOOR_NUM_POSITION_X = 360;
		public const float ALWAYS_DISP_FLOOR_NUM_POSITION_Y = 15;
		public const float ALWAYS_DISP_GETMONEY_NUM_POSITION_X = 25;
		public const float ALWAYS_DISP_GETMONEY_NUM_POSITION_Y = 15;
		public const float ALWAYS_DISP_GETENEMY_NUM_POSITION_X = 25;
		/// <summary>
		/// Floor count sits at X 360; gold and enemy counts share X 25, with the enemy count 18
		/// further in Y (33 against 15).
		/// </summary>
		public const float ALWAYS_DISP_GETENEMY_NUM_POSITION_Y = 33;
		
// (4)スキルウィンドウ		
		//スキルウインドゥ
		public const float SKILL_WINDOW_SIZE_X = 480;					//スキルウインドゥサイズX
		public const float SKILL_WINDOW_SIZE_Y = 554;					//スキルウインドゥサイズY
		public const float SKILL_WINDOW_POSITION_X = 0;					//スキルウインドゥ座標X
		/// <summary>
		/// A full-width window 554 tall from Y 30, reaching Y 584.
		/// </summary>
		public const float SKILL_WINDOW_POSITION_Y = 30;				//スキルウインドゥ座標Y
		//スキルウインドゥを閉じるボタン
		public const float SKILL_WINDOW_CLOSE_SIZE_X = 54;				//スキルウインドゥ閉じるボタンサイズX
		public const float SKILL_WINDOW_CLOSE_SIZE_Y = 54;				//スキルウインドゥ閉じるボタンサイズY
		public const float SKILL_WINDOW_CLOSE_POSITION_X = 426;			//スキルウインドゥ閉じるボタン座標X
		/// <summary>
		/// 426 plus the 54 button width is 480, putting the close button flush with the right edge;
		/// its Y is negative.
		/// </summary>
		public const float SKILL_WINDOW_CLOSE_POSITION_Y = -24;			//スキルウインドゥ閉じるボタン座標Y
		//能動スキルを使うためのボタン
		public const float SKILL_WINDOW_ACTIVESKILL_SIZE_X = 186;		//能動スキルを使うためのボタンサイズX
		public const float SKILL_WINDOW_ACTIVESKILL_SIZE_Y = 48;		//能動スキルを使うためのボタンサイズY
		public const float SKILL_WINDOW_ACTIVESKILL_POSITION_X = 147;	//能動スキルを使うためのボタン座標X
		public const float SKILL_WINDOW_ACTIVESKILL_POSITION_Y = 494;	//能動スキルを使うためのボタン座標Y
		public const float SKILL_WINDOW_ACTIVESKILL_LABEL_POSITION_X = 240;//能動スキルを使うためのボタン文字座標X
		/// <summary>
		/// 147 plus half of 186 is 240, centring the button; its label at X 240 and Y 518, which is
		/// 494 plus half of 48, falls on the button's middle.
		/// </summary>
		public const float SKILL_WINDOW_ACTIVESKILL_LABEL_POSITION_Y = 518;//能動スキルを使うためのボタン文字座標Y
		//属性詳細
		public const float SKILL_WINDOW_ELEMENT_DEFAULT_X = 358;		//属性詳細デフォルト座標X
		public const float SKILL_WINDOW_ELEMENT_DEFAULT_Y = 192;		//属性詳細デフォルト座標Y
		public const float SKILL_WINDOW_ELEMENT_MARGIN_X = 22;			//属性詳細マージンX
		/// <summary>
		/// Element entries step 22 in X and 96 in Y from (358, 192).
		/// </summary>
		public const float SKILL_WINDOW_ELEMENT_MARGIN_Y = 96;			//属性詳細マージンY
		//リーダースキル
		public const float SKILL_WINDOW_LEADERSKILL_TITLE_X = 171;		//リーダースキル見出し座標X
		public const float SKILL_WINDOW_LEADERSKILL_TITLE_Y = 103;		//リーダースキル見出し座標Y
		public const float SKILL_WINDOW_LEADERSKILL_DETAIL_X = 20;		//リーダースキル詳細座標X
		public const float SKILL_WINDOW_LEADERSKILL_DETAIL_Y = 150;		//リーダースキル詳細座標Y
		//通常スキル
		public const float SKILL_WINDOW_NORMALSKILL_0_TITLE_X = 171;	//通常スキル「１」見出し座標X
		public const float SKILL_WINDOW_NORMALSKILL_0_TITLE_Y = 201;	//通常スキル「１」見出し座標Y
		public const float SKILL_WINDOW_NORMALSKILL_0_DETAIL_X = 20;	//通常スキル「１」詳細座標X
		public const float SKILL_WINDOW_NORMALSKILL_0_DETAIL_Y = 248;	//通常スキル「１」詳細座標Y
		public const float SKILL_WINDOW_NORMALSKILL_1_TITLE_X = 171;	//通常スキル「２」見出し座標X
		public const float SKILL_WINDOW_NORMALSKILL_1_TITLE_Y = 298;	//通常スキル「２」見出し座標Y
		public const float SKILL_WINDOW_NORMALSKILL_1_DETAIL_X = 20;	//通常スキル「２」詳細座標X
		/// <summary>
		/// Skill headings sit at X 171 and details at X 20; each detail is 47 past its heading in Y
		/// (103 to 150, 201 to 248, 298 to 345), and headings step 98, then 97.
		/// </summary>
		public const float SKILL_WINDOW_NORMALSKILL_1_DETAIL_Y = 345;	//通常スキル「２」詳細座標Y
		//能動スキル
		public const float SKILL_WINDOW_ACTIVESKILL_TITLE_X = 171;		//能動スキル見出し座標X
		public const float SKILL_WINDOW_ACTIVESKILL_TITLE_Y = 419;		//能動スキル見出し座標Y
		public const float SKILL_WINDOW_ACTIVESKILL_DETAIL_X = 20;		//能動スキル詳細座標X
		/// <summary>
		/// The active skill gap is 45 (419 to 464), 2 less than the other skill entries.
		/// </summary>
		public const float SKILL_WINDOW_ACTIVESKILL_DETAIL_Y = 464;		//能動スキル詳細座標Y
		
		
// (5)共通メニュー座標関係
		//共通メニューベース
		public const float COMMONMENU_BASE_SIZE_X = 151;				//ベースサイズ横幅
		public const float COMMONMENU_BASE_SIZE_Y = 45;					//ベースサイズ高さ
		public const float COMMONMENU_BASE_POSITION_X = 329;			//ベース座標横幅
		/// <summary>
		/// 329 plus 151 is exactly 480, so the base reaches the right edge at Y 0.
		/// </summary>
		public const float COMMONMENU_BASE_POSITION_Y = 0;				//ベース座標高さ
		//コモンメニューメインボタン
		public const float COMMONMENU_MAINBUTTON_SIZE_X = 59;			//コモンメニューメインボタンサイズ横幅
		public const float COMMONMENU_MAINBUTTON_SIZE_Y = 16;			//コモンメニューメインボタンサイズ高さ
		public const float COMMONMENU_MAINBUTTON_POSITION_X = 415;		//コモンメニューメインボタン座標横幅
		/// <summary>
		/// The 59 wide main button at X 415 ends at 474, 6 short of the right edge and inside the
		/// base that starts at 329.
		/// </summary>
		public const float COMMONMENU_MAINBUTTON_POSITION_Y = 12;		//コモンメニューメインボタン座標高さ
		//コモンメニュー：スコア
		public const float COMMONMENU_SCORE_SIZE_X = 132;				//コモンメニュースコアサイズ横幅
		public const float COMMONMENU_SCORE_SIZE_Y = 65;				//コモンメニュースコアサイズ高さ
		public const float COMMONMENU_SCORE_POSITION_X = 0;				//コモンメニュースコア座標横幅
		public const float COMMONMENU_SCORE_POSITION_Y = 0;				//コモンメニュースコア座標高さ
		
		//コモンメニューウィンドウベース
		public const float COMMONMENU_WINDOWBASE_SIZE_X = 480;			//コモンメニューウィンドウベースサイズ横幅
		public const float COMMONMENU_WINDOWBASE_SIZE_Y = 344;			//コモンメニューウィンドウベースサイズ高さ
		public const float COMMONMENU_WINDOWBASE_POSITION_X = 0;		//コモンメニューウィンドウベース座標横幅
		/// <summary>
		/// The window base spans Y 132 to 476 (132 plus 344); the menu buttons further down start
		/// at that same 476.
		/// </summary>
		public const float COMMONMENU_WINDOWBASE_POSITION_Y = 132;		//コモンメニューウィンドウベース座標高さ
		
		public const float COMMONMENU_WINDOW_CLOSE_SIZE_X = 54;			//コモンメニューウィンドウ閉じるボタンサイズX
		public const float COMMONMENU_WINDOW_CLOSE_SIZE_Y = 54;			//コモンメニューウィンドウ閉じるボタンサイズY
		public const float COMMONMENU_WINDOW_CLOSE_POSITION_X = 426;	//コモンメニューウィンドウ閉じるボタン座標X
		/// <summary>
		/// Same 54 square close button and X 426 as the skill window, again ending at 480; only Y
		/// differs.
		/// </summary>
		public const float COMMONMENU_WINDOW_CLOSE_POSITION_Y = 78;		//コモンメニューウィンドウ閉じるボタン座標Y
		
		public const float COMMONMENU_MENUBUTTON_SIZE_X = 240;			//メニューボタンサイズ横幅
		public const float COMMONMENU_MENUBUTTON_SIZE_Y = 56;			//メニューボタンサイズ高さ
		
		public const float COMMONMENU_DISPBUTTON_DUNGEON_POSITION_X = 0;//メニューボタン位置[ダンジョン]横幅
		public const float COMMONMENU_DISPBUTTON_DUNGEON_POSITION_Y = 476;//メニューボタン位置[ダンジョン]高さ
		public const float COMMONMENU_DISPBUTTON_RETIRE_POSITION_X = 240;//メニューボタン位置[撤退]横幅
		/// <summary>
		/// Two 240 wide buttons at X 0 and 240 split the 480 width into halves; at 56 tall they
		/// reach Y 532.
		/// </summary>
		public const float COMMONMENU_DISPBUTTON_RETIRE_POSITION_Y = 476;//メニューボタン位置[撤退]高さ
		
		public const float COMMONMENU_RETIREMENU_YESBUTTON_POSITION_X = 280;	//第３メニュー「はい」ボタン座標横幅
		public const float COMMONMENU_RETIREMENU_YESBUTTON_POSITION_Y = 398;	//第３メニュー「はい」ボタン座標高さ
		public const float COMMONMENU_RETIREMENU_NOBUTTON_POSITION_X = 30;		//第３メニュー「いいえ」ボタン座標横幅
		/// <summary>
		/// No sits at the left (30) and yes at the right (280), both at Y 398; the continue window
		/// uses the same order.
		/// </summary>
		public const float COMMONMENU_RETIREMENU_NOBUTTON_POSITION_Y = 398;		//第３メニュー「いいえ」ボタン座標高さ
		public const float COMMONMENU_RETIREMENU_BODYTEXT_POSITION_X = 240;		//第３メニュー本文座標横幅
		public const float COMMONMENU_RETIREMENU_BODYTEXT_POSITION_Y = 272;		//第３メニュー本文座標高さ
		
		public const float COMMONMENU_OPTIONMENU_BGM_YES_POSITION_X = 180;		//第３メニュー「BGM：はい」ボタン座標横幅
		public const float COMMONMENU_OPTIONMENU_BGM_YES_POSITION_Y = 200;		//第３メニュー「BGM：はい」ボタン座標高さ
		public const float COMMONMENU_OPTIONMENU_BGM_NO_POSITION_X = 310;		//第３メニュー「BGM：いいえ」ボタン座標横幅
		public const float COMMONMENU_OPTIONMENU_BGM_NO_POSITION_Y = 200;		//第３メニュー「BGM：いいえ」ボタン座標高さ
		public const float COMMONMENU_OPTIONMENU_SE_YES_POSITION_X = 180;		//第３メニュー「SE：はい」ボタン座標横幅
		public const float COMMONMENU_OPTIONMENU_SE_YES_POSITION_Y = 280;		//第３メニュー「SE：はい」ボタン座標高さ
		public const float COMMONMENU_OPTIONMENU_SE_NO_POSITION_X = 310;		//第３メニュー「SE：いいえ」ボタン座標横幅
		/// <summary>
		/// BGM and SE rows are 80 apart (200, 280), and within each row yes and no are 130 apart
		/// (180, 310).
		/// </summary>
		public const float COMMONMENU_OPTIONMENU_SE_NO_POSITION_Y = 280;		//第３メニュー「SE：いいえ」ボタン座標高さ
		
		//クエスト情報タイトル座標
		public const float COMMONMENU_DUNGEON_STAGETITLE_POSITION_X = 167;	//クエスト情報ステージ名座標横幅
		public const float COMMONMENU_DUNGEON_STAGETITLE_POSITION_Y = 208;	//クエスト情報ステージ名座標高さ
		public const float COMMONMENU_DUNGEON_AREATITLE_POSITION_X = 167;	//クエスト情報エリア名座標横幅
		public const float COMMONMENU_DUNGEON_AREATITLE_POSITION_Y = 238;	//クエスト情報エリア名座標高さ
		public const float COMMONMENU_DUNGEON_FLOORTITLE_POSITION_X = 167;	//クエスト情報フロア名座標横幅
		/// <summary>
		/// Stage, area and floor names share X 167 and step 30 in Y (208, 238, 268).
		/// </summary>
		public const float COMMONMENU_DUNGEON_FLOORTITLE_POSITION_Y = 268;	//クエスト情報フロア名座標高さ
		
// (6)コンティニューウィンドウ座標
		public const float CONTINUE_WINDOW_BASE_SIZE_X = 480;			//ベースサイズ横幅
		public const float CONTINUE_WINDOW_BASE_SIZE_Y = 461;			//ベースサイズ高さ
		public const float CONTINUE_WINDOW_BASE_POSITION_X = 0;			//ベース座標横幅
		/// <summary>
		/// The continue base starts at Y 132, like the common menu window, and reaches 593 (132
		/// plus 461).
		/// </summary>
		public const float CONTINUE_WINDOW_BASE_POSITION_Y = 132;		//ベース座標高さ
		public const float CONTINUE_WINDOW_YESBUTTON_POSITION_X = 270;	//「はい」ボタン座標横幅
		public const float CONTINUE_WINDOW_YESBUTTON_POSITION_Y = 386;	//「はい」ボタン座標高さ
		public const float CONTINUE_WINDOW_NOBUTTON_POSITION_X = 30;	//「いいえ」ボタン座標横幅
		/// <summary>
		/// Yes at X 270 and no at 30 share Y 386; this yes is 10 left of the retire menu's 280.
		/// </summary>
		public const float CONTINUE_WINDOW_NOBUTTON_POSITION_Y = 386;	//「いいえ」ボタン座標高さ
		
		public const float CONTINUE_WINDOW_MAINTEXT_POSITION_X = 240;	//本文座標横幅
		public const float CONTINUE_WINDOW_MAINTEXT_POSITION_Y = 232;	//本文座標高さ	
		public const float CONTINUE_WINDOW_GETMONEY_ICON_POSITION_X = 20;		//ゴールドアイコン座標横幅	
		public const float CONTINUE_WINDOW_GETMONEY_ICON_POSITION_Y = 490;		//ゴールドアイコン座標高さ
		public const float CONTINUE_WINDOW_GETMONEY_TITLE_POSITION_X = 408;		//ゴールド獲得座標横幅
		public const float CONTINUE_WINDOW_GETMONEY_TITLE_POSITION_Y = 498;		//ゴールド獲得座標高さ
		public const float CONTINUE_WINDOW_GETMONEY_POSITION_X = 408;			//ゴールド獲得座標横幅
		/// <summary>
		/// Titles at Y 498 have their values 30 further at 528; gold uses the 408 column.
		/// </summary>
		public const float CONTINUE_WINDOW_GETMONEY_POSITION_Y = 528;			//ゴールド獲得座標高さ
		public const float CONTINUE_WINDOW_OPENMONEYMASS_TITLE_POSITION_X = 166;//獲得済みゴールド獲得座標横幅
		public const float CONTINUE_WINDOW_OPENMONEYMASS_TITLE_POSITION_Y = 498;//獲得済みゴールド獲得座標高さ
		public const float CONTINUE_WINDOW_OPENMONEYMASS_POSITION_X = 166;		//獲得済みゴールド獲得座標横幅
		/// <summary>
		/// The second column at X 166 repeats the 498 and 528 rows; the gold icon's Y of 490 is 8
		/// short of the title row.
		/// </summary>
		public const float CONTINUE_WINDOW_OPENMONEYMASS_POSITION_Y = 528;		//獲得済みゴールド獲得座標高さ
		
// (7)クリア結果画面座標

		//クリアウィンドウベース
		public const float CLEARRESULT_WINDOW_BASE_SIZE_X = 480;			//クリアウィンドウベースサイズ横幅
		public const float CLEARRESULT_WINDOW_BASE_SIZE_Y = 420;			//クリアウィンドウベースサイズ高さ
		public const float CLEARRESULT_WINDOW_BASE_POSITION_X = 0;		//クリアウィンドウベース座標横幅
		/// <summary>
		/// The clear window is 420 tall from Y 78, reaching 498, which is also the OK button's Y.
		/// </summary>
		public const float CLEARRESULT_WINDOW_BASE_POSITION_Y = 78;		//クリアウィンドウベース座標高さ
		
		public const float CLEARRESULT_OKBUTTON_SIZE_X = 185;			//「OK」ボタンサイズ横幅
		public const float CLEARRESULT_OKBUTTON_SIZE_Y = 48;			//「OK」ボタンサイズ高さ
		public const float CLEARRESULT_OKBUTTON_POSITION_X = 240;		//「OK」ボタン座標横幅
		/// <summary>
		/// OK X is 240, the frame centre, whereas 186 wide buttons elsewhere use 147, which plus
		/// half of 186 also gives 240.
		/// </summary>
		public const float CLEARRESULT_OKBUTTON_POSITION_Y = 498;		//「OK」ボタン座標高さ
		
		//ゴールド獲得座標
		public const float CLEARRESULT_GETMONEY_LABEL_POSITION_X = 360;	//ゴールド獲得座標横幅
		public const float CLEARRESULT_GETMONEY_LABEL_POSITION_Y = 302;	//ゴールド獲得座標高さ
		//経験値獲得枚数座標
		public const float CLEARRESULT_GETEXP_LABEL_POSITION_X = 360;	//経験値獲得数座標横幅
		/// <summary>
		/// Gold and experience labels share X 360 and are 44 apart in Y (302, 346).
		/// </summary>
		public const float CLEARRESULT_GETEXP_LABEL_POSITION_Y = 346;	//経験値獲得数座標高さ
		//クエスト名座標
		public const float CLEARRESULT_QUESTNAME_LABEL_POSITION_X = 170;//クエスト名座標横幅
		public const float CLEARRESULT_QUESTNAME_LABEL_POSITION_Y = 238;//クエスト名座標高さ
		//エリア名座標
		public const float CLEARRESULT_AREANAME_LABEL_POSITION_X = 170;	//エリア名座標横幅
		/// <summary>
		/// The area name Y (208) is smaller than the quest name Y (238); both use X 170.
		/// </summary>
		public const float CLEARRESULT_AREANAME_LABEL_POSITION_Y = 208;	//エリア名座標高さ
		//累計経験値座標
		public const float CLEARRESULT_SUMEXP_LABEL_POSITION_X = 444;	//累計経験値座標横幅
		public const float CLEARRESULT_SUMEXP_LABEL_POSITION_Y = 398;	//累計経験値座標高さ
		//次のレベル必要経験値座標
		public const float CLEARRESULT_NEXTEXP_LABEL_POSITION_X = 444;
		/// <summary>
		/// Total and next-level experience share X 444 and are 44 apart (398, 442), the same
		/// spacing as the gold and experience pair.
		/// </summary>
		public const float CLEARRESULT_NEXTEXP_LABEL_POSITION_Y = 442;
		
// (8)ドロップ敵モンスターペインズ座標
		
		public const float DROPENEMYVIE_SCROLL_SLOW_DOWN_SPEED = (15.0f/17.5f);			//スクロール後の移動減速スピード[ダンジョン表示下敵一覧]
		
		/// <summary>
		/// The slow-down factor above is 15 divided by 17.5, about 0.857; a speed multiplied by it
		/// each step goes 10, 8.57, 7.35. Each dungeon cell is 82 by 82.
		/// </summary>
		public const float DROPENEMYVIEW_DUNGEON_MARGIN_X = 82;							//ダンジョン１つの横幅
		public const float DROPENEMYVIEW_DUNGEON_MARGIN_Y = 82;							//ダンジョン１つの縦幅
		public const float DROPENEMYVIEW_DUNGEON_PANEL_POSITION_X = 30;					//ダンジョン内ペインズ座標横幅
		public const float DROPENEMYVIEW_DUNGEON_PANEL_POSITION_Y = 321;				//ダンジョン内ペインズ座標高さ
		public const float DROPENEMYVIEW_DUNGEON_PANEL_SIZE_X = 410;					//ダンジョン内ペインズサイズ横幅
		public const float DROPENEMYVIEW_DUNGEON_PANEL_SIZE_Y = 135;					//ダンジョン内ペインズサイズ高さ
		public const float DROPENEMYVIEW_DUNGEON_PANEL_CENTER_X = 205;					//ダンジョン内中心点座標横幅					
		/// <summary>
		/// The 410 by 135 panel starts at (30, 321); its centre is half of each size, 205 and
		/// -67.5, with Y negated. 410 holds five 82 cells exactly, and 30 plus 410 ends at 440.
		/// </summary>
		public const float DROPENEMYVIEW_DUNGEON_PANEL_CENTER_Y = -67.5f;				//ダンジョン内中心点座標高さ
		
		public const float DROPENEMYVIEW_RESULT_MARGIN_X = 82;							//リザルト枠１つの横幅
		public const float DROPENEMYVIEW_RESULT_MARGIN_Y = 82;							//リザルト枠１つの縦幅
		public const float DROPENEMYVIEW_RESULT_PANEL_POSITION_X = 30;					//リザルト枠ペインズ座標横幅
		public const float DROPENEMYVIEW_RESULT_PANEL_POSITION_Y = 280;					//リザルト枠ペインズ座標高さ
		public const float DROPENEMYVIEW_RESULT_PANEL_SIZE_X = 410;						//リザルト枠ペインズサイズ横幅
		public const float DROPENEMYVIEW_RESULT_PANEL_SIZE_Y = 160;						//リザルト枠ペインズサイズ高さ
		public const float DROPENEMYVIEW_RESULT_PANEL_CENTER_X = 205;					//リザルト枠中心点座標横幅
		/// <summary>
		/// The result panel follows the same pattern: 410 by 160 gives a centre of 205 and -80.
		/// </summary>
		public const float DROPENEMYVIEW_RESULT_PANEL_CENTER_Y = -80;					//リザルト枠中心点座標高さ
		
		public const float DROPENEMYVIEW_RESULT_SCROLLBAR_BASE_POSITION_X = 450;		//リザルト枠スクロールバー座標横幅
		public const float DROPENEMYVIEW_RESULT_SCROLLBAR_BASE_POSITION_Y = 282;		//リザルト枠スクロールバー座標高さ
		public const int	DROPENEMYVIEW_RESULT_SCROLLBAR_BASE_SIZE_Y = 157;			//リザルト枠スクロールバーサイズ高さ
		public const float DROPENEMYVIEW_DUNGEON_SCROLLBAR_BASE_POSITION_X = 450;		//ダンジョン内スクロールバー座標横幅
		public const float DROPENEMYVIEW_DUNGEON_SCROLLBAR_BASE_POSITION_Y = 319;		//ダンジョン内スクロールバー座標高さ 
		/// <summary>
		/// Scrollbars sit at X 450, 10 right of the panels' 440 edge; bases start 2 from each
		/// panel's Y (282 against 280, 319 against 321) and are slightly shorter (157 against 160,
		/// 130 against 135); heights are int.
		/// </summary>
		public const int	DROPENEMYVIEW_DUNGEON_SCROLLBAR_BASE_SIZE_Y = 130;			//ダンジョン内スクロールバーサイズ高さ
		
		public const float DROPENEMYVIEW_RESULT_SCROLLBAR_KNOB_POSITION_X = 445;		//リザルト枠スクロールバーツマミ座標横幅
		public const float DROPENEMYVIEW_RESULT_SCROLLBAR_KNOB_POSITION_Y = 282;		//リザルト枠スクロールバーツマミ座標高さ
		public const float DROPENEMYVIEW_DUNGEON_SCROLLBAR_KNOB_POSITION_X = 445;		//ダンジョン内スクロールバーツマミ座標横幅
		/// <summary>
		/// Knobs sit 5 left of their bases at X 445 and share each base's Y.
		/// </summary>
		public const float DROPENEMYVIEW_DUNGEON_SCROLLBAR_KNOB_POSITION_Y = 319;		//ダンジョン内スクロールバーツマミ座標高さ 

// (9)レベルアップペインズ

		//最低ゲージサイズ
		public const int CLEARRESULT_EXPGAUGE_MINSIZE = 14;
		//最大ゲージサイズ
		public const int CLEARRESULT_EXPGAUGE_MAXSIZE = 443;
		//経験値ゲージ座標
		public const float CLEARRESULT_EXPGAUGE_POSITION_X = 20;		//経験値ゲージ座標横幅
		/// <summary>
		/// The gauge width ranges from 14 to 443 (the int constants above); starting at X 20, a
		/// full gauge ends at 463.
		/// </summary>
		public const float CLEARRESULT_EXPGAUGE_POSITION_Y = 413;		//経験値ゲージ座標高さ
		//ゲージレベル表示座標
		public const float CLEARRESULT_VIEWLEVEL_POSITION_X = 15;		//ゲージレベル表示座標横幅
		public const float CLEARRESULT_VIEWLEVEL_POSITION_Y = 450;		//ゲージレベル表示座標高さ
		//レベルアップ表示座標
		public const float CLEARRESULT_LEVELUP_POSITION_X = 240;		//レベルアップ表示座標横幅
		/// <summary>
		/// The level text is 37 past the gauge's Y (450 against 413); the level up banner is
		/// centred at X 240.
		/// </summary>
		public const float CLEARRESULT_LEVELUP_POSITION_Y = 420;		//レベルアップ表示座標高さ
	
// (10)レベルアップ詳細座標		
	
		
		//レベルアップウィンドウベース
		public const float LEVELUP_WINDOW_BASE_SIZE_X = 480;		//レベルアップウィンドウサイズ横幅
		public const float LEVELUP_WINDOW_BASE_SIZE_Y = 440;		//レベルアップウィンドウサイズ高さ
		public const float LEVELUP_WINDOW_POSITION_X = 0;			//レベルアップウィンドウ座標横幅
		/// <summary>
		/// A full-width window 440 tall from Y 320.
		/// </summary>
		public const float LEVELUP_WINDOW_POSITION_Y = 320;			//レベルアップウィンドウ座標高さ

		//レベルアップウィンドウ見出し座標
		public const float LEVELUP_WINDOW_TITLE_POSITION_X = 240;	//レベルアップウィンドウ見出し座標横幅
		public const float LEVELUP_WINDOW_TITLE_POSITION_Y = 370;	//レベルアップウィンドウ見出し座標高さ
		//レベルアップウィンドウ詳細座標
		public const float LEVELUP_WINDOW_DETAIL_POSITION_X = 240;	//レベルアップ詳細座標横幅
		public const float LEVELUP_WINDOW_DETAIL_POSITION_Y = 280;	//レベルアップ詳細座標高さ
		
		/// <summary>
		/// 35 matches the spacing of the four detail rows that follow (440, 475, 510, 545); columns
		/// sit at 90 for headings, 280 before, 300 for the arrow and 380 after.
		/// </summary>
		public const float DIFFERENCE_POSITION_Y = 35;				//移動幅高さ
		
		//レベルアップウィンドウ見出し(レベルなど)座標
		public const float LEVELUP_WINDOW_TITLE_TEXT_POSITION_X = 90;	//見出し座標横幅
		//レベルアップウィンドウ比較対象前
		public const float LEVELUP_WINDOW_BEFORE_TEXT_POSITION_X = 280;	//比較対象前テキスト座標横幅
		//レベルアップウィンドウ比較矢印
		public const float LEVELUP_WINDOW_ARROW_TEXT_POSITION_X = 300;	//比較矢印テキスト座標横幅
		//レベルアップウィンドウ比較対象後
		public const float LEVELUP_WINDOW_AFTER_TEXT_POSITION_X = 380;	//比較対象後テキスト座標横幅
			//レベルアップウィンドウ詳細1行目座標
		public const float LEVELUP_WINDOW_COST_TEXT_POSITION_Y = 440;	//詳細1行目テキスト座標高さ
		//レベルアップウィンドウ詳細2行目座標
		public const float LEVELUP_WINDOW_LEVEL_TEXT_POSITION_Y = 475;	//詳細2行目テキスト座標高さ
		//レベルアップウィンドウ詳細3行目座標
		public const float LEVELUP_WINDOW_STAMINA_TEXT_POSITION_Y = 510;//詳細3行目テキスト座標高さ
		//レベルアップウィンドウ詳細4行目座標
		public const float LEVELUP_WINDOW_FRIEND_TEXT_POSITION_Y = 545;	//詳細4行目テキスト座標高さ

		//ボタンサイズ

		public const float LEVELUP_BUTTON_SIZE_X = 186;				//レベルアップボタンサイズ横幅
		public const float LEVELUP_BUTTON_SIZE_Y = 48;				//レベルアップボタンサイズ高さ
		//ボタン座標
		public const float LEVELUP_BUTTON_POSITION_X = 147;			//レベルアップボタン座標横幅
		/// <summary>
		/// 147 plus half of 186 is 240, centring the button.
		/// </summary>
		public const float LEVELUP_BUTTON_POSITION_Y = 362;			//レベルアップボタン座標高さ
		
		//ボタン文字座標
		public const float LEVELUP_BUTTON_TEXT_POSITION_X = 92.5f;//ボタン文字座標横幅
		/// <summary>
		/// 24 is half of the 48 height and 92.5 is half of 185, while this button is 186 wide; the
		/// stage clear button uses 93.
		/// </summary>
		public const float LEVELUP_BUTTON_TEXT_POSITION_Y = 24;	//ボタン文字座標高さ

// (11)面クリア後画面座標
		//ステージクリアウィンドウ
		public const float STAGECLEAR_WINDOW_BASE_SIZE_X = 480;		//ステージクリアウィンドウベースサイズ横幅
		public const float STAGECLEAR_WINDOW_BASE_SIZE_Y = 440;		//ステージクリアウィンドウベースサイズ高さ
		public const float STAGECLEAR_WINDOW_POSITION_X = 0;		//ステージクリアウィンドウベース座標横幅
		/// <summary>
		/// The stage clear window is 480 by 440 from Y 80, reaching 520.
		/// </summary>
		public const float STAGECLEAR_WINDOW_POSITION_Y = 80;		//ステージクリアウィンドウベース座標高さ
		//次へボタン
		public const float STAGECLEAR_BUTTON_SIZE_X = 186;			//次へボタンサイズ横幅
		public const float STAGECLEAR_BUTTON_SIZE_Y = 48;			//次へボタンサイズ高さ
		//ボタン
		public const float STAGECLEAR_BUTTON_POSITION_X = 147;		//次へボタン座標横幅
		public const float STAGECLEAR_BUTTON_POSITION_Y = 432;		//次へボタン座標高さ
		//ボタン文字
		public const float STAGECLEAR_BUTTON_TEXT_POSITION_X = 93;	//次へボタン文字座標横幅
		/// <summary>
		/// The 186 by 48 button at (147, 432) is centred on 240, and its text offset (93, 24) is
		/// exactly half its size.
		/// </summary>
		public const float STAGECLEAR_BUTTON_TEXT_POSITION_Y = 24;	//次へボタン文字座標高さ
		
		//ステージクリアウィンドウ見出し座標
		public const float STAGECLEAR_WINDOW_TITLE_POSITION_X = 240;	//ステージクリアウィンドウ見出し座標横幅
		public const float STAGECLEAR_WINDOW_TITLE_POSITION_Y = 130;	//ステージクリアウィンドウ見出し座標高さ
		//ステージクリアウィンドウ詳細座標
		public const float STAGECLEAR_WINDOW_DETAIL_POSITION_X = 240;	//ステージクリアウィンドウ詳細座標横幅
		/// <summary>
		/// Heading and detail are both centred at X 240, 100 apart in Y.
		/// </summary>
		public const float STAGECLEAR_WINDOW_DETAIL_POSITION_Y = 230;	//ステージクリアウィンドウ詳細座標高さ

// (12)チュートリアル座標
		//チュートリアルウィンドウベース
		public const float TUTORIAL_WINDOW_BASE_SIZE_X = 480;			//チュートリアルウィンドウサイズ横幅
		public const float TUTORIAL_WINDOW_BASE_SIZE_Y = 440;			//チュートリアルウィンドウサイズ高さ
		public const float TUTORIAL_WINDOW_BASE_POSITION_X = 0;			//チュートリアルウィンドウ座標横幅
		/// <summary>
		/// Same 480 by 440 frame at Y 80 as the stage clear window.
		/// </summary>
		public const float TUTORIAL_WINDOW_BASE_POSITION_Y = 80;		//チュートリアルウィンドウ座標高さ
		
		//チュートリアルウィンドウ詳細座標
		public const float TUTORIAL_WINDOW_TEXT_POSITION_X = 240;		//チュートリアルウィンドウテキスト座標横幅
		public const float TUTORIAL_WINDOW_TEXT_POSITION_Y = 180;		//チュートリアルウィンドウテキスト座標高さ	
		//チュートリアルウィンドウ見出し座標
		public const float TUTORIAL_WINDOW_TITLE_POSITION_X = 240;	//チュートリアルウィンドウ見出し座標横幅
		/// <summary>
		/// Text and heading share centre X 240, 60 apart in Y.
		/// </summary>
		public const float TUTORIAL_WINDOW_TITLE_POSITION_Y = 120;	//チュートリアルウィンドウ見出し座標高さ

		//チュートリアルボタンサイズ

		public const float TUTORIAL_BUTTON_SIZE_X = 185;				//チュートリアルボタンサイズ横幅
		public const float TUTORIAL_BUTTON_SIZE_Y = 48;					//チュートリアルボタンサイズ高さ
		//ボタン座標
		public const float TUTORIAL_BUTTON_POSITION_X = 147.5f;			//チュートリアルボタン座標横幅
		/// <summary>
		/// 147.5 plus half of the 185 width is exactly 240.
		/// </summary>
		public const float TUTORIAL_BUTTON_POSITION_Y = 432;			//チュートリアルボタン座標高さ
		
		//ボタン文字座標
		public const float TUTORIAL_BUTTON_TEXT_POSITION_X = 92.5f;	//ボタン文字座標横幅
		/// <summary>
		/// 92.5 and 24 are exact halves of the 185 by 48 button.
		/// </summary>
		public const float TUTORIAL_BUTTON_TEXT_POSITION_Y = 24;	//ボタン文字座標高さ		
		//オブジェクト座標
		public const float TUTORIAL_WINDOW_OBJECTS_POSITION_X = 240;	//チュートリアルウィンドウオブジェクト座標横幅
		public const float TUTORIAL_WINDOW_OBJECTS_POSITION_Y = 300;	//チュートリアルウィンドウオブジェクト座標高さ
		
		//小窓を３分割する基準
		public const float TUTORIAL_SMALLWINDOW_BASE_SIZE_X = 424;		//小窓１つサイズ横幅
		public const float TUTORIAL_SMALLWINDOW_BASE_SIZE_Y = 25;		//小窓１つサイズ高さ
		public const float TUTORIAL_SMALLWINDOW_BASE_POSITION_X = 28;	//小窓ベース座標横幅
		/// <summary>
		/// A 424 wide strip from X 28 ends at 452, leaving 28 on each side of 480.
		/// </summary>
		public const float TUTORIAL_SMALLWINDOW_BASE_POSITION_Y = 100;	//小窓ベース座標高さ
		//小窓{上}
		public const float TUTORIAL_SMALLWINDOW_TOP_POSITION_X = 240;	//小窓上座標横幅
		public const float TUTORIAL_SMALLWINDOW_TOP_POSITION_Y = 62.5f;	//小窓上座標高さ
		//小窓{下}
		public const float TUTORIAL_SMALLWINDOW_UNDER_POSITION_X = 240;	//小窓下座標横幅
		public const float TUTORIAL_SMALLWINDOW_UNDER_POSITION_Y = 325.5f;//小窓下座標高さ
		//小窓{オブジェクト}
		public const float TUTORIAL_SMALLWINDOW_OBJECTS_POSITION_X = 240;//小窓オブジェクト座標横幅
		/// <summary>
		/// Top, objects and lower strips are centred at X 240 with Y 62.5, 112.5 and 325.5.
		/// </summary>
		public const float TUTORIAL_SMALLWINDOW_OBJECTS_POSITION_Y = 112.5f;//小窓オブジェクト座標高さ
		
		
		//矢印座標
		public const float TUTORIAL_ARROWS_POSITION_Y = 381;			//矢印座標高さ			
		
		//属性攻撃座標
		public const float SPECIALIZE_ATTACK_TYPE_SPRITE_POSITION_X = 150;	//属性攻撃座標横幅
		public const float SPECIALIZE_ATTACK_TYPE_SPRITE_POSITION_Y = 200;	//属性攻撃座標高さ		
		//攻撃座標
		public const float SPECIALIZE_ATTACK_SPRITE_POSITION_X = 300;	//攻撃座標横幅
		public const float SPECIALIZE_ATTACK_SPRITE_POSITION_Y = 300;	//攻撃座標高さ		
		
		//レディ座標
		public const float READY_SPRITE_POSITION_X = 50;				//Ready座標横幅
		public const float READY_SPRITE_POSITION_Y = 200;				//Ready座標高さ		
		//ゴー座標
		public const float GO_SPRITE_POSITION_X = 250;					//Go座標横幅
		/// <summary>
		/// Ready at (50, 200) and Go at (250, 330) are 200 apart in X and 130 in Y.
		/// </summary>
		public const float GO_SPRITE_POSITION_Y = 330;					//Go座標高さ		

    }
}
