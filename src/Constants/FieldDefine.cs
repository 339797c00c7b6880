/*
 * Field-screen values: a 5 by 5 grid of masses, their open, close, used and lock states, content
 * types, effect kinds, danger levels with first-attack and back-attack percentages and stamina
 * costs, and effect timer lengths.
 */
namespace Constants
{
        public class FieldDefine
        {
		//マスの最大数
		public const int MASS_MAX_X = 5;
		/// <summary>
		/// 5 by 5 gives 25 masses in all.
		/// </summary>
		public const int MASS_MAX_Y = 5;

		//マスがグレーになる状態、何も入っていない状態、使われている状態
		public const int MASS_CLOSE = 2;
		public const int MASS_OPEN  = 1;
		/// <summary>
		/// USED 0, OPEN 1, CLOSE 2; zero means used.
		/// </summary>
		public const int MASS_USED  = 0;

		//マスのタイプ
		public const int MASS_TYPE_NONE		= 0;
		public const int MASS_TYPE_MONEY	= 1;
		public const int MASS_TYPE_HEAL_HP	= 2;
		public const int MASS_TYPE_HEAL_SP	= 3;
		public const int MASS_TYPE_ENEMY	= 4;
		public const int MASS_TYPE_EGG		= 5;
		public const int MASS_TYPE_KEY		= 6;
		/// <summary>
		/// TYPE_MAX 7 is the count of types 0 to 6.
		/// </summary>
		public const int MASS_TYPE_MAX		= 7;

		//マスがアンロックされている状態、鍵が掛かっている状態
		public const int MASS_UNLOCK = 0;
		/// <summary>
		/// UNLOCK 0 and LOCK 1.
		/// </summary>
		public const int MASS_LOCK   = 1;

		//マスを選択していない
		public const int SELECT_MASS_NONE = -1;

		//エフェクトのXMLは2種類
		public const int MASS_EFFECT_NONE = -1;
		public const int MASS_EFFECT_OPEN = 0;
		/// <summary>
		/// OPEN 0 and USE 1 select between two effects, with -1 for no effect.
		/// </summary>
		public const int MASS_EFFECT_USE  = 1;

		//マス危険度
		public const int MASS_DANGER_BLUE   = 0;
		public const int MASS_DANGER_YELLOW = 1;
		/// <summary>
		/// Danger levels run blue 0, yellow 1, red 2.
		/// </summary>
		public const int MASS_DANGER_RED    = 2;

		//乱数によって消費するSPの割合
		public const int DANGER_RED_FIRSTATTACK_PER = 10;
		/// <summary>
		/// Per level, first and back percentages are red 10 and 30, yellow 0 and 10, blue 20 and 0.
		/// </summary>
		public const int DANGER_RED_BACKATTACK_PER  = 30;
		public const int DANGER_YELLOW_FIRSTATTACK_PER = 0;
		public const int DANGER_YELLOW_BACKATTACK_PER  = 10;
		public const int DANGER_BLUE_FIRSTATTACK_PER = 20;
		public const int DANGER_BLUE_BACKATTACK_PER  = 0;
		public const int USE_STAMINA_BLUE   = 1;
		public const int USE_STAMINA_YELLOW = 1;
		/// <summary>
		/// Each danger level costs the same 1 stamina.
		/// </summary>
		public const int USE_STAMINA_RED    = 1;
		/// <summary>
		/// 20 percent of HP.
		/// </summary>
		public const int SPEND_HP_PERCENT   = 20;

		//マスの敵識別情報を持たない
		public const int ENCOUNT_NONE = -1;

		//マスのエフェクト再生時間
		public const int MASS_EFFECT_TIME_OPEN  = 15;
		public const int MASS_EFFECT_TIME_USE   = 20;
		public const int LEADER_SKILL_EFFECT_TIME_ONE = 15;
		public const int LEADER_SKILL_EFFECT_TIME_WAIT = 15;
		public const int DOOR_OPEN_TIME_MAX = 15;
		/// <summary>
		/// Particles start at 3, before the open and use effects end at 15 and 20.
		/// </summary>
		public const int PARTICLE_START_TIME = 3;
	}
}
