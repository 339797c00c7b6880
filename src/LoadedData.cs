/*
 * Loads one area's data from generated tables into caches that other code queries by ID. Awake
 * finds the shared FieldAndBattle.CommonData and the LoadedTables object, sizes the candidate
 * arrays and makes sure each needed table singleton exists. It then loads the area that UserData
 * selects: normal or event area info, its panels, its enemy groups, the enemies in those groups
 * and the obtainable characters. Loading also writes the elements in use, the hand cards, the
 * experience cap and FloorNumberMax into CommonData. The Get methods search the ID arrays and
 * return new copies of the matching cached slot.
 */
using UnityEngine;

public class LoadedData : MonoBehaviour
{
	private	const string	CharacterParamName = "CharacterParamTable";
	private	const string	EnemyGroupName = "EnemyGroupTable";
	private	const string	EnemyTableName = "EnemyTable";
	private	const string	AreaTableName = "AreaTable";
	private	const string	AreaPanelTableName = "AreaPanelTable";

	/// <summary>
	/// Counts the enemy-group IDs parsed from the area's EnemyGroupID string, duplicates included.
	/// It is reset in Awake and increased by AddEnemyGroupID.
	/// </summary>
	[HideInInspector]	public int	CandidacyEnemyGroupNum;
	[HideInInspector]	public int	CandidacyDropEnemyNum;

	private	FieldAndBattle.CommonData	m_CommonData;

	[HideInInspector]	public	CharacterParameter[] selfPartyMember;
	[HideInInspector]	public	CharacterData[] CandidacyDropEnemy;
	[HideInInspector]	public	int[] CandidacyDropEnemyID;
	/// <summary>
	/// Cache of loaded enemy groups, matched by index with CandidacyEnemyGroupID, where -1 marks a
	/// free slot.
	/// </summary>
	[HideInInspector]	public	EnemyGroup[] CandidacyEnemyGroup;
	[HideInInspector]	public	int[] CandidacyEnemyGroupID;
	/// <summary>
	/// Cache of individual enemies, matched by index with CandidacyEnemyID, with a fixed 55 slots
	/// and -1 marking a free one.
	/// </summary>
	[HideInInspector]	public	BattleEnemyData[] CandidacyEnemy;
	[HideInInspector]	public	int[] CandidacyEnemyID;
	[HideInInspector]	public	AreaInfo areaInfo;
	[HideInInspector]	public	int areaID;

	private	GameObject	LoadedTableObject;

	public void Awake()
	{
		areaID = 0;

		m_CommonData = GameObject.Find("_CommonData").GetComponent<FieldAndBattle.CommonData>();
		LoadedTableObject = GameObject.Find("LoadedTables");

		CandidacyDropEnemy = new CharacterData[EditScreenManager.AreaDropEnemyMax];
		CandidacyDropEnemyID = new int[EditScreenManager.AreaDropEnemyMax];

		// There is one slot per panel plus one more, because LoadAreaInfo registers the boss group
		// in addition to the AreaMassNumMax panel groups.
		CandidacyEnemyGroup = new EnemyGroup[EditScreenManager.AreaMassNumMax+1];
		CandidacyEnemyGroupID = new int[EditScreenManager.AreaMassNumMax+1];

		CandidacyEnemy = new BattleEnemyData[55];
		CandidacyEnemyID = new int[55];

		CandidacyEnemyGroupNum = 0;
		CandidacyDropEnemyNum = 0;

		PrepareTables();

		LoadAllTable();
	}

