/*
 * Holds the integer codes the game's skill handling uses: skill effect types, target kinds, damage
 * calculation kinds, where an active skill may be used, leader skill types, and slot indices for
 * leader buffs, active buffs and debuffs. The class has only constants, so it keeps no state and
 * needs no call order. Codes from different groups can share a value, so a number only means
 * something together with the group it is read against.
 */
using UnityEngine;

namespace Constants
{
	public class SkillDefine
	{
		public const int SKILL_TYPE_NONE = -1;
		
		/// <summary>
		/// Each attack family adds a last digit for its damage kind: 0 normal, 1 fixed value, 2
		/// fixed damage, 3 percent damage, matching DAMAGE_TYPE_ID_*. For example, 22 % 10 = 2, the
		/// fixed damage id.
		/// </summary>
		public const int SKILL_TYPE_ATTACK 					= 0 ;
		public const int SKILL_TYPE_ATTACK_FIXED_VALUE 		= 1 ;
		public const int SKILL_TYPE_ATTACK_FIXED_DAMAGE 	= 2 ;
		public const int SKILL_TYPE_ATTACK_PARCENT_DAMAGE 	= 3 ;
		
		public const int SKILL_TYPE_PERISH_ATTACK 					= 10;
		public const int SKILL_TYPE_PERISH_ATTACK_FIXED_VALUE 		= 11;
		public const int SKILL_TYPE_PERISH_ATTACK_FIXED_DAMAGE 		= 12;
		public const int SKILL_TYPE_PERISH_ATTACK_PARCENT_DAMAGE 	= 13;
		
		public const int SKILL_TYPE_DRAIN_ATTACK 					= 20;
		public const int SKILL_TYPE_DRAIN_ATTACK_FIXED_VALUE 		= 21;
		public const int SKILL_TYPE_DRAIN_ATTACK_FIXED_DAMAGE 		= 22;
		public const int SKILL_TYPE_DRAIN_ATTACK_PARCENT_DAMAGE 	= 23;
		
		public const int SKILL_TYPE_HEAL_FIXED_VALUE 		= 100;
		public const int SKILL_TYPE_HEAL_PERCENT	 		= 101;
		public const int SKILL_TYPE_HEAL_SP					= 110;
		
		/// <summary>
		/// These rate values reuse numbers already taken by type codes, such as 10 for
		/// SKILL_TYPE_PERISH_ATTACK and 1 for SKILL_TYPE_ATTACK_FIXED_VALUE, so they cannot be told
		/// apart from a skill type by value alone.
		/// </summary>
		public const int SKILL_TYPE_RATE_HEAL 				= 10;
		public const int SKILL_TYPE_RATE_DRAIN				= 2;
		public const int SKILL_TYPE_RATE_PERISH				= 1;
		
		public const int SKILL_TYPE_ACTIONREMNANT_ATTACK 	= 200;
		public const int SKILL_TYPE_DEFENCE_DOWN 			= 210;
		public const int SKILL_TYPE_CARDMOVETIME_ADD 		= 300;
		public const int SKILL_TYPE_CHANGE_ELEM_TO_ELEM 	= 310;
		public const int SKILL_TYPE_CHANGE_HEAL_TO_ELEM  	= 311;
		public const int SKILL_TYPE_CHANGE_ELEM_TO_HEAL  	= 312;
		public const int SKILL_TYPE_CHANGE_ALL_TO_ELEM  	= 313;
		public const int SKILL_TYPE_CHANGE_RANDAM			= 314;
		public const int SKILL_TYPE_DAMAGECUT				= 320;
		
		public const int SKILL_TYPE_DAMAGEUP_ELEMENT		= 330;

		/// <summary>
		/// The group bases follow the hundreds bands of the type codes above: heals run 100 to 110,
		/// debuffs 200 to 210 and buffs 300 to 330.
		/// </summary>
		public const int SKILL_TYPE_DAMAGES					= 1;
		public const int SKILL_TYPE_HEALS					= 100;
		public const int SKILL_TYPE_DEBUFFS					= 200;
		public const int SKILL_TYPE_BUFFS					= 300;

