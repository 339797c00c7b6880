/*
 * Holds the shared state of one field-and-battle run on a Unity component: party characters,
 * pooled HP and stamina, hand cards, element buffs, drops and earned coin and experience. Awake
 * runs Init, which allocates every array and every party and drop object, then SetDefault, which
 * loads the party from UserData and fills HP, so these two must stay in that order. Reward-related
 * counters are stored as field pairs behind properties that pass through AntiCheatConvert. Drops
 * first land in DropFloorEnemys and move to DropEnemys through AddDropEnemy. SetFloorScore
 * snapshots values that RollBackFloor restores, and SetGetItems hands the totals to UserData at
 * the end.
 */
using UnityEngine;
using System;	
using FieldAndBattle;

namespace FieldAndBattle
{
	/// <summary>
	/// Scene component whose public fields other objects read and change directly, so the sizes
	/// fixed here are relied on across the class: 5 party slots, 20 drop slots and 7 element slots.
	/// </summary>
	public class CommonData : MonoBehaviour {
		
		#region 変数
		[HideInInspector]
		public LoadedData m_LoadedData;				// ローデッドデータ
		
		
		/// <summary>
		/// -1 means no encounter; SetBattleStart sets it, and ResetBattleEnd and SetDefault put it
		/// back to -1.
		/// </summary>
		[HideInInspector]
		public int EncountID;						// エンカウントID
		
		/// <summary>
		/// 1 between SetBattleStart and ResetBattleEnd, 0 otherwise.
		/// </summary>
		[HideInInspector]
		public int IsBattle;						// バトル中にセットするフラグ
		[HideInInspector]
		public int FieldAndBattleClear;				// FieldAndBattleのクリア情報
		
		/// <summary>
		/// Used as an index into PartyCharacter by GetOpenSkillWindowCharaData, so it must stay
		/// within 0 to 4.
		/// </summary>
		[HideInInspector]
		public int OpenSkillWindow;					// スキルウィンドウを開くキャラクターID

		/// <summary>
		/// Set once in Init from the battleTeamIndex that UserData.GetToTakeFriend reports.
		/// </summary>
		[HideInInspector]
		public int InvokeFriendLeaderSkill;			// フレンドがリーダースキルを持っているかどうか(0:いない 1:いる)
								
		/// <summary>
		/// Each private value below has a convert_ partner. Only the matching property setter
		/// writes the two together, and the getter needs both to rebuild the value, so change them
		/// only through the properties.
		/// </summary>
		private int playerHpMax;					// プレイヤー全体の最大HP
		private int convert_playerHpMax;
		private int playerHp;						// プレイヤー全体のHP
		private int convert_playerHp;
		private int playerStamina;					// プレイヤー全体のスタミナ
		private int convert_playerStamina;
		
		private int getMoney;						// 獲得CC
		private int convert_getMoney;
		private int getExp;							// 獲得経験値
		private int convert_getExp;
		private int getEnemyCount;					// 仲間にした敵の数
		private int convert_getEnemyCount;
		/// <summary>
		/// One counter per egg index; SetFloorScore copies it into FloorGetUnitFromEgg and
		/// SetGetItems turns it into AreaRecord.GetFlag entries.
		/// </summary>
		[HideInInspector]
		public int[] GetUnitFromEgg;				// 卵ガチャから得られたモンスターの数
		
		
		/// <summary>
		/// Element ids of the five cards, filled by GenerateHandCards and redrawn when a reason
		/// buff is added.
		/// </summary>
		[HideInInspector]
		public int[] HandCards = new int[5];		// 手札
		/// <summary>
		/// Slots 0 to 3 take the player's monsters and slot 4 the friend (see SetCharacterData);
		/// CharacterID -1 marks an empty slot that CalcPlayerHPMax skips.
		/// </summary>
		public CharacterData[] PartyCharacter = new CharacterData[5];	// パーティキャラクター
		/// <summary>
		/// Entries are 0 or 1; ReasonBuffChangeElement sums them to decide how many conversion
		/// passes to run.
		/// </summary>
		[HideInInspector]
		public int[] ReasonBuff;					// 理にかなった戦術バフ(0:地 1:水 2:火 3:聖 4:闇 5:命)
		/// <summary>
		/// Values add up across calls to AddLeaderBuff, whereas AddActiveBuff overwrites ActiveBuff
		/// values.
		/// </summary>
		[HideInInspector]
		public int[] LeaderBuff;					// リーダースキルバフ(0:地 1:水 2:火 3:聖 4:闇 5:命 6:ダメージカット 7:スキル短縮 8:スキル短縮2)
		[HideInInspector]
		public int[] ActiveBuff;					// アクティブスキルバフ(0:地 1:水 2:火 3:聖 4:闇 5:命 6:ダメージカット)
		/// <summary>
		/// Remaining turns per ActiveBuff slot; ActiveBuffTurnProgress counts them down and clears
		/// the buff at zero.
		/// </summary>
		[HideInInspector]
		public int[] ActiveBuffTurn;				// アクティブスキルバフのターン(0:地 1:水 2:火 3:聖 4:闇 5:命 6:ダメージカット)

		/// <summary>
		/// Drops for the whole run; a slot with CharacterID -1 is free, and SetGetItems gives every
		/// filled slot to UserData.
		/// </summary>
		[HideInInspector]
		public DropEnemy[] DropEnemys = new DropEnemy[20];			// ドロップしたキャラクター
		
		
		// Floor
		private int floorPlayerHp;					// フロア開始時点でのプレイヤー全体のHP
		private int convert_floorPlayerHp;
		private int floorPlayerStamina;				// フロア開始時点でのプレイヤー全体のスタミナ
		private int convert_floorPlayerStamina;
		
		private int floorGetMoney;					// フロア開始時点での獲得CC
		private int convert_floorGetMoney;
		private int floorGetExp;					// フロア開始時点での獲得経験値
		private int convert_floorGetExp;
		[HideInInspector]
		public int[] FloorGetUnitFromEgg;			// フロア開始時点での卵ガチャから得られたモンスターの数
		
		/// <summary>
		/// Drops of the current floor, filled from the front by AddDropFloorEnemy, so AddDropEnemy
		/// can stop at the first free slot.
		/// </summary>
		[HideInInspector]
		public DropEnemy[] DropFloorEnemys = new DropEnemy[20];	// フロア開始時点でのドロップしたキャラクター
		
		/// <summary>
		/// Pool of element ids that GenerateElement draws from; -1 marks unused slots, and only the
		/// first UseElementsNum entries are drawn.
		/// </summary>
		[HideInInspector]
		public  int[] UseElements;					// 選択した手札のエレメント
		[HideInInspector]
		public  int UseElementsNum;					// 選択した手札の数
		
		[HideInInspector]
		public  int FloorNumber;					// 現在どのフロアにいるか
		[HideInInspector]
		public  int FloorNumberMax;					// 現在のステージがどれだけのフロアで構成されているか確認用
		
		/// <summary>
		/// Continue count, kept with a convert_ partner like the other counters and zeroed by
		/// SetDefault.
		/// </summary>
		private int continueNum;					// コンティニューした回数
		private int convert_continueNum;
		
		
		/// <summary>
		/// Stored by SetBattleStart together with EncountID; ResetBattleEnd leaves it as it is.
		/// </summary>
		[HideInInspector]
		public int SpecializeAttackType;			// 特化攻撃タイプ
		