	private void PrepareTables()
	{
		// A table is generated only while its singleton is still null, so any table that already
		// exists is reused rather than rebuilt.
		if(TableUserLevel.single == null) TableGenerator.single.GenerateTable<TableUserLevel>();
		if(TableCharacterParameter.single == null) TableGenerator.single.GenerateTable<TableCharacterParameter>();

		int stageSelect = UserData.GetStageSelect();
		// Stage selections at or above Macros.EVENT_SERIAL_NUM use the event area and stage
		// tables. LoadAllTable makes the same split, so the two checks must stay in agreement.
		if ( stageSelect >= Macros.EVENT_SERIAL_NUM ) {
			if(TableEventArea.single == null) TableGenerator.single.GenerateTable<TableEventArea>();
			if(TableEventStage.single == null) TableGenerator.single.GenerateTable<TableEventStage>();
		}
		else {
			if(TableArea.single == null) TableGenerator.single.GenerateTable<TableArea>();
			if(TableStage.single == null) TableGenerator.single.GenerateTable<TableStage>();
		}
		if(TableEnemyGroup.single == null) TableGenerator.single.GenerateTable<TableEnemyGroup>();
		if(TableCharacterParameter.single == null) TableGenerator.single.GenerateTable<TableCharacterParameter>();
		if(TableEnemy.single == null) TableGenerator.single.GenerateTable<TableEnemy>();
		if(TableAreaPanel.single == null) TableGenerator.single.GenerateTable<TableAreaPanel>();
	}

	public void SetSelfMemberDammy()
	{
		selfPartyMember = new CharacterParameter[EditScreenManager.SelfPartyLimit];
		for(int i=0; i<EditScreenManager.SelfPartyLimit; i++) {
			selfPartyMember[i] = new CharacterParameter(i, 10);
		}
	}

	public void LoadAllTable()
	{
		// Loading runs only when Awake found a LoadedTables object, and that object is destroyed
		// once loading finishes.
		if(LoadedTableObject != null) {
			int stageSelect = UserData.GetStageSelect();
			if(stageSelect != -1) {
				// When a stage is chosen, AreaData for that stage maps UserData's area selection
				// to a table ID.
				AreaData pAreaData = new AreaData( stageSelect );
				areaID = pAreaData.GetAreaID( UserData.GetAreaSelect() );
			} else {
				// When no stage is chosen (-1), the area ID comes from the selected partner
				// element, so element 0 gives area 1.
				areaID = 1 + UserData.selectPartnerElement;	//id 1-5
			}

			if (stageSelect < Macros.EVENT_SERIAL_NUM) {
				LoadAreaInfo(areaID);	//エリア情報
			} else {
				LoadEventAreaInfo(areaID); //エリア情報
			}

			// This step runs after the area info is loaded because it reads areaInfo.GetCharaID.
			LoadCandidacyDropEnemy();	//ドロップすることができる敵の情報
			Destroy(LoadedTableObject);
		}
	}

	public void LoadCandidacyDropEnemy()
	{
		// Copies the IDs from the first 5 obtainable-character slots and skips -1. A skipped
		// slot's CandidacyDropEnemyID keeps its earlier value, which is 0 on a first load because
		// Awake allocates the array. Every slot still gets a fresh CharacterData.
		for(int i=0; i<5; i++) {
			if(areaInfo.GetCharaID[i] != -1) {
				CandidacyDropEnemyID[i] = areaInfo.GetCharaID[i];
				CandidacyDropEnemyNum++;
			}
			CandidacyDropEnemy[i] = new CharacterData();
		}

		TableCharacterParameter pTable = TableCharacterParameter.single ;
		bool isEvent = false;
		// All 5 slots are looked up in TableCharacterParameter by their ID, including slots that
		// had no character. Only the ID, rarity and icon name are filled in.
		for (int i=0; i<5; i++) {
			CharacterData pChardata = new CharacterData();
			pChardata.CharacterID = pTable.GetIntValue("id", CandidacyDropEnemyID[i], ref isEvent);
			pChardata.RareRank = pTable.GetIntValue("Rarity", CandidacyDropEnemyID[i], ref isEvent);
			pChardata.IconName = pTable.GetStringValue("IconGraphicName", CandidacyDropEnemyID[i], ref isEvent);
			CandidacyDropEnemy[i].SetCopyCharacterData(pChardata);
		}
	}

