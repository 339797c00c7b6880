/*
 * Holds one area's configuration as filled by the loader: panel layouts, enemy group IDs,
 * obtainable characters with their rates, boost values, and min/max ranges for money and healing.
 * The constructor sizes the arrays from EditScreenManager limits and SetDefault then resets them.
 * In EnemyGroupID and GetCharaID, -1 marks an empty slot. In AreaPanelInfo, a MassSum of 0 marks
 * an unfilled panel. LoadedData's fill routines search for these markers.
 */
using UnityEngine;

public class AreaInfo {
	public string	Name;
	public string	StageName;
	public AreaPanelInfo[]	AreaPanel;
	public int[]	EnemyGroupID;
	public int[]	GetCharaID;
	public int[]	GetCharaPercent;
	public int[]	BoostPer;

	public int GetExp;
	public int BossGroupID;
	public int RedMassPercent;
	public int YellowMassPercent;
	public int BlueMassPercent;
	public int S_Money_Max;
	public int S_Money_Min;
	public int M_Money_Max;
	public int M_Money_Min;
	public int L_Money_Max;
	public int L_Money_Min;
	public int Heal_HP_Max;
	public int Heal_HP_Min;
	public int Heal_SP_Max;
	public int Heal_SP_Min;

	public AreaInfo() {
		// The arrays must exist before SetDefault runs, because it writes into them by index and
		// does not allocate them.
		AreaPanel = new AreaPanelInfo[EditScreenManager.AreaMassNumMax];
		EnemyGroupID = new int[EditScreenManager.AreaMassNumMax];
		GetCharaID = new int[EditScreenManager.SelfPartyLimit];
		GetCharaPercent = new int[EditScreenManager.SelfPartyLimit];
		BoostPer = new int[5];

		SetDefault();
	}

	public void SetDefault() {
		for(int i=0; i<EditScreenManager.AreaMassNumMax; i++) {
			// Each reset replaces every panel with a new instance, so a panel reference taken
			// before the reset no longer belongs to this area.
			AreaPanel[i] = new AreaPanelInfo() ;
		}

		for(int i=0; i<EditScreenManager.AreaMassNumMax; i++) {
			EnemyGroupID[i] = -1 ;
		}

		for(int i=0; i<EditScreenManager.SelfPartyLimit; i++) {
			GetCharaID[i] = -1;
		}

		for(int i=0; i<EditScreenManager.SelfPartyLimit; i++) {
			GetCharaPercent[i] = 0;
		}

		for(int i=0; i<5; i++) {
			BoostPer[i] = 0;
		}

		Name = "DefaultAreaName";
		StageName = "DefaultStageName";
		GetExp = 0;
		BossGroupID = 0;
		RedMassPercent = 0;
		YellowMassPercent = 0;
		BlueMassPercent = 0;
		S_Money_Max = 0;
		S_Money_Min = 0;
		M_Money_Max = 0;
		M_Money_Min = 0;
		L_Money_Max = 0;
		L_Money_Min = 0;
		Heal_HP_Max = 0;
		Heal_HP_Min = 0;
		Heal_SP_Max = 0;
		Heal_SP_Min = 0;
	}

	/// <summary>
	/// Stores the pair in the first slot whose ID is -1, which keeps entries packed at the front.
	/// Once all SelfPartyLimit slots hold IDs, the call changes nothing. Passing -1 as CharaID
	/// writes the rate but leaves the slot free for the next call.
	/// </summary>
	public void AddGetChara(int CharaID, int Percent) {
		for(int i=0; i<EditScreenManager.SelfPartyLimit; i++) {
			if(GetCharaID[i] == -1) {
				GetCharaID[i] = CharaID;
				GetCharaPercent[i] = Percent;
				break;
			}
		}
	}
}

public class AreaPanelInfo {
	public int MassEnemyNum;
	public int MassMoneyNum;
	public int MassHPHealNum;
	public int MassSPHealNum;
	public int MassGetCharaNum;
	public int MassSum;

	public AreaPanelInfo() {
		SetDefault();
	}
	
	public void SetDefault() {
		MassEnemyNum = 0;
		MassMoneyNum = 0;
		MassHPHealNum = 0;
		MassSPHealNum = 0;
		MassGetCharaNum = 0;
		MassSum = 0;
	}

	public void SetCopyAreaPanelInfo(AreaPanelInfo newData) {
		MassEnemyNum = newData.MassEnemyNum;
		MassMoneyNum = newData.MassMoneyNum;
		MassHPHealNum = newData.MassHPHealNum;
		MassSPHealNum = newData.MassSPHealNum;
		MassGetCharaNum = newData.MassGetCharaNum;
		MassSum = newData.MassSum;
	}
}