		public const int SKILL_TARGET_ENEMY_ONE				= 0;
		public const int SKILL_TARGET_ENEMY_ALL				= 1;
		public const int SKILL_TARGET_PLAYER				= 2;

		public const int DAMAGE_TYPE_CALC_RATE				= 10;
		public const int DAMAGE_TYPE_ID_NORMAL				= 0;
		public const int DAMAGE_TYPE_ID_FIXED_VALUE			= 1;
		public const int DAMAGE_TYPE_ID_FIXED_DAMAGE		= 2;
		public const int DAMAGE_TYPE_ID_PARCENT_DAMAGE		= 3;
		
		public const int INVOKE_NORMALSKILL_NEED_ELEMENT_MIN = 2;	// 発動に必要な最低列
		public const int INVOKE_NORMALSKILL_REACH_ELEMENT_MIN = 1;	// 攻撃に必要な最低列
		
		public const int ACTIVESKILL_USEPART_NONE				= -1; // スキル自体が存在しない
		public const int ACTIVESKILL_USEPART_ALL				= 0;  // フィールド行動、戦闘行動、どちらでも使用可能
		public const int ACTIVESKILL_USEPART_ONLY_FIEND			= 1;  // フィールド行動専用のスキル
		public const int ACTIVESKILL_USEPART_ONLY_BATTLE		= 2;  // 戦闘行動専用のスキル

		//---------------リーダースキルタイプ------------------------
		public const int LEADER_SKILL_TYPE_ATTACK_UP			= 0;
		public const int LEADER_SKILL_TYPE_HP_UP				= 1;
		public const int LEADER_SKILL_TYPE_ATTACK_AND_HP_UP		= 2;
		public const int LEADER_SKILL_TYPE_DAMAGE_CUT			= 10;
		public const int LEADER_SKILL_TYPE_REASON				= 20;
		public const int LEADER_SKILL_TYPE_CARDMOVETIME_ADD		= 30;
		public const int LEADER_SKILL_TYPE_REGENERATE_FIELD		= 40;
		public const int LEADER_SKILL_TYPE_REGENERATE_BATTLE	= 41;

		//------------------リーダースキルバフ--------------------
		public const int LEADER_BUFF_DAMAGE_CUT_FIRE	= 0;
		public const int LEADER_BUFF_DAMAGE_CUT_WATER	= 1;
		public const int LEADER_BUFF_DAMAGE_CUT_WIND	= 2;
		public const int LEADER_BUFF_DAMAGE_CUT_LIGHT	= 3;
		public const int LEADER_BUFF_DAMAGE_CUT_DARK	= 4;
		public const int LEADER_BUFF_DAMAGE_CUT_VOID	= 5;
		public const int LEADER_BUFF_MOVECARDTIME_UP	= 6;
		public const int LEADER_BUFF_REGENERATE_FIELD	= 7;
		public const int LEADER_BUFF_REGENERATE_BATTLE	= 8;
		public const int LEADER_BUFF_MAX				= 9;

		//--------------------アクティブスキルバフ-------------------
		public const int ACTIVE_BUFF_DAMAGE_UP_FIRE					= 0;
		public const int ACTIVE_BUFF_DAMAGE_UP_WATER				= 1;
		public const int ACTIVE_BUFF_DAMAGE_UP_WIND					= 2;
		public const int ACTIVE_BUFF_DAMAGE_UP_LIGHT				= 3;
		public const int ACTIVE_BUFF_DAMAGE_UP_DARK					= 4;
		public const int ACTIVE_BUFF_DAMAGE_UP_VOID					= 5;
		public const int ACTIVE_BUFF_DAMAGE_CUT						= 6;
		/// <summary>
		/// This is one past the last active slot, giving 7 slots indexed 0 to 6.
		/// </summary>
		public const int ACTIVE_BUFF_MAX							= 7;

		//--------------------デバフスキル--------------------------
		public const int DEBUFF_DEFENCE								= 0;
		/// <summary>
		/// There is only one debuff slot, so DEBUFF_DEFENCE at 0 covers the whole range.
		/// </summary>
		public const int DEBUFF_MAX									= 1;

	}
}