	private void LoadAreaInfo(int ID)
	{
		areaInfo = new AreaInfo();

		// Clearing both caches to -1 makes AddEnemyGroup and AddBattleEnemyData fill from slot 0
		// and lets them find entries already loaded.
		for(int i=0; i < EditScreenManager.AreaMassNumMax+1; i++) {
			CandidacyEnemyGroup[i] = new EnemyGroup();
			CandidacyEnemyGroupID[i] = -1;
		}

		for(int i=0; i<55; i++) {
			CandidacyEnemy[i] = new BattleEnemyData();
			CandidacyEnemyID[i] = -1;
		}

		TableArea pTableArea = TableArea.single;
		TableStage pTableStage = TableStage.single;


		bool isEvent = false;

		// A non-negative stage selection takes the stage name from TableStage. Otherwise the
		// area's own name is also used as the stage name.
		if ( UserData.GetStageSelect() >= 0 ) {
			areaInfo.StageName = pTableStage.GetStringValue( "Name", UserData.GetStageSelect(), ref isEvent );
		} else {
			areaInfo.StageName = pTableArea.GetStringValue( "Name", ID, ref isEvent );
		}

		areaInfo.Name = pTableArea.GetStringValue("Name", ID, ref isEvent);

		//出現属性
		string TableString = pTableArea.GetStringValue("Type", ID, ref isEvent);
		RegistUseElement(TableString);

		//リミッター用経験取得量上限
		m_CommonData.GetExp = pTableArea.GetIntValue("Exp", ID, ref isEvent);

		//マス情報
		TableString = pTableArea.GetStringValue("AreaPanelID", ID, ref isEvent);
		// AddAreaPanel fills areaInfo.AreaPanel and also sets CommonData.FloorNumberMax.
		AddAreaPanel(TableString);

		//獲得経験値
		areaInfo.GetExp = pTableArea.GetIntValue("Exp", ID, ref isEvent);

		//ボスグループのID
		areaInfo.BossGroupID = pTableArea.GetIntValue("BossGroupID", ID, ref isEvent);

		//敵グループのID
		TableString = pTableArea.GetStringValue("EnemyGroupID", ID, ref isEvent);
		AddEnemyGroupID(TableString);

		//各マス出現確率
		areaInfo.RedMassPercent = pTableArea.GetIntValue("RedMassPer", ID, ref isEvent);
		areaInfo.YellowMassPercent = pTableArea.GetIntValue("YellowMassPer", ID, ref isEvent);
		areaInfo.BlueMassPercent = pTableArea.GetIntValue("BlueMassPer", ID, ref isEvent);

		//鋼・金・銅の売却額
		areaInfo.S_Money_Min = pTableArea.GetIntValue("SmoneyMin", ID, ref isEvent);
		areaInfo.S_Money_Max = pTableArea.GetIntValue("SmoneyMax", ID, ref isEvent);

		areaInfo.M_Money_Min = pTableArea.GetIntValue("MmoneyMin", ID, ref isEvent);
		areaInfo.M_Money_Max = pTableArea.GetIntValue("MmoneyMax", ID, ref isEvent);

		areaInfo.L_Money_Min = pTableArea.GetIntValue("LmoneyMin", ID, ref isEvent);
		areaInfo.L_Money_Max = pTableArea.GetIntValue("LmoneyMax", ID, ref isEvent);

		//回復量
		areaInfo.Heal_HP_Min = pTableArea.GetIntValue("HPRecMin", ID, ref isEvent);
		areaInfo.Heal_HP_Max = pTableArea.GetIntValue("HPRecMax", ID, ref isEvent);
		areaInfo.Heal_SP_Min = pTableArea.GetIntValue("SPRecMin", ID, ref isEvent);
		areaInfo.Heal_SP_Max = pTableArea.GetIntValue("SPRecMax", ID, ref isEvent);

		//入手できるキャラと確率
		string[] GetMonsIDKey = new string[]{"GetMonsID0", "GetMonsID1", "GetMonsID2", "GetMonsID3", "GetMonsID4"};
		string[] GetMonsPerKey = new string[]{"GetMonsPer0", "GetMonsPer1", "GetMonsPer2", "GetMonsPer3", "GetMonsPer4"};
		int charaID, charaPer ;
		// Columns whose ID is -1 are skipped, and AddGetChara packs the rest to the front. For
		// example, GetMonsID0 = -1 and GetMonsID1 = 12 put 12 in GetCharaID[0], with GetMonsPer1
		// as its rate.
		for(int i=0; i<5; i++) {
			charaID = pTableArea.GetIntValue(GetMonsIDKey[i], ID, ref isEvent);
			charaPer = pTableArea.GetIntValue(GetMonsPerKey[i], ID, ref isEvent);
			if(charaID != -1) {
				areaInfo.AddGetChara(charaID, charaPer);
			}
		}

		//入手できるキャラの進化メダルのボーナス
		string[] BoostPerKey = new string[]{"BoostPer0", "BoostPer1", "BoostPer2", "BoostPer3", "BoostPer4"};
		for(int i=0; i<5; i++) {
			areaInfo.BoostPer[i] = pTableArea.GetIntValue(BoostPerKey[i], ID, ref isEvent);
		}

		// The boss group is registered first, so it takes slot 0 of CandidacyEnemyGroup. Panel
		// groups follow, and -1 entries or repeated IDs add nothing.
		AddEnemyGroup(areaInfo.BossGroupID);

		for(int i=0; i<EditScreenManager.AreaMassNumMax; i++) {
			AddEnemyGroup(areaInfo.EnemyGroupID[i]);
		}
	}