		[HideInInspector]
		public int PlayerEffectWaitFlag;			// プレイヤーのEffect待ち
		
		#endregion
		
		#region プロパティ
		/// <summary>
		/// Every property in this region has the same shape: the setter stores the value and then
		/// ConvertIntEncryption, which takes the field by ref, fills its convert_ partner; the
		/// getter rebuilds the value from both with ConvertIntDecryption. Compound assignments such
		/// as PlayerHPMax += x run a full get and then a set, so the pair is rebuilt on each step.
		/// </summary>
		[HideInInspector]
		public int PlayerHPMax {
			get { return AntiCheatConvert.ConvertIntDecryption(playerHpMax, convert_playerHpMax); }
			set { 
				playerHpMax = value;
				AntiCheatConvert.ConvertIntEncryption(ref playerHpMax, out convert_playerHpMax);
			}
		}
		[HideInInspector]
		public int PlayerHP {
			get { return AntiCheatConvert.ConvertIntDecryption(playerHp, convert_playerHp); }
			set { 
				playerHp = value;
				AntiCheatConvert.ConvertIntEncryption(ref playerHp, out convert_playerHp);
			}
		}
		[HideInInspector]
		public int PlayerStamina {
			get { return AntiCheatConvert.ConvertIntDecryption(playerStamina, convert_playerStamina); }
			set { 
				playerStamina = value;
				AntiCheatConvert.ConvertIntEncryption(ref playerStamina, out convert_playerStamina);
			}
		}
		[HideInInspector]
		public int GetMoney {
			get { return AntiCheatConvert.ConvertIntDecryption(getMoney, convert_getMoney); }
			set { 
				getMoney = value;
				AntiCheatConvert.ConvertIntEncryption(ref getMoney, out convert_getMoney);
			}
		}
		[HideInInspector]
		public int GetExp {
			get { return AntiCheatConvert.ConvertIntDecryption(getExp, convert_getExp); }
			set { 
				getExp = value;
				AntiCheatConvert.ConvertIntEncryption(ref getExp, out convert_getExp);
			}
		}
		[HideInInspector]
		public int GetEnemyCount {
			get { return AntiCheatConvert.ConvertIntDecryption(getEnemyCount, convert_getEnemyCount); }
			set { 
				getEnemyCount = value;
				AntiCheatConvert.ConvertIntEncryption(ref getEnemyCount, out convert_getEnemyCount);
			}
		}
		// Floor
		[HideInInspector]
		public int FloorPlayerHP {
			// The Floor properties hold the snapshot that SetFloorScore takes at floor start and
			// that RollBackFloor copies back.
			get { return AntiCheatConvert.ConvertIntDecryption(floorPlayerHp, convert_floorPlayerHp); }
			set { 
				floorPlayerHp = value;
				AntiCheatConvert.ConvertIntEncryption(ref floorPlayerHp, out convert_floorPlayerHp);
			}
		}
		[HideInInspector]
		public int FloorPlayerStamina {
			get { return AntiCheatConvert.ConvertIntDecryption(floorPlayerStamina, convert_floorPlayerStamina); }
			set { 
				floorPlayerStamina = value;
				AntiCheatConvert.ConvertIntEncryption(ref floorPlayerStamina, out convert_floorPlayerStamina);
			}
		}
		[HideInInspector]
		public int FloorGetMoney {
			get { return AntiCheatConvert.ConvertIntDecryption(floorGetMoney, convert_floorGetMoney); }
			set { 
				floorGetMoney = value;
				AntiCheatConvert.ConvertIntEncryption(ref floorGetMoney, out convert_floorGetMoney);
			}
		}
		[HideInInspector]
		public int FloorGetExp {
			get { return AntiCheatConvert.ConvertIntDecryption(floorGetExp, convert_floorGetExp); }
			set { 
				floorGetExp = value;
				AntiCheatConvert.ConvertIntEncryption(ref floorGetExp, out convert_floorGetExp);
			}
		}
		[HideInInspector]
		public int ContinueNum {
			get { return AntiCheatConvert.ConvertIntDecryption(continueNum, convert_continueNum); }
			set { 
				continueNum = value;
				AntiCheatConvert.ConvertIntEncryption(ref continueNum, out convert_continueNum);
			}
		}
		
		#endregion
		
		#region 初期化
		
		/// <summary>
		/// Init must run first, because SetDefault writes into ReasonBuff, LeaderBuff, ActiveBuff,
		/// GetUnitFromEgg and the PartyCharacter objects, and these exist only after Init allocates
		/// them.
		/// </summary>
		private void Awake() {
			// ローデッドデータにアクセスできるようにする
			Init();

			//初期化
			SetDefault();
		}

		// 初期化
		private void Init() {
			// ローデッドデータにアクセスする
			m_LoadedData = GameObject.Find ("_LoadedData").GetComponent<LoadedData>();

			// フレンドのリーダースキルを持っているかどうかを判定
			int teamIndex = 0;					// チームのインデックス
			// Starts at 10 and is passed by ref, so InvokeFriendLeaderSkill becomes 1 only when
			// GetToTakeFriend writes 1 into it.
			int battleTeamIndex = 10;			// バトルに使用（付き添い含む）するチームのインデックス
			UserData.GetToTakeFriend( ref teamIndex, ref battleTeamIndex );
            // フレンドのリーダースキルも持っているかどうか(0:いない 1:いる)
            if (battleTeamIndex == 1)
            {
				InvokeFriendLeaderSkill = 1;
			}
            else
            {
				InvokeFriendLeaderSkill = 0;
			}
			
			// モンスターを当て込む
			for (int set = 0; set < 5; set++) {
				// The party objects are created here and filled later by SetCharacterData; without
				// this step, SetDefault would hit null slots.
				PartyCharacter[set] = new CharacterData();
			}
			// ドロップキャラ
			for (int dis = 0; dis < 20; dis++) {
				// Each new drop slot starts with CharacterID -1, which marks it as free for
				// AddDropEnemy and AddDropFloorEnemy.
				DropEnemys[dis] = new DropEnemy();
				DropFloorEnemys[dis] = new DropEnemy();
			}
			
			// 手札
			for (int handCard = 0; handCard < HandCards.Length; handCard++) {
				HandCards[handCard] = 0;
			}
			
			// 理にかなった戦術、リーダースキル、アクティブスキルをゼロクリア
			ReasonBuff = new int[6];
			// Sizes follow the index lists on the field declarations: six elements, plus damage
			// cut and two skill-shortening slots for LeaderBuff, and plus damage cut for the
			// active arrays.
			LeaderBuff = new int[9];
			ActiveBuff = new int[7];
			ActiveBuffTurn = new int[7];
			
			// 手札のエレメントの種類を当て込む
			UseElements = new int[7];
			// -1 marks empty slots for AddUseElements; with UseElementsNum at 0, GenerateElement
			// has nothing valid to draw until elements are added.
			for (int j = 0; j < 7; j++) {
				UseElements[j] = -1;
			}
			UseElementsNum = 0;

			// 卵ガチャから得られたモンスターの数
			GetUnitFromEgg = new int[5];
			FloorGetUnitFromEgg = new int[5];

		}
		
