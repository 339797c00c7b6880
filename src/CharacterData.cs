/*
 * Holds a character's icon names, base stats and skill slots: two normal, one active and one
 * leader. Each slot is kept both as an ID array entry and as a skill data object. The constructor
 * creates the skill objects before SetDefault, because SetDefault calls into the normal-skill
 * objects. Data arrives either by SetCopyCharacterData from another instance or by
 * SetConversionCharacterParameter. That method builds a CharacterParameter from a monster ID and
 * level and maps its fields here.
 */
using UnityEngine;

public class CharacterData
{
	// System ID
	public int CharacterID;

	// Graphic
	public string IconName;				// アイコンの名前
	public string CutInIconName;			// カットインアイコンの名前
	public string BattleIconName;			// 戦闘中キャラクターの名前

	//	File
	public int Attack;						// 攻撃力
	public int Element;						// 属性
	public int Race;						// 種族
	public int HPMax;						// HPの最大値
	public int RareRank;						// レア度

	// Normal Skill
	public int[] PossessNormalSkillID = new int[2];
	public NormalSkillData[] PossessNormalSkill = new NormalSkillData[2];


	// Active Skill
	public int[] ActiveSkillID = new int[1];
	public ActiveSkillData[] PossessActiveSkill = new ActiveSkillData[1];

	// Leader Skill
	public int[] LeaderSkillID = new int[1];
	public LeaderSkillData[] PossessLeaderSkill = new LeaderSkillData[1];

	public CharacterData(){

		// Must run before SetDefault, which calls SetDefault on each PossessNormalSkill element
		// and would hit null entries otherwise.
		for(int i=0; i<PossessNormalSkill.Length; i++){
			PossessNormalSkill[i] = new NormalSkillData();
		}
		for(int i=0; i<PossessActiveSkill.Length; i++){
			PossessActiveSkill[i] = new ActiveSkillData();
		}
		for(int i=0; i<PossessLeaderSkill.Length; i++){
			PossessLeaderSkill[i] = new LeaderSkillData();
		}
	
	
		SetDefault();
	}


	/// <summary>
	/// データを初期化
	/// </summary>
	public void SetDefault()
	{
		CharacterID = -1;
		BattleIconName = "battle_icon_0";
		CutInIconName = "cutin_icon_0";
		IconName = string.Empty;

		Attack = -1;
		Element = -1;
		Race = -1;
		HPMax = -1;
		RareRank = 0;

		for(int i=0; i<PossessNormalSkillID.Length; i++){
			PossessNormalSkillID[i] = -1;
		}
		for(int i=0; i<PossessNormalSkill.Length; i++){
			PossessNormalSkill[i].SetDefault();
		}
		for(int i=0; i<ActiveSkillID.Length; i++){
			ActiveSkillID[i] = -1;
		}
		// Normal skills are reset in place, but active and leader skills are reset by swapping in
		// new objects. A reference obtained earlier through GetPossessActiveSkill keeps pointing
		// at the old object.
		for(int i=0; i<PossessActiveSkill.Length; i++){
			PossessActiveSkill[i] = new ActiveSkillData();
		}
		for(int i=0; i<ActiveSkillID.Length; i++){
			LeaderSkillID[i] = -1;
		}
		for(int i=0; i<PossessActiveSkill.Length; i++){
			PossessLeaderSkill[i] = new LeaderSkillData();
		}
	}

	/// <summary>
	/// 引数に指定したモンスターパラメータデータをコピー
	/// </summary>
	public void SetCopyCharacterData(CharacterData newData)
	{
		// Skill contents go through each skill's own copy method into this instance's objects, so
		// the two CharacterData instances share no skill object.
		CharacterID = newData.CharacterID;
		BattleIconName = newData.BattleIconName;
		CutInIconName = newData.CutInIconName;

		IconName = newData.IconName;

		Attack = newData.Attack;
		Element = newData.Element;
		Race = newData.Race;			
		HPMax = newData.HPMax;

		RareRank = newData.RareRank;


		// These loops take their bounds from this instance's arrays, so newData needs arrays at
		// least as long.
		for(int i=0; i<PossessNormalSkillID.Length; i++){
			PossessNormalSkillID[i] = newData.PossessNormalSkillID[i];
		}
		for(int i=0; i<PossessNormalSkill.Length; i++){
			PossessNormalSkill[i].SetCopyNormalSkillData(newData.PossessNormalSkill[i]);
		}

		for(int i=0; i<PossessActiveSkill.Length; i++){
			PossessActiveSkill[i].SetCopyActiveSkillData(newData.PossessActiveSkill[i]);
		}
		for(int i=0; i<ActiveSkillID.Length; i++){
			ActiveSkillID[i] = newData.ActiveSkillID[i];
		}

		for(int i=0; i<PossessLeaderSkill.Length; i++){
			PossessLeaderSkill[i].SetCopyLeaderSkillData(newData.PossessLeaderSkill[i]);
		}
		for(int i=0; i<LeaderSkillID.Length; i++){
			LeaderSkillID[i] = newData.LeaderSkillID[i];
		}
	}

	/// <summary>
	/// 引数に指定したキャラクターデータのデータに変換する
	/// </summary>
	public void SetConversionCharacterParameter(CharacterParameter newData)
	{		
		// モンスターIDとレベルに基づいてパラメータを算出
		CharacterParameter chara = new CharacterParameter(newData.monsterID, newData.level);

		// The CharacterParameter is built before this check, even for -1. A -1 ID then resets
		// everything to defaults, and nothing from chara is used.
		if(newData.monsterID == -1){
			SetDefault();
			return;
		}

		// キャラクターID
		CharacterID = chara.monsterID;
		
		BattleIconName = chara.battleIconSpriteName;
		// The cut-in name is the icon name with "cutin_" in front, so the two names stay paired.
		CutInIconName = "cutin_" + chara.iconSpriteName;
		IconName = chara.iconSpriteName;

		Attack = chara.atkpoint;
		Element = chara.element;
		Race = chara.race;
		RareRank = chara.rank;

		HPMax = chara.hitpoint;

		PossessNormalSkill[0].SetCopyNormalSkillData(chara.skillNormal_0);
		// Each ID is read back from the skill object after the copy, so the ID array and the skill
		// object agree.
		PossessNormalSkillID[0] = PossessNormalSkill[0].SkillID;
		PossessNormalSkill[1].SetCopyNormalSkillData(chara.skillNormal_1);
		PossessNormalSkillID[1] = PossessNormalSkill[1].SkillID;

		PossessActiveSkill[0].SetCopyActiveSkillData(chara.skillActive);
		ActiveSkillID[0] = PossessActiveSkill[0].SkillID; 
		
		PossessLeaderSkill[0].SetCopyLeaderSkillData(chara.skillLeader);
		LeaderSkillID[0] = PossessLeaderSkill[0].SkillID; 
	}

	public NormalSkillData GetPossessNormalSkill(int Index)
	{
		// No range check is made. Valid indices are 0 or 1 for normal skills and 0 for the active
		// skill; any other index throws IndexOutOfRangeException.
		return PossessNormalSkill[Index];
	}

	public ActiveSkillData GetPossessActiveSkill(int Index)
	{
		return PossessActiveSkill[Index];
	}
}