	/// <summary>
	/// Does the same work as LoadAreaInfo but reads TableEventArea and TableEventStage. The two
	/// loaders must be kept in step when the handling of a column changes.
	/// </summary>
	private void LoadEventAreaInfo(int ID)
	{
		areaInfo = new AreaInfo();
		
		for(int i=0; i <= EditScreenManager.AreaMassNumMax; i++) {
			CandidacyEnemyGroup[i] = new EnemyGroup();
			CandidacyEnemyGroupID[i] = -1;
		}
		
		for(int i=0; i<55; i++) {
			CandidacyEnemy[i] = new BattleEnemyData();
			CandidacyEnemyID[i] = -1;
		}
		
		TableEventArea pTableArea = TableEventArea.single;
		TableEventStage pTableStage = TableEventStage.single;

		bool isEvent = false;

		// The selection is offset by Macros.EVENT_SERIAL_NUM, so a selection of EVENT_SERIAL_NUM +
		// 2 reads the name with ID 2 from the event stage table.
		areaInfo.StageName = pTableStage.GetStringValue( "Name", UserData.GetStageSelect() - Macros.EVENT_SERIAL_NUM, ref isEvent );

		areaInfo.Name = pTableArea.GetStringValue("Name", ID, ref isEvent);
		
		//出現属性
		string TableString = pTableArea.GetStringValue("Type", ID, ref isEvent);
		RegistUseElement(TableString);
		
		//リミッター用経験取得量上限
		m_CommonData.GetExp = pTableArea.GetIntValue("Exp", ID, ref isEvent);
		
		//マス情報
		TableString = pTableArea.GetStringValue("AreaPanelID", ID, ref isEvent);
		AddAreaPanel(TableString);
		
		//獲得経験値
		areaInfo.GetExp = pTableArea.GetIntValue("Exp", ID, ref isEvent);
		
		//ボスグループのID
		areaInfo.BossGroupID = pTableArea.GetIntValue("BossGroupID", ID, ref isEvent);
		
		//敵グループのID
		TableString = pTableArea.GetStringValue("EnemyGroupID", ID, ref isEvent);
		AddEnemyGroupID(TableString);
		
		//各マス出現確率
		areaInfo.RedMassPercent = pTableArea.GetIntValue("RedMassPer", ID, ref isEvent);
		areaInfo.YellowMassPercent = pTableArea.GetIntValue("YellowMassPer", ID, ref isEvent);
		areaInfo.BlueMassPercent = pTableArea.GetIntValue("BlueMassPer", ID, ref isEvent);
		
		//鋼・金・銅の売却額
		areaInfo.S_Money_Min = pTableArea.GetIntValue("SmoneyMin", ID, ref isEvent);
		areaInfo.S_Money_Max = pTableArea.GetIntValue("SmoneyMax", ID, ref isEvent);
		
		areaInfo.M_Money_Min = pTableArea.GetIntValue("MmoneyMin", ID, ref isEvent);
		areaInfo.M_Money_Max = pTableArea.GetIntValue("MmoneyMax", ID, ref isEvent);
		
		areaInfo.L_Money_Min = pTableArea.GetIntValue("LmoneyMin", ID, ref isEvent);
		areaInfo.L_Money_Max = pTableArea.GetIntValue("LmoneyMax", ID, ref isEvent);
		
		//回復量
		areaInfo.Heal_HP_Min = pTableArea.GetIntValue("HPRecMin", ID, ref isEvent);
		areaInfo.Heal_HP_Max = pTableArea.GetIntValue("HPRecMax", ID, ref isEvent);
		areaInfo.Heal_SP_Min = pTableArea.GetIntValue("SPRecMin", ID, ref isEvent);
		areaInfo.Heal_SP_Max = pTableArea.GetIntValue("SPRecMax", ID, ref isEvent);
		
		//入手できるキャラと確率
		string[] GetMonsIDKey = new string[]{"GetMonsID0", "GetMonsID1", "GetMonsID2", "GetMonsID3", "GetMonsID4"};
		string[] GetMonsPerKey = new string[]{"GetMonsPer0", "GetMonsPer1", "GetMonsPer2", "GetMonsPer3", "GetMonsPer4"};
		int charaID, charaPer ;
		for(int i=0; i<5; i++) {
			charaID = pTableArea.GetIntValue(GetMonsIDKey[i], ID, ref isEvent);
			charaPer = pTableArea.GetIntValue(GetMonsPerKey[i], ID, ref isEvent);
			if(charaID != -1) {
				areaInfo.AddGetChara(charaID, charaPer);
			}
		}
		
		//入手できるキャラの進化メダルのボーナス
		string[] BoostPerKey = new string[]{"BoostPer0", "BoostPer1", "BoostPer2", "BoostPer3", "BoostPer4"};
		for(int i=0; i<5; i++) {
			areaInfo.BoostPer[i] = pTableArea.GetIntValue(BoostPerKey[i], ID, ref isEvent);
		}
		
		AddEnemyGroup(areaInfo.BossGroupID);
		
		for(int i=0; i<EditScreenManager.AreaMassNumMax; i++) {
			AddEnemyGroup(areaInfo.EnemyGroupID[i]);
		}
	}