		// 初期化（デフォルトにリセット）する
		private void SetDefault() {
			// スタミナだけ初期化
			PlayerStamina = 20;
			
			EncountID = -1;
			IsBattle = 0;
			// SetCharacterData has to run before CalcPlayerHPMax, which sums the HPMax values the
			// party objects receive there and then sets PlayerHP to that total.
			FieldAndBattleClear = 0;

			// パーティー設定
			SetCharacterData();
			
			// プレイヤーのHP
			CalcPlayerHPMax();
		
			
			// バフをゼロクリア
			for (int reasonBuffIndex = 0; reasonBuffIndex < ReasonBuff.Length; reasonBuffIndex++) {
				ReasonBuff[reasonBuffIndex] = 0;
			}
			
			for (int leaderBuffIndex = 0; leaderBuffIndex < LeaderBuff.Length; leaderBuffIndex++) {
				LeaderBuff[leaderBuffIndex] = 0;
			}
			
			for (int activeBuffIndex = 0; activeBuffIndex < ActiveBuff.Length; activeBuffIndex++) {
				ActiveBuff[activeBuffIndex] = 0;
				ActiveBuffTurn[activeBuffIndex] = 0;
			}
			
			// 卵からの獲得モンスターの数
			for (int i = 0; i < GetUnitFromEgg.Length; i++) {
				// Both egg arrays are cleared, so a fresh run starts with an empty floor snapshot
				// of eggs as well.
				GetUnitFromEgg[i] = 0;
				FloorGetUnitFromEgg[i] = 0;
			}
			
			// 残りのゲットキャラクターは使用者が初期化したタイミングで初期化してください。
			
			// CC、経験値
			GetMoney = 0;
			GetExp = 0;
			
			// コンティニューした回数
			ContinueNum = 0;
		}

		#endregion
		
		#region 手札生成
		// *************************************
		// 手札生成
		// *************************************
		public void GenerateHandCards() {
			// Each card is drawn on its own, so the same element can appear several times in one
			// hand.
			for (int handCardIndex = 0; handCardIndex < HandCards.Length; handCardIndex++) {
				HandCards[handCardIndex] = GenerateElement(handCardIndex);
			}
		}
		#endregion
		
		#region 1フロアリトライ
		// *************************************
		// 1フロアリトライ
		// *************************************
		public void RollBackFloor() {
			// Restores the values saved by SetFloorScore and clears this floor's pending drops.
			// DropEnemys, ContinueNum and GetEnemyCount are left alone, so a caller that needs the
			// count to match the run-wide slots can rebuild it with SetDropEnemyCount.
			PlayerHP = FloorPlayerHP;
			PlayerStamina = FloorPlayerStamina;
			GetMoney = FloorGetMoney;
			GetExp = FloorGetExp;
			for (int i = 0; i < GetUnitFromEgg.Length; i++) {
				GetUnitFromEgg[i] = FloorGetUnitFromEgg[i];
			}
			for (int dis = 0; dis < 20; dis++) {
				DropFloorEnemys[dis].SetDefault();
			}
		}
		#endregion
		
		#region ドロップキャラクターカウント
		// *************************************
		// ドロップキャラクターカウント
		// *************************************
		public void SetDropEnemyCount() {
			// Counts filled slots up to the first free one: with IDs 12, 34, -1 the count becomes
			// 2. If all 20 slots are filled, no -1 is found and GetEnemyCount keeps its old value.
			for (int dropCheck = 0; dropCheck < 20; dropCheck++) {
				if (DropEnemys[dropCheck].CharacterID == -1) {
					GetEnemyCount = dropCheck;
					break;
				}
			}
		}
		#endregion
		
		#region フロア開始時点の状況を保存
		// *************************************
		// フロア開始時点の状況を保存
		// *************************************
		public void SetFloorScore() {
			// Called at floor start so RollBackFloor has a point to return to. The egg array is
			// copied element by element, so later changes to GetUnitFromEgg leave the snapshot
			// unchanged.
			FloorPlayerHP = PlayerHP;
			FloorPlayerStamina = PlayerStamina;
			FloorGetMoney = GetMoney;
			FloorGetExp = GetExp;
			for (int i = 0; i < GetUnitFromEgg.Length; i++) {
				FloorGetUnitFromEgg[i] = GetUnitFromEgg[i];
			}
		}
		#endregion

		
		#region プレイヤー全体の最大HP計算
		// *************************************
		// プレイヤー全体の最大HP計算
		// *************************************
		public void CalcPlayerHPMax() {
			// Resets the total to 0 and adds the HPMax of each occupied slot. With party HPMax
			// values 300, 250, empty, 200 and 400 the total is 1150, and PlayerHP is then set to
			// that full value.
			PlayerHPMax = 0;
			for (int playerHpIndex = 0; playerHpIndex < PartyCharacter.Length; playerHpIndex++) {
				if (PartyCharacter[playerHpIndex].CharacterID != -1) {
					PlayerHPMax += PartyCharacter[playerHpIndex].HPMax;
				}
			}
			// スタート時は回復しておく
			PlayerHP = PlayerHPMax;
		}
		#endregion
		
		#region スタミナを消費、スタミナが足りない場合ダメージを受ける
		// **************************************
		// スタミナを消費、スタミナが足りない場合ダメージを受ける
		// **************************************
		public int SpendStamina(int Value) {
			// Returns the damage instead of applying it, so the caller must pass it on. Example:
			// stamina 2, cost 5, PlayerHPMax 1000. The 3 missing points each cost 20 percent of
			// max HP (1000*20/100 = 200), so 600 is returned and stamina ends at 0.
			int DamageValue = 0;
			
			if (PlayerStamina >= Value) {
				PlayerStamina -= Value;
			} else {
				Value -= PlayerStamina;
				PlayerStamina = 0;
				DamageValue = PlayerHPMax * 20 / 100;
				DamageValue *= Value;
			}
			return DamageValue;
		} 
		#endregion

		// *************************************
		// HP回復
		// *************************************
		public void HealPlayerHP(int Value) {
			// 最大値オーバー
			if ( Value + PlayerHP > PlayerHPMax ) {
				// Caps the heal at the missing HP: at HP 900 of 1000, a Value of 300 heals only
				// 100.
				Value = PlayerHPMax - PlayerHP;
			}
			PlayerHP += Value;
		}
		
		// *************************************
		// SP回復
		// *************************************
		public void HealPlayerSP(int Value) {
			// 最大値オーバー
			if ( Value + PlayerStamina > 20 ) {
				// The cap of 20 matches the starting stamina set in SetDefault; stamina 18 plus 5
				// gives 20.
				Value = 20 - PlayerStamina;
			}
			PlayerStamina += Value;
		}
		
		// *************************************
		// HP減らす（死なない）
		// *************************************
		public void SurviveDamagePlayerHP(int Value) {
			// 0オーバー
			if ( Value > PlayerHP - 1 ) {
				// Keeps at least 1 HP: with HP 50, a Value of 80 is cut to 49.
				Value = PlayerHP - 1;
			}
			DamagePlayerHP (Value);
		}

		// *************************************
		// HP減らす
		// *************************************		
		public void DamagePlayerHP(int Value) {
			// The clamp keeps HP at 0 or above; the damage sound plays on every call, including
			// zero damage.
			PlayerHP -= Value;
			// 0オーバー
			if ( PlayerHP < 0 ) {
				PlayerHP = 0;
			}
			
			SoundPlayer.PlayPlayerDamage();
		}

