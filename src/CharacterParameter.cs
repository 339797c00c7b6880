/*
 * Holds one monster's master data and growth state, filling it from the character parameter,
 * evolution, skill and level-up experience tables. Most numeric and string values are kept as a
 * pair of fields: a stored value and a companion convert_ value. A setter writes the pair through
 * an AntiCheatConvert Encryption call, a getter reads it back through the matching Decryption
 * call, and the rest of the class touches these pairs only through the properties. A constructor
 * given a real monster ID calls InitParameter, which reads the tables, clamps the level and
 * finishes in ConditionParameter; that step derives HP, attack and the experience thresholds for
 * the current level. AddExp and LevelUp then advance the level and rerun ConditionParameter, while
 * SetDefault builds the ID -1 placeholder and SetCopyCharacterParameter copies another instance
 * field by field.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterParameter
{
		/// <summary>
		/// Evolution-source monster IDs gathered by InitParameter. This is the one plain, unpaired
		/// collection in the class, and every constructor path creates it, through SetDefault or
		/// directly, before anything adds to it.
		/// </summary>
		List<int> _evIDs;
		/// <summary>
		/// Each underscore field below is matched with a convert_ field. The setter stores the
		/// value, then lets ConvertIntEncryption rewrite it by ref and fill the companion; the
		/// getter hands both back to ConvertIntDecryption, so the two must always be written
		/// together through the property.
		/// </summary>
		int _no;
		int convert_no;

		int _monsterID;
		int convert_monsterID;

		/// <summary>
		/// Outside code can only read name, since the setter is private; it is filled from the
		/// "Name" column, emptied by SetDefault, or copied by SetCopyCharacterParameter.
		/// </summary>
		public string name {
				get {
						return AntiCheatConvert.ConvertStringDecryption (_name, convert_name);
				}
				private set {
						_name = value;
						AntiCheatConvert.ConvertStringEncryption (ref _name, out convert_name);
				}
		}

		string _name;
		/// <summary>
		/// String values pair with a byte companion, while the numeric values use int companions.
		/// </summary>
		byte convert_name;
		string _spriteName;
		/// <summary>
		/// The spriteName accessors both use this spelling, convert_spriteNane, as the companion of
		/// _spriteName.
		/// </summary>
		byte convert_spriteNane;
		string _iconSpriteName;
		byte convert_iconSpriteName;
		string _battleIconSpriteName;
		byte convert_battleIconSpriteName;

		int _rank;
		int convert_rank;
		int _lvMaxRelease;
		int convert_lvMaxRelease;
		int _element;
		int convert_element;
		int _race;
		int convert_race;
		int _cost;
		int convert_cost;
		int _evID;
		int convert_evID;
		int _evMoney;
		int convert_evMoney;
		int _growLv;
		int convert_growLv;

		int _lv1HP;
		int convert_lv1HP;
		int _lv1Atk;
		int convert_lv1Atk;
		int _lvMaxHP;
		int convert_lvMaxHP;
		int _lvMaxAtk;
		int convert_lvMaxAtk;

		/// <summary>
		/// getTime's companion is a TimeSpan, filled by ConvertDateTimeEncryption and passed back
		/// to ConvertDateTimeDecryption.
		/// </summary>
		DateTime _getTime;
		TimeSpan convert_getTime;

		/// <summary>
		/// NO
		/// </summary>
		public int no {
				// no has a public setter, unlike most values here. SetDefault sets it to -1 and
				// SetCopyCharacterParameter copies it, but InitParameter never assigns it.
				get {
						return AntiCheatConvert.ConvertIntDecryption (_no, convert_no);
				}
				set {
						_no = value;
						AntiCheatConvert.ConvertIntEncryption (ref _no, out convert_no);
				}
		}

		/// <summary>
		/// モンスターID
		/// </summary>
		public int monsterID {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_monsterID, convert_monsterID);
				}
				private set {
						_monsterID = value;
						AntiCheatConvert.ConvertIntEncryption (ref _monsterID, out convert_monsterID);
				}
		}

		/// <summary>
		/// スプライト名
		/// </summary>
		public string spriteName {
				get {
						return AntiCheatConvert.ConvertStringDecryption (_spriteName, convert_spriteNane);
				}
				private set {
						_spriteName = value;
						AntiCheatConvert.ConvertStringEncryption (ref _spriteName, out convert_spriteNane);
				}
		}

		/// <summary>
		/// アイコンスプライト名
		/// </summary>
		public string iconSpriteName {
				get {
						return AntiCheatConvert.ConvertStringDecryption (_iconSpriteName, convert_iconSpriteName);
				}
				private set {
						_iconSpriteName = value;
						AntiCheatConvert.ConvertStringEncryption (ref _iconSpriteName, out convert_iconSpriteName);
				}
		}

		/// <summary>
		/// バトルアイコンスプライト名
		/// </summary>
		public string battleIconSpriteName {
				get {
						return AntiCheatConvert.ConvertStringDecryption (_battleIconSpriteName, convert_battleIconSpriteName);
				}
				private set {
						_battleIconSpriteName = value;
						AntiCheatConvert.ConvertStringEncryption (ref _battleIconSpriteName, out convert_battleIconSpriteName);
				}
		}

		/// <summary>
		/// ★
		/// </summary>
		public int rank {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_rank, convert_rank);
				}
				private set {
						_rank = value;
						AntiCheatConvert.ConvertIntEncryption (ref _rank, out convert_rank);
				}
		}


		/// <summary>
		/// 解放された場合の最大レベル
		/// </summary>
		public int lvMaxRelease {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_lvMaxRelease, convert_lvMaxRelease);
				}
				private set {
						_lvMaxRelease = value;
						AntiCheatConvert.ConvertIntEncryption (ref _lvMaxRelease, out convert_lvMaxRelease);
				}
		}


		/// <summary>
		/// 属性
		/// </summary>
		public int element {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_element, convert_element);
				}
				private set {
						_element = value;
						AntiCheatConvert.ConvertIntEncryption (ref _element, out convert_element);
				}
		}

		/// <summary>
		/// 種族
		/// </summary>
		public int race {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_race, convert_race);
				}
				private set {
						_race = value;
						AntiCheatConvert.ConvertIntEncryption (ref _race, out convert_race);
				}
		}

		/// <summary>
		/// パーティーに入っている時に消費するCOST
		/// </summary>
		public int cost {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_cost, convert_cost);
				}
				private set {
						_cost = value;
						AntiCheatConvert.ConvertIntEncryption (ref _cost, out convert_cost);
				}
		}

		/// <summary>
		/// 進化元のモンスターリスト
		/// </summary>
		public int[] evIDs {
				get {
						// ToArray hands back a new array on each call, so a caller changing it
						// does not alter _evIDs.
						return _evIDs.ToArray ();
				}
		}

		/// <summary>
		/// 進化先
		/// </summary>
		public int evID {
				// evID comes from the "eID" column of the evolution table; SetDefault uses -1
				// here.
				get {
						return AntiCheatConvert.ConvertIntDecryption (_evID, convert_evID);
				}
				private set {
						_evID = value;
						AntiCheatConvert.ConvertIntEncryption (ref _evID, out convert_evID);
				}
		}

		/// <summary>
		/// 進化に必要なお金
		/// </summary>
		public int evMoney {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_evMoney, convert_evMoney);
				}
				private set {
						_evMoney = value;
						AntiCheatConvert.ConvertIntEncryption (ref _evMoney, out convert_evMoney);
				}
		}

		/// <summary>
		///   成長タイプ
		/// </summary>
		public int growLv {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_growLv, convert_growLv);
				}
				private set {
						_growLv = value;
						AntiCheatConvert.ConvertIntEncryption (ref _growLv, out convert_growLv);
				}
		}

		/// <summary>
		/// lv1HP, lv1Atk, lvMaxHP and lvMaxAtk are the level-1 and max-level endpoints that
		/// ConditionParameter interpolates between; none of them is the current stat.
		/// </summary>
		public int lv1HP {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_lv1HP, convert_lv1HP);
				}
				private set {
						_lv1HP = value;
						AntiCheatConvert.ConvertIntEncryption (ref _lv1HP, out convert_lv1HP);
				}
		}
		public int lv1Atk {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_lv1Atk, convert_lv1Atk);
				}
				private set {
						_lv1Atk = value;
						AntiCheatConvert.ConvertIntEncryption (ref _lv1Atk, out convert_lv1Atk);
				}
		}
		public int lvMaxHP {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_lvMaxHP, convert_lvMaxHP);
				}
				private set {
						_lvMaxHP = value;
						AntiCheatConvert.ConvertIntEncryption (ref _lvMaxHP, out convert_lvMaxHP);
				}
		}
		public int lvMaxAtk {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_lvMaxAtk, convert_lvMaxAtk);
				}
				private set {
						_lvMaxAtk = value;
						AntiCheatConvert.ConvertIntEncryption (ref _lvMaxAtk, out convert_lvMaxAtk);
				}
		}


		/// <summary>
		/// 通常スキル1(仮)
		/// </summary>
		public NormalSkillData skillNormal_0 { get; private set; }

		/// <summary>
		/// 通常スキル2(仮)
		/// </summary>
		public NormalSkillData skillNormal_1 { get; private set; }

		/// <summary>
		/// アクティブスキル
		/// </summary>
		public ActiveSkillData skillActive { get; private set; }

		/// <summary>
		/// リーダーデータ
		/// </summary>
		public LeaderSkillData skillLeader { get; private set; }

		/// <summary>
		/// 獲得日時
		/// </summary>
	
	public DateTime getTime {
		// getTime is stamped with DateTime.Now or a passed-in time by constructors given a real
		// ID; the ID -1 path through SetDefault never assigns it.
		get {
			return AntiCheatConvert.ConvertDateTimeDecryption(_getTime,convert_getTime);
		}
		set {
			_getTime = value;
			AntiCheatConvert.ConvertDateTimeEncryption(ref _getTime,out convert_getTime);
		}
	}

		/// <summary>
		/// レベル
		/// </summary>
		int _level;
		int convert_level;
		/// <summary>
		/// level changes only inside the class: InitParameter sets and clamps it,
		/// ConditionParameter and LevelUp clamp it, and SetCopyCharacterParameter copies it.
		/// </summary>
		public int level {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_level, convert_level);
				}
				private set {
						_level = value;
						AntiCheatConvert.ConvertIntEncryption (ref _level, out convert_level);
				}
		}

		/// <summary>
		/// レベルマックス
		/// </summary>
		int _levelMax;
		int convert_levelMax;
		/// <summary>
		/// levelMax is set equal to lvMaxRelease in InitParameter and is the cap used by
		/// ConditionParameter's clamp and by LevelUp.
		/// </summary>
		public int levelMax {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_levelMax, convert_levelMax);
				}
				private set {
						_levelMax = value;
						AntiCheatConvert.ConvertIntEncryption (ref _levelMax, out convert_levelMax);
				}
		}

		/// <summary>
		/// Hitpoint
		/// </summary>
		int _hitpoint;
		int convert_hitpoint;
		/// <summary>
		/// hitpoint is never read from a table on the main path; ConditionParameter recomputes it
		/// from level each time the level changes.
		/// </summary>
		public int hitpoint {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_hitpoint, convert_hitpoint);
				}
				private set {
						_hitpoint = value;
						AntiCheatConvert.ConvertIntEncryption (ref _hitpoint, out convert_hitpoint);
				}
		}

		/// <summary>
		/// Attackpoint
		/// </summary>
		int _atkpoint;
		int convert_atkpoint;
		public int atkpoint {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_atkpoint, convert_atkpoint);
				}
				private set {
						_atkpoint = value;
						AntiCheatConvert.ConvertIntEncryption (ref _atkpoint, out convert_atkpoint);
				}
		}

		/// <summary>
		///  経験値
		/// </summary>
		int _exp;
		int convert_exp;
		/// <summary>
		/// exp is progress within the current level. AddExp measures it against nextExpValue, not
		/// the cumulative nextExp, and resets it to 0 on each level up.
		/// </summary>
		public int exp {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_exp, convert_exp);
				}
				private set {
						_exp = value;
						AntiCheatConvert.ConvertIntEncryption (ref _exp, out convert_exp);
				}
		}

		/// <summary>
		/// 次のレベル～累積経験値
		/// </summary>
		int _nextExp;
		int convert_nextExp;
		/// <summary>
		/// nextExp is the cumulative total taken from a "SumExp" column at row level - 1.
		/// </summary>
		public int nextExp {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_nextExp, convert_nextExp);
				}
				private set {
						_nextExp = value;
						AntiCheatConvert.ConvertIntEncryption (ref _nextExp, out convert_nextExp);
				}
		}

		/// <summary>
		/// 次のレベル～差分経験値
		/// </summary>
		int _nextExpValue;
		int convert_nextExpValue;
		/// <summary>
		/// nextExpValue is the amount needed for this level alone, from a "NextLevelExp" column at
		/// row level - 1; AddExp compares exp with it.
		/// </summary>
		public int nextExpValue {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_nextExpValue, convert_nextExpValue);
				}
				private set {
						_nextExpValue = value;
						AntiCheatConvert.ConvertIntEncryption (ref _nextExpValue, out convert_nextExpValue);
				}
		}

		/// <summary>
		/// 錬金における経験値
		/// </summary>
		int _useExp;
		int convert_useExp;
		/// <summary>
		/// useExp is loaded from the "MaterialExp" column; ThisTutorialMaterial overwrites it.
		/// </summary>
		public int useExp {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_useExp, convert_useExp);
				}
				private set {
						_useExp = value;
						AntiCheatConvert.ConvertIntEncryption (ref _useExp, out convert_useExp);
				}
		}

		/// <summary>
		/// 売却価格
		/// </summary>
		int _sale;
		int convert_sale;
		/// <summary>
		/// sale is loaded from the "SalePrice" column.
		/// </summary>
		public int sale {
				get {
						return AntiCheatConvert.ConvertIntDecryption (_sale, convert_sale);
				}
				private set {
						_sale = value;
						AntiCheatConvert.ConvertIntEncryption (ref _sale, out convert_sale);
				}
		}

		/// <summary>
		/// お気に入り
		/// </summary>
		public bool favorite { get; private set; }

		/// <summary>
		/// NEW フラグ
		/// </summary>
		public bool isNew { get; set; }

		/// <summary>
		/// モンスターの種族から名称を返します
		/// </summary>
		/// <returns>The monster type string.</returns>
		/// <param name="Element">Element.</param>
		public static string GetMonsterTypeStr (int Element)
		{
				// Maps element values 0 to 5 to localization keys. Any other value, including the
				// -1 that SetDefault gives element, returns an empty string.
				switch (Element) {
				case 0:
					return Localization.Localize ("Status_AttriFire");
				case 1:
					return Localization.Localize ("Status_AttriWater");
				case 2:
					return Localization.Localize ("Status_AttriTree");
				case 3:
					return Localization.Localize ("Status_AttriLight");
				case 4:
					return Localization.Localize ("Status_AttriDarkness");
				case 5:
					return Localization.Localize ("Status_AttriVoid");

				default:
						return string.Empty;
				}
		}

		/// <summary>
		/// 成長種別から名称を返します。
		/// </summary>
		/// <returns>The grow type string.</returns>
		/// <param name="grow">Grow.</param>
		public static string GetGrowTypeStr (int grow)
		{
				// Growth values 0 and 1 share one key, and 3 and 4 share another, so five growth
				// types show as three labels. Values outside 0 to 4 give an empty string.
				switch (grow) {
				case 0:
						return Localization.Localize ("Status_GrowQuick");
				case 1:
						return Localization.Localize ("Status_GrowQuick");
				case 2:
						return Localization.Localize ("Status_GrowNormal");
				case 3:
						return Localization.Localize ("Status_GrowSlow");
				case 4:
						return Localization.Localize ("Status_GrowSlow");

				default:
						return string.Empty;
				}
		}

		/// <summary>
		/// 指定した数値からランク数値(★ + (rank + 1))を返します
		/// </summary>
		/// <param name="rank">Rank.</param>
		public static string GetRankStr(int rank)
		{
			// Adds one because rank counts from zero: rank 0 gives "★1", rank 4 gives "★5".
			return "★" + (rank + 1);
		}

		/// <summary>
		/// 値を初期化します
		/// </summary>
		public void SetDefault ()
		{
				// 全項目を初期化
				_evIDs = new List<int> ();
				// SetDefault reads no table. The value -1 marks an unset monster ID, element, race
				// and evolution target, while counts and stats start at 0.
				monsterID = -1;
				name = string.Empty;
				spriteName = string.Empty;
				iconSpriteName = string.Empty;
				battleIconSpriteName = string.Empty;

				rank = 0;
				lvMaxRelease = 0;
				element = -1;
				race = -1;
				cost = 0;
				evID = -1;
				evMoney = 0;
				growLv = 0;

				lv1HP = 0;
				lv1Atk = 0;
				lvMaxHP = 0;
				lvMaxAtk = 0;

				// Fresh skill objects are created here so that SetCopyCharacterParameter can later
				// copy into them instead of meeting null references.
				skillNormal_0 = new NormalSkillData ();
				skillNormal_1 = new NormalSkillData ();
				skillActive = new ActiveSkillData ();
				skillLeader = new LeaderSkillData ();

				level = 0;
				levelMax = 0;
				hitpoint = 0;
				atkpoint = 0;
				exp = 0;
				nextExp = 0;
				nextExpValue = 0;
				useExp = 0;
				sale = 0;

				// お気に入り登録されているかのフラグ
				favorite = false;

				// no is reset to -1 alongside everything else.
				no = -1;
		}

		//-----------------------------------------------

		/// <summary>
		/// インスタンスの初期化
		/// </summary>
		/// <param name='newMonsterID'>
		/// モンスターID
		/// </param>
		/// <param name='newLevel'>
		/// レベル
		/// </param>
		public CharacterParameter (int newMonsterID = -1, int newLevel = 1)
		{
				// ID -1 is the empty placeholder: SetDefault fills every field without touching
				// the tables, and getTime is left unassigned.
				if (newMonsterID == -1) {
						SetDefault ();
				} else {
						// _evIDs must exist before InitParameter runs, because InitParameter
						// appends the evolution-source IDs to it.
						_evIDs = new List<int> ();

						// Only the lower bound is fixed here; for example, newLevel 0 becomes 1.
						// The upper bound is applied inside InitParameter against lvMaxRelease.
						if (newLevel <= 0) {
								newLevel = 1;
						}
            
                        InitParameter	(newMonsterID, newLevel);
						// The acquisition time is set after the table data so that this instance
						// records when it was built.
						getTime = DateTime.Now;
				}

		}

		/// <summary>
		/// インスタンスの初期化
		/// </summary>
		/// <param name='newMonsterID'>
		/// モンスターID
		/// </param>
		/// <param name='newLevel'>
		/// レベル
		/// </param>
		/// <param name='newExp'>
		/// 経験値を反映する
		/// </param>
		public CharacterParameter (int newMonsterID, int newLevel, int newExp)
		{
				if (newMonsterID == -1) {
						SetDefault ();
				} else {
						_evIDs = new List<int> ();

						if (newLevel <= 0) {
								newLevel = 1;
						}

						InitParameter (newMonsterID, newLevel);
						// The given exp is stored as is after InitParameter, with no check against
						// nextExpValue. AddExp later treats it as progress within the current
						// level.
						exp = newExp;												// 経験値を反映
						getTime = DateTime.Now;
				}
		}

		/// <summary>
		/// インスタンスの初期化
		/// </summary>
		/// <param name='newMonsterID'>
		/// モンスターID
		/// </param>
		/// <param name='newLevel'>
		/// レベル
		/// </param>
		/// <param name='newExp'>
		/// 経験値を反映する
		/// </param>
		/// <param name='newTime'>
		///　獲得時間を反映する
		/// </param>
		public CharacterParameter (int newMonsterID, int newLevel, int newExp, DateTime newTime)
		{
				if (newMonsterID == -1) {
						SetDefault ();
				} else {
						_evIDs = new List<int> ();

						if (level <= 0) {
								level = 1;
						}

						// InitParameter lowers newLevel to lvMaxRelease when it is above it, and
						// ConditionParameter raises a level of zero or below to 1.
						InitParameter (newMonsterID, newLevel);
						exp = newExp;												// 経験値を反映
						// The supplied time replaces DateTime.Now, which the other constructors
						// use.
						getTime = newTime;									// 獲得時間を反映
				}
		}

		/// <summary>
		/// パラメータの初期化（モンスターのMasterデータ取得用）
		/// </summary>
		/// <param name='newMonsterID'>
		/// モンスターID
		/// </param>
		/// <param name='newLevel'>
		/// レベル
		/// </param>
		private void InitParameter (int newMonsterID, int newLevel)
		{
				// Each table is a singleton built on first use: when single is null,
				// TableGenerator generates it and the reference is read again.
				TableCharacterParameter table = TableCharacterParameter.single;
				TableCharacterEvol effectTable = TableCharacterEvol.single;
		
				if (table == null) {
						TableGenerator.single.GenerateTable<TableCharacterParameter> ();
						table = TableCharacterParameter.single;
				}
				if (effectTable == null) {
						TableGenerator.single.GenerateTable<TableCharacterEvol> ();
						effectTable = TableCharacterEvol.single;
				}

				bool flg = false;
				// monsterID is set first because every lookup below uses it as the row key.
				monsterID = newMonsterID;
				name = table.GetStringValue ("Name", monsterID, ref flg);
				lvMaxRelease = table.GetIntValue ("MaxLevel", monsterID, ref flg);
				// levelMax must be set before ConditionParameter runs, since that method clamps
				// level to it.
				levelMax = lvMaxRelease;
				cost = table.GetIntValue ("Cost", monsterID, ref flg);
				rank = table.GetIntValue ("Rarity", monsterID, ref flg);
				element = table.GetIntValue ("Type", monsterID, ref flg);
				race = table.GetIntValue ("Race", monsterID, ref flg);
				lv1HP = table.GetIntValue ("StartHP", monsterID, ref flg);
				lv1Atk = table.GetIntValue ("StartAtk", monsterID, ref flg);
				lvMaxHP = table.GetIntValue ("FinishHP", monsterID, ref flg);
				lvMaxAtk = table.GetIntValue ("FinishAtk", monsterID, ref flg);
				// growLv selects the experience columns in GetNextLevelExp and GetSumLevelExp, so
				// it must be set before ConditionParameter runs at the end.
				growLv = table.GetIntValue ("LevelUpType", monsterID, ref flg);
				sale = table.GetIntValue ("SalePrice", monsterID, ref flg);

				// This clamps only the upper bound: for example, newLevel 80 with lvMaxRelease 50
				// gives level 50.
				level = newLevel;
				if (level > lvMaxRelease) {
						level = lvMaxRelease;
				}

				spriteName = table.GetStringValue ("GraphicName", monsterID, ref flg);
				iconSpriteName = table.GetStringValue ("IconGraphicName", monsterID, ref flg);
				battleIconSpriteName	= table.GetStringValue("BattleIconGraphicName", monsterID, ref flg);
				useExp	= table.GetIntValue("MaterialExp", monsterID, ref flg);
		
				//-----------------------------------------------------------

		  		// アクティブスキル
                {
                    TableCharacterSkillActive skillActTable = TableCharacterSkillActive.single;

                    if (skillActTable == null)
                    {
                        TableGenerator.single.GenerateTable<TableCharacterSkillActive>();
                        skillActTable = TableCharacterSkillActive.single;
                    }

                    // A new ActiveSkillData replaces any earlier one, so a monster whose skill ID
                    // is -1 or below keeps an empty skill.
                    skillActive = new ActiveSkillData();

                    int skillData = table.GetIntValue("SkillActiveID", monsterID, ref flg);
                    if (skillData > -1)
                    {
                        // The skill row is taken as valid only when its own "id" column is above
                        // -1; otherwise SkillID alone is set and the other fields are skipped.
                        skillActive.SkillID = skillActTable.GetIntValue("id", skillData, ref flg);
                        if (skillActive.SkillID > -1)
                        {
                            skillActive.LevelMax = skillActTable.GetIntValue("MaxLevel", skillData, ref flg);
                            skillActive.UsePart = skillActTable.GetIntValue("UsePart", skillData, ref flg);
                            skillActive.m_InvokeRemnantTurnMax = skillActTable.GetIntValue("UseTurn", skillData, ref flg);
                            // The remaining-turn counter starts equal to its maximum.
                            skillActive.m_InvokeRemnantTurn = skillActive.m_InvokeRemnantTurnMax;
                            skillActive.EfficacyTurn = skillActTable.GetIntValue("EffectTrun", skillData, ref flg);
                            skillActive.calcData.Type = skillActTable.GetIntValue("EffectType", skillData, ref flg);
                            skillActive.calcData.Target = skillActTable.GetIntValue("TargetType", skillData, ref flg);
                            skillActive.calcData.Element = skillActTable.GetIntValue("EffectElemet", skillData, ref flg);
                            skillActive.calcData.Value = skillActTable.GetIntValue("EffectValue", skillData, ref flg);

                            // EffectID is chosen from Type: 23 or less gives 0 when Target is 0
                            // and 1 otherwise; 200 to 299 gives 3; 320, 330 and 100 to 110 give 2.
                            // For example, Type 250 gives 3. A Type in any other range, such as
                            // 50, leaves EffectID unchanged.
                            if (skillActive.calcData.Type <= 23)
                            {
                                if (skillActive.calcData.Target == 0) { skillActive.calcData.EffectID = 0; }// ダメージ
                                else { skillActive.calcData.EffectID = 1; }
                            }
                            else
                                if (200 <= skillActive.calcData.Type && skillActive.calcData.Type < 300)	// 回復
                                { skillActive.calcData.EffectID = 3; }
                                else
                                    if (skillActive.calcData.Type == 320
                                        || skillActive.calcData.Type == 330
                                    ) { skillActive.calcData.EffectID = 2; }	// バフ
                                    else
                                        if (100 <= skillActive.calcData.Type && skillActive.calcData.Type <= 110)	// 補助
                                        { skillActive.calcData.EffectID = 2; }

                            skillActive.Description = skillActTable.GetStringValue("Description", skillData, ref flg);
                            skillActive.calcData.Name = skillActTable.GetStringValue("Name", skillData, ref flg);
                        }
                    }
               }
		
				// リーダースキル
                {
                    TableCharacterSkillLeader skillLedTable = TableCharacterSkillLeader.single;

                    if (skillLedTable == null)
                    {
                        TableGenerator.single.GenerateTable<TableCharacterSkillLeader>();
                        skillLedTable = TableCharacterSkillLeader.single;
                    }

                    skillLeader = new LeaderSkillData();
                    // The leader skill follows the same pattern: a new object, a -1 check on the
                    // monster's column, then a check on the skill row's own "id".
                    int skillData = table.GetIntValue("SkillLeaderID", monsterID, ref flg);

                    if (skillData > -1)
                    {
                        skillLeader.SkillID = skillLedTable.GetIntValue("id", skillData, ref flg);
                        if (skillLeader.SkillID > -1)
                        {
                            skillLeader.Type = skillLedTable.GetIntValue("EffectType", skillData, ref flg);
                            skillLeader.Value = skillLedTable.GetIntValue("EffectValue", skillData, ref flg);
                            skillLeader.Element = skillLedTable.GetIntValue("EffectElemet", skillData, ref flg);
                            skillLeader.Race = skillLedTable.GetIntValue("EffectRace", skillData, ref flg);
                            skillLeader.Description = skillLedTable.GetStringValue("Description", skillData, ref flg);
                            skillLeader.Name = skillLedTable.GetStringValue("Name", skillData, ref flg);
                        }
                    }
                }
		
				// Each normal skill ID above -1 is resolved by GetConversionNormalSkillTable and
				// copied into a freshly created object. An ID of -1 leaves that slot as an empty
				// NormalSkillData.
				int nskillData0 = table.GetIntValue("NormalSkillID0", monsterID, ref flg);
				int nskillData1 = table.GetIntValue("NormalSkillID1", monsterID, ref flg);

				skillNormal_0 = new NormalSkillData ();
				skillNormal_1 = new NormalSkillData ();

				if (nskillData0 > -1) {
						skillNormal_0.SetCopyNormalSkillData (GetConversionNormalSkillTable (nskillData0));
				}
				if (nskillData1 > -1) {
						skillNormal_1.SetCopyNormalSkillData (GetConversionNormalSkillTable (nskillData1));
				}

				// The five columns are read in order and -1 entries are skipped, so _evIDs ends
				// with 0 to 5 IDs in column order.
				string[] evTableName = new string[] {
						"nID1", "nID2", "nID3", "nID4", "nID5"
				};
				for (int evIdCnt = 0; evIdCnt < 5; evIdCnt++) {
						int ev = effectTable.GetIntValue (evTableName [evIdCnt], monsterID, ref flg);
						if (ev != -1) {
								_evIDs.Add (ev);
						}
				}

				evID = effectTable.GetIntValue ("eID", monsterID, ref flg);
				evMoney = effectTable.GetIntValue ("nMoney", monsterID, ref flg);
				// ConditionParameter comes last because it needs level, levelMax, growLv and the
				// four stat endpoints, all set above.
				ConditionParameter ();
	}

		/// <summary>
		/// 通常スキルを取得_仮
		/// </summary>
		NormalSkillData GetConversionNormalSkillTable(int ID)
		{
			bool flg = false;
			TableCharacterSkillNormal skillNorTable = TableCharacterSkillNormal.single;
			NormalSkillData nSkillData = new NormalSkillData();

			if (skillNorTable == null)
			{
				TableGenerator.single.GenerateTable<TableCharacterSkillNormal>();
				skillNorTable = TableCharacterSkillNormal.single;
			}

			{
				// If the row's "id" is -1 or below, the method returns an object with only SkillID
				// set.
				nSkillData.SkillID = skillNorTable.GetIntValue("id", ID, ref flg);
				if (nSkillData.SkillID > -1)
				{
					nSkillData.Description = skillNorTable.GetStringValue("Description", ID, ref flg);
					// NeedElement slots 0 to 6 take the seven Need columns in order: fire, water,
					// wind, light, dark, void, heart.
					nSkillData.NeedElement[0] = skillNorTable.GetIntValue("NeedFire", ID, ref flg);
					nSkillData.NeedElement[1] = skillNorTable.GetIntValue("NeedWater", ID, ref flg);
					nSkillData.NeedElement[2] = skillNorTable.GetIntValue("NeedWind", ID, ref flg);
					nSkillData.NeedElement[3] = skillNorTable.GetIntValue("NeedLight", ID, ref flg);
					nSkillData.NeedElement[4] = skillNorTable.GetIntValue("NeedDark", ID, ref flg);
					nSkillData.NeedElement[5] = skillNorTable.GetIntValue("NeedVoid", ID, ref flg);
					nSkillData.NeedElement[6] = skillNorTable.GetIntValue("NeedHeart", ID, ref flg);
					nSkillData.calcData.Type = skillNorTable.GetIntValue("EffectType", ID, ref flg);
					nSkillData.calcData.Target = skillNorTable.GetIntValue("TargetType", ID, ref flg);
					nSkillData.calcData.Element = skillNorTable.GetIntValue("EffectElemet", ID, ref flg);
					nSkillData.calcData.Value = skillNorTable.GetIntValue("EffectValue", ID, ref flg);

					// This uses the same Type-to-EffectID rules as the active skill in
					// InitParameter.
					if (nSkillData.calcData.Type <= 23)
					{
						if (nSkillData.calcData.Target == 0) { nSkillData.calcData.EffectID = 0; }// ダメージ
						else { nSkillData.calcData.EffectID = 1; }
					}
					else
					if (200 <= nSkillData.calcData.Type && nSkillData.calcData.Type < 300)	// 回復
																		{ nSkillData.calcData.EffectID = 3; }
													else
													if (nSkillData.calcData.Type == 320
														|| nSkillData.calcData.Type == 330
													)
					{ nSkillData.calcData.EffectID = 2; }	// バフ
													else
													if (100 <= nSkillData.calcData.Type && nSkillData.calcData.Type <= 110)	// 補助
																			{ nSkillData.calcData.EffectID = 2; }

					nSkillData.calcData.Name = skillNorTable.GetStringValue("Name", ID, ref flg);
				}
			}

			return nSkillData;
		}

		/// <summary>
		/// パラメータの初期化
		/// </summary>
		/// <param name='newMonsterID'>
		/// Monster identifier.
		/// </param>
		/// <param name='newLevel'>
		/// New level.
		/// </param>
		/// <param name='newHitpoint'>
		/// New hitpoint.
		/// </param>
		/// <param name='newAtkpoint'>
		/// New atkpoint.
		/// </param>
		/// <param name='newDefpoint'>
		/// New defpoint.
		/// </param>
		/// <param name='newExp'>
		/// New exp.
		/// </param>
		private void InitParameter (int newMonsterID, int newLevel, int newHitpoint, int newAtkpoint, int newDefpoint, int newExp)
		{
				TableCharacterParameter table = TableCharacterParameter.single;
				if (table == null) {
						TableGenerator.single.GenerateTable<TableCharacterParameter> ();
						table = TableCharacterParameter.single;
				}

				bool flg = false;
				monsterID = newMonsterID;
				level = newLevel;
				hitpoint = newHitpoint;
				atkpoint = newAtkpoint;
				exp = newExp;
				spriteName = table.GetStringValue ("GraphicName", monsterID, ref flg);
				iconSpriteName = table.GetStringValue ("IconGraphicName", monsterID, ref flg);
				battleIconSpriteName = table.GetStringValue ("BattleIconGraphicName", monsterID, ref flg);
		}



		//-----------------------------------------------

		/// <summary>
		/// モンスターのパラメータを決定する（レベルと成長を反映）
		/// </summary>
		private void ConditionParameter ()
		{
				// Clamps level to the range first, so the lookups and the interpolation below use
				// a valid level.
				if (level > levelMax) {
						level = levelMax;
				} else if (level <= 0) {
						level = 1;
				}
				// Both experience values are read at row level - 1 of the column selected by
				// growLv.
				nextExp = GetSumLevelExp (level);
				nextExpValue = GetNextLevelExp (level);

			// The HP and attack gains across the whole level range feed the linear interpolation
			// below.
			int lv_max_hpvalue = lvMaxHP - lv1HP;									// レベルMAX時のHP増加幅
			int lv_max_atkvalue = lvMaxAtk - lv1Atk;								// レベルMAX時の攻撃力増加幅
			hitpoint = lv1HP;														// レベル1の時のHP
			atkpoint = lv1Atk;														// レベル1の時の攻撃力

			// When levelMax is 1 or less, the division is skipped and the stats stay at their
			// level-1 values.
			if (levelMax - 1 > 0)													// 割る数の0は回避
			{
				// Multiplying before dividing truncates only once. For example, lv1HP 100, lvMaxHP
				// 1000, levelMax 50 and level 10 give 100 + 900 * 9 / 49 = 100 + 165 = 265.
				hitpoint = hitpoint + (lv_max_hpvalue * (level - 1)) / (levelMax - 1);	// HPの設定
				atkpoint = atkpoint + (lv_max_atkvalue * (level - 1)) / (levelMax - 1);	// 攻撃力の設定
			}
		}



		/// <summary>
		/// 成長種別を返します
		/// </summary>
		/// <returns>
		/// The effect type.
		/// </returns>
		/// <param name='growType'>
		/// Grow type.
		/// </param>
		private int GetGrowType (int growType)
		{
				switch (growType) {
				case 1:
						return 0;		// 非常に早い
				case 2:
						return 1;		// 早い
				case 4:
						return 3;		// 遅い
				case 5:
						return 4;		// 非常に遅い

				default:
						return 2;		// 普通
				}
		}



		/// <summary>
		/// 経験値を加算し、あふれた分なら次レベルへ。
		/// </summary>
		/// <param name='addExp'>
		/// Add exp.
		/// </param>
		public bool AddExp (int addExp)
		{
				bool flg = false;
				// A zero or negative addExp skips the loop and returns false. Example: exp 30,
				// nextExpValue 50, addExp 40 gives keepExp 20, so addExp becomes 20, exp becomes 0
				// and the level rises. If the new nextExpValue is 60, the next pass stores exp 20
				// and stops.
				while (addExp > 0) {
						int keepExp = exp + addExp - nextExpValue;		// 調整用に次の経験値と増えた経験値を仮計算

						// A total that lands exactly on nextExpValue (keepExp == 0) levels up too,
						// leaving exp 0.
						if (keepExp >= 0) {								// 計算した結果が0％以上の経験値になったら

								// Only the part needed to finish this level is removed, so the
								// rest carries into the next pass.
								addExp -= nextExpValue - exp;				// あふれた経験値を算出
								exp = 0;									// 経験値は0に戻る
								// LevelUp reruns ConditionParameter, so nextExpValue is already
								// updated for the new level when the loop checks again.
								bool isMax = LevelUp ();						// レベルアップ
								flg = true;
								// At the level cap, any remaining addExp is dropped.
								if (isMax) {
										break;								// 最大なので抜ける
								}

						} else {										// 計算した結果が、次の経験値にいくほどの値でない場合

								exp += addExp;								// 経験値は受け取った値を反映して
								addExp = 0;									// あふれ値は0になる
								break;
						}
				}
				// The result is true if at least one level was gained.
				return flg;
		}

		/// <summary>
		/// レベルアップする
		/// </summary>
		private bool LevelUp ()
		{
				Debug.Log ("===== Level up =====");
				// level is increased before the cap check, so reaching levelMax itself also takes
				// the capped branch.
				level++;
				// At or past levelMax the level is pinned to levelMax and exp is cleared. The
				// parameters are refreshed for that level before the method returns.
				if (level >= levelMax) {
						level = levelMax;
						exp = 0;
						ConditionParameter ();
						return true;
				}

	
				// This recomputes HP, attack and both experience thresholds for the new level.
				ConditionParameter ();			// 各パラメータを新しくする

				Debug.Log ("Lv:" + level + "next:" + nextExp);
				return false;
		}

		/// <summary>
		/// 成長のレベル番号から、レベルアップ時の必要な経験値を取得する。
		/// </summary>
		/// <returns>
		/// The next level exp.
		/// </returns>
		/// <param name='nowLv'>
		/// Now lv.
		/// </param>
		public int GetNextLevelExp (int nowLv)
		{
				// Uses this instance's growLv, not an argument, to pick the column. Values 0 to 4
				// map to five curves, any other value falls back to Normal, and the row is nowLv -
				// 1, so level 1 reads row 0.
				TableCharacterLvUpExp tableChara = TableCharacterLvUpExp.single;

				if (tableChara == null) {
						TableGenerator.single.GenerateTable<TableCharacterLvUpExp> ();
						tableChara = TableCharacterLvUpExp.single;
				}

				bool flg = false;
				switch (growLv) {
				case 0:
						return tableChara.GetIntValue ("QuickVeryNextLevelExp", (nowLv - 1), ref flg);
				case 1:
						return tableChara.GetIntValue ("QuickNextLevelExp", (nowLv - 1), ref flg);
				case 2:
						return tableChara.GetIntValue ("NormalNextLevelExp", (nowLv - 1), ref flg);
				case 3:
						return tableChara.GetIntValue ("SlowNextLevelExp", (nowLv - 1), ref flg);
				case 4:
						return tableChara.GetIntValue ("SlowVeryNextLevelExp", (nowLv - 1), ref flg);

				default:
						return tableChara.GetIntValue ("NormalNextLevelExp", (nowLv - 1), ref flg);
				}
		}

		/// <summary>
		/// 成長のレベル番号から、レベルアップに必要な累積経験値を取得する
		/// </summary>
		/// <returns>
		/// The next level exp.
		/// </returns>
		/// <param name='nowLv'>
		/// Now lv.
		/// </param>
		public int GetSumLevelExp (int nowLv)
		{
				// Same table, same column choice and same row offset as GetNextLevelExp, but this
				// reads the cumulative "SumExp" columns.
				TableCharacterLvUpExp tableChara = TableCharacterLvUpExp.single;

				if (tableChara == null) {
						TableGenerator.single.GenerateTable<TableCharacterLvUpExp> ();
						tableChara = TableCharacterLvUpExp.single;
				}

				bool flg = false;
				switch (growLv) {
				case 0:
						return tableChara.GetIntValue ("QuickVerySumExp", (nowLv - 1), ref flg);
				case 1:
						return tableChara.GetIntValue ("QuickSumExp", (nowLv - 1), ref flg);
				case 2:
						return tableChara.GetIntValue ("NormalSumExp", (nowLv - 1), ref flg);
				case 3:
						return tableChara.GetIntValue ("SlowSumExp", (nowLv - 1), ref flg);
				case 4:
						return tableChara.GetIntValue ("SlowVerySumExp", (nowLv - 1), ref flg);

				default:
						return tableChara.GetIntValue ("NormalSumExp", (nowLv - 1), ref flg);
				}
		}



		/// <summary>
		/// お気に入りのフラグセッター
		/// </summary>
		/// <param name='flg'>
		/// Flg.
		/// </param>
		public void SetFavorite (bool flg)
		{
				// favorite has a private setter, so this method is the way outside code changes
				// it.
				favorite = flg;
		}



		/// <summary>
		/// 図鑑のためにすべてのモンスターデータを返す
		/// </summary>
		/// <returns>
		/// The monster all data list.
		/// </returns>
		static public List<CharacterParameter> GetMonsterAllDataList ()
		{
				// Builds one instance for each table entry, treating IDs as 0 through count - 1,
				// each at level 1 and each running the full InitParameter path.
				var list = new List<CharacterParameter> ();
				var table = TableCharacterParameter.single;
				if (table == null) {
						TableGenerator.single.GenerateTable<TableCharacterParameter> ();
						table = TableCharacterParameter.single;
				}

				var count = table.getHash.Count;
				for (int i = 0; i < count; ++i) {
						var param = new CharacterParameter (i, 1);
						list.Add (param);
				}
				return list;
		}



		/// <summary>
		/// 指定したインスタンスをコピーする
		/// </summary>
		/// <param name="newCharacterParameter">
		/// A <see cref="CharacterParameter"/>
		/// </param>
		public void SetCopyCharacterParameter (CharacterParameter newData)
		{
				CharacterParameter data = new CharacterParameter (1, 1);

				// This needs _evIDs and the four skill objects already present on this instance,
				// which every constructor provides. Clearing before appending makes the list match
				// newData even when the lengths differ.
				_evIDs.Clear ();
				for (int i = 0; i < newData._evIDs.Count; i++) {
						_evIDs.Add (newData._evIDs [i]);
				}

				no = newData.no;
				monsterID = newData.monsterID;
				name = newData.name;
				spriteName = newData.spriteName;
				iconSpriteName = newData.iconSpriteName;
		battleIconSpriteName = newData.battleIconSpriteName;
				rank = newData.rank;
				lvMaxRelease = newData.lvMaxRelease;
				element = newData.element;
				race = newData.race;
				cost = newData.cost;
				evID = newData.evID;
				evMoney = newData.evMoney;
				growLv = newData.growLv;

				lv1HP = newData.lv1HP;
				lv1Atk = newData.lv1Atk;
				lvMaxHP = newData.lvMaxHP;
				lvMaxAtk = newData.lvMaxAtk;

				// The skill object references stay this instance's own; each skill type's copy
				// method fills their contents from newData.
				skillNormal_0.SetCopyNormalSkillData (newData.skillNormal_0);
				skillNormal_1.SetCopyNormalSkillData (newData.skillNormal_1);
				skillActive.SetCopyActiveSkillData (newData.skillActive);
				skillLeader.SetCopyLeaderSkillData (newData.skillLeader);

				getTime = newData.getTime;

				// Level, stats and experience values are copied directly, without clamping or
				// calling ConditionParameter, so the derived values match newData exactly.
				level = newData.level;
				levelMax = newData.levelMax;
				hitpoint = newData.hitpoint;
				atkpoint = newData.atkpoint;
				exp = newData.exp;
				nextExp = newData.nextExp;
				nextExpValue = newData.nextExpValue;
				useExp = newData.useExp;
				sale = newData.sale;
				favorite = newData.favorite;
				isNew = newData.isNew;
		}
        //-------------------------------------------
		public void ThisTutorialMaterial()
		{
		   // Replaces the table's "MaterialExp" value with the fixed value 100000000.
		   useExp = 100000000;
		}
}