	/// <summary>
	/// Parses a comma-separated ID list into areaInfo.EnemyGroupID, keeping at most AreaMassNumMax
	/// entries and counting each one. For example, "3,7,7" puts 3, 7 and 7 in the first three free
	/// slots and adds 3 to CandidacyEnemyGroupNum. int.Parse throws on any entry that is not an
	/// integer, including the single empty entry produced by an empty string.
	/// </summary>
	private void AddEnemyGroupID(string TableString)
	{
		string[] EnemyGroupID = TableString.Split(',');
		for(int i=0; i<EditScreenManager.AreaMassNumMax; i++) {
			if(i >= EnemyGroupID.Length)
				break;
			int id = int.Parse(EnemyGroupID[i]);
			for(int j=0; j<EditScreenManager.AreaMassNumMax; j++) {
				if(areaInfo.EnemyGroupID[j] == -1) {
					areaInfo.EnemyGroupID[j] = id;
					CandidacyEnemyGroupNum ++;
					break;
				}
			}
		}
	}
	

	/// <summary>
	/// Parses a comma-separated list of panel IDs. For each ID it copies the panel's counts from
	/// TableAreaPanel into the first AreaPanel slot whose MassSum is still 0.
	/// </summary>
	private void AddAreaPanel(string TableString)
	{
		string[] AreaPanels = TableString.Split(',');
		for(int i=0; i<EditScreenManager.AreaMassNumMax; i++) {
			if(i >= AreaPanels.Length)
				break;
			int id = int.Parse(AreaPanels[i]);
			TableAreaPanel pTable = TableAreaPanel.single ;
			bool isEvent = false;
			for(int j=0; j<EditScreenManager.AreaMassNumMax; j++) {
				// MassSum also serves as the empty marker. A panel whose table MassSum is 0 leaves
				// its slot looking free, so the next ID overwrites that slot.
				if(areaInfo.AreaPanel[j].MassSum == 0) {
					areaInfo.AreaPanel[j].MassEnemyNum = pTable.GetIntValue("MassEnemyNum", id, ref isEvent);
					areaInfo.AreaPanel[j].MassMoneyNum = pTable.GetIntValue("MassMoneyNum", id, ref isEvent);
					areaInfo.AreaPanel[j].MassHPHealNum = pTable.GetIntValue("MassHpRecNum", id, ref isEvent);
					areaInfo.AreaPanel[j].MassSPHealNum = pTable.GetIntValue("MassSpRecNum", id, ref isEvent);
					areaInfo.AreaPanel[j].MassGetCharaNum = pTable.GetIntValue("MassGetCharaNum", id, ref isEvent);
					areaInfo.AreaPanel[j].MassSum = pTable.GetIntValue("MassSum", id, ref isEvent);
					break;
				}
			}
		}

		// FloorNumberMax is the number of split entries capped at 10: "4,5,6" gives 3 and twelve
		// entries give 10. It counts split entries, not filled slots.
		if(AreaPanels.Length >= 10) {
			m_CommonData.FloorNumberMax = 10;	//キャラ枠に格納するのは10フロアまで
		} else {	//要素が10より小さい時はその数で出す
			m_CommonData.FloorNumberMax = AreaPanels.Length;
		}
	}
	