		// *************************************
		// リーダースキルバフ
		// *************************************		
		public void AddLeaderBuff (int Type, int Value, int Element) {
			// Type codes: 10 adds element damage (to all six slots from EARTH when Element is
			// ALL), 20 turns on a reason buff and redraws the hand, and 30, 40 and 41 add to the
			// slots from BUFFEND on. Any other code does nothing. Values add up, so two sources of
			// the same skill stack.
			switch( Type )
			{
				// ダメージアップ
				case 10:
					if( Element == (int)ElementDefinition.ALL ) {
						for (int i = 0; i < 6; i++) {
							LeaderBuff[(int)ElementDefinition.EARTH + i] += Value;
						}
					} else {
						LeaderBuff[(int)ElementDefinition.EARTH + Element] += Value;
					}
					break;
				
				// 有利属性継続
				case 20:
					// The hand is redrawn at once so that cards already held pass through
					// ReasonBuffChangeElement with the new buff.
					ReasonBuff[Element] = 1;
					// 手札再取得
					for (int handCard = 0; handCard < HandCards.Length; handCard++) {
						HandCards[handCard] = GenerateElement(handCard);
					}
					break;

				// ダメージカット
				case 30:
					LeaderBuff[(int)ElementDefinition.BUFFEND] += Value;
					break;
				
				// スキル短縮
				case 40:
					LeaderBuff[(int)ElementDefinition.BUFFEND + 1] += Value;
					break;
				
				// スキル短縮2
				case 41:
					LeaderBuff[(int)ElementDefinition.BUFFEND + 2] += Value;
					break;
			}
		}
		
		// *************************************
		// アクティブスキルバフ
		// *************************************		
		public void AddActiveBuff (int Type, int Value, int Element, int EfficacyTurn) {
			//ダメージカットアップ
			if( Type == 320 ) {
				// Values and turns are overwritten rather than added, so a second damage-up
				// replaces the first along with its turn count. Only types 320 and 330 have an
				// effect.
				ActiveBuff[(int)ElementDefinition.BUFFEND] = Value;
				ActiveBuffTurn[(int)ElementDefinition.BUFFEND] = EfficacyTurn;
			}
			//ダメージアップ
			else if( Type == 330 ) {
				if( Element == (int)ElementDefinition.ALL ) {
					for (int i = 0; i < 6; i++) {
						ActiveBuff[(int)ElementDefinition.EARTH + i] = Value;
						ActiveBuffTurn[(int)ElementDefinition.EARTH + i] = EfficacyTurn;
					}
				} else {
					ActiveBuff[(int)ElementDefinition.EARTH + Element] = Value;
					ActiveBuffTurn[(int)ElementDefinition.EARTH + Element] = EfficacyTurn;
				}
			}
		}
		
		// *************************************
		// バフのターンカウントを進める
		// *************************************
		public void ActiveBuffTurnProgress () {
			// A buff given 2 turns lasts two calls: 2 goes to 1, then 1 goes to 0, which clears
			// it. A slot that has a value but 0 turns is cleared on the next call.
			for (int buffIndex = 0; buffIndex < ActiveBuff.Length; buffIndex++) {
				if (ActiveBuffTurn[buffIndex] > 0) {
					--ActiveBuffTurn[buffIndex];
					// 0になったらバフ解除
					if (ActiveBuffTurn[buffIndex] == 0) {
						ActiveBuff[buffIndex] = 0;
					}
				// リセット
				} else if (ActiveBuff[buffIndex] > 0) {
					ActiveBuff[buffIndex] = 0;
				}
			}
		}

		// *************************************
		// 敵の攻撃に対してバフによるダメージ減少
		// *************************************
		public int EnemyAttackDamageCutBuff (int DamageValue, int EnemyElement) {
			// Adds 100 minus the buff value from the active damage-cut slot and from the
			// LeaderBuff entry at the enemy's element index, clamps the sum to 0..100, and removes
			// that percentage. Example: active value 30 and no leader entry give HitPer 70, so
			// damage 1000 becomes 1000 - 700 = 300. With both sources at 30, HitPer 140 clamps to
			// 100 and the damage becomes 0.
			int HitPer = 0;
			// 全属性ダメージカット
			if( ActiveBuff[(int)ElementDefinition.BUFFEND] > 0 && ActiveBuffTurn[(int)ElementDefinition.BUFFEND] > 0 ) {
				HitPer += 100 - ActiveBuff[(int)ElementDefinition.BUFFEND];
			}
			//特定属性ダメージカット
			if( LeaderBuff[EnemyElement] > 0 ) {
				HitPer += 100 - LeaderBuff[EnemyElement];
			}
			// 補正
			if( HitPer > 100 ) {
				HitPer = 100;
			}
			if( HitPer < 0 ) {
				HitPer = 0;
			}
			// ダメージ減少
			if( HitPer > 0 ) {
				DamageValue -= DamageValue * HitPer / 100;
			}
			return DamageValue;
		}

		// *************************************
		// ドロップキャラクター
		// *************************************		
		public void AddDropEnemy() {
			// ドロップキャラクターの数選択
			int FloorEnemysMax = DropFloorEnemys.Length;
			// Floor drops are packed from slot 0, so the loop stops at the first empty one. Each
			// unlocked drop is copied into the first free run-wide slot, and every visited floor
			// slot is then reset, so locked drops are discarded. If no run-wide slot is free, the
			// copy is skipped but the floor slot is still cleared.
			for (int myDropEnemyIndex = 0; myDropEnemyIndex < FloorEnemysMax; myDropEnemyIndex++) {
				if( DropFloorEnemys[myDropEnemyIndex].CharacterID != -1 ) {
					// ロックされていない場合、ドロップキャラクターに追加する
					if (DropFloorEnemys[myDropEnemyIndex].Lock == 0) {
						int DropMax = DropEnemys.Length;
						// 空いている枠に追加
						for (int dropIndex = 0; dropIndex < DropMax; dropIndex++) {
							if (DropEnemys[dropIndex].CharacterID == -1) {
								// DropFloorEnemysからDropEnemysにレアリティ、パラメータを含めてコピー
								DropEnemys[dropIndex].SetCopyDropEnemy (DropFloorEnemys[myDropEnemyIndex]);
								break;
							}
						}
					}
					// 未取得情報の初期化
					DropFloorEnemys[myDropEnemyIndex].SetDefault();
				}
				else{
					break;
				}
			}
		}
		
		// *************************************
		// ドロップキャラクター表示
		// *************************************		
		public int AddDropFloorEnemy( int newCharaID, string newIconName , int newRareRank )
		{
			// 漏れドロップキャラクターの数選択
			int FloorEnemysMax = DropFloorEnemys.Length;
			// Returns the floor slot used, or -1 when GetEnemyCount has reached 20 or every floor
			// slot is taken. New is 0 when the ID is already in UserData.myPictureBookList and 1
			// otherwise; the level passed is always 1.
			for( int myDropEnemyIndex = 0; myDropEnemyIndex < FloorEnemysMax; myDropEnemyIndex++ ) 
			{
				// 取得キャラしてるか、個数が上限に達してないかどうか
				if( GetEnemyCount < 20 && DropFloorEnemys[myDropEnemyIndex].CharacterID == -1 )
				{
					int newIsNewFlag = 1;
					if( UserData.myPictureBookList.IndexOf(newCharaID) >= 0 ) 
					{
						newIsNewFlag = 0;
					}
					DropFloorEnemys[myDropEnemyIndex].SetDrop( newCharaID, newIconName, 1, newRareRank, newIsNewFlag );
					GetEnemyCount++;
					return myDropEnemyIndex;
				}
			}
			return -1;
		}
		
