/*
 * Battle-screen values: caps on enemies, hand cards and stored damage entries, combo and boost
 * damage adjustments, effect timer lengths for cards, damage, enemy death, eggs and game over,
 * battle result codes, and -1 sentinels for "nothing selected". Values are compile-time constants,
 * so C# copies them into every assembly that reads them, and changing one needs those assemblies
 * rebuilt.
 */
namespace Constants
{
        /// <summary>
        /// Constants only: every member is public const int, so the class has no state or behavior.
        /// </summary>
        public class BattleDefine
        {
		//最大ダメージ
		public const int DAMAGE_COUNT_STOP			= 9999999;
		//マックスダメージ時のgaugeを０にしておくdigit数
		public const int DAMAGE_COUNT_STOP_DIGIT	= 7;
		//敵の最大数
		public const int ENEMY_MAX					= 5;
		//ハンドカードの最大数
		public const int HANDCARD_MAX				= 5;
		//カード場の最大数
		public const int HANDCARDPLACE_MAX			= 5;
		//盤面に置くカードの最大数
		public const int PUTCARD_MAX				= 5;
		//ダメージ情報の最大保持数
		public const int DAMAGE_INFO_MAX			= 50;
		//コンボ補正値
		public const int COMBO_CORRECTION_ADD		= 25;
		//特倍時のダメ補正
		public const int BOOST_CORRECTION			= 150;
		//カードが自分のポジションにたどり着いた後の待機時間
		public const int CARD_GO_HOME_TIME_MAX		= 2;
		//カードエンドエフェクトまでの待機時間
		public const int CARD_MOVE_END_WAIT_TIME_MAX= 15;
		//カードが消えるまでの時間
		public const int CARD_MOVE_TIME_MAX			= 150;
		//アクティブスキルカットインの時間
		public const int ACTIVE_SKILL_CUT_IN_TIME_MAX	= 30;
		//スキルロック解除の時間
		public const int SKILL_BLOCK_MOVE_TIME		= 6;
		//ダメージエフェクトまでの時間
		public const int DAMAGE_EFFECT_TIME_MAX_WITHOUT_NUMBER = 10;
		//ダメージ数値表示を始めるまでの時間
		public const int DAMAGE_EFFECT_NUMBER_TIME_MAX		= 6;
		//ダメージ表示の最長時間
		public const int DAMAGE_EFFECT_TIME_MAX				= 16;
		//敵の行動待機時間
		public const int ENEMY_ACTION_TIME_MAX		= 18;
		//敵の死亡エフェクトの時間
		public const int ENEMY_DEAD_EFFECT_TIME_MAX	= 39;
		//死亡時の光のエフェクトの動きの時間　in
		public const int DEADLIGHT_IN_EFFECT_START		= 39;
		/// <summary>
		/// Each death-light phase lists START, FADE_START and END in falling order, here 39, 33 and
		/// 27; keep that order when retuning so the fade point stays between start and end.
		/// </summary>
		public const int DEADLIGHT_IN_EFFECT_FADE_START	= 33;
		/// <summary>
		/// 39 to 33 and 33 to 27 are both 6 steps, so the in light spends equal time before and
		/// after its fade starts.
		/// </summary>
		public const int DEADLIGHT_IN_EFFECT_END		= 27;
		//死亡時の光のエフェクトの動きの時間　大きい光が出てくるやつ
		public const int DEADLIGHT_OUT_L_EFFECT_START		= 39;
		/// <summary>
		/// The large out light starts at 39, the same value as the in light and
		/// ENEMY_DEAD_EFFECT_TIME_MAX, so all three begin together.
		/// </summary>
		public const int DEADLIGHT_OUT_L_EFFECT_FADE_START	= 31;
		/// <summary>
		/// 39 to 31 is 8 steps and 31 to 24 is 7, ending earlier than the in light's 27.
		/// </summary>
		public const int DEADLIGHT_OUT_L_EFFECT_END		= 24;
		//死亡時の光のエフェクトの動きの時間　out
		public const int DEADLIGHT_OUT_EFFECT_START		= 33;
		/// <summary>
		/// The out light starts at 33, the value at which the in light begins to fade.
		/// </summary>
		public const int DEADLIGHT_OUT_EFFECT_FADE_START= 25;
		/// <summary>
		/// Ends at 18, the same value as DEADLIGHT_EFFECT_END and ENEMY_DROP_ICON_TIME.
		/// </summary>
		public const int DEADLIGHT_OUT_EFFECT_END		= 18;
		//死亡エフェクトのエフェクト終了時間
		public const int DEADLIGHT_EFFECT_END			= 18;
		//敵のドロップアイコンが表示されるまでの時間
		public const int ENEMY_DROP_ICON_TIME		= 18;
		//卵の縮む動作の時間
		public const int EGG_START_SHRINK_END		= 15;
		//卵の伸びる動作の時間
		public const int EGG_START_LENGTHENS_END	= 12;
		//卵が飛ぶ時間
		public const int EGG_JUMP_END				= 9;
		//卵が縮む時間
		public const int EGG_END_SHRINK_START		= 9;
		//卵が縮む時間
		public const int EGG_END_SHRINK_END			= 8;
		//卵が伸びる時間
		public const int EGG_END_LENGTHENS_END		= 7;
		//波紋の出る時間
		public const int EGG_WAVE_TIME_MAX			= 5;
		//ゲームオーバーの表示時間
		public const int GAMEOVER_TIME_MAX			= 21;
		/// <summary>
		/// 15 lies inside GAMEOVER_TIME_MAX of 21, leaving 6 steps between the move ending and the
		/// display ending.
		/// </summary>
		public const int GAMEOVER_MOVE_END			= 15;
		//ボスとの戦闘中に敵がダメージ受けた時の赤くなる時間
		public const int ENEMY_DAMAGE_TIME_MAX		= 10;
		//開始終了エフェクトの時間
		public const int START_AND_END_EFFECT_TIME_MAX		= 6;
		//敵が出てくるエフェクトの時間
		public const int START_ENEMY_EFFECT_TIME_MAX		= 15;
		//特殊技のエフェクトの時間
		public const int SPECIALIZE_ATTACK_EFFECT_TIME_MAX	= 30;
		//戦闘終了判定
		public const int BATTLE_END_KEEP	= 0;	//継続
		/// <summary>
		/// KEEP is 0 and win and lose are the only nonzero results; the three codes must stay
		/// distinct.
		/// </summary>
		public const int BATTLE_END_WIN		= 1;	//勝利
		public const int BATTLE_END_LOSE	= 2;	//負け
		//ターゲットを選択していない
		public const int SELECT_ENEMY_NONE = -1;
		//ダメエフェで動いてる敵がいない
		public const int DAMAGE_EFFECT_NONE = -1;
		//ダメージの割り振りを敵が担当している
		public const int DAMAGE_USEMEMBER_ENEMY = -1;
		//カーソルが被っているカードがない
		public const int CURSOR_ON_CARD_NONE = -1;
		/// <summary>
		/// Shares -1 with the other "none" sentinels above, so valid enemy, card and cursor indexes
		/// must be 0 or greater.
		/// </summary>
		public const int SELECT_CARD_NONE = -1;

		//属性受け率
		public const int TOLERANT_WEAK	 = 200;
		/// <summary>
		/// Measured against NEUTRAL at 100, WEAK is twice and RESIST half the neutral rate; for a
		/// base of 300 the three give 600, 300 and 150 if applied as hundredths.
		/// </summary>
		public const int TOLERANT_NEUTRAL= 100;
		public const int TOLERANT_RESIST = 50;

		//特殊攻撃
		public const int SPECIALIZE_ATTACK_NONE  = 0;
		/// <summary>
		/// FIRST and BACK use the same first-attack and back-attack wording as the danger
		/// percentages in FieldDefine.
		/// </summary>
		public const int SPECIALIZE_ATTACK_FIRST = 1;
		public const int SPECIALIZE_ATTACK_BACK  = 2;
	}
}