	/// <summary>
	/// Loads one enemy group into the first free cache slot and then loads each of its members. An
	/// ID of -1 is ignored.
	/// </summary>
	private void AddEnemyGroup(int ID)
	{
		if(ID == -1)
			return;
		
		int index = 0;
		// The scan stops at the first -1 slot or at a slot already holding ID. Because slots fill
		// in order, any earlier copy of ID lies before the first free slot. If every slot holds
		// some other ID, index stays 0.
		for(int i=0; i < EditScreenManager.AreaMassNumMax+1; i++) {
			if(CandidacyEnemyGroupID[i] == -1) {
				index = i;
				break;
			} else if(CandidacyEnemyGroupID[i] == ID) {
				return;
			}
		}
		TableEnemyGroup pTable = TableEnemyGroup.single ;
		TableCharacterParameter pTable2 = TableCharacterParameter.single ;
		bool isEvent = false;

		// The cached ID comes from the GroupID column, and later duplicate checks compare
		// requested IDs against this value.
		CandidacyEnemyGroup[index].ID = pTable.GetIntValue("GroupID", ID, ref isEvent);
		CandidacyEnemyGroup[index].Member[0] = pTable.GetIntValue("Member0", ID, ref isEvent);
		CandidacyEnemyGroup[index].Member[1] = pTable.GetIntValue("Member1", ID, ref isEvent);
		CandidacyEnemyGroup[index].Member[2] = pTable.GetIntValue("Member2", ID, ref isEvent);
		CandidacyEnemyGroup[index].Member[3] = pTable.GetIntValue("Member3", ID, ref isEvent);
		CandidacyEnemyGroup[index].Member[4] = pTable.GetIntValue("Member4", ID, ref isEvent);
		CandidacyEnemyGroup[index].DropPercent = pTable.GetIntValue("DropPercent", ID, ref isEvent);
		
		TableEnemy pTable3 = TableEnemy.single ;
		int idx = 2;
		//アイコンは中央→右→左→右2→左2の優先順位で
		if(CandidacyEnemyGroup[index].Member[2] != -1) {
			idx = 2;
		} else if(CandidacyEnemyGroup[index].Member[1] != -1) {
			idx = 1;
		} else if(CandidacyEnemyGroup[index].Member[0] != -1) {
			idx = 0;
		} else if(CandidacyEnemyGroup[index].Member[3] != -1) {
			idx = 3;
		} else {
			idx = 4;
		}

		int monsterid = CandidacyEnemyGroup[index].Member[idx];
		// The icon takes two lookups: the enemy ID gives a CharacterId in TableEnemy, and that
		// character gives the icon name in TableCharacterParameter.
		int characterid = pTable3.GetIntValue("CharacterId", monsterid, ref isEvent);
		CandidacyEnemyGroup[index].DispIcon = pTable2.GetStringValue("IconGraphicName", characterid, ref isEvent);
		
		for(int i=0; i<5; i++) {
			AddBattleEnemyData(CandidacyEnemyGroup[index].Member[i]);
		}
		
		// The ID is written last, so this slot still reads as free (-1) while its members are
		// loaded.
		CandidacyEnemyGroupID[index] = CandidacyEnemyGroup[index].ID;
	}
	