		// **************************************
		// 各番号リセット
		// **************************************
		public void ResetBattleEnd() {
			// Undoes what SetBattleStart sets, except SpecializeAttackType.
			EncountID = -1;
			IsBattle = 0;
		}
		
		// **************************************
		// バトル各番号設定
		// **************************************
		public void SetBattleStart(int Encount, int SpecializeAttack) {
			// Pairs with ResetBattleEnd; IsBattle stays 1 until that call.
			EncountID = Encount;
			IsBattle = 1;
			SpecializeAttackType = SpecializeAttack;
		}
		
		#region 手札
		// *************************************
		// 回復カードのエレメントタイプ取得
		// *************************************
		public int GenerateHealElement () {
			// Heal cards use the BUFFEND element, the same id that ReasonBuffChangeElement handles
			// in its last case.
			return (int)ElementDefinition.BUFFEND;
		}

		
		// *************************************
		// 弱属性判定
		// *************************************
		public int GetUseElementWeak (int UseElement) {
			// Maps EARTH to FIRE, WATER to EARTH, FIRE to WATER, and LIGHT and DARK to each other;
			// any other input returns 5.
			int Weakness = 5;
			switch( UseElement )
			{
				case (int)ElementDefinition.EARTH:
					Weakness = (int)ElementDefinition.FIRE;
					break;
					
				case (int)ElementDefinition.WATER:
					Weakness = (int)ElementDefinition.EARTH;
					break;
					
				case (int)ElementDefinition.FIRE:
					Weakness = (int)ElementDefinition.WATER;
					break;
				
				case (int)ElementDefinition.LIGHT:
					Weakness = (int)ElementDefinition.DARK;
					break;
				
				case (int)ElementDefinition.DARK:
					Weakness = (int)ElementDefinition.LIGHT;
					break;
			}
			return Weakness;			
		}

		// *************************************
		// 耐性属性判定
		// *************************************
		public int GetUseElementGuard (int UseElement) {
			// For earth, water and fire this is the reverse of GetUseElementWeak (EARTH to WATER,
			// WATER to FIRE, FIRE to EARTH); LIGHT and DARK map to each other, and other inputs
			// return 5.
			int ResistanceFlag = 5;
			switch( UseElement )
			{
				case (int)ElementDefinition.EARTH:
					ResistanceFlag = (int)ElementDefinition.WATER;
					break;
					
				case (int)ElementDefinition.WATER:
					ResistanceFlag = (int)ElementDefinition.FIRE;
					break;
					
				case (int)ElementDefinition.FIRE:
					ResistanceFlag = (int)ElementDefinition.EARTH;
					break;
				
				case (int)ElementDefinition.LIGHT:
					ResistanceFlag = (int)ElementDefinition.DARK;
					break;
				
				case (int)ElementDefinition.DARK:
					ResistanceFlag = (int)ElementDefinition.LIGHT;
					break;
			}
			return ResistanceFlag;			
		}
		
		// *************************************
		// 属性取得
		// *************************************
		public int GenerateElement( int Index ) {
			// The integer form of Random.Range excludes the upper bound, so the index runs from 0
			// to UseElementsNum - 1. The pool must therefore hold at least one element, and each
			// draw then passes through the reason-buff conversion.
			int RandomElement = UnityEngine.Random.Range (0 , UseElementsNum );
			int Generate = UseElements[RandomElement];
			// 理にかなった戦術
			Generate = ReasonBuffChangeElement(Generate);
			return Generate;
		}

		// *************************************
		// 理にかなった戦術のバフでのエレメント変換
		// *************************************		
		public int ReasonBuffChangeElement (int Element) {
			
			// Runs the switch once per active reason buff, so conversions can chain. Example with
			// the WATER and FIRE buffs both on: EARTH becomes WATER in the first pass and FIRE in
			// the second. With no buffs, the element comes back unchanged.
			int ReasonBuffMembers = 0;
			
			for (int i = 0; i < ReasonBuff.Length; i++) {
				ReasonBuffMembers += ReasonBuff[i];
			}
			
			for (int buffNum = 0; buffNum < ReasonBuffMembers; buffNum++) {
				switch (Element) 
				{
					case (int)ElementDefinition.EARTH:
						if (ReasonBuff[(int)ElementDefinition.WATER] == 1) {
							Element = (int)ElementDefinition.WATER;
						}
						break;
						
					case (int)ElementDefinition.WATER:
						if (ReasonBuff[(int)ElementDefinition.FIRE] == 1) {
							Element = (int)ElementDefinition.FIRE;
						}
						break;
						
					case (int)ElementDefinition.FIRE:
						if (ReasonBuff[(int)ElementDefinition.EARTH] == 1) {
							Element = (int)ElementDefinition.EARTH;
						}
						break;
					
					case (int)ElementDefinition.LIGHT:
						if (ReasonBuff[(int)ElementDefinition.DARK] == 1) {
							Element = (int)ElementDefinition.DARK;
						}
						break;
					
					case (int)ElementDefinition.DARK:
						if (ReasonBuff[5] == 1) {
							Element = 5;
						}
						break;
					
					case (int)ElementDefinition.BUFFEND:
						if (ReasonBuff[(int)ElementDefinition.BUFFEND - 3] == 1) {
							Element = (int)ElementDefinition.BUFFEND - 3;
						}
						break;
						
				}
			}
			
			return Element;
		}
		
		// *************************************
		// 手札を渡す
		// *************************************
		public int GetHandCards( int GetIndex ) {
			// An index at or past the hand size returns 0 instead of throwing; SetHandCards
			// ignores such an index.
			if( GetIndex < HandCards.Length )
			{
				return HandCards[GetIndex];
			}
			
			return 0;
		}

		// *************************************
		// 手札を設定する
		// *************************************
		public void SetHandCards( int SetIndex, int newValue ) {
			if( SetIndex < HandCards.Length )
			{
				HandCards[SetIndex] = newValue;
			}
		}

		
		#endregion
		

		
		// **************************************
		// スキルを発動するキャラクターを先に渡しておく。
		// **************************************
		public CharacterData GetOpenSkillWindowCharaData() {
			// OpenSkillWindow must hold a party slot from 0 to 4 before this call.
			return PartyCharacter[OpenSkillWindow];
		}

		// *************************************
		// 使う属性を取得
		// *************************************
		public void AddUseElements( int newElement ) {
			// Negative ids are ignored, and the first -1 slot takes the element. Adding an element
			// twice makes it twice as likely in GenerateElement, and once all 7 slots are full,
			// further adds are dropped.
			if( newElement <= -1 ) {
				return;
			}
			
			for( int i = 0; i < 7; i++ ) {
				if( UseElements[i] == -1 ) {
					UseElements[i] = newElement;
					UseElementsNum ++;
					break;
				}
			}
		}
		
		// *************************************
		// 全属性を使う
		// *************************************
		public void UseAllElements() {
			// Writes ids 0 through BUFFEND in order over any earlier entries and sets the count to
			// match.
			for( int i = 0; i <= (int)ElementDefinition.BUFFEND; i++ ) {
				UseElements[i] = i;
			}
			UseElementsNum = (int)ElementDefinition.BUFFEND + 1;
		}
		