	/// <summary>
	/// Caches one enemy's battle stats using the same slot search as AddEnemyGroup over 55 slots,
	/// so an enemy shared by several groups is loaded only once.
	/// </summary>
	private void AddBattleEnemyData(int ID)
	{
		if(ID == -1) return;
		
		int index = 0;
		for(int i=0; i<55; i++) {
			if(CandidacyEnemyID[i] == -1) {
				index = i;
				break;
			} else if(CandidacyEnemyID[i] == ID) {
				return;
			}
		}
		
		TableEnemy pTable = TableEnemy.single ;
		TableCharacterParameter pTable2 = TableCharacterParameter.single;
		bool isEvent = false;
		CandidacyEnemy[index].m_ID = pTable.GetIntValue("EnemyId", ID, ref isEvent);
		CandidacyEnemy[index].m_CharacterID = pTable.GetIntValue("CharacterId", ID, ref isEvent);
		CandidacyEnemy[index].m_Attack = pTable.GetIntValue("Atk", ID, ref isEvent);
		CandidacyEnemy[index].m_Defense = pTable.GetIntValue("Def", ID, ref isEvent);
		// Element, rarity and graphic names come from the character table using the CharacterId
		// set above, so that assignment has to come first.
		CandidacyEnemy[index].m_Element = pTable2.GetIntValue("Type", CandidacyEnemy[index].m_CharacterID, ref isEvent);
		CandidacyEnemy[index].m_Drop = pTable.GetIntValue("DropPercent", ID, ref isEvent);
		CandidacyEnemy[index].m_HPMax = pTable.GetIntValue("HP", ID, ref isEvent);
		CandidacyEnemy[index].m_HP = CandidacyEnemy[index].m_HPMax;
		CandidacyEnemy[index].m_ActionRemnantTurnMax = pTable.GetIntValue("Turn", ID, ref isEvent);
		CandidacyEnemy[index].m_ActionRemnantTurn = CandidacyEnemy[index].m_ActionRemnantTurnMax;
		CandidacyEnemy[index].m_RareRank = pTable2.GetIntValue("Rarity", CandidacyEnemy[index].m_CharacterID, ref isEvent);
		CandidacyEnemy[index].m_GraphicName = pTable2.GetStringValue("GraphicName", CandidacyEnemy[index].m_CharacterID, ref isEvent);
		CandidacyEnemy[index].m_IconName = pTable2.GetStringValue("IconGraphicName", CandidacyEnemy[index].m_CharacterID, ref isEvent);
		CandidacyEnemyID[index] = CandidacyEnemy[index].m_ID;
	}
	