		// *************************************
		// ゲーム終了
		// *************************************
		public void FinishFieldAndBattle()
		{
			// 次行くシーンがないのでメインメニューにプレハブをつけて飛ばす
			GameObject GameOver = Resources.Load ("Prefab/Loading/LoadingRoot") as GameObject;
			// Creates the loading prefab and asks it to go to the main menu; the name is set
			// explicitly because Unity gives instantiated copies a "(Clone)" suffix.
			GameObject Go = Instantiate (GameOver) as GameObject;
			Go.name = "LoadingRoot";
			Loading LoadingClass = Go.GetComponent<Loading>();
			LoadingClass.SetGoToMainMenu();
		}
		
		// *************************************
		// ゲームが終了したら入手した情報をUserDataに渡す
		// *************************************
		public void SetGetItems() {
			// キャラクター
			int DropMax = DropEnemys.Length;
			// Each filled run-wide drop is given to UserData as a single unit at its stored level.
			for (int myDropEnemyIndex = 0; myDropEnemyIndex < DropMax; myDropEnemyIndex++) {
				// キャラを追加
				if( DropEnemys[myDropEnemyIndex].CharacterID != -1 ) {
					// 落とすキャラのIDとレベル。1匹ずつ
					UserData.AddPossessUnits(DropEnemys[myDropEnemyIndex].CharacterID, DropEnemys[myDropEnemyIndex].Level, 1, false);
				}
			}
			
			// 作業効率さん
			int correction = 100;
            // Ranks 2 to 5 raise experience to 130 percent, so area experience 200 gives
            // 200*130/100 = 260. GetAddExp applies the same rule, so keep the two in step.
            if (2 <= SOLNERENDivination.user_rankID && SOLNERENDivination.user_rankID <= 5)
            {
				correction = 130;
			}

			// お金
			UserData.AddCoin( GetMoney );
			
			// 経験値
			int getExp = m_LoadedData.areaInfo.GetExp * correction / 100;
			int LevelUp = 0;
			int LevelUpCoin = 0;
			int LevelUpMember = 0;
			UserData.AddExp( getExp, out LevelUp, out LevelUpCoin, out LevelUpMember );
			
			// 次のステージ解放
			UserData.NextStage();
			
			// エリア通常クリア情報登録
			int areaType              = 0;
			AreaRecord areaRecord     = new AreaRecord();
			int stage_num             = UserData.GetStageSelect();

			int areaId                = -1;
			// stage_num -1 leaves areaId at -1 and areaType at 0; stages at or past
			// Macros.EVENT_SERIAL_NUM are recorded as type 1.
			if(stage_num != -1){
				AreaData areaData    = new AreaData( stage_num );
				areaId               = areaData.GetAreaID( UserData.GetAreaSelect() );
				
				if( stage_num >= Macros.EVENT_SERIAL_NUM ) {
					//トレジャー
					areaType          = 1;
				}
			}
			
			areaRecord.AreaID         = areaId;

			// A flag is set for each egg index that yielded at least one unit; the counts
			// themselves are not recorded.
			for (int i = 0; i < GetUnitFromEgg.Length; i++) {
				if (GetUnitFromEgg[i] > 0) {
					areaRecord.GetFlag[i] = 1;
				}
			}

			UserData.SetAreaRecord( areaType, areaRecord );
			
			string areaRecordText = string.Empty;
			
			// 記録を取る
			areaRecordText = UserData.GetAreaRecordString(0);
			
			Debug.Log("Normal : " + areaRecordText);
		}
		
		// *************************************
		// パーティーキャラクター
		// *************************************
		public void SetCharacterData() {
			// パーティー設定
			for (int partyMyIndex = 0; partyMyIndex < 5; partyMyIndex++) {
				// Slot 4 takes UserData.myParty.friend, and slots 0 to 3 take myParty.monsters in
				// order.
				if( partyMyIndex != 5 - 1 ) {
					PartyCharacter[partyMyIndex].SetConversionCharacterParameter(UserData.myParty.monsters[partyMyIndex]);
				} else {
					PartyCharacter[partyMyIndex].SetConversionCharacterParameter(UserData.myParty.friend);
				}
			}
		}
		
		// *************************************
		// 得られる経験値を取得
		// *************************************
		public void GetAddExp( out int exp_base, out int exp_horo, out int divinationCorrection ) {
			// 作業効率さん
			divinationCorrection = 100;
			// Same correction as SetGetItems: exp_base 200 gives exp_horo 260 at ranks 2 to 5, and
			// 200 otherwise.
			if( 2 <= SOLNERENDivination.user_rankID && SOLNERENDivination.user_rankID <= 5 ) {
				divinationCorrection = 130;
			}
			exp_base  = m_LoadedData.areaInfo.GetExp;
			exp_horo  = exp_base * divinationCorrection / 100;
		}
		
		// *************************************
		// パーティーキャラクター
		// *************************************
		public void SetCharacterDataDamy() {
			// ダミーデータ取得
			m_LoadedData.SetSelfMemberDammy();
			
			// パーティー設定
			for (int partyMyIndex = 0; partyMyIndex < 5; partyMyIndex++) {
				// All five slots, friend slot included, come from LoadedData.selfPartyMember,
				// which SetSelfMemberDammy fills just before.
				PartyCharacter[partyMyIndex].SetConversionCharacterParameter(m_LoadedData.selfPartyMember[partyMyIndex]);
			}
		}
		
		// *************************************
		// リーダースキルの回復のデータを取得
		// *************************************
		public CalcSkillData GetHealSkillData( int HealLevel ) {
			// HealLevel 2, 3, 4 and 5 give heal values 10, 30, 60 and 100 with a localized name.
			// Other levels keep Value and Name as SetDefault leaves them, while type 101, target 2
			// and effect 2 are still set.
			CalcSkillData newData = new CalcSkillData();
			newData.SetDefault();
			
			newData.Type = 101;
			newData.Target = 2;
			newData.Element = (int)ElementDefinition.BUFFEND;
			newData.EffectID = 2;
			
			switch(  HealLevel )
			{
				case 2:
					newData.Value = 10;
					newData.Name = Localization.Localize("LeaderHeal_Level1");
					break;
				case 3:
					newData.Value = 30;
					newData.Name = Localization.Localize("LeaderHeal_Level2");
					break;
				case 4:
					newData.Value = 60;
					newData.Name = Localization.Localize("LeaderHeal_Level3");
					break;
				case 5:
					newData.Value = 100;
					newData.Name = Localization.Localize("LeaderHeal_Level4");
					break;
			}
			
			return newData;
		}
		