	/// <summary>
	/// Searches the area's Type string for the digits 0 to 7 as substrings. A 7 anywhere selects
	/// all elements. Otherwise each digit present adds that element, so "0,3" adds elements 0 and
	/// 3. GenerateHandCards runs after registration in both branches.
	/// </summary>
	private void RegistUseElement(string ElementString)
	{
		if(ElementString.IndexOf("7") >= 0) {
			m_CommonData.UseAllElements();
		} else {
			if(ElementString.IndexOf("0") >= 0) {
				m_CommonData.AddUseElements(0);
			}
			if(ElementString.IndexOf("1") >= 0) {
				m_CommonData.AddUseElements(1);
			}
			if(ElementString.IndexOf("2") >= 0) {
				m_CommonData.AddUseElements(2);
			}
			if(ElementString.IndexOf("3") >= 0) {
				m_CommonData.AddUseElements(3);
			}
			if(ElementString.IndexOf("4") >= 0) {
				m_CommonData.AddUseElements(4);
			}
			if(ElementString.IndexOf("5") >= 0) {
				m_CommonData.AddUseElements(5);
			}
			if(ElementString.IndexOf("6") >= 0) {
				m_CommonData.AddUseElements(6);
			}
		}
		m_CommonData.GenerateHandCards();
	}

	/// <summary>
	/// Returns a new EnemyGroup filled from the cached slot whose ID matches. When nothing matches,
	/// index stays 0, so the result is a copy of slot 0, which holds the boss group when one was
	/// loaded.
	/// </summary>
	public EnemyGroup GetEnemyGroup(int EncountID)
	{
		int index = 0;
		for(int i=0; i<EditScreenManager.AreaMassNumMax+1; i++) {
			if(CandidacyEnemyGroupID[i] == EncountID) {
				index = i;
				break;
			}
		}

		EnemyGroup egroup = new EnemyGroup();
		egroup.SetCopyEnemyGroup(CandidacyEnemyGroup[index]);
		
		return egroup;
	}

	public BattleEnemyData GetEnemy(int CharaID)
	{
		int index = 0;
		for(int i=0; i<55; i++) {
			if(CandidacyEnemyID[i] == CharaID) {
				index = i;
				break;
			}
		}
		
		BattleEnemyData egroup = new BattleEnemyData();
		egroup.SetCopyEnemyData(CandidacyEnemy[index]);
		
		return egroup;
	}

	public CharacterData GetDropEnemy(int CharaID)
	{
		int index=0;
		for(int i=0; i<5; i++) {
			if(CandidacyDropEnemyID[i] == CharaID) {
				index = i;
				break;
			}
		}

		CharacterData pChara = new CharacterData();
		pChara.SetCopyCharacterData(CandidacyDropEnemy[index]);
		
		return pChara;
	}

	/// <summary>
	/// Returns the slot index of CharaID among the first 5 drop candidates. It returns 0 when
	/// CharaID is absent, which looks the same as a match in slot 0.
	/// </summary>
	public int GetDropEnemyIndex(int CharaID)
	{
		int index=0;
		for(int i=0; i<5; i++) {
			if(CandidacyDropEnemyID[i] == CharaID) {
				index = i;
				break;
			}
		}

		return index;
	}
}