		// *************************************
		// ユニットをパラメータ付きの文字列で取得
		// *************************************
		public string GetUnitToString() {
			string Information = string.Empty;
			
			// Lists the IDs of filled slots, each followed by a comma: slots 12, -1, 34 give
			// "12,34,". The result is an empty string when nothing has dropped.
			int CharaLength = 20;
			for ( int chara = 0; chara < CharaLength; chara ++ ) {
				if (DropEnemys[chara].CharacterID != -1) {
					Information = Information + DropEnemys[chara].CharacterID + ",";
				}
			}
			
			return Information;
		}
	}
}

	/// <summary>
	/// One map square. SetDefault puts m_Opened at 2, which the field comment calls locked, and
	/// SetCopyMass copies all five fields.
	/// </summary>
	public class Mass {		// マス
		public int m_Opened;				// 何かしら（現在マップを見れる回数) 0: 未ロック、未解放　1: 未ロック、解放済み（現在使っていません）　2: ロック済み
		public int m_Type;					// マスの情報
		public int m_Value;					// 宝箱クラス等に使用する値
		public int m_Danger;				// 危険度
		public int m_LockCount;				// ロックの残りカウント

		public Mass() {
			SetDefault();
		}

		// *************************************
		// 類を初期化する
		// *************************************
		public void SetDefault() {
			m_Opened = 2;
			m_Type = 0;
			m_Value = 0;
			m_Danger = 0;
			m_LockCount = 0;
		}
		
		// *************************************
		// 類を別の類を参照してコピーする
		// *************************************
		public void SetCopyMass(Mass newMass) {
			m_Opened = newMass.m_Opened;
			m_Type = newMass.m_Type;
			m_Value = newMass.m_Value;
			m_Danger = newMass.m_Danger;
			m_LockCount = newMass.m_LockCount;
		}
	}
	
	/// <summary>
	/// A 5 by 5 grid of squares, all created in the constructor so that SetDefault can reset them
	/// in place.
	/// </summary>
	public class StageInfomation {
		public Mass[,] m_Mass = new Mass[5,5];

		public StageInfomation() {
			for (int i = 0; i < 5; ++i)
			{
				for (int j = 0; j < 5; ++j)
				{
					m_Mass[i , j] = new Mass();
				}
			}
		}
		
		// *************************************
		// m_Massを初期化する
		// *************************************
		public void SetDefault() {
			for (int dummy1 = 0; dummy1 < 5; ++dummy1)
			{
				for (int dummy2 = 0; dummy2 < 5; ++dummy2)
				{
					m_Mass[dummy1,dummy2].SetDefault();
				}
			}
		}
	}
	
	/// <summary>
	/// SetDefault places slot Index at x = 5 + Index * 94 and y 396, so slot 2 sits at x 193; it
	/// also sets all five elements to -1 and clears the reachable flags.
	/// </summary>
	public class HandCardPlace {
		public int m_IsBoost;			// ブースト
		public int[] m_Element;			// エレメント
		public float m_PositionX;
		public float m_PositionY;
		public int[] m_ReachElement;	// 到達可能エレメント
		
		public HandCardPlace() {
			m_IsBoost = 0;
			m_Element = new int [5];
			m_ReachElement = new int [7];
			m_PositionX = 0;
			m_PositionY = 0;
		}
		
		public void SetDefault( int Index ) {
			m_IsBoost = 0;
			m_PositionX = 5f + Index * 94f;
			m_PositionY = 396;
			
			for ( int setIndex = 0; setIndex < 5; setIndex ++ )
			{
				m_Element[setIndex] = -1;
			}
			
			for (int elementitr5 = 0; elementitr5 < 7; elementitr5 ++)
			{
				m_ReachElement[elementitr5] = 0;
			}
		}
	}
	
	/// <summary>
	/// Two skill slots with -1 as empty. AddUseSkillInfo fills the first empty slot and drops the
	/// value once both are used, and SetCopyNormalSkillInfo allocates a new array sized from the
	/// source.
	/// </summary>
	public class NormalSkillInfo{
		public int[] m_SkillIndex = null;
		private int InvokeSkillMax = 0;
		
		public NormalSkillInfo(){
			InvokeSkillMax = 2;
			m_SkillIndex = new int[InvokeSkillMax];
			SetDefault();
		}
		
		public void SetDefault(){
			for(int i=0;i<InvokeSkillMax;i++){
				m_SkillIndex[i] = -1;
			}
		}
		
		public void SetCopyNormalSkillInfo( NormalSkillInfo newData ){
			InvokeSkillMax = newData.InvokeSkillMax;
			m_SkillIndex = new int[InvokeSkillMax];
			
			for(int i=0;i<InvokeSkillMax;i++){
				m_SkillIndex[i] = newData.m_SkillIndex[i];
			}
		}

		public void AddUseSkillInfo( int newValue ) {
			for(int i=0;i<m_SkillIndex.Length;i++){
				if( m_SkillIndex[i] == -1 ){
					m_SkillIndex[i] = newValue;
					break;
				}
			}
		}
		
		public int GetSkillInfo( int Index ) {
			return m_SkillIndex[Index];
		}
		
		public int GetSkillInfoLength() {
			return InvokeSkillMax;
		}
	}

	/// <summary>
	/// Five NormalSkillInfo places. AddUseSkillInfo ignores places outside 0 to 4, while the
	/// getters and SetDefaultPart index the array directly.
	/// </summary>
	public class UseNormalSkill{
		public NormalSkillInfo[] m_UseSkillInfo;
		
		public UseNormalSkill(){
			m_UseSkillInfo = new NormalSkillInfo[5];
			for(int i=0;i<5;i++){
				m_UseSkillInfo[i] = new NormalSkillInfo();
			}
		}
		
		public void SetDefault(){
			for(int i=0;i<5;i++){
				m_UseSkillInfo[i].SetDefault();
			}
		}
		
		public void SetDefaultPart( int ResetIndex ){
			m_UseSkillInfo[ResetIndex].SetDefault();
		}

		public void AddUseSkillInfo( int newValue, int PlaceIndex ) {
			if( PlaceIndex >= 0 && PlaceIndex < 5 ){
				m_UseSkillInfo[PlaceIndex].AddUseSkillInfo( newValue );
			}
		}
		
		public int GetSkillInfo( int PlaceIndex, int SetIndex ) {
			return m_UseSkillInfo[PlaceIndex].m_SkillIndex[SetIndex];
		}

		public int GetSkillInfoLength( int PlaceIndex ) {
			return m_UseSkillInfo[PlaceIndex].GetSkillInfoLength();
		}
		
		public int GetPlaceLength(){
			return 5;
		}
	}
	
	/// <summary>
	/// Describes one damage event for the party and the player; -1 in the value fields and m_Type
	/// marks an unused entry after SetDefault.
	/// </summary>
	public class DamageInfo
	{
		public int[] m_DamageValue;		// Partyを対象としたダメージ量
		public int[] m_DamageWeak;		// Party弱点かどうか
		public int m_PlayerDamageValue;	// プレイヤーを対象としたダメージ量
		public int m_PlayerDamageWeak;	// プレイヤー弱点かどうか
		public int m_EffectID;			// 出力Effect番号
		public int m_Type;				// 種類
		public int m_UseMember;			// 使用者
		public int m_EffectTime;		// Effect表示時間
		public int m_Element;			// Effectの属性
		public int m_Place;				// Effectの場所
		public string m_UseSkillName;	// 使用スキル名
		
		public DamageInfo()
		{
			m_DamageValue = new int[5];
			m_DamageWeak = new int[5];
			SetDefault();
		}
		
		public void SetDefault()
		{
			for(int i=0;i<m_DamageValue.Length;i++){
				m_DamageValue[i] = -1;
			}
			
			for(int i=0;i<m_DamageWeak.Length;i++){
				m_DamageWeak[i] = 100;
			}
			
			m_PlayerDamageValue = -1;
			m_PlayerDamageWeak = 100;
			
			m_EffectID = -1;
			m_Type = -1;
			m_UseMember = -1;
			
			// Start of the countdown that AdvanceEffectTime runs down.
			m_EffectTime = 16;
			m_UseSkillName = "Dammy";
			
			m_Element = 0;
			m_Place = 0;
		}
		
		public int AdvanceEffectTime()
		{
			// Returns 1 and counts down while time is left and a type is set; with the default
			// m_Type of -1 it returns 0 at once. Starting from 16, sixteen calls return 1.
			if( m_EffectTime > 0 &&
				m_Type != -1 )
			{
				--m_EffectTime;
				return 1;
			}
			
			return 0;
		}
		
		public void SetCopyDamageInfo(DamageInfo newData)
		{
			// Copies into this object's own arrays, both 5 long, so the two objects share no
			// arrays afterwards.
			for(int i=0;i<m_DamageValue.Length;i++){
				m_DamageValue[i] = newData.m_DamageValue[i];
			}
			
			for(int i=0;i<m_DamageWeak.Length;i++){
				m_DamageWeak[i] = newData.m_DamageWeak[i];
			}
			
			m_PlayerDamageValue = newData.m_PlayerDamageValue;
			m_PlayerDamageWeak = newData.m_PlayerDamageWeak;
			
			m_EffectID = newData.m_EffectID;
			m_Type = newData.m_Type;
			m_UseMember = newData.m_UseMember;
			
			m_EffectTime = newData.m_EffectTime;
			m_UseSkillName = newData.m_UseSkillName;
			
			m_Element = newData.m_Element;
			m_Place = newData.m_Place;
		}
	}
	
	/// <summary>
	/// A card on screen: its element, its selection state, and the display and home positions that
	/// GoHome moves between.
	/// </summary>
	public class HandCard
	{
		public int m_Element;			// エレメント
		public int m_Select;			// 選択中かどうか
		public int m_GoHomeCount;		// 戻るカウント
		public float m_DispPositionX;
		public float m_DispPositionY;
		public float m_HomePositionX;
		public float m_HomePositionY;
		public float m_HomeVectX;
		public float m_HomeVectY;
		
		public HandCard(){
			m_Element = 0;			// エレメント
			m_Select = 0;			// 選択中かどうか
			m_GoHomeCount = -1;		// 戻るカウント
			m_DispPositionX = 0;
			m_DispPositionY = 0;
			m_HomePositionX = 0;
			m_HomePositionY = 0;		
		}
		
		public void SetDefault( int Index, int newElement ) {
			m_Element = newElement;
			m_Select = 0;
			m_GoHomeCount = -1;
			// Home for card Index is x = 5 + Index * 94 and y 486, so card 3 gets x 287; the
			// display position starts at home.
			m_HomePositionX = 5f + Index * 94f;
			m_HomePositionY = 486;
			m_DispPositionX = m_HomePositionX;
			m_DispPositionY = m_HomePositionY;
		}
		
		public void SetCopyHandCard( HandCard newHandCard ) {
			m_Element = newHandCard.m_Element;
			m_Select = newHandCard.m_Select;
			m_GoHomeCount = newHandCard.m_GoHomeCount;
			m_DispPositionX = newHandCard.m_DispPositionX;
			m_DispPositionY = newHandCard.m_DispPositionY;
			m_HomePositionX = newHandCard.m_HomePositionX;
			m_HomePositionY = newHandCard.m_HomePositionY;
			m_HomeVectX = newHandCard.m_HomeVectX;
			m_HomeVectY = newHandCard.m_HomeVectY;		
		}
		
		/// <summary>
		/// The return trip takes two steps of half the distance each: home x 100 and display x 300
		/// give a step of -100.
		/// </summary>
		public void LiftSelect()
		{
			m_Select = 0;
			m_GoHomeCount = 2;
			m_HomeVectX = ( m_HomePositionX - m_DispPositionX )/2f;
			m_HomeVectY = ( m_HomePositionY - m_DispPositionY )/2f;		
		}
		
		public void GoHome()
		{
			// Continuing the example: at count 2 the card moves to 200, at count 1 to 100, and at
			// count 0 it snaps exactly to home and sets -1, which stops further movement. Nothing
			// moves while the card is selected.
			if( m_Select == 0 && m_GoHomeCount >= 0 )
			{
				if(m_GoHomeCount == 0)
				{
					m_DispPositionX = m_HomePositionX;
					m_DispPositionY = m_HomePositionY;
					m_GoHomeCount = -1;
				}
				else
				{
					m_DispPositionX += m_HomeVectX;
					m_DispPositionY += m_HomeVectY;
					--m_GoHomeCount;
				}
			}
		}
		
		public void ChangePlace( HandCard newHandCard )
		{
			// Takes the other card's element and display position but keeps this card's home
			// position and counters.
			m_Element = newHandCard.m_Element;
			m_DispPositionX = newHandCard.m_DispPositionX;
			m_DispPositionY = newHandCard.m_DispPositionY;
		}
	}
	
	/// <summary>
	/// A dropped unit; CharacterID -1 marks a free slot in every drop array of CommonData.
	/// </summary>
	public class DropEnemy {
		public string IconName;	// 表示するアイコン名
		public int CharacterID;		// キャラID
		public int Level;			// 取得時データレベル 確率抽選済み
		public int RareRank;		// 確率抽選用データ 抽選後に使えなくなるけどな
		
		public int AddHP;			// プラスHP
		public int AddAttack;		// プラス攻撃力
		public int Lock;			// アイテムが拾われるが処理がされないフラグ
		public int New;				// 新キャラ登録	(1:新キャラ確定。0:図鑑登録済み。未確定。)
		
		public DropEnemy() {
			SetDefault();
		}
		
		public void SetDefault() {
			IconName = string.Empty;
			CharacterID = -1;
			Level = 1;
			RareRank = 0;
			AddHP = 0;
			AddAttack = 0;
			Lock = 0;
			New = 0;
		}
		
		public void SetCopyDropEnemy(DropEnemy newData) {
			IconName = newData.IconName;
			CharacterID = newData.CharacterID;
			Level = newData.Level;
			RareRank = newData.RareRank;
			
			AddHP = newData.AddHP;
			AddAttack = newData.AddAttack;
			
			Lock = newData.Lock;
			New = newData.New;
		}
		
		public void SetDrop(int newID, string newIconName, int newLevel, int newRareRank, int newIsNewFlag) {
			IconName = newIconName;
			CharacterID = newID;
			Level = newLevel;
			RareRank = newRareRank;
			Lock = 0;
			
			New = newIsNewFlag;
			
			// 5割でプラス系が付く
			int Random = UnityEngine.Random.Range (0, 100);
			if( Random < 50 ) {
				Random = UnityEngine.Random.Range (0, 2);
				if( Random == 0 ) {
					AddHP = 1;
					AddAttack = 0;
				}else {
					AddHP = 0;
					AddAttack = 1;
				}				
			}
		}
	}
	
	/// <summary>
	/// Five member ids with -1 as empty; SetCopyEnemyGroup copies into its own Member array instead
	/// of sharing the source's array.
	/// </summary>
	public class EnemyGroup
	{
		public int ID;							// ID
		public int[] Member;					// メンバー
		public int DropPercent;					// ドロップキャラ抽選確率
		
		public String DispIcon;					// アイコン
		
		public EnemyGroup(){
			Member   = new int[5]; 
			SetDefault();
		}
		
		public void SetDefault(){
			ID          = -1;
			DropPercent = 0;
			
			DispIcon     = string.Empty;
			
			for(int i=0;i<5;i++){
				Member[i] = -1;
			}
		}
		
		public void SetCopyEnemyGroup(EnemyGroup newData){
			ID          = newData.ID;
			DropPercent = newData.DropPercent;
			
			DispIcon    = newData.DispIcon;
			
			for(int i=0;i<5;i++){
				Member[i] = newData.Member[i];
			}
		}
	}
