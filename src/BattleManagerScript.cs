/*
 * Runs one card battle as a frame-driven state machine. Each external call to MainLoop reads touch
 * input, runs the method for the current m_BattleStep, then ticks the BGM delay and copies battle
 * state onto scene objects. A turn begins in the hand-change step, where the player drags
 * same-element cards into five places, opens the common menu or invokes an active skill. It then
 * passes through a timed card-move phase, damage calculation and playback, enemy deaths and enemy
 * actions, and ends in a check that loops back, wins or offers a continue. The five-slot arrays
 * and the 50-entry damage queue are built once by Init and reset per battle and per turn.
 */
using System;
using FieldAndBattle;
using UnityEngine;

public class BattleManagerScript : MonoBehaviour
{
	// main step
	private const int BATTLE_STEP_AWAKE = 0;
	private const int BATTLE_STEP_INIT = 1;
	private const int BATTLE_STEP_START_EFFECT = 4;
	private const int BATTLE_STEP_START_ENEMY_EFFECT = 5;
	private const int BATTLE_STEP_SPECIALIZE_ATTACK_EFFECT = 6;
	private const int BATTLE_STEP_HAND_CHANGE = 10;
	private const int BATTLE_STEP_CARD_MOVE = 11;
	private const int BATTLE_STEP_CARD_MOVE_END_WAIT = 12;
	private const int BATTLE_STEP_ACTIVE_SKILL_JUDGE_USE = 20;
	private const int BATTLE_STEP_ACTIVE_SKILL_WINDOW = 21;
	private const int BATTLE_STEP_ACTIVE_SKILL_CUT_IN_EFFECT = 22;
	private const int BATTLE_STEP_COMMONMENU_WAIT = 30;
	private const int BATTLE_STEP_DAMAGE_CALC = 40;
	private const int BATTLE_STEP_DAMAGE_EFFECT = 41;
	private const int BATTLE_STEP_ENEMY_JUDGE_KILL = 50;
	private const int BATTLE_STEP_ENEMY_KILL_EFFECT = 51;
	private const int BATTLE_STEP_ENEMY_JUDGE_ACTION = 60;
	private const int BATTLE_STEP_ENEMY_ACTION_EFFECT = 61;
	private const int BATTLE_STEP_BATTLE_END = 70;
	private const int BATTLE_STEP_BATTLE_END_EFFECT = 71;
	private const int BATTLE_STEP_BATTLE_GAMEOVER = 80;
	private const int BATTLE_STEP_BATTLE_GAMEOVER_EFFECT = 81;

	// constant values
	private const int EGG_DISP_WAIT_TIME = 30;

	// components
	protected FieldAndBattle.CommonData	m_CommonData = null;
	private FieldAndBattle.PositionData m_PositionData;
	private LoadedData	m_LoadedData = null;
	protected PartyMenuManager m_PartyMenuManager;
	private CommonMenuManager	m_CommonMenuManager = null;
	private ContinueManager m_ContinueManager;
	private DropEnemyViewManager m_DropEnemyViewManager = null;

	// objects
	private GameObject m_DamagePrefab = null;
	private GameObject m_UseSkillEffectPrefab = null;
	private GameObject m_ActiveSkillCutInPrefab = null;

	private GameObject m_BattleEffectObjects = null;
	private GameObject m_BattleDetailObjects = null;

	private GameObject SpecializeAttackObject = null;	

	private GameObject attackEffectObject = null;
	private AttackEffectScript attackEffectScript = null;

	// sprites
	private UISprite m_ElementListSprite;
	private UISprite SpecializeAttackTypeStringSprite;
	private UISprite SpecializeAttackStringSprite;
	private UISprite BattleWindowSprite;
	private UISprite PlayerWindowSprite;

	private GameObject m_SelectEnemyObject;

	/// <summary>
	/// Slot i of the hand card object, sprite and m_HandCard arrays all describe the same card,
	/// indexed 0 to 4 from the left.
	/// </summary>
	private GameObject[] m_HandCardObject = new GameObject[5];
	private UISprite[]	m_HandCardSprite = new UISprite[5];
	private HandCardPlaceObjectScript[] m_HandCardPlaceObjectScript = new HandCardPlaceObjectScript[5];
	/// <summary>
	/// m_EnemyObjectScript[i] is the view of m_BattleEnemyData[i]; both use the enemy slot index 0
	/// to 4.
	/// </summary>
	private EnemyObjectScript[]	m_EnemyObjectScript = new EnemyObjectScript[5];
	private SkillBlockObject[] m_SkillBlockObject = new SkillBlockObject[5];

	//　TimerScript
	private TimerScript m_TimerScript;

	private GameObject NormalSkillWindowObject = null;

	private GameObject ActiveSkillWindowObject = null;
	private UISprite GameOverSprite = null;

	/// <summary>
	/// Per-enemy design-space Y offset subtracted when placing the target marker, set by
	/// SetEnemyParameter from the enemy's graphic name (48, 80 or 121).
	/// </summary>
	private float[]	TargetCorrection;
	
	private UISprite PlayerPhaseSprite;
	
	// status
	private int	m_BattleStep = BATTLE_STEP_AWAKE;
	private BattleEnemyData[] m_BattleEnemyData = null;
	private HandCard[] m_HandCard = null;
	/// <summary>
	/// Seconds left before battle BGM starts; PlayBattleBGM starts it once when this drops from
	/// above zero to zero or below, and -1 keeps it idle.
	/// </summary>
	private float WaitSEPlayEnd = -1f;

	/// <summary>
	/// Hand indices of the picked cards in pick order, -1 for unused; AddSelectCard fills from the
	/// front, so the first -1 ends the list.
	/// </summary>
	private int[]	m_SelectCard = null;
	/// <summary>
	/// Hand index under the touch this frame, or -1; PutSelectCard uses it to decide whether a
	/// release over the hand reorders cards.
	/// </summary>
	private int	m_CursorOnCard = 0;
	/// <summary>
	/// Place index under the touch, or -1; it is kept through the release state 3 so PutSelectCard
	/// knows where cards were dropped.
	/// </summary>
	private int	m_SelectPlace = -1;
	/// <summary>
	/// m_SelectEnemyStart remembers the enemy under a touch-down; m_SelectEnemy is the confirmed
	/// target (-1 for none) used by JudgeDamageTarget and the marker.
	/// </summary>
	private int	m_SelectEnemyStart = -1;
	private int	m_SelectEnemy = -1;
	private HandCardPlace[]	m_HandCardPlace = null;
	private UseNormalSkill[] m_UseNormalSkill = null;
	/// <summary>
	/// Queue of pending damage and heal effects; an entry with m_Type -1 is free, and
	/// AddDamageInfomation fills the first free one.
	/// </summary>
	private DamageInfo[] m_DamageInfo = null;

	/// <summary>
	/// Element last written to each card sprite, so SetHandCardObjectParameter only changes
	/// spriteName when m_HandCard's element differs.
	/// </summary>
	private int[] m_BeforeHandCardElement = null;

	/// <summary>
	/// 1 while the turn resolves placed cards, 0 after an active skill; it picks the damage
	/// routine, shows the normal skill window, decides whether enemies act, and gates the turn-end
	/// work in ClearTurnEnd.
	/// </summary>
	private int m_FromNormalSkill;

	/// <summary>
	/// Frame counters advanced once per MainLoop call by their steps. CardMoveTime is the card-move
	/// budget, 150 plus 30 per LeaderBuff[6] point (e.g. LeaderBuff[6] = 2 gives 210 frames).
	/// </summary>
	private int ActiveCutInTime = 0;
	private int CardMoveEndWaitTime = 15;
	private int CardMoveTime = 150;
	private int StartAndEndEffectTime = 0;
	private int SpecializeAttackEffectTime = 0;
	private int GameOverEffectTime = 0;
	private int EggDispWaitTime;

	/// <summary>
	/// MainLoop calls UpdateTouchPosition on every call, so m_PositionData must be found here
	/// before the first MainLoop.
	/// </summary>
	private void Start(){
		m_BattleStep = BATTLE_STEP_AWAKE;
		m_PositionData = GameObject.Find ("_PositionData").GetComponent<FieldAndBattle.PositionData> ();
	}

	/// <summary>
	/// Virtual so a subclass can feed touch input from elsewhere; every touch read in this class
	/// goes through m_PositionData after this call.
	/// </summary>
	protected virtual void UpdateTouchPosition() {
		m_PositionData.SettingTouchPosition ();
	}

	/// <summary>
	/// Order matters: input is refreshed first, the step runs and may change m_BattleStep, and only
	/// then are object positions, depths and sprites synced, so the view shows this frame's result.
	/// On the first call Init runs inside the step, so the arrays exist before SetObjectParameter.
	/// </summary>
	public void MainLoop(){
		UpdateTouchPosition ();
		switch( m_BattleStep )
		{
		case BATTLE_STEP_AWAKE:
			BattleAwakeStepMain();
			break;
		case BATTLE_STEP_INIT:
			BattleInitStepMain();
			break;
		case BATTLE_STEP_START_EFFECT:
			BattleStartEffectMain();
			break;
		case BATTLE_STEP_START_ENEMY_EFFECT:
			BattleStartEnemyEffectMain();
			break;
		case BATTLE_STEP_SPECIALIZE_ATTACK_EFFECT:
			BattleSpecializeAttackEffectMain();
			break;
		case BATTLE_STEP_HAND_CHANGE:
			HandChangeStepMain();
			break;
		case BATTLE_STEP_CARD_MOVE:
			CardMoveStepMain();
			break;
		case BATTLE_STEP_CARD_MOVE_END_WAIT:
			CardMoveEndWaitStepMain();
			break;
		case BATTLE_STEP_ACTIVE_SKILL_WINDOW:
			ActiveSkillWindowStepMain();
			break;
		case BATTLE_STEP_ACTIVE_SKILL_CUT_IN_EFFECT:
			ActiveSkillCutInEffectStepMain();
			break;
		case BATTLE_STEP_COMMONMENU_WAIT:
			CommonMenuWaitMain();
			break;
		case BATTLE_STEP_DAMAGE_CALC:
			DamageCalcStepMain();
			break;
		case BATTLE_STEP_DAMAGE_EFFECT:
			DamageEffectStepMain();
			break;
		case BATTLE_STEP_ENEMY_JUDGE_KILL:
			EnemyJudgeKillStepMain();
			break;
		case BATTLE_STEP_ENEMY_KILL_EFFECT:
			EnemyJudgeKillEffectStepMain();
			break;
		case BATTLE_STEP_ENEMY_JUDGE_ACTION:
			EnemyJudgeActionStepMain();
			break;
		case BATTLE_STEP_ENEMY_ACTION_EFFECT:
			EnemyActionEffectStepMain();
			break;
		case BATTLE_STEP_BATTLE_END:
			BattleEndStepMain();
			break;
		case BATTLE_STEP_BATTLE_END_EFFECT:
			BattleEndEffectMain();
			break;
		case BATTLE_STEP_BATTLE_GAMEOVER:
			GameOverMain();
			break;
		case BATTLE_STEP_BATTLE_GAMEOVER_EFFECT:
			GameOverEffectMain();
			break;
		default:
			break;
		}
		PlayBattleBGM ();
		SetObjectParameter();
	}

	/// <summary>
	/// Example: BattleInitStepMain sets 2.8 for a boss group. Each call subtracts Time.deltaTime,
	/// and on the call where the value goes from positive to zero or below, the boss BGM starts
	/// once. After that the value stays at or below zero, so nothing repeats until the next battle
	/// sets it again. The starting value of -1 means m_CommonData is not read before Init has run.
	/// </summary>
	private void PlayBattleBGM(){
		float PrevWaitEnd;
		PrevWaitEnd = WaitSEPlayEnd;
		if( WaitSEPlayEnd > 0f ){
			WaitSEPlayEnd -= Time.deltaTime;
		}
		if( WaitSEPlayEnd <= 0f && PrevWaitEnd > 0f ){
			if( m_CommonData.EncountID == m_LoadedData.areaInfo.BossGroupID ){
				FieldAndBattle.SoundPlayer.StartBossBattleBGM();
			} else {
				FieldAndBattle.SoundPlayer.StartNormalBattleBGM();
			}
		}
	}

// Start part

// Init 生成等の初回処理
	private void Init(){
// prefabloader
		LoadPrefab();

		// Scene objects and data components are looked up before GenerateEffectObj, which parents
		// new objects under m_BattleDetailObjects and reads m_CommonData for the starting hand.
		m_BattleEffectObjects = GameObject.Find("BattleEffectObjects");
		m_BattleEffectObjects.transform.localPosition = Vector3.zero;
		m_BattleDetailObjects = GameObject.Find("BattleEffectObjects/BattleDetailObjects");
// get GME Data
		m_LoadedData = GameObject.Find ("_LoadedData").GetComponent<LoadedData>();
		m_CommonData = GameObject.Find ("_CommonData").GetComponent<FieldAndBattle.CommonData>();
		m_PartyMenuManager = GameObject.Find ("PartyMenuManager").GetComponent<PartyMenuManager>();
		m_CommonMenuManager	= GameObject.Find ("CommonMenuManager").GetComponent<CommonMenuManager>();
		m_ContinueManager = GameObject.Find ("ContinueManager").GetComponent<ContinueManager>();
		m_DropEnemyViewManager = GameObject.Find ("DropEnemyViewManager").GetComponent<DropEnemyViewManager>();
		SpecializeAttackObject = GameObject.Find("BattleEffectObjects/SpecializeAttackObject");
// genarate arrays
		m_SelectCard = new int[5];
		m_BattleEnemyData = new BattleEnemyData[5];
		m_HandCardPlace = new HandCardPlace[5];
		m_UseNormalSkill = new UseNormalSkill[5];
		m_HandCard = new HandCard[5];
		m_DamageInfo = new DamageInfo[50];
		m_BeforeHandCardElement = new int[5];
		TargetCorrection = new float[5];

		for( int i=0; i<m_BattleEnemyData.Length; i++ ){
			m_BattleEnemyData[i] = new BattleEnemyData();
		}
		for( int i=0; i<m_HandCardPlace.Length; i++ ){
			m_HandCardPlace[i] = new HandCardPlace();
		}
		for( int i=0; i<m_UseNormalSkill.Length; i++ ){
			m_UseNormalSkill[i] = new UseNormalSkill();
		}
		for( int i=0; i<m_HandCard.Length; i++ ){
			m_HandCard[i] = new HandCard();
		}
		for( int i=0; i<m_DamageInfo.Length; i++ ){
			m_DamageInfo[i] = new DamageInfo();
		}
		for( int i=0; i<m_BeforeHandCardElement.Length; i++ ){
			m_BeforeHandCardElement[i] = -1;
		}

// generate gameobjects
		GenerateEffectObj();

		// Both roots stay hidden until the start effect: FadeInBattleWindows activates the effect
		// root and BattleStartEnemyEffectMain activates the detail root.
		m_BattleDetailObjects.SetActive(false);
		m_BattleEffectObjects.SetActive (false);
	}

	/// <summary>
	/// Prefabs kept for per-turn instantiation: the damage number, the normal skill name window and
	/// the active skill cut-in.
	/// </summary>
	private void LoadPrefab(){
		m_DamagePrefab = Resources.Load("Prefab/FieldAndBattle/EffectObject/DamageObject") as GameObject;
		m_UseSkillEffectPrefab = Resources.Load("Prefab/FieldAndBattle/EffectObject/InvokeSkillWin") as GameObject;
		m_ActiveSkillCutInPrefab = Resources.Load("Prefab/FieldAndBattle/EffectObject/ActiveSkillCutInObjects") as GameObject;
	}

// オブジェクトの生成
	private void GenerateEffectObj(){
// BattleWindowSprite set
		GameObject BattleWindowObject = GameObject.Find ( "BattleWindowSprite" );
		// Every position below is given in the design coordinate space and converted by
		// ConversionPosition before it is assigned; the depth values set the draw order among the
		// battle sprites.
		float posX = 0f;
		float posY = 48f;
		m_PositionData.ConversionPosition( ref posX, ref posY );
		BattleWindowObject.transform.localPosition = new Vector3(posX, posY, 0f);
		BattleWindowObject.transform.localScale = new Vector3(1f, 1f, 1f);
		BattleWindowSprite = BattleWindowObject.GetComponent<UISprite>();
		BattleWindowSprite.depth = 3001;

		GameObject ElementListSpriteObj = GameObject.Find ( "ElementListSprite" );
		posX = 4f;
		posY = 100f;
		m_PositionData.ConversionPosition( ref posX, ref posY );
		ElementListSpriteObj.transform.localPosition = new Vector3(posX, posY, 0f);
		m_ElementListSprite = ElementListSpriteObj.GetComponent<UISprite>();
		m_ElementListSprite.depth = 3002;

// PlayerWindow set
		GameObject PlayerWindowObject = GameObject.Find ( "PlayerWindowSprite" );
		posX = 0f;
		posY = 338f;
		m_PositionData.ConversionPosition( ref posX, ref posY );
		PlayerWindowObject.transform.localPosition = new Vector3(posX, posY, 0f);
		PlayerWindowObject.transform.localScale = new Vector3(1f, 1f, 1f);
		PlayerWindowSprite = PlayerWindowObject.GetComponent<UISprite>();
		PlayerWindowSprite.depth = 3001;

		GameObject PlayerPhaseObject = GameObject.Find ( "PlayerPhaseSprite" );
		PlayerPhaseSprite = PlayerPhaseObject.GetComponent<UISprite>();
		posX = 0f;
		posY = 338f;
		m_PositionData.ConversionPosition( ref posX, ref posY );
		PlayerPhaseObject.transform.localPosition = new Vector3(posX, posY, 0f);
		PlayerPhaseObject.transform.localScale = new Vector3(1f, 1f, 1f);
		PlayerPhaseSprite = PlayerPhaseObject.GetComponent<UISprite>();
		PlayerPhaseSprite.depth = 3002;
// ActiveSkillWindow set
		ActiveSkillWindowObject = GameObject.Find ( "BattleEffectObjects/BattleDetailObjects/ActiveSkillWindowSprite" );
		UISprite ActiveSkillWindowSprite;
		posX = 0f;
		posY = 338f;
		m_PositionData.ConversionPosition( ref posX, ref posY );
		ActiveSkillWindowObject.transform.localPosition = new Vector3(posX, posY, 0f);
		ActiveSkillWindowObject.transform.localScale = new Vector3(1f, 1f, 1f);
		ActiveSkillWindowSprite = ActiveSkillWindowObject.GetComponent<UISprite>();
		ActiveSkillWindowSprite.depth = 9;
		ActiveSkillWindowObject.SetActive(false);

		NormalSkillWindowObject = GameObject.Find ( "BattleEffectObjects/NormalSkillWindowSprite" );
		UISprite NormalSkillWindowSprite;
		posX = 0f;
		posY = 338f;
		m_PositionData.ConversionPosition( ref posX, ref posY );
		NormalSkillWindowObject.transform.localPosition = new Vector3(posX, posY, 0f);
		NormalSkillWindowObject.transform.localScale = new Vector3(1f, 1f, 1f);
		NormalSkillWindowSprite = NormalSkillWindowObject.GetComponent<UISprite>();
		NormalSkillWindowSprite.depth = 10;
		NormalSkillWindowObject.SetActive(false);

// Hand Card Object 5枚のカードを生成
		GameObject HandCardObj = Resources.Load ( "Prefab/FieldAndBattle/EffectObject/BattleOnly/HandCardObject" ) as GameObject;
		GameObject EmptyCardObj = Resources.Load ( "Prefab/FieldAndBattle/EffectObject/BattleOnly/PanelEmptySprite" ) as GameObject;
		if ( HandCardObj != null ){
			// Cards start off-screen at -5000 and are placed each frame by
			// SetHandCardObjectParameter. SetDefault(i, 0) here only supplies home positions for
			// the empty-card frames, and SetDefault later loads the real elements.
			for( int i = 0; i < 5; i++ )
			{   if( m_BattleDetailObjects == null ){
					Debug.Log ( " m_BattleDetailObjects is null " );
				}
				m_HandCardObject[i] = Instantiate( HandCardObj ) as GameObject;
				m_HandCardObject[i].name = "HandCard_" + i;
				m_HandCardObject[i].transform.parent = m_BattleDetailObjects.transform;
				m_HandCardObject[i].transform.localPosition = new Vector3( -5000, -5000, 0f );
				m_HandCardObject[i].transform.localScale = new Vector3( 1f, 1f, 1f );
				m_HandCardSprite[i] = m_HandCardObject[i].GetComponent<UISprite>();
				m_HandCardSprite[i].spriteName = "Panel_" + m_CommonData.GetHandCards(i);
				m_BeforeHandCardElement[i] = m_CommonData.GetHandCards(i);
				m_HandCard[i].SetDefault( i, 0 );
				// ついでにEmptyCardも生成
				GameObject EmptyCardObject;
				EmptyCardObject = Instantiate( EmptyCardObj ) as GameObject;
				EmptyCardObject.name = "EmptyCard_" + i;
				EmptyCardObject.transform.parent = m_BattleDetailObjects.transform;
				float EmptyPosX = m_HandCard[i].m_HomePositionX;
				float EmptyPosY = m_HandCard[i].m_HomePositionY;
				m_PositionData.ConversionPosition( ref EmptyPosX, ref EmptyPosY );
				EmptyCardObject.transform.localPosition = new Vector3( EmptyPosX, EmptyPosY, 0f );
				EmptyCardObject.transform.localScale = new Vector3( 1f, 1f, 1f );
				EmptyCardObject.GetComponent<UISprite>().depth = 3004;
			}
		}

// Card Put Place Object 5スペースを生成
		GameObject CardPutPlaceObj = Resources.Load ( "Prefab/FieldAndBattle/EffectObject/BattleOnly/CardPutPlace" ) as GameObject;
		if ( CardPutPlaceObj != null ){
			for( int i = 0; i < 5; i++ )
			{
				GameObject	CardPutPlaceObject;
				CardPutPlaceObject = Instantiate( CardPutPlaceObj ) as GameObject;
				CardPutPlaceObject.name = "CardPlace_" + i;
				CardPutPlaceObject.transform.parent = m_BattleDetailObjects.transform;
				// Places sit 94 units apart at x 5, 99, 193, 287 and 381, y 396; the skill blocks
				// below use the same x values at y 360.
				float PosX = 5f + i * 94f;
				float PosY = 396f;
				m_PositionData.ConversionPosition( ref PosX, ref PosY );
				CardPutPlaceObject.transform.localPosition = new Vector3(PosX, PosY , 0f);
				CardPutPlaceObject.transform.localScale = new Vector3( 1f, 1f, 1f );
				m_HandCardPlaceObjectScript[i] = CardPutPlaceObject.GetComponent<HandCardPlaceObjectScript>();
			}
		}
// Create EnemyObject
		GameObject EnemyObj = Resources.Load ( "Prefab/FieldAndBattle/EffectObject/BattleOnly/EnemyObject" ) as GameObject;
		if ( EnemyObj != null ){
			for ( int i=0; i<m_EnemyObjectScript.Length; i++ ){
				GameObject EnemyObject;
				EnemyObject = Instantiate( EnemyObj ) as GameObject;
				EnemyObject.name = "Enemy_" + i;
				EnemyObject.transform.parent = m_BattleDetailObjects.transform;
				EnemyObject.transform.localScale = new Vector3( 1f, 1f, 1f );
				m_EnemyObjectScript[i] = EnemyObject.GetComponent<EnemyObjectScript>();
				m_EnemyObjectScript[i].SetDefault();
			}
		}
// Create SelectEnemyObject
		GameObject SelectEnemyObj = Resources.Load ( "Prefab/FieldAndBattle/EffectObject/BattleOnly/SlectEnemySprite" ) as GameObject;
		if ( SelectEnemyObj != null ){
			m_SelectEnemyObject = Instantiate( SelectEnemyObj ) as GameObject;
			m_SelectEnemyObject.name = "SelectEnemySprite";
			m_SelectEnemyObject.transform.parent = m_BattleDetailObjects.transform;
			m_SelectEnemyObject.transform.localScale = new Vector3( 1f, 1f, 1f );
			m_SelectEnemyObject.transform.localPosition = new Vector3( -5000f, -5000f, 0f );
			m_SelectEnemyObject.GetComponent<UISprite>().depth = 5000;
		}

// Timerの生成
		GameObject TimerObj = Resources.Load ( "Prefab/FieldAndBattle/TimerObjects" ) as GameObject;
		// The timer is hidden until the first card drop starts the card-move phase;
		// CardMoveStepMain then feeds it the remaining frames.
		GameObject BattleTimer = Instantiate ( TimerObj ) as GameObject;
		BattleTimer.name = "BattleTimer";
		BattleTimer.transform.parent = m_BattleDetailObjects.transform;
		BattleTimer.transform.localScale = new Vector3(1f, 1f, 1f);
		float TimerPosX = 240f;
		float TimerPosY = 150f;
		m_PositionData.ConversionPosition( ref TimerPosX, ref TimerPosY );
		BattleTimer.transform.localPosition = new Vector3(TimerPosX, TimerPosY, 0f);
		m_TimerScript = BattleTimer.GetComponent<TimerScript>();
		m_TimerScript.SetDepth(9000);
		m_TimerScript.AllNonActive();
// Create SkillBlockObject
		for ( int i=0; i<5; i++ ){
			// Skill blocks share the x spacing of the places so block i shows the skills formed in
			// place i.
			GameObject PrefabObj = Resources.Load ( "Prefab/FieldAndBattle/EffectObject/BattleOnly/SkillBlockObjects" ) as GameObject;
			GameObject BlockObject = Instantiate ( PrefabObj ) as GameObject;
			BlockObject.name = "SkillBlockObjects_" + i;
			BlockObject.transform.parent = m_BattleDetailObjects.transform;
			BlockObject.transform.localScale = Vector3.one;
			float PosX = 5f + 94f * i;
			float PosY = 360f;
			m_PositionData.ConversionPosition( ref PosX, ref PosY );
			BlockObject.transform.localPosition = new Vector3( PosX, PosY, 0f );
			m_SkillBlockObject[i] = BlockObject.GetComponent<SkillBlockObject>();
		}	

// Create Specialize Attack String Objects
		GameObject SpecializeAttackStringObject = GameObject.Find ( "BattleEffectObjects/SpecializeAttackObject/AttackStringSprite" );
		SpecializeAttackStringSprite = SpecializeAttackStringObject.GetComponent<UISprite>();
		SpecializeAttackStringSprite.depth = 9003;
		GameObject SpecializeAttackTypeObject = GameObject.Find ( "BattleEffectObjects/SpecializeAttackObject/AttackTypeSprite" );
		SpecializeAttackTypeStringSprite = SpecializeAttackTypeObject.GetComponent<UISprite>();
		SpecializeAttackTypeStringSprite.depth = 9002;

// Create Attack Effects
		attackEffectObject = GameObject.Find( "BattleEffectObjects/BattleDetailObjects/AttackEffect" );
		attackEffectScript = attackEffectObject.GetComponent<AttackEffectScript>();

		GameOverSprite = GameObject.Find ( "BattleEffectObjects/BattleDetailObjects/GameOver" ).GetComponent<UISprite>();
		GameOverSprite.depth = 9002;
		GameOverSprite.alpha = 1f;
		GameOverSprite.transform.localScale = Vector3.one;
		GameOverSprite.transform.localPosition = new Vector3 ( 1000f, 1000f, 0f );
		GameOverSprite.gameObject.SetActive(false);

		// Hidden until BattleSpecializeAttackEffect shows it for a first-strike battle.
		SpecializeAttackObject.SetActive( false );
	}

// 初期化部分
	private void SetDefault(){
		// Resets per-battle state; called from the awake step and each time a battle starts.
		// ClearHandCardPlace runs before SetHandPlaceBoost so the new boost layout is applied to
		// freshly cleared places.
		m_BattleStep = BATTLE_STEP_INIT;
		m_SelectPlace = -1;
// Enemy Set
		for( int i = 0; i < m_EnemyObjectScript.Length; i++ ){
			m_EnemyObjectScript[i].SetDefault();
		}

		for( int i=0; i<m_BattleEnemyData.Length; i++ ){
			m_BattleEnemyData[i].SetDefault();
		}

		ClearHandCard();
		ClearHandCardPlace();
		ClearUseNormalSkill();
		ClearDamageInfo();
		ClearSelectCard();

		SetHandPlaceBoost();
	}

// HandCard初期化
	private void ClearHandCard(){
		// The hand is rebuilt from m_CommonData.GetHandCards, so a battle starts with the cards
		// BattleEndStepMain wrote back after the last win.
		for( int i=0; i < m_HandCard.Length; i++ ){
			m_HandCard[i].SetDefault( i, m_CommonData.GetHandCards(i) );
		}	
	}

// CardPlace初期化
	private void ClearHandCardPlace(){
		// Resets both the place data and its view; DamageCalcStepMain also calls this after the
		// damage has been computed from the places.
		for( int i = 0; i < m_HandCardPlace.Length; i++ ){
			m_HandCardPlace[i].SetDefault( i );
			m_HandCardPlaceObjectScript[i].SetDefault();
		}
	}

// UseNormalSkill初期化
	private void ClearUseNormalSkill(){
		for( int i=0; i < m_UseNormalSkill.Length; i++ ){
			m_UseNormalSkill[i].SetDefault();
		}

	}

	private void ClearSelectCard(){
		// Clears the pick list and turns off every place's reach highlight, which JudgeReachEffect
		// turns on while cards are held.
		for( int i =0; i < 5; i++ ){
			m_SelectCard[i] = -1;
		}
		for( int i = 0; i < 5; i++ ){
			m_HandCardPlaceObjectScript[i].ReachEffect( false );
		}
	}

// ダメージ情報初期化
	private void ClearDamageInfo(){
		for( int i=0; i<m_DamageInfo.Length; i++ ){
			m_DamageInfo[i].SetDefault();
		}
	}

// オブジェクトのパラメータをセット
	private void SetObjectParameter(){
		// Runs after the step on each MainLoop call, pushing the current model state to the scene
		// objects.
		SetHandCardObjectParameter();
		SetDamageObjectParameter();
		SetEnemyObjectParameter();
		SetSelectEnemyParameter();
	}

	// HandCardの座標を反映する
	private void SetHandCardObjectParameter(){
		// Unpicked cards draw at depth 3100 and picked cards at 3101 plus their pick order.
		// Example: m_SelectCard {3, 1, -1, ...} puts card 3 at 3101 and card 1 at 3102, so later
		// picks draw on top.
		for( int i = 0; i < 5; i++ ){
			float posX = m_HandCard[i].m_DispPositionX;
			float posY = m_HandCard[i].m_DispPositionY;
			m_PositionData.ConversionPosition( ref posX, ref posY );
			int depth = 3100;
			for( int j = 0; j< m_SelectCard.Length; j++ ){
				if( m_SelectCard[j] == i ){
					depth = 3101 + j;
					break;
				}
			}

			m_HandCardObject[i].transform.localPosition = new Vector3( posX, posY, 0f);

			m_HandCardSprite[i].depth = depth;
			if( m_HandCard[i].m_Element != m_BeforeHandCardElement[i] ){
				m_HandCardSprite[i].spriteName = "Panel_" + m_HandCard[i].m_Element;
				m_BeforeHandCardElement[i] = m_HandCard[i].m_Element;
			}
		}
	}

	// ダメージオブジェ生成
	private void SetDamageObjectParameter(){
		// On any frame where a queue entry's effect time reads 15 and its type is below 200 (delay
		// and debuff types have no numbers), a damage number object is spawned. For a normal-skill
		// turn a skill name window with the caster's icon is also spawned. Negative damage values
		// mark enemies the entry does not hit and are skipped.
		for(int CountDamageTable = 0; CountDamageTable < m_DamageInfo.Length; CountDamageTable++ ){
			if( m_DamageInfo[CountDamageTable].m_EffectTime == 15 &&
			    m_DamageInfo[CountDamageTable].m_Type < 200 ){
				GameObject ObjectDamageObject;
				ObjectDamageObject = Instantiate( m_DamagePrefab ) as GameObject;
				ObjectDamageObject.name = "DamageObjects";
				ObjectDamageObject.transform.parent = m_BattleDetailObjects.transform;
				ObjectDamageObject.transform.localPosition = new Vector3( 0f, 0f, 0f );
				ObjectDamageObject.transform.localScale = new Vector3( 1f, 1f, 1f );
				DamageObjectScript DamageScript = ObjectDamageObject.GetComponent<DamageObjectScript>();
				DamageScript.SetEffectTime();
				if( m_FromNormalSkill == 1 ){
					GameObject NormalSkillObject;
					UseSkillEffectObjectScript NormalSkillObjectScript;
					NormalSkillObject = Instantiate( m_UseSkillEffectPrefab ) as GameObject;
					NormalSkillObjectScript = NormalSkillObject.GetComponent<UseSkillEffectObjectScript>();
					NormalSkillObject.transform.parent = m_BattleDetailObjects.transform;
					NormalSkillObject.transform.localScale = Vector3.one;
					float posX = 480f;
					float posY = 396f;
					m_PositionData.ConversionPosition( ref posX, ref posY );
					int UseMember = m_DamageInfo[CountDamageTable].m_UseMember;
					NormalSkillObjectScript.SetParam( posX, posY,
					                                  m_DamageInfo[CountDamageTable].m_UseSkillName,
					                                  m_DamageInfo[CountDamageTable].m_Element,
					                                  m_CommonData.PartyCharacter[UseMember].CutInIconName);
				}
				for(int CountDamageValue = 0; CountDamageValue < m_DamageInfo[CountDamageTable].m_DamageValue.Length; CountDamageValue++ ){
					int Value = m_DamageInfo[CountDamageTable].m_DamageValue[CountDamageValue];
					int Weak = m_DamageInfo[CountDamageTable].m_DamageWeak[CountDamageValue];
					if( Value >= 0 ){
						float posX = m_BattleEnemyData[CountDamageValue].m_PositionX;
						float posY = m_BattleEnemyData[CountDamageValue].m_PositionY;
						m_PositionData.ConversionPosition( ref posX, ref posY );
						DamageScript.AddEnemyDamage( Value, Weak, CountDamageValue, posX, posY );
					}
				}
			}
		}
	}

	// 敵モーション
	private void SetEnemyObjectParameter(){
		// Only during the kill-effect step, each enemy with HP at 0 or below and a real character
		// gets its death motion driven by its own counter. The death sound plays once per frame
		// for any number of enemies whose counter reads 18.
		int isDeadEnemyExist = 0;
		for( int i=0; i<m_BattleEnemyData.Length; i++ ){
			if( m_BattleStep == BATTLE_STEP_ENEMY_KILL_EFFECT && m_BattleEnemyData[i].m_HP <= 0 && m_BattleEnemyData[i].m_CharacterID != -1){
				m_EnemyObjectScript[i].DeadMove( m_BattleEnemyData[i].m_DeadEffectTime );
				if( m_BattleEnemyData[i].m_DeadEffectTime == 18 ){
					isDeadEnemyExist = 1;
				}
			}
		}
		if( isDeadEnemyExist == 1 ){
			FieldAndBattle.SoundPlayer.PlayEnemyDeadSE();
		}
	}


	// ターゲット処理
	private void SetSelectEnemyParameter(){
		// With no target the marker parks off-screen at -5000; otherwise it sits above the enemy
		// by that enemy's TargetCorrection.
		float posX, posY;
		if( m_SelectEnemy == -1 ){
			posX = -5000;
			posY = -5000;
		} else {
			posX = m_BattleEnemyData[m_SelectEnemy].m_PositionX;
			posY = m_BattleEnemyData[m_SelectEnemy].m_PositionY - TargetCorrection[m_SelectEnemy];
		}
		m_PositionData.ConversionPosition( ref posX, ref posY );
		m_SelectEnemyObject.transform.localPosition = new Vector3( posX, posY, 0f );
	}

// 開始時に１回呼ばれる処理
	public void BattleAwakeStepMain(){
		// Entry point for the first battle: Init builds everything once, then SetDefault resets
		// state and the next call starts the battle from the init step.
		Init();
		SetDefault();

		m_BattleStep = BATTLE_STEP_INIT;
	}

// リトライ時に通る処理
	protected virtual void BattleInitStepMain(){
		// Runs once per battle: loads the enemy group, sets the card-move budget from
		// LeaderBuff[6] and delays BGM by 2.8 s for the boss group or 4 s otherwise.
		// BattleEndEffectMain returns to this step after every win.
		SetDefault();
		SetEnemyParty();
		CardMoveTime = 150 + m_CommonData.LeaderBuff[6] * 30;
		StartAndEndEffectTime = 6;
		if( m_CommonData.EncountID == m_LoadedData.areaInfo.BossGroupID ){
			WaitSEPlayEnd = 2.8f;
		} else {
			WaitSEPlayEnd = 4f;
		}
		m_BattleStep = BATTLE_STEP_START_EFFECT;
		PlayerPhaseSprite.gameObject.SetActive(false);
	}
// 戦闘開始エフェクト中の処理
	public void BattleStartEffectMain(){
		// Six-frame fade-in; the counter is decremented before FadeInBattleWindows, so the fade
		// sees 5 down to 0.
		StartAndEndEffectTime--;
		FadeInBattleWindows();
		if( StartAndEndEffectTime == 0 ){
			EndBattleStartEffect();
		}
	}

	// 戦闘開始エフェクトが終了したら呼ばれる
	protected virtual void EndBattleStartEffect(){
		// The enemy entrance step starts at 16 and treats that value as its one-time setup marker.
		StartAndEndEffectTime = 16;
		m_BattleStep = BATTLE_STEP_START_ENEMY_EFFECT;
	}

	/* 以下の順で呼ばれるので、おかしくならないように注意する
	 *   1.EnemyObject等（UI部分）の一括表示
	 *   2.BattleStart中の実行内容を書く
	 *   3.このシーンが始まったときのエフェクト内容を書く
	 *   　＝データ取得とか
	 */
	private void BattleStartEnemyEffectMain(){
		// On the first call the counter goes 16 to 15 to 14, after the detail objects are
		// activated. Calls then pass 14 down to 0 to MoveStartEnemy (the % 15 does not change
		// these values), and at 0 the step ends, for 15 animated frames.
		if( StartAndEndEffectTime == 16 ){
			m_BattleDetailObjects.SetActive(true);
			StartAndEndEffectTime--;
		}
		StartAndEndEffectTime--;
		if( StartAndEndEffectTime >= 0 ){
			for( int i=0; i<5; i++ ){
				m_EnemyObjectScript[i].MoveStartEnemy( StartAndEndEffectTime % 15 );
			}
		}
		if( StartAndEndEffectTime <= 0 ){
			EndStartEnemyEffect();
		}
	}

	/// <summary>
	/// Bars and turn counts are shown only for occupied slots. SpecializeAttackType 0 goes straight
	/// to the player's turn; 1 and any other value set the two banner sprites, resize the type
	/// sprite to its atlas size and play the 30-frame banner.
	/// </summary>
	private void EndStartEnemyEffect(){
		for( int i=0; i<5; i++ ){
			// 存在していたらステータスを表示する
			if( m_BattleEnemyData[i].m_CharacterID != -1 ){
				m_EnemyObjectScript[i].DispBarAndTrunNum();
			}
		}

		StartAndEndEffectTime = 6;
		if( m_CommonData.SpecializeAttackType == 0 ){
			m_BattleStep = BATTLE_STEP_HAND_CHANGE;
		} else {
			UISprite TempSprite;
			TempSprite = SpecializeAttackTypeStringSprite;
			if( m_CommonData.SpecializeAttackType == 1 ){
				TempSprite.spriteName = "Fast";
				SpecializeAttackStringSprite.spriteName = "Attack_blue";
			} else {
				TempSprite.spriteName = "Back";
				SpecializeAttackStringSprite.spriteName = "Attack_red";
			}
			int Width = TempSprite.atlas.GetSprite(TempSprite.spriteName).width; 
			int Height = TempSprite.atlas.GetSprite(TempSprite.spriteName).height; 
			TempSprite.width = Width;
			TempSprite.height = Height;

			m_BattleStep = BATTLE_STEP_SPECIALIZE_ATTACK_EFFECT;
			SpecializeAttackEffectTime = 30;
		}
	}

	// 特化先制攻撃エフェクト処理
	public void BattleSpecializeAttackEffectMain(){
		// The counter is decremented first, so the effect sees 29 down to 0.
		SpecializeAttackEffectTime--;
		BattleSpecializeAttackEffect();
	}
	private void BattleSpecializeAttackEffect(){

		// At 29 the type banner appears and at 14 the attack banner. At 0 both hide: type 1 adds
		// one turn to every enemy's action countdown before the player's turn, and other types go
		// straight to the enemies' action.
		if( SpecializeAttackEffectTime == 29 ){
			SpecializeAttackObject.SetActive(true);
			float posX = 150f;
			float posY = 200f;
			m_PositionData.ConversionPosition( ref posX, ref posY );
			SpecializeAttackTypeStringSprite.transform.localPosition = new Vector3( posX, posY, 0f );
			SpecializeAttackStringSprite.gameObject.SetActive(false);
		} else if ( SpecializeAttackEffectTime == 14 ){
			float posX = 300f;
			float posY = 300f;
			m_PositionData.ConversionPosition( ref posX, ref posY );
			SpecializeAttackStringSprite.transform.localPosition = new Vector3( posX, posY, 0f );
			SpecializeAttackStringSprite.gameObject.SetActive(true);
		} else if ( SpecializeAttackEffectTime == 0 ){
			SpecializeAttackObject.SetActive(false);
			if( m_CommonData.SpecializeAttackType == 1 ){
				for( int i=0; i<m_BattleEnemyData.Length; i++ ){
					m_BattleEnemyData[i].m_ActionRemnantTurn++;
					m_EnemyObjectScript[i].SetActionRemnantTurn(m_BattleEnemyData[i].m_ActionRemnantTurn);
				}
				m_BattleStep = BATTLE_STEP_HAND_CHANGE;
			} else {
				m_BattleStep = BATTLE_STEP_ENEMY_JUDGE_ACTION;
			}
		}

		// Each banner shrinks from about double size to normal over 15 frames. The angle uses
		// integer division before the float step, e.g. Frame 14 gives 90*14/15 = 84 degrees and a
		// zoom of 1 + sin 84° ≈ 1.99, while Frame 0 gives 1.
		if( SpecializeAttackEffectTime >= 15 ){
			int Frame = SpecializeAttackEffectTime - 15;
			int FrameMax = 15;
			float Zoom = 1f + Mathf.Sin( 90 * Frame / FrameMax / 180f * Mathf.PI );
			SpecializeAttackTypeStringSprite.transform.localScale = new Vector3( Zoom, Zoom, 1f );
		} else {
			int Frame = SpecializeAttackEffectTime;
			int FrameMax = 15;
			float Zoom = 1f + Mathf.Sin( 90 * Frame / FrameMax / 180f * Mathf.PI );
			SpecializeAttackStringSprite.transform.localScale = new Vector3( Zoom, Zoom, 1f );
		}
	}

	// メニュー開く
	protected virtual int JudgeOpenCommonMenu(){
		// Virtual hook; 1 means the common menu opened and the battle should wait in
		// CommonMenuWaitMain.
		int Return = 0;
		Return = m_CommonMenuManager.OpenCommonMenuWindow();
		return(Return);
	}

	// アクティブスキル開く
	protected virtual int ActiveSkillWindowOpen(){
		// Virtual hook; nonzero means the active skill window is opening.
		int Return = 0;
		Return = JudgeActiveSkillWindowOpen();
		return(Return);
	}

	// カード移動
	private void HandChangeStepMain(){
		// Per frame: enemy targeting is read first, then the menu and the active skill window take
		// priority over card handling. The timed card-move phase starts only when a release leaves
		// at least one card in a place, so the timer begins with the first drop.
		PlayerPhaseSprite.gameObject.SetActive(true);
		JudgeSelectEnemy();
		if( JudgeOpenCommonMenu() == 1 ){
			m_BattleStep = BATTLE_STEP_COMMONMENU_WAIT;
		} else if ( ActiveSkillWindowOpen() != 0 ) {
			m_BattleStep = BATTLE_STEP_ACTIVE_SKILL_WINDOW;
		} else {
			OperationHandCard();
	
			GoHomeAllCard();
			if( JudgePutCardPlace() != 0 ){
				m_TimerScript.AllActive();
				m_BattleStep = BATTLE_STEP_CARD_MOVE;
				PlayerPhaseSprite.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Virtual so a subclass can drive card dragging from other input; by default it passes the
	/// current touch to MoveSelectCard.
	/// </summary>
	protected virtual void OperationHandCard(){
		MoveSelectCard( m_PositionData.TouchPositionX, m_PositionData.TouchPositionY, m_PositionData.TouchState );
	}

	/// <summary>
	/// Card handling continues while the budget counts down. At 0 the held cards are dropped back,
	/// the budget is refilled from LeaderBuff[6] for the next turn and the timer is hidden. Extra
	/// time from the type 300 active skill added before the phase is consumed here.
	/// </summary>
	private void CardMoveStepMain(){
		OperationHandCard();
		
		GoHomeAllCard();
		
		if( CardMoveTime <= 0 ){
			LiftSelectAllCard();
			CardMoveEndWaitTime = 15;
			CardMoveTime = 150 + m_CommonData.LeaderBuff[6] * 30;
			m_TimerScript.AllNonActive();
			m_BattleStep = BATTLE_STEP_CARD_MOVE_END_WAIT;			
		} else {
			CardMoveTime--;
			m_TimerScript.SetTimerValue( CardMoveTime );
		}
	}

	/// <summary>
	/// Waits 15 frames so cards can return home, then marks the turn as a normal-skill turn before
	/// damage calculation.
	/// </summary>
	private void CardMoveEndWaitStepMain(){
		GoHomeAllCard();
		if( CardMoveEndWaitTime <= 0 ){
			CardMoveEndWaitTime = 15;
			m_FromNormalSkill = 1;
			m_BattleStep = BATTLE_STEP_DAMAGE_CALC;
		} else {
			CardMoveEndWaitTime--;
		}
	}

	private void ActiveSkillWindowStepMain(){
		// Acts only on a release. A window that is not opening and reports closed returns to card
		// handling; an invoked skill closes the window and resets the cut-in counter to 0, which
		// ActiveSkillCutInEffectStepMain needs to spawn the cut-in.
		if( m_PositionData.TouchState == 3 ){
			// アクティブスキルを開いたが、閉じたら、モードカードから再度始める
			if( m_PartyMenuManager.OpeningSkillWindow() == 0 && m_PartyMenuManager.JudgeCloseSkillWindow() == 1){
				m_BattleStep = BATTLE_STEP_HAND_CHANGE;
			} else if ( m_PartyMenuManager.InvokeActiveSkill() == 1 ){
				m_PartyMenuManager.CloseSkillWindow();
				ActiveCutInTime = 0;
				m_BattleStep = BATTLE_STEP_ACTIVE_SKILL_CUT_IN_EFFECT;
				SoundPlayer.PlayInvokeActiveSkillSE();
				PlayerPhaseSprite.gameObject.SetActive(false);
			}
		}
	}
	
	private void ActiveSkillCutInEffectStepMain(){
		// At 0 the cut-in object is spawned with the caster's active skill name, element and icon;
		// the counter then rises each call, and at 30 the step moves to damage calculation with
		// m_FromNormalSkill still 0.
		if( ActiveCutInTime == 0 ){
			ActiveSkillWindowObject.SetActive(true);
			GameObject SummonActiveSkillCutIn;
			SummonActiveSkillCutIn = Instantiate( m_ActiveSkillCutInPrefab ) as GameObject;
			ActiveSkillCutInScript cutInScript;
			cutInScript = SummonActiveSkillCutIn.GetComponent<ActiveSkillCutInScript>();
			SummonActiveSkillCutIn.transform.parent = m_BattleDetailObjects.transform;
			SummonActiveSkillCutIn.transform.localScale = Vector3.one;
			float posX = 480f;
			float posY = 396f;
			m_PositionData.ConversionPosition( ref posX, ref posY );
			CharacterData character = new CharacterData();
			character.SetCopyCharacterData( m_CommonData.PartyCharacter[m_PartyMenuManager.GetActiveSkillUseMember()] );
			String SkillName = character.PossessActiveSkill[m_PartyMenuManager.GetActiveSkillUseIndex()].calcData.Name;
			cutInScript.SetParam( posX, posY,
			                      SkillName,
			                      character.Element,
			                      character.CutInIconName);
		}
		if( ActiveCutInTime >= 30 ){
			ActiveSkillWindowObject.SetActive(false);
			ActiveCutInTime = 0;
			m_BattleStep = BATTLE_STEP_DAMAGE_CALC;
		}
		ActiveCutInTime++;
	}

	private void CommonMenuWaitMain(){
		// Returns to card handling once the menu's own loop reports 1.
		if( m_CommonMenuManager.MainLoop() == 1 ){
			m_BattleStep = BATTLE_STEP_HAND_CHANGE;
		}
	}

	private void DamageCalcStepMain(){
		// Places are cleared only after the damage routine, because SetNormalSkillDamage reads the
		// rainbow cards and boost flags still stored in m_HandCardPlace.
		if( m_FromNormalSkill == 1 ){
			SetNormalSkillDamage();
		} else {
			SetActiveSkillDamage();
		}
		m_BattleStep = BATTLE_STEP_DAMAGE_EFFECT;
		ClearHandCardPlace();
	}

	private void DamageEffectStepMain(){
		// Only the first entry whose AdvanceEffectTime returns 1 is advanced each frame, so queued
		// effects play one after another. When that entry reads 15 it triggers the enemy hit
		// motion, the attack effect and a sound chosen by type: below 100 an attack of its
		// element, 100 to 109 an HP heal, anything higher an SP heal.
		for(int CountDamageTable = 0; CountDamageTable < m_DamageInfo.Length; CountDamageTable++ ){
			if( m_DamageInfo[CountDamageTable].AdvanceEffectTime() == 1 ){
				if( m_DamageInfo[CountDamageTable].m_EffectTime == 15 ){
					EnemyDamageEffectSet( CountDamageTable );
					DamageInfo newData = new DamageInfo();
					newData.SetCopyDamageInfo( m_DamageInfo[CountDamageTable] );
					AttackEffectSet( newData );
					if( m_FromNormalSkill == 1 ){
						NormalSkillWindowObject.SetActive( true );
						m_SkillBlockObject[m_DamageInfo[CountDamageTable].m_Place].UsedSkill();
					}
					if( m_DamageInfo[CountDamageTable].m_Type < 100 ){
						FieldAndBattle.SoundPlayer.PlayAttack( m_DamageInfo[CountDamageTable].m_Element );
					} else if( m_DamageInfo[CountDamageTable].m_Type < 110 ){
						FieldAndBattle.SoundPlayer.PlayHPHealSE();
					} else {
						FieldAndBattle.SoundPlayer.PlaySPHealSE();
					}
				}
				EnemyDamageEffect(CountDamageTable);
				
				break;
			}
		}
		// Every entry is then checked, and DamageReflection applies any entry whose time has
		// reached 0; the step ends when no used entry has a time of 0 or more.
		for(int CountDamageTable = 0; CountDamageTable < m_DamageInfo.Length; CountDamageTable++ ){
			DamageReflection( CountDamageTable, m_FromNormalSkill );
		}
		if( JudgeDamageEffectEnd () == 1 ){
			NormalSkillWindowObject.SetActive( false );
			m_BattleStep = BATTLE_STEP_ENEMY_JUDGE_KILL;			
		}
	}

	private void EnemyJudgeKillStepMain(){
		// Starts death effects for newly killed enemies in one frame, then the next step plays
		// them.
		JudgeDeadEffectStart();
		m_BattleStep = BATTLE_STEP_ENEMY_KILL_EFFECT;
	}

	private void EnemyJudgeKillEffectStepMain(){
		// After the death effects and any egg delay, enemies at 0 HP are marked dead. Survivors
		// get their action counters reset to 18; after a normal turn they act, and after an active
		// skill the flow skips to the end check, so an active skill never triggers enemy actions.
		AdvanceDeadEffect();
		if( JudgeDeadEffectEnd () == 1 ){
			DeadReflection();
			if( JudgeExistenceEnemy() == 1 ){
				for( int i = 0; i < m_BattleEnemyData.Length; i++ ){
					m_BattleEnemyData[i].m_ActionEffectTime = 18;
				}
				if( m_FromNormalSkill == 1 ){
					m_BattleStep = BATTLE_STEP_ENEMY_JUDGE_ACTION;
				} else {
					m_BattleStep = BATTLE_STEP_BATTLE_END;
				}
			} else {
				m_BattleStep = BATTLE_STEP_BATTLE_END;
			}
		}
	}

	private void EnemyJudgeActionStepMain(){
		// Only living enemies update their action countdown, and the view is refreshed with the
		// new remaining turns.
		for( int i = 0; i < m_BattleEnemyData.Length; i++ ){
			if( m_BattleEnemyData[i].m_HP > 0 ){
				m_BattleEnemyData[i].Action();
				m_EnemyObjectScript[i].SetActionRemnantTurn( m_BattleEnemyData[i].m_ActionRemnantTurn );
			}
		}
		m_BattleStep = BATTLE_STEP_ENEMY_ACTION_EFFECT;
	}

	private void EnemyActionEffectStepMain(){
		// MoveEnemyAction runs until no enemy is still playing an action. Then every counter is
		// reset to 18, and enemies whose countdown RevivalActionRemnantTurn refreshes get their
		// display updated.
		MoveEnemyAction();
		if( JudgeEnemyActionEffectEnd () == 1 ){
			for( int i = 0; i < m_BattleEnemyData.Length; i++ ){
				m_BattleEnemyData[i].m_ActionEffectTime = 18;
				if( m_BattleEnemyData[i].RevivalActionRemnantTurn() == 1 ){
					m_EnemyObjectScript[i].SetActionRemnantTurn(m_BattleEnemyData[i].m_ActionRemnantTurn);
				}
			}	
			m_BattleStep = BATTLE_STEP_BATTLE_END;
		}
	}

	private void BattleEndStepMain(){
		// JudgeBattleEnd is read up to three times but only reads state, so each call gives the
		// same result: 0 continues, 1 wins, 2 loses. On a win the turn is closed, drops are
		// recorded, the hand is written back to m_CommonData.HandCards for the next battle, and
		// the fade-out starts.
		if( JudgeBattleEnd() == 0 ){
			ClearTurnEnd();
			m_BattleStep = BATTLE_STEP_HAND_CHANGE;
		} else if( JudgeBattleEnd() == 1 ){
			ClearTurnEnd();
			for( int i=0; i<m_BattleEnemyData.Length; i++ ){
				if( m_BattleEnemyData[i].m_Drop == 1 ){
					m_CommonData.AddDropFloorEnemy( m_BattleEnemyData[i].m_CharacterID, m_BattleEnemyData[i].m_IconName, m_BattleEnemyData[i].m_RareRank );
				}
			}
			m_DropEnemyViewManager.UpdateDropEnemyNum(0);
			// 終了時にHandCardの情報を更新するためにfor文
			for( int i=0; i<5; i++ ){
				m_CommonData.HandCards[i] = m_HandCard[i].m_Element;
			}
			SoundPlayer.EndBattleBGM();
			m_BattleStep = BATTLE_STEP_BATTLE_END_EFFECT;
			StartAndEndEffectTime = 6;
			m_BattleDetailObjects.SetActive(false);
		} else if ( JudgeBattleEnd() == 2 ){
			m_ContinueManager.SetMode(0);
			m_BattleStep = BATTLE_STEP_BATTLE_GAMEOVER;
		}
	}

	private void BattleEndEffectMain(){
		// Six-frame fade-out; at 0 the battle objects are hidden and the step returns to INIT,
		// which starts the next battle on the following call.
		StartAndEndEffectTime--;
		FadeOutBattleWindows();
		if( StartAndEndEffectTime == 0 ){
			NonActiveBattleObjects();
			m_BattleStep = BATTLE_STEP_INIT;
			StartAndEndEffectTime = 6;
			FieldAndBattle.SoundPlayer.PlayFieldAndBattleBGM();
		}
	}

	private void GameOverMain(){
		// 1 means the player continued: HP is healed by PlayerHPMax and play resumes in the
		// hand-change step. 0 starts the 21-frame game over banner from its off-screen reset
		// state.
		int ContinueReturn;
		ContinueReturn = m_ContinueManager.MainLoop();
		if( ContinueReturn == 1 ){
			m_PartyMenuManager.StartHPHealEffect(m_CommonData.PlayerHPMax);
			ClearTurnEnd();
			m_BattleStep = BATTLE_STEP_HAND_CHANGE;
		} else if (ContinueReturn == 0 ){
			GameOverEffectTime = 21;
			GameOverSprite.alpha = 1f;
			GameOverSprite.transform.localScale = Vector3.one;
			GameOverSprite.transform.localPosition = new Vector3 ( 1000f, 1000f, 0f );
			GameOverSprite.gameObject.SetActive(true);
			m_BattleStep = BATTLE_STEP_BATTLE_GAMEOVER_EFFECT;

		}
	}

	private void GameOverEffectMain(){
		// Counter 21 to 15 slides the banner in at y 360: x = 240 + 480·sin(90°·(t−15)/6), e.g. t
		// = 21 gives 720 and t = 15 gives 240. Counter 14 to 0 fades it out while it grows; the
		// integer angle 90*t/15 gives alpha sin 84° ≈ 0.99 and scale ≈ 1.05 at t = 14, and alpha 0
		// and scale 1.5 at t = 0.
		if( GameOverEffectTime >= 15 ){
			float posX = 0f, posY = 360f;
			posX = 240f + 480f * Mathf.Sin( 90f * ( GameOverEffectTime - 15 ) / 6 / 180f * Mathf.PI );
			m_PositionData.ConversionPosition( ref posX, ref posY );
			GameOverSprite.transform.localPosition = new Vector3 ( posX, posY, 0f );
		} else {
			float EffectAngle = 90 * GameOverEffectTime / 15 / 180f * Mathf.PI;
			float progressTime = Mathf.Sin( EffectAngle );
			float Zoom = Mathf.Cos( EffectAngle ) * 0.5f;
			GameOverSprite.alpha = progressTime;
			GameOverSprite.transform.localScale = Vector3.one * ( 1f + Zoom );
		}

		// The counter stops at 0, so this block finishes the field and battle and resets the
		// banner on every call made while the step remains.
		if( GameOverEffectTime == 0 ){
			m_CommonData.FieldAndBattleClear = 0;
			m_CommonData.FinishFieldAndBattle();
			NonActiveBattleObjects();
			GameOverSprite.alpha = 1f;
			GameOverSprite.transform.localScale = Vector3.one;
			GameOverSprite.transform.localPosition = new Vector3 ( 1000f, 1000f, 0f );
		}
		if( GameOverEffectTime > 0 ){
			GameOverEffectTime--;
		}
	}

// 戦闘オブジェクトを非表示化する
	private void NonActiveBattleObjects(){
		// Hides the battle root and tells m_CommonData the battle ended; called after a win's
		// fade-out and at the end of game over.
		m_BattleEffectObjects.SetActive(false);
		m_CommonData.ResetBattleEnd();
	}

	protected virtual void ClearTurnEnd(){
		// Turn-end effects run only after a normal-skill turn. They cover skill cooldowns, active
		// buff turns, leader HP regen of LeaderBuff[8] percent of max HP (e.g. 5 on 1000 max HP
		// heals 50), enemy debuff turns and a new boost layout. Skill uses and the damage queue
		// are cleared after either kind of turn.
		if( m_FromNormalSkill == 1 ){
			m_FromNormalSkill = 0;
			m_PartyMenuManager.AllCharaInvokeRemnantTurnProgress();
			m_CommonData.ActiveBuffTurnProgress();
			if( m_CommonData.LeaderBuff[8] > 0 ){
				int RecoverValue;
				RecoverValue = CalcCorrection( m_CommonData.PlayerHPMax, m_CommonData.LeaderBuff[8], 100 );
				m_PartyMenuManager.StartHPHealEffect(RecoverValue);
			}
			for( int i=0; i<5; i++ ){
				if( m_BattleEnemyData[i].m_CharacterID != -1 ){
					m_BattleEnemyData[i].DebuffTurnProgress();
				}
			}
			SetHandPlaceBoost();
		}
		ClearUseNormalSkill();
		ClearDamageInfo();
	}

	private void SetHandPlaceBoost(){
		// The first BoostNum places are flagged, then five random swaps shuffle the flags, unless
		// all five are boosted. Example: BoostNum 2 flags places 0 and 1 before the shuffle. The
		// place views are updated last to match.
		int BoostNum;
		BoostNum = JudgeBoostNum();
		if( BoostNum > 0 ){
			for( int i=0; i<BoostNum; i++ ){
				m_HandCardPlace[i].m_IsBoost = 1;
			}
			if( BoostNum < 5 ){
				for( int i=0; i<5; i++ ){
					int SwapNum = UnityEngine.Random.Range( 0, 5 );
					int TempBoost = m_HandCardPlace[i].m_IsBoost;
					m_HandCardPlace[i].m_IsBoost = m_HandCardPlace[SwapNum].m_IsBoost;
					m_HandCardPlace[SwapNum].m_IsBoost = TempBoost;
				}
			}
		}
		// 最後にオブジェクトの表示を切り替える
		for( int i=0; i<5; i++ ){
			m_HandCardPlaceObjectScript[i].SetBoost(m_HandCardPlace[i].m_IsBoost);
		}
	}

	private int JudgeBoostNum(){
		int BoostRandom;
		// Picks how many places are boosted from the area's cumulative table with a roll of 0 to
		// 99. Example: BoostPer {30, 20, 0, 0, 0} and roll 40: 30 < 40 leaves 10, then 20 >= 10
		// returns 2. Because of >=, a roll equal to an entry still hits it, and a roll past every
		// entry returns 0.
		BoostRandom = UnityEngine.Random.Range( 0, 100 );
		for( int i=0; i<5; i++ ){
			if( m_LoadedData.areaInfo.BoostPer[i] >= BoostRandom ){
				return( i + 1 );
			} else {
				BoostRandom -= m_LoadedData.areaInfo.BoostPer[i];
			} 
		}
		return(0);
	}

	private void JudgeSelectCard( float PositionX, float PositionY, int State ){
		// The cursor card is found with an 86 by 85 box from each card's home position. In states
		// 1 and 2 a card not yet picked is added when JudgeAddSelectCard allows it, so dragging
		// across cards picks up a run of the same element, one per frame at most.
		m_CursorOnCard = -1;
		if( State != 0 ){
			for( int i=0; i<m_HandCard.Length; i++ ){
				float LimitX = m_HandCard[i].m_HomePositionX;
				float LimitY = m_HandCard[i].m_HomePositionY;
				
				if( LimitX < PositionX && PositionX < LimitX + 86f &&
				   LimitY < PositionY && PositionY < LimitY + 85f ){
					m_CursorOnCard = i;
					if( State == 1 || State == 2 ){
						if( m_HandCard[i].m_Select == 0 && JudgeAddSelectCard(i) == 1){
							m_HandCard[i].m_Select = 1;
							AddSelectCard( i );
							FieldAndBattle.SoundPlayer.PlayBattleElementPanelAdd();
							break;
						}
					}
				}
			}
		}
	}

	// タップされているカードが追加できるかどうか判定です
	private int JudgeAddSelectCard( int Index ){
		// Any card may start a pick; later cards must match the element of the first picked card.
		if( m_SelectCard[0] == -1 ){
			return(1);
		} else if( m_HandCard[m_SelectCard[0]].m_Element == m_HandCard[Index].m_Element ){
			return(1);
		} else {
			return(0);
		}
	}
	
	private void JudgeSelectPlace( float PositionX, float PositionY, int State ){
		// The place under the touch is cleared on every state but release, so the release keeps
		// the last hovered place. The hit box is 95 by 144, starting 4 left of and 54 above the
		// place position; a later place wins if boxes overlap.
		if( State != 3 ){
			m_SelectPlace = -1;
		}
		if( State != 0 ){
			for( int i=0; i<m_HandCardPlace.Length; i++ ){
				float LimitX = m_HandCardPlace[i].m_PositionX - 4;
				float LimitY = m_HandCardPlace[i].m_PositionY - 54;
				float Width = 95f;
				float Height = 144f;
				
				if( LimitX < PositionX && PositionX < LimitX + Width &&
				    LimitY < PositionY && PositionY < LimitY + Height ){
					m_SelectPlace = i;
				}
			}
		}
	}

	private void AddSelectCard( int Index ){
		// Appends to the first free pick slot and lights the places whose reach data marks this
		// element as completing a skill.
		for( int i=0; i<5; i++ ){
			if( m_SelectCard[i] == -1 ){
				m_SelectCard[i] = Index;
				JudgeReachEffect( m_HandCard[Index].m_Element );
				break;
			}
		}
	}

	private void JudgeReachEffect( int Element ){
		// m_ReachElement is filled by JudgeNormalSkillInvoke each time cards land in a place.
		for( int i = 0; i < 5; i++ ){
			if( m_HandCardPlace[i].m_ReachElement[Element] == 1 ){
				m_HandCardPlaceObjectScript[i].ReachEffect(true);
			}
		}
	}

	protected virtual int JudgePutCardPlace(){
		// Virtual hook; the default reads the live touch state.
		return(JudgePutCardPlaceMain(m_PositionData.TouchState));
	}

	public int JudgePutCardPlaceMain( int State ){
		
		// Nonzero only on a release while some place holds at least one card; places are cleared
		// each turn, so this marks the first drop of the turn.
		if( State == 3  ){
			for( int i=0; i<m_HandCardPlace.Length; i++ ){
				if( m_HandCardPlace[i].m_Element[0] > -1 ){
					return(1);
				}
			}
		}
		return(0);
	}

	public void MoveSelectCard( float PositionX, float PositionY, int State ){
		// While held, picked cards follow the touch, centred by half a card (43, 42.5) and fanned
		// 25 units right and down per pick order; the release is handled by PutSelectCard.
		JudgeSelectCard( PositionX, PositionY, State );
		JudgeSelectPlace( PositionX, PositionY, State );
		if( State == 1 || State == 2 ){
			for( int i=0; i<m_SelectCard.Length; i++ ){
				if( m_SelectCard[i] >= 0 ){
					m_HandCard[m_SelectCard[i]].m_DispPositionX = PositionX - 43 + 25 * i;
					m_HandCard[m_SelectCard[i]].m_DispPositionY = PositionY - 42.5f + 25 * i;
				} else {
					break;
				}
			}
		}

		PutSelectCard( State );
	}

	private void PutSelectCard( int State ){
		// On a release over a place, each picked card goes into the place's next empty slot and a
		// new card is drawn into its hand slot; cards that do not fit are lifted back. The place's
		// skills are then recomputed. On a release over a hand card the hand is reordered, and
		// elsewhere all picks are dropped.
		int IsPuted = 0;

		if( State == 3 ){
			if( m_SelectPlace >= 0 ){
				for( int i=0; i<m_HandCard.Length; i++ ){
					if( m_SelectCard[i] >= 0 ){
						int SelectCardElement = m_HandCard[m_SelectCard[i]].m_Element;
						if( AddCardForCardPlace( m_SelectPlace, m_SelectCard[i] , SelectCardElement ) == 0 ){
							m_HandCard[m_SelectCard[i]].LiftSelect();
						} else {
							IsPuted = 1;
						}
					}
				}
				if( IsPuted == 1 ){
					FieldAndBattle.SoundPlayer.PlayCardPutSE();
				}
				JudgeNormalSkillInvoke( m_SelectPlace );
				ClearSelectCard();
			} else {
				if( m_CursorOnCard != -1 ){
					ChangeHandCards();
				}
				LiftSelectAllCard();
			}
		}
	}

	private void ChangeHandCards(){
		// A snapshot of the hand is taken first because slots are overwritten in place below.
		// HandPlace[i] ends as the old index whose card moves to slot i: picked cards leave gaps,
		// the others are packed away from the release slot, and the picks fill the remaining gaps
		// in pick order.
		int[] HandPlace = new int[5];
		HandCard[] TempHandCard = new HandCard[5];
		for( int i=0; i<5; i++ ){
			TempHandCard[i] = new HandCard();
			TempHandCard[i].SetDefault( i, m_HandCard[i].m_Element );
			TempHandCard[i].SetCopyHandCard( m_HandCard[i] );
		}
		for( int i=0; i<5; i++ ){
			if( m_HandCard[i].m_Select == 0 ){
				HandPlace[i] = i;
			} else {
				HandPlace[i] = -1;
			}
		}

		// Example: cards 0 to 4, card 1 picked, released on slot 3. HandPlace {0, -1, 2, 3, 4}
		// packs left up to slot 3 to {0, 2, 3, -1, 4}, then the pick fills the gap to give {0, 2,
		// 3, 1, 4}. Released left instead, e.g. card 3 on slot 1, the packing runs rightward and
		// gives {0, 3, 1, 2, 4}.
		if( m_SelectCard[0] < m_CursorOnCard ){
			for( int i=0; i<=m_CursorOnCard; i++ ){
				if( HandPlace[i] == -1 ){
					for( int j=i+1; j<=m_CursorOnCard; j++ ){
						if( HandPlace[j] != -1 ){
							HandPlace[i] = HandPlace[j];
							HandPlace[j] = -1;
							break;
						}
					}
				}
			}
			for( int i=4; i>m_CursorOnCard; i-- ){
				if( HandPlace[i] == -1 ){
					for( int j=i-1; j>m_CursorOnCard; j-- ){
						if( HandPlace[j] != -1 ){
							HandPlace[i] = HandPlace[j];
							HandPlace[j] = -1;
							break;
						}
					}
				}
			}		
		} else {
			for( int i=4; i>=m_CursorOnCard; i-- ){
				if( HandPlace[i] == -1 ){
					for( int j=i-1; j>=m_CursorOnCard; j-- ){
						if( HandPlace[j] != -1 ){
							HandPlace[i] = HandPlace[j];
							HandPlace[j] = -1;
							break;
						}
					}
				}
			}		
			for( int i=0; i<m_CursorOnCard; i++ ){
				if( HandPlace[i] == -1 ){
					for( int j=i+1; j<m_CursorOnCard; j++ ){
						if( HandPlace[j] != -1 ){
							HandPlace[i] = HandPlace[j];
							HandPlace[j] = -1;
							break;
						}
					}
				}
			}	
		}

		for( int i=0; i<5; i++ ){
			if( m_SelectCard[i] != -1 ){
				for( int j=0; j<5; j++ ){
					if( HandPlace[j] == -1 ){
						HandPlace[j] = m_SelectCard[i];
						break;
					}
				}
			}
		}

		for( int i=0; i<5; i++ ){
			m_HandCard[i].ChangePlace( TempHandCard[HandPlace[i]] );
		}	
	}

	// 置いた枠にカードを追加する
	private int AddCardForCardPlace( int Index, int selCard, int newElement ){
		// Puts the element into the place's first empty slot (-1 or below), updates the place view
		// and replaces the card with a new draw; returns 1 if placed and 0 if the place is full.
		for( int i=0; i<m_HandCardPlace[Index].m_Element.Length; i++ ){
			if( m_HandCardPlace[Index].m_Element[i] <= -1 ){
				m_HandCardPlace[Index].m_Element[i] = newElement;
				m_HandCardPlaceObjectScript[Index].AddElement( m_HandCardPlace[Index].m_Element[i] );
				GenerateNewHandCard(selCard);
				return(1);
			}
		}
		return(0);
	}

	// タップされているカードを全部離す
	private void LiftSelectAllCard(){
		// Lifts all five hand cards, not only picked ones, then clears the pick list and reach
		// highlights.
		for( int i=0; i<m_SelectCard.Length; i++ ){
			m_HandCard[i].LiftSelect();
		}
		ClearSelectCard();
	}

	private void JudgeSelectEnemy(){
		// A tap selects an enemy only if touch-down and release land on the same living enemy.
		// Tapping the current target clears it. The hit box is 80 by 80, centred 50 units above
		// the enemy's position.
		if( m_PositionData.TouchState == 1 ){
			m_SelectEnemyStart = -1;
		}
		if( m_PositionData.TouchState == 3 || m_PositionData.TouchState == 1 ){
			for( int i=0; i<m_BattleEnemyData.Length; i++ ){
				if( m_BattleEnemyData[i].m_CharacterID != -1 && m_BattleEnemyData[i].m_HP > 0 ){
					float TargetPosX = m_BattleEnemyData[i].m_PositionX;
					float TargetPosY = m_BattleEnemyData[i].m_PositionY - 50;
					float TargetWidth = 80f;
					float TargetHeight = 80f;
					if( TargetPosX - TargetWidth / 2 < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < TargetPosX + TargetWidth / 2 &&
					    TargetPosY - TargetHeight / 2 < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < TargetPosY + TargetHeight / 2 ){
						if( m_PositionData.TouchState == 3 ){
							if( i == m_SelectEnemyStart ){
								if(m_SelectEnemy != i ){
									m_SelectEnemy = i;
									SoundPlayer.PlaySelectEnemySE();
								} else {
									m_SelectEnemy = -1;
									SoundPlayer.PlayLiftSelectEnemySE();
								}
							}
							break;
						} else if( m_PositionData.TouchState == 1 ){
							m_SelectEnemyStart = i;
							break;
						}
					}
				}
			}
		}
	}

	// 新しいカードを引く
	private void GenerateNewHandCard( int Index ){
		// The new card starts 100 units below its home in design space, and the sprite cache is
		// updated here so SetHandCardObjectParameter does not rewrite it.
		if( Index < 5 ){
			m_HandCard[Index].m_Element = SetElement( Index );
			m_HandCardSprite[Index].spriteName = "Panel_" + m_HandCard[Index].m_Element;
			m_BeforeHandCardElement[Index] = m_HandCard[Index].m_Element;
			m_HandCard[Index].m_DispPositionX = m_HandCard[Index].m_HomePositionX;
			m_HandCard[Index].m_DispPositionY = m_HandCard[Index].m_HomePositionY + 100;
			m_HandCard[Index].LiftSelect();
		} else {
			Debug.Log ( "OverIndex m_HandCard   Index is " + Index);
		}
	}

	// 進行度に応じた抽選確率を計算して決める
	protected virtual int SetElement( int Index ){
		// Virtual hook for drawing; the default asks m_CommonData for an element for this hand
		// slot.
		int Return = 0;
		Return = m_CommonData.GenerateElement( Index );
		return(Return);
	}


// =============================Skill Part========================
	// アクティブスキルの使用に用いる
	public int JudgeActiveSkillWindowOpen(){
		// The active skill window may open only on a release while no card is picked.
		int Return = 0;
		if( m_PositionData.TouchState == 3 &&
		    m_SelectCard[0] == -1 ){
			Return = m_PartyMenuManager.OpeningSkillWindow();
		}
		return(Return);
	}

	private void JudgeNormalSkillInvoke( int PlaceIndex ){
		// Recomputes one place after cards are dropped: it clears the place's previous skill uses,
		// its block view and its reach flags. ContElement counts the place's cards per element,
		// with index 6 used for rainbow.
		for( int i=0; i<m_UseNormalSkill.Length; i++ ){
			m_UseNormalSkill[i].SetDefaultPart( PlaceIndex );
		}
		m_SkillBlockObject[PlaceIndex].SetDefault();
		int[] ContElement = new int[7];
		NormalSkillData[] PartySkill = new NormalSkillData[2];

// 前回のラインカラーが残っていたら一旦すべて消す
		for( int i=0; i<m_HandCardPlace[PlaceIndex].m_ReachElement.Length; i++ ){
			m_HandCardPlace[PlaceIndex].m_ReachElement[i] = 0;
		}

// ContElementに各属性の枚数を格納
		for( int i=0; i<m_HandCardPlace[PlaceIndex].m_Element.Length; i++ ){
			int Element = m_HandCardPlace[PlaceIndex].m_Element[i];
			if( Element > -1 ){
				ContElement[Element]++;
			}
		}
		// レインボー数が１以上かつ枠が埋まっていなければレインボーにラインが立つ
		if( m_HandCardPlace[PlaceIndex].m_Element[4] == -1
		   && ContElement[6] > 0){
			m_HandCardPlace[PlaceIndex].m_ReachElement[6] = 1;
		}
// NormalSkillブロック生成
		// レインボーブロック
		if( ContElement[6] >= 2 ){
			m_SkillBlockObject[PlaceIndex].AddInfo( 0, 6, 2, 101, 0, ContElement[6]);
		}
		// Each party member is checked against a fresh copy of the counts, so members do not use
		// up each other's cards. NeedElementNum is the total cards a skill needs; empty skills
		// keep 0, so they never match a block size and 5/NeedElementNum never divides by zero.
		for( int CountCharacter = 0; CountCharacter < m_CommonData.PartyCharacter.Length; CountCharacter++ ){
			if( m_CommonData.PartyCharacter[CountCharacter].CharacterID != -1 ){
				int[] isUsedSkillElement = new int[7];
				int[] NeedElementNum = new int[2];
				int[] SkillSwitch = new int[2];
				// 毎度初期化が必要な物を初期化	
				for( int Element = 0; Element < isUsedSkillElement.Length; Element++ ){
					isUsedSkillElement[Element] = ContElement[Element];
				}
				for( int CountSkill = 0; CountSkill < PartySkill.Length; CountSkill++ ){
					PartySkill[CountSkill] = new NormalSkillData();
					PartySkill[CountSkill].SetDefault();
					PartySkill[CountSkill] = m_CommonData.PartyCharacter[CountCharacter].GetPossessNormalSkill( CountSkill );
					SkillSwitch[CountSkill] = 0;
					if( PartySkill[CountSkill].SkillID != -1 ){
						NeedElementNum[CountSkill] = 0;
						for( int Element = 0; Element < PartySkill[CountSkill].NeedElement.Length; Element++ ){
							NeedElementNum[CountSkill] += PartySkill[CountSkill].NeedElement[Element];
						}
					}
				}
				// ここからブロック生成とReachEffect
				for( int CountBlockNum = 5; CountBlockNum >= 1; CountBlockNum-- ){
					int BlockStack = 0;
					for( int i=0; i<isUsedSkillElement.Length; i++ ){
						BlockStack += isUsedSkillElement[i];
					}
					for( int SkillCount = 0; SkillCount < PartySkill.Length; SkillCount++ ){
						if( SkillSwitch[SkillCount] == 0 ){
							if( NeedElementNum[SkillCount] == CountBlockNum ){
								for( int j=0; j < 5 / NeedElementNum[SkillCount]; j++ ){
									// Reach check while fewer than 5 cards remain: Calced sums the
									// remaining cards of every element the skill needs. Example: a
									// skill needing fire 2 and water 1 with fire 2 and water 0
									// left gives 3 − 2 = 1, and water is one short, so water is
									// flagged.
									if( BlockStack < 5 ){
										for( int CheckElement = 0; CheckElement < 7; CheckElement++ ){
											int Calced = 0;
											for( int isUseCheck = 0; isUseCheck <= 6; isUseCheck++ ){
												if( PartySkill[SkillCount].NeedElement[isUseCheck] > 0 ){
													Calced += isUsedSkillElement[isUseCheck];
												}
											}

											if( NeedElementNum[SkillCount] - Calced == 1 &&
											    PartySkill[SkillCount].NeedElement[CheckElement] - isUsedSkillElement[CheckElement] == 1 ){
												m_HandCardPlace[PlaceIndex].m_ReachElement[CheckElement] = 1;
												break;
											}
										}
									}
									// The skill fires only if every needed element is still
									// covered; those cards are then used up, the use is stored for
									// damage and a block is added. A shortfall ends the repeats.
									int IsCanReach = 1;
									for( int Cont = 0; Cont < isUsedSkillElement.Length; Cont++ ){
										if( isUsedSkillElement[Cont] - PartySkill[SkillCount].NeedElement[Cont] < 0 ){
											IsCanReach = 0;
											break;
										}
									}
									if( IsCanReach == 1 ){
										for( int Cont = 0; Cont < isUsedSkillElement.Length; Cont++ ){
											isUsedSkillElement[Cont] -= PartySkill[SkillCount].NeedElement[Cont];
										}
										m_UseNormalSkill[CountCharacter].AddUseSkillInfo( SkillCount, PlaceIndex );
										int posX = CountCharacter;
										int posY = PartySkill[SkillCount].calcData.Target;
										int ToInvokeElement;
										// Types of 100 and above show as element 6 on their block;
										// other types show the skill's own element.
										if( PartySkill[SkillCount].calcData.Type >= 100 ){
											ToInvokeElement = 6;
										} else {
											ToInvokeElement = PartySkill[SkillCount].calcData.Element;
										}
										int SkillID = SkillCount;
										int CountBlockNum2 = CountBlockNum;
										m_SkillBlockObject[PlaceIndex].AddInfo( posX, ToInvokeElement, posY,
										                                        PartySkill[SkillCount].calcData.Type, SkillID, CountBlockNum2 );
										SkillSwitch[SkillCount] = 1;
									} else {
										break;
									}
								}
							}
						}
					}
				}
			}
		}
		m_SkillBlockObject[PlaceIndex].ChangeSkillBlock();
	}

	private int JudgeDamageEffectEnd(){
		// Returns 0 while any used entry still has a time of 0 or more; DamageReflection sets -1
		// once an entry is applied.
		for(int i = 0; i < m_DamageInfo.Length; i++ ){
			if( m_DamageInfo[i].m_Type != -1 && m_DamageInfo[i].m_EffectTime >= 0 ){
				return(0);
			}
		}
		return(1);
	}

	private void DamageReflection( int Index, int isNormalSkill ){
		// Applies an entry once, when its time reaches 0. Type 200 adds the active skill's value
		// to every enemy's action countdown, and 210 adds a defense debuff; both apply only after
		// an active skill. Types 100 and 101 heal the player. Every other type subtracts damage
		// from the hit enemies, then heals by the total for a drain type or cuts the player to 1
		// HP for a perish type.
		if( m_DamageInfo[Index].m_EffectTime == 0 ){
			if( m_DamageInfo[Index].m_Type == 200 ){ // 行動遅延
				if( isNormalSkill == 0 ){
					CharacterData character = new CharacterData();
					character.SetCopyCharacterData( m_CommonData.PartyCharacter[m_PartyMenuManager.GetActiveSkillUseMember()] );
					CalcSkillData calcSkill = new CalcSkillData();
					calcSkill.SetCopyCalcSkillData( character.GetPossessActiveSkill(0).calcData );
					for( int i=0; i<m_BattleEnemyData.Length; i++){
						m_BattleEnemyData[i].m_ActionRemnantTurn += calcSkill.Value;
						m_EnemyObjectScript[i].SetActionRemnantTurn( m_BattleEnemyData[i].m_ActionRemnantTurn );
					}
				}
			} else if ( m_DamageInfo[Index].m_Type == 210 ){
				if( isNormalSkill == 0 ){
					CharacterData character = new CharacterData();
					character.SetCopyCharacterData( m_CommonData.PartyCharacter[m_PartyMenuManager.GetActiveSkillUseMember()] );
					CalcSkillData calcSkill = new CalcSkillData();
					calcSkill.SetCopyCalcSkillData( character.GetPossessActiveSkill(0).calcData );
					for( int i=0; i<m_BattleEnemyData.Length; i++){
						m_BattleEnemyData[i].DebuffValue[0] += calcSkill.Value;
						m_BattleEnemyData[i].DebuffTurn[0] += character.GetPossessActiveSkill(0).EfficacyTurn;
					}
				}
			} else if( m_DamageInfo[Index].m_Type == 100 ||
			           m_DamageInfo[Index].m_Type == 101 ){ 
				m_PartyMenuManager.StartHPHealEffect( m_DamageInfo[Index].m_PlayerDamageValue );
			} else {
				int TempDamage = 0;
				for( int i=0; i < m_BattleEnemyData.Length; i++ ){
					if( m_DamageInfo[Index].m_DamageValue[i] >= 0 ){
						m_BattleEnemyData[i].m_HP -= m_DamageInfo[Index].m_DamageValue[i];
						EnemyHPAid(i);
						TempDamage += m_DamageInfo[Index].m_DamageValue[i];
					}					
				}
// ドレインなら回復する
// 自壊だったら勝手に死んでくれ
				if( JudgeDrain( m_DamageInfo[Index].m_Type ) == 1 ){
					m_PartyMenuManager.StartHPHealEffect( TempDamage );
				} else if( JudgePerish( m_DamageInfo[Index].m_Type ) == 1 ){
					int TempDamageValue = m_CommonData.PlayerHP - 1;
					m_PartyMenuManager.StartDamageEffect( TempDamageValue );
				}
			}
			// Marking -1 keeps the entry from applying again and lets JudgeDamageEffectEnd count
			// it as done.
			m_DamageInfo[Index].m_EffectTime = -1;
		}
		// HP gauges of all occupied slots are refreshed on every call, not only when an entry
		// applied.
		for( int i=0; i<5; i++ ){
			if( m_BattleEnemyData[i].m_CharacterID != -1 ){
				m_EnemyObjectScript[i].SetHPGauge( (float)m_BattleEnemyData[i].m_HP / (float)m_BattleEnemyData[i].m_HPMax );					
			}
		}
	}

	/// <summary>
	/// Virtual hook; the default clamps HP at 0 after damage.
	/// </summary>
	protected virtual void EnemyHPAid( int i ){
		if( m_BattleEnemyData[i].m_HP < 0 ){
			m_BattleEnemyData[i].m_HP = 0;
		}
	}

	private void JudgeDeadEffectStart(){
		// Only enemies newly at 0 HP and not yet marked dead start their death effect. A dead
		// target is deselected, and a dropping enemy starts the egg delay.
		for( int i=0; i<m_BattleEnemyData.Length; i++){
			if(   m_BattleEnemyData[i].m_CharacterID != -1 && 
			      m_BattleEnemyData[i].m_HP <= 0 &&
			      m_BattleEnemyData[i].m_Dead == 0 ){
				m_BattleEnemyData[i].SetDeadEffectTime();
				if( m_SelectEnemy ==  i ){
					m_SelectEnemy = -1;
				}
				if( m_BattleEnemyData[i].m_Drop == 1 ){
					EggDispWaitTime = EGG_DISP_WAIT_TIME;
				}
			}
		}
	}

	private void DeadReflection(){
		// Death is final from here on: m_Dead makes later damage calculation skip the enemy.
		for( int i=0; i<m_BattleEnemyData.Length; i++){
			if( m_BattleEnemyData[i].m_HP <= 0 ){
				m_BattleEnemyData[i].m_Dead = 1;
			}
		}	
	}

	private void AdvanceDeadEffect(){
		for( int i=0; i<m_BattleEnemyData.Length; i++){
			m_BattleEnemyData[i].DeadEffect();
		}
	}

	private int JudgeDeadEffectEnd(){
		// Returns 0 while any death effect is running, then counts the egg delay down, one frame
		// per call, before reporting the end.
		for( int i=0; i<m_BattleEnemyData.Length; i++){
			if( m_BattleEnemyData[i].m_DeadEffectTime > 0 ){
				return(0);
			}
		}
		// たまごが出る演出をディレイさせるため
		if( EggDispWaitTime > 0 ){
			EggDispWaitTime--;
			return(0);
		}
		return(1);
	}

	private int JudgeExistenceEnemy(){
		// 1 if any slot has HP above 0.
		for( int i=0; i<m_BattleEnemyData.Length; i++){
			if( m_BattleEnemyData[i].m_HP > 0 ){
				return(1);
			}
		}
		return(0);
	}

	private void SetEnemyParty(){
		// Copies each listed member into its slot; slots listed as -1 keep their reset data.
		// SetEnemyParameter then lays out and rolls drops.
		EnemyGroup encountEnemy = new EnemyGroup();
		encountEnemy.SetCopyEnemyGroup( m_LoadedData.GetEnemyGroup( m_CommonData.EncountID ) );
		for( int i = 0; i < 5; i++ ){
			if( encountEnemy.Member[i] != -1 ){
				m_BattleEnemyData[i].SetCopyEnemyData( m_LoadedData.GetEnemy( encountEnemy.Member[i] ) );			
			}
		}
		SetEnemyParameter();
	}

	/* 敵が全員アクションのエフェクト待ちしてる限り全滅しない限りfalseを返す
	 * それ以外はtrueを返す
	 */ 
	private int JudgeEnemyActionEffectEnd(){
		// Returns 0 while any present, living enemy whose countdown reached 0 still has an action
		// frame of 0 or more; MoveEnemyAction sets it to -1 when its hit lands.
		for( int i = 0; i < m_BattleEnemyData.Length; i++ ){
			if( m_BattleEnemyData[i].m_ActionRemnantTurn == 0 &&
			    m_BattleEnemyData[i].m_ActionEffectTime > -1 &&
			    m_BattleEnemyData[i].m_HP > 0 &&
			    m_BattleEnemyData[i].m_CharacterID > -1 ){
				return(0);
			}
		}
		return(1);
	}

	/* 以下の処理を行う
	 * 敵のモーション
	 * 敵が攻撃したらのプレイヤーのリアクション込みのダメージ処理
	 * 両方共ダメージEffect完全終了まで続く
	 */
	private void MoveEnemyAction(){
		// Only the first enemy still acting advances each frame, so enemy attacks play one after
		// another. The motion starts at frame 17, and at frame 0 the attack is reduced by the
		// player's damage-cut buff for that enemy's element and applied.
		for( int i=0; i<m_BattleEnemyData.Length; i++ ){
			if( m_BattleEnemyData[i].ActionEffect() == 1 ){
				if( m_BattleEnemyData[i].m_ActionEffectTime == 17 ){
					m_EnemyObjectScript[i].SetActionMove();
				}
				m_EnemyObjectScript[i].ActionMoving();
				if( m_BattleEnemyData[i].m_ActionEffectTime <= 6 && m_BattleEnemyData[i].m_ActionEffectTime == 0 ){
					int DamageValue = m_BattleEnemyData[i].m_AttackDamage;
					DamageValue = m_CommonData.EnemyAttackDamageCutBuff( DamageValue, m_BattleEnemyData[i].m_Element );
					ReflectionPlayerDamage(DamageValue);
					// プレイヤーにダメージ反映して行動フレームを無効化
					m_BattleEnemyData[i].m_ActionEffectTime = -1;
				}
				break;
			}
		}
	}

	/// <summary>
	/// Virtual hook; the default plays the player damage effect, which lowers HP.
	/// </summary>
	protected virtual void ReflectionPlayerDamage( int DamageValue ){
		m_PartyMenuManager.StartDamageEffect(DamageValue);
	}

	private int JudgeBattleEnd(){
		// A win is checked before the player's HP, so killing the last enemy wins even if HP is 0.
		if( JudgeExistenceEnemy() == 0 ){
			return(1);
		} else if( m_CommonData.PlayerHP <= 0 ){
			return(2);
		} else {
			return(0);
		}
	}

	private void AddDamageInfomation( DamageInfo newDamageInfo ){
		// Copies into the first free entry; when all 50 are in use the new entry is not stored.
		for( int i=0; i<m_DamageInfo.Length; i++ ){	
			if( m_DamageInfo[i].m_Type == -1 ){
				m_DamageInfo[i].SetCopyDamageInfo( newDamageInfo );
				break;
			}
		}
	}

	// カードを所定の場所に戻す
	private void GoHomeAllCard(){
		// Asks each hand card to move toward its home; called every frame while cards may be out
		// of place.
		for( int i=0; i<m_HandCard.Length; i++ ){
			m_HandCard[i].GoHome();
		}
	}

	private void SetNormalSkillDamage(){
		// The combo percent starts at 75 and gains 25 per rainbow heal and per skill use before
		// any damage is computed, so every hit this turn shares it. Example: one heal and three
		// skill uses give 75 + 25 + 75 = 175, or 1.75 times damage.
		int TimeSetStart = 75;
		DamageInfo newData = new DamageInfo();
		newData.SetDefault();
		int TargetDefault = 0;
// 心身回復計算
		for( int i=0; i<5; i++ ){
			int CountRainbow = 0;
			for( int j=0; j<5; j++ ){
				if( m_HandCardPlace[i].m_Element[j] == 6 ){
					CountRainbow++;
				}
			}
			if( CountRainbow >= 2 ){
				TimeSetStart += 25;
				CalcSkillData newSkillData = new CalcSkillData();
				newSkillData.SetDefault();
				newSkillData.SetCopyCalcSkillData( m_CommonData.GetHealSkillData( CountRainbow )
				                                  );
				newData.m_UseMember = 0;
				newData.m_PlayerDamageWeak = 100;
				newData.m_Type = 101;
				int Value;
				int Weak = 100;
				Value = CalcCorrection( m_CommonData.PlayerHPMax, newSkillData.Value, 100 );
				newData.m_UseSkillName = newSkillData.Name;
				newData.m_PlayerDamageValue = Value;
				newData.m_PlayerDamageWeak = Weak;
				newData.m_Element = 6;
				newData.m_Place = i;
				newData.m_EffectID = newSkillData.EffectID;
				AddDamageInfomation( newData );
				newData.SetDefault();				
			}
		}
// 発動スキル数に応じて補正値を加算
		for( int i=0; i<m_UseNormalSkill.Length; i++ ){
			CharacterData character = new CharacterData();
			character.SetCopyCharacterData( m_CommonData.PartyCharacter[i] );
			for( int j=0; j<5; j++ ){
				for( int k=0; k<m_UseNormalSkill[i].GetSkillInfoLength(j); k++ ){
					int CountSkillNum = m_UseNormalSkill[i].GetSkillInfo(j,k);
					if( CountSkillNum != -1 ){
						TimeSetStart += 25;
					}
				}
			}
		}

		// Enemy copies track HP within this calculation, so later single-target hits move on from
		// enemies already killed this turn without touching real HP.
		BattleEnemyData[] TempBattleEnemyData = new BattleEnemyData[5];
		for( int i=0; i<TempBattleEnemyData.Length; i++ ){
			TempBattleEnemyData[i] = new BattleEnemyData();
			TempBattleEnemyData[i].SetCopyEnemyData( m_BattleEnemyData[i] );
		}
// 多人数攻撃部分　多人数は単体がしんだら攻撃できない。単体攻撃が複数入っている場合は単体＞バフ＞多人数順で計算するようにする。
		for( int TargetCount=2; TargetCount>=0; TargetCount-- ){
			for( int PartyCharacter=0; PartyCharacter<m_UseNormalSkill.Length; PartyCharacter++ ){
				CharacterData character = new CharacterData();
				character.SetCopyCharacterData( m_CommonData.PartyCharacter[PartyCharacter] );
				for( int CardPlaceNum=0; CardPlaceNum<5; CardPlaceNum++ ){
					int OverBoostResult = 100;
					if( m_HandCardPlace[CardPlaceNum].m_IsBoost == 1 ){
						OverBoostResult = 150;
					}
					for( int SkillCount=0; SkillCount<m_UseNormalSkill[PartyCharacter].GetSkillInfoLength(CardPlaceNum); SkillCount++ ){
						int CountSkillNum = m_UseNormalSkill[PartyCharacter].GetSkillInfo(CardPlaceNum,SkillCount);
						if( CountSkillNum != -1 ){
							CalcSkillData calcSkillData = new CalcSkillData();
							calcSkillData.SetCopyCalcSkillData( character.PossessNormalSkill[CountSkillNum].calcData );
							int Target = calcSkillData.Target;
							if( TargetCount == Target ){
								int EffectID = calcSkillData.EffectID;
								int UseMember = PartyCharacter;
								newData.m_Type = calcSkillData.Type;
								newData.m_EffectID = EffectID;
								newData.m_UseMember = UseMember;
								newData.m_UseSkillName = calcSkillData.Name;
								newData.m_Place = CardPlaceNum;
								newData.m_Element = calcSkillData.Element;
								int RepeatNum = 1;
								if( Target == 1 ){
									RepeatNum = 5;
								}
								for( int Num = 0; Num < RepeatNum; Num++ ){
									int Index = JudgeDamageTarget( Num, Target );
									if( Index != -1 ){
										// With no chosen target, a single-target hit aimed at a
										// slot already at 0 simulated HP moves to the first enemy
										// left alive. If none is left it goes back to
										// TargetDefault, the last slot it hit.
										if( m_SelectEnemy == -1 &&
										    Target == 0 &&
										    TempBattleEnemyData[Index].m_HP <= 0 ){
											for( int i=0; i<5; i++ ){
												if( TempBattleEnemyData[i].m_HP > 0 && TempBattleEnemyData[i].m_CharacterID != -1 ){
													Index = i;
													break;
												} else if( i == 4 ){
													Index = TargetDefault;
													break;
												}
												if( TempBattleEnemyData[i].m_CharacterID != -1 && TempBattleEnemyData[i].m_Dead == 0 ){
													TargetDefault = i;
												}
											}
										}
										TargetDefault = Index;
										// Enemies dead before this turn are skipped; an all-enemy
										// skill fills one entry with a value per slot, and unhit
										// slots keep their default value.
										if( TempBattleEnemyData[Index].m_CharacterID != -1 &&
										    TempBattleEnemyData[Index].m_Dead == 0 ){
											int DamageValue;
											int Weak = GetElementCorrection( calcSkillData.Element
											                                ,TempBattleEnemyData[Index].m_Element );
											int isDrain = JudgeDrain( calcSkillData.Type );
											DamageValue = CalcSkillDamage( calcSkillData,
											                               TempBattleEnemyData[Index],
											                               character,
											                               TimeSetStart,
											                               Weak,
											                               isDrain,
											                               OverBoostResult );
// エネミー、攻撃側問わず表示するので変更する
											newData.m_DamageValue[Index] = DamageValue;
											newData.m_DamageWeak[Index] = Weak;
// 計算用なので
											TempBattleEnemyData[Index].m_HP -= DamageValue;
											if( TempBattleEnemyData[Index].m_HP < 0 ){
												TempBattleEnemyData[Index].m_HP = 0;
											}
										}
									} else {
										// Player-side skills are computed against a default enemy
										// with weakness 100 and stored as the player value.
										BattleEnemyData TempEnemyData = new BattleEnemyData();
										TempEnemyData.SetDefault();
										int DamageValue;
										int Weak = 100;
										int isDrain = 0;
										DamageValue = CalcSkillDamage( calcSkillData,
										                               TempEnemyData,
										                               character,
										                               TimeSetStart,
										                               Weak,
										                               isDrain,
										                               OverBoostResult );
										newData.m_PlayerDamageValue = DamageValue;
										newData.m_PlayerDamageWeak = Weak;
									}
								}
								AddDamageInfomation( newData );
								newData.SetDefault();
							}
						}
					}
				}
			}
		}
	}
	
	private void SetActiveSkillDamage(){
		// The cooldown is charged before anything else. Buff types (300 and above) and type 110 go
		// through InvokeBuff, and a 0 result returns with no queue entry, so the damage step ends
		// at once. Otherwise one entry is queued with combo and boost both 100; types of 200 and
		// above deal no enemy damage.
		m_CommonData.PartyCharacter[m_PartyMenuManager.GetActiveSkillUseMember()].PossessActiveSkill[0].InvokeRemnantTurnCharge();
		DamageInfo newData = new DamageInfo();
		newData.SetDefault();
		CharacterData character = new CharacterData();
		character.SetCopyCharacterData( m_CommonData.PartyCharacter[m_PartyMenuManager.GetActiveSkillUseMember()] );
		CalcSkillData calcSkill = new CalcSkillData();
		calcSkill.SetCopyCalcSkillData( character.GetPossessActiveSkill(0).calcData );

		if( calcSkill.Type >= 300 || 
			calcSkill.Type == 110 ){
			if( InvokeBuff( calcSkill.Type, calcSkill.Value, calcSkill.Element, character.GetPossessActiveSkill(0).EfficacyTurn ) == 0 ){
				return;
			}
		}
		int OverBoostResult = 100;
		BattleEnemyData[] TempBattleEnemyData = new BattleEnemyData[5];
		for( int i=0; i<TempBattleEnemyData.Length; i++ ){
			TempBattleEnemyData[i] = new BattleEnemyData();
			TempBattleEnemyData[i].SetCopyEnemyData( m_BattleEnemyData[i] );
		}
		int Target = calcSkill.Target;
		int EffectID = calcSkill.EffectID;
		int UseMember = m_CommonData.OpenSkillWindow;
		newData.m_Type = calcSkill.Type;
		newData.m_EffectID = EffectID;
		newData.m_UseMember = UseMember;
		newData.m_Element = calcSkill.Element;
		newData.m_UseSkillName =calcSkill.Name;
		int RepeatNum = 1;
		if( Target == 1 ){
			RepeatNum = 5;
		}
		for( int Num = 0; Num < RepeatNum; Num++ ){
			// Same single-target fallback as the normal path, except that with no living enemy
			// left it falls back to slot 0.
			int Index = JudgeDamageTarget( Num, Target );
			if( Index != -1 ){
				if( m_SelectEnemy == -1 &&
				    Target == 0 &&
				    TempBattleEnemyData[Index].m_HP <= 0 ){
					for( int i=0; i<5; i++ ){
						if( TempBattleEnemyData[i].m_HP > 0 && TempBattleEnemyData[i].m_CharacterID != -1 ){
							Index = i;
							break;
						} else if( i == 4 ){
							Index = 0;
							break;
						}
					}
				}
				if( TempBattleEnemyData[Index].m_CharacterID != -1 &&
				    TempBattleEnemyData[Index].m_Dead == 0 &&
				    calcSkill.Type < 200 ){
					int DamageValue;
					int Weak = GetElementCorrection( calcSkill.Element
					                                ,TempBattleEnemyData[Index].m_Element );
					int isDrain = JudgeDrain( calcSkill.Type );
					DamageValue = CalcSkillDamage( calcSkill,
					                               TempBattleEnemyData[Index],
					                               character,
					                               100,
					                               Weak,
					                               isDrain,
					                               OverBoostResult );
					newData.m_DamageValue[Index] = DamageValue;
					newData.m_DamageWeak[Index] = Weak;
				}
			} else {
				BattleEnemyData TempEnemyData = new BattleEnemyData();
				TempEnemyData.SetDefault();
				int DamageValue;
				int Weak = 100;
				int isDrain = 0;
				DamageValue = CalcSkillDamage( calcSkill,
				                              TempEnemyData,
				                              character,
				                              100,
				                              Weak,
				                              isDrain,
				                              OverBoostResult );
				newData.m_PlayerDamageValue = DamageValue;
				newData.m_PlayerDamageWeak = Weak;
			}
		}
		AddDamageInfomation( newData );
	}

	private int InvokeBuff( int Type, int Value, int Element, int EfficacyTurn ){
		// Returns 1 when the caller should still queue an entry. Types 310 to 314 change hand
		// elements and return 0. Types 320 and 330 are stored as active buffs for EfficacyTurn
		// turns. Type 300 adds Value × 30 frames to the card-move budget, and 110 heals SP by
		// Value.
		int Result = 0;
		if( 310 <= Type &&
		   Type <= 314 ){
			JudgeElementChange( Type, Element );
		} else if( Type == 320 ||
		          Type == 330 ){
			m_CommonData.AddActiveBuff( Type, Value, Element, EfficacyTurn );
			Result = 1;
		} else {
			switch( Type ){
			case 300:
				CardMoveTime += Value * 30;
				Result = 1;
				break;
				// 単純スキルだけどアフェクトが別なので
			case 110:
				m_PartyMenuManager.StartSPHealEffect(Value);
				Result = 1;
				break;
			}
		}
		return( Result );
	}

	private void JudgeElementChange( int Type, int Element ){
		// Picks which hand elements change. 310 turns one fixed element into Element (0 from 1, 1
		// from 2, 2 from 0, 3 from 4, 4 and 5 from 3). 311 turns rainbow (6) into Element, 312
		// turns Element into rainbow, 313 turns every card into Element, and 314 rerolls every
		// card.
		int BeforeElement = -1;
		int AfterElement = -1;
		switch( Type ){
		case 310:
			AfterElement = Element;
			switch( Element )
			{
			case 0:
				BeforeElement = 1;
				break;
			case 1:
				BeforeElement = 2;
				break;
			case 2:
				BeforeElement = 0;
				break;
			case 3:
				BeforeElement = 4;
				break;
			case 4:
				BeforeElement = 3;
				break;
			case 5:
				BeforeElement = 3;
				break;
			}
			break;
		case 311:
			BeforeElement = 6;
			AfterElement = Element;
			break;
		case 312:
			BeforeElement = Element;
			AfterElement = 6;
			break;
		case 313:
			BeforeElement = 7;
			AfterElement = Element;
			break;
			
		case 314:
			BeforeElement = 7;
			AfterElement = 7;
			break;
		}
		if( BeforeElement != -1 &&
		    AfterElement != -1 ){
			ElementChange( BeforeElement, AfterElement );
		}
	}

	private void ElementChange( int BeforeElement, int AfterElement ){
		// Before element 7 matches every card, and after element 7 rolls 0 to 6, since the integer
		// Random.Range excludes its maximum. Sprites catch up in SetHandCardObjectParameter
		// through the element cache.
		for( int i=0; i<5; i++ ){
			if( m_HandCard[i].m_Element == BeforeElement || BeforeElement == 7 ){
				if( AfterElement == 7 ){
					m_HandCard[i].m_Element = 
						UnityEngine.Random.Range( 0, 7 );
				} else {
					m_HandCard[i].m_Element = AfterElement;
				}
			}
		}
	}

	private int JudgeDrain( int Type ){
		// 自害と差が出したいからこの計算になってるよ
		if( Type / 10 == 2 ){
			return(1);
		}
		return(0);
	}

	private int JudgePerish( int Type ){
		// Perish is the tens digit 1, e.g. types 10 to 19.
		if( Type / 10 == 1 ){
			return(1);
		}
		return(0);
	}

	private int JudgeDamageTarget( int Index, int Target ){
		// Target 2 returns -1 for the player side, 1 returns the loop index so an all-enemy skill
		// hits slots 0 to 4, and 0 returns the chosen enemy or slot 0.
		if( Target == 2 ){
			return(-1);
		}
		if( Target == 1 ){
			return(Index);
		} else {
			if( m_SelectEnemy == -1 ){
				return(0);
			} else {
				return(m_SelectEnemy);
			}
		}
	}

	private int CalcSkillDamage( CalcSkillData CalcSkill,
	                            BattleEnemyData EnemyData,
	                            CharacterData CharaData,
	                            int Combo,
	                            int Weak,
	                            int isDrain,
	                            int BoostCorrection ){
		// Player-side results: type 0 gives HP − 1, 101 gives a percent of max HP, 100 gives the
		// value scaled by boost, and other types give 0. Against enemies the last digit of Type
		// picks the formula: 2 scales the value by weakness and boost, 3 takes a percent of the
		// enemy's max HP, 0 scales attack by the skill value and 1 uses the value directly.
		int Type = CalcSkill.Type;
		if( CalcSkill.Target == 2 ){
			if( Type == 0 ){
				return( m_CommonData.PlayerHP - 1 ); 
			} else if( Type == 101 ){
				return(	CalcCorrection( m_CommonData.PlayerHPMax, CalcSkill.Value, 100 ) );
			} else if( Type == 100 ){ 
				return( CalcCorrection( CalcSkill.Value, BoostCorrection, 100 ) );
			}
		} else {
			int CalcResult = 0;
			int BoostModificationCalc = Type % 10;
			if( BoostModificationCalc == 2 ){ // TO_ENEMY_DRAIN
				CalcResult = CalcCorrection( CalcSkill.Value, Weak, 100 );
				CalcResult = CalcCorrection( CalcResult, BoostCorrection, 100 );
				if( m_CommonData.ActiveBuff[CharaData.Element] > 0 &&
				   m_CommonData.ActiveBuffTurn[CharaData.Element] > 0 ){
					CalcResult = CalcCorrection( CalcResult, m_CommonData.ActiveBuff[CharaData.Element], 100 );
				}
			} else if( BoostModificationCalc == 3 ){ // TO_ENEMY_PERISH
				CalcResult = CalcCorrection( EnemyData.m_HPMax, CalcSkill.Value, 100 );
				CalcResult = CalcCorrection( CalcResult, BoostCorrection, 100 );
 			} else {
				// Attack and fixed damage go through boost, weakness and combo, then defense
				// (lowered by an active debuff) is subtracted. Example: attack 200, value 150,
				// boost 150, weak 200, combo 175 and defense 50 give 300, 450, 900, 1575, then
				// 1525.
				int Attack = CharaData.Attack;
				int Skill = CalcSkill.Value;
				int Defense = EnemyData.m_Defense;
				if( EnemyData.DebuffValue[0] > 0 &&
				   EnemyData.DebuffTurn[0] > 0 ){
					Defense = CalcCorrection( Defense, EnemyData.DebuffValue[0], 100 );
				}
				if( BoostModificationCalc == 0 ){ // TO_ENEMY_ATTACK
					CalcResult = CalcCorrection( Attack, Skill, 100 );
				} else if( BoostModificationCalc == 1 ){ // TO_ENEMY_DAMAGE
					CalcResult = Skill;
				}
				CalcResult = CalcCorrection( CalcResult, BoostCorrection, 100 );
				CalcResult = CalcCorrection( CalcResult, Weak, 100 );
				CalcResult = CalcCorrection( CalcResult, Combo, 100 );
				CalcResult -= Defense;
				if( m_CommonData.ActiveBuff[CharaData.Element] > 0 &&
				   m_CommonData.ActiveBuffTurn[CharaData.Element] > 0 ){
					CalcResult = CalcCorrection( CalcResult, m_CommonData.ActiveBuff[CharaData.Element], 100 );
				}
			}
			// Results are kept between 1 and 9999999, and drain cannot take more than the enemy's
			// current HP.
			if( CalcResult < 1 ){
				CalcResult = 1;
			} else if ( CalcResult > 9999999 ) {
				CalcResult = 9999999;
			}
			// ドレインなら体力よりも大きいダメージはとれない
			if( isDrain == 1 && EnemyData.m_HP < CalcResult ){
				CalcResult = EnemyData.m_HP;
			}
			return( CalcResult );				
		}
		return(0);
	}

	private int CalcCorrection( int Value, int Correction, int CorrectionRate ){
		// Computes Value × Correction / CorrectionRate by splitting off the remainder so the
		// product stays small. Example: (1234, 150, 100) gives 12 × 150 = 1800 plus 34 × 150 / 100
		// = 51, for 1851. Results cap at 9999999, while a Correction of 100 returns Value
		// unchanged.
		if( Correction > 100 && Value >= 9999999 ){
			return(9999999);
		} else if ( Correction != 100 ) {
			int DividedValue, RemndVal, Result;
			DividedValue = Value / CorrectionRate;
			RemndVal = Value % CorrectionRate;
			DividedValue *= Correction;
			RemndVal = RemndVal * Correction / CorrectionRate;
			Result = DividedValue + RemndVal; 
			if( Result >= 9999999 ){
				return(9999999);
			} else {
				return(Result);
			}
		} else {
			return(Value);
		}
	}

	/* 敵がプレイヤーに攻撃する際の計算
	 */
	private int CalcEnemyAttackDamage( int EnemyIndex, int Weak ){
		// The enemy's attack scaled by the weakness percent, at least 1; computed once per battle
		// in SetEnemyParameter.
		int Result = 0;
		BattleEnemyData EnemyData = new BattleEnemyData();
		EnemyData.SetCopyEnemyData( m_BattleEnemyData[EnemyIndex] );
		Result = CalcCorrection( EnemyData.m_Attack, Weak, 100 );
		if( Result <= 0 ){
			Result = 1;
		}		
		return(Result);
	}
	private int GetElementCorrection( int AttackElement, int DefenseElement ){
		// Returns a percent: 200 for a strong match, 50 for a weak one, 100 otherwise. Elements 0,
		// 1 and 2 form a cycle (0 beats 2, 1 beats 0, 2 beats 1), 3 and 4 each score 200 on the
		// other, and the other elements always give 100.
		switch( AttackElement )
		{
		case 0:
			if( DefenseElement == 2 ){
				return(200);
			} else if( DefenseElement == 1 ) {
				return(50);
			}
			break;
		case 1:
			if( DefenseElement == 0 ){
				return(200);
			} else if( DefenseElement == 2 ) {
				return(50);
			}
			break;
		case 2:
			if( DefenseElement == 1 ){
				return(200);
			} else if( DefenseElement == 0 ) {
				return(50);
			}
			break;
		case 3:
			if( DefenseElement == 4 ){
				return(200);
			}
			break;
		case 4:
			if( DefenseElement == 3 ){
				return(200);
			}
			break;
		}
		return(100);
	}

	private void EnemyDamageEffectSet( int Index ){
		// Starts the hit motion on every enemy that takes positive damage from this entry.
		for( int i=0; i<5; i++ ){
			if( m_DamageInfo[Index].m_DamageValue[i] > 0 ){
				m_EnemyObjectScript[i].SetDamageMove();
			}
		}
	}

	private void AttackEffectSet( DamageInfo newData ){
		// Effect ID 0 is placed over the last enemy taking positive damage, 50 units above it; ID
		// 2 at (230, 570); any other ID at (230, 230).
		int Effector = 0;
		if( newData.m_EffectID == 0 ){
			for( int i=0; i<5; i++ ){
				if( newData.m_DamageValue[i] > 0 ){
					Effector = i;
				}
			}
		} else {
			Effector = 2;
		}
		float PosX = 0f;
		float PosY = 0f;
		if( newData.m_EffectID == 2 ){
			PosX = 230;
			PosY = 570;
		} else if ( newData.m_EffectID == 0 ){
			PosX = m_BattleEnemyData[Effector].m_PositionX;
			PosY = m_BattleEnemyData[Effector].m_PositionY - 50f;
		} else {
			PosX = 230;
			PosY = 230;
		}
		m_PositionData.ConversionPosition( ref PosX, ref PosY );
		attackEffectObject.transform.localPosition = new Vector3 ( PosX, PosY, 0f );
		attackEffectScript.SetParam( newData.m_EffectID, newData.m_Element );
	}

	private void EnemyDamageEffect( int Index ){
		// Advances the hit motion of every living enemy on each frame an entry advances.
		for( int i=0; i<5; i++ ){
			if( m_BattleEnemyData[i].m_Dead == 0 && m_BattleEnemyData[i].m_CharacterID != -1){
				m_EnemyObjectScript[i].DamageMoving();
			}
		}
	}
	
	// ドロップする敵を確率で決めるw
	private int JudgeDropEnemy(){
		// First rolls 0 to 99 against the group's drop percent, then picks a member weighted by
		// each member's m_Drop value. Example: weights {0, 3, 1, 0, 0} give a total of 4; a roll
		// of 0 to 2 picks slot 1 and a roll of 3 picks slot 2. Returns -1 when there is no drop.
		int ReturnValue = -1;
		EnemyGroup ThisEncountGroup = new EnemyGroup();
		ThisEncountGroup.SetCopyEnemyGroup( m_LoadedData.GetEnemyGroup( m_CommonData.EncountID ) ); 
		int ExistDropRandom = UnityEngine.Random.Range( 0, 100 );
		if( ExistDropRandom < ThisEncountGroup.DropPercent ){
			int Total = 0;
			for( int i=0; i<5; i++ ){
				Total += m_LoadedData.GetEnemy( ThisEncountGroup.Member[i] ).m_Drop;
			}
			ExistDropRandom = UnityEngine.Random.Range( 0, Total );
			for( int i=0; i<5; i++ ){
				ExistDropRandom -= m_LoadedData.GetEnemy( ThisEncountGroup.Member[i] ).m_Drop;
				if( ExistDropRandom < 0 ){
					ReturnValue = i;
					break;
				}
			}
		}
		return( ReturnValue );
	}

	private void SetEnemyParameter(){
		// Per occupied slot: sets the drop flag, places the enemy at x 50 + 90·i, y 280 (slots 1
		// and 3 move 45 units outward for size ID 1), and precomputes its attack against the first
		// party member's element. Draw depth from back to front is slot 2, 1, 3, 0, 4.
		int DropMember = JudgeDropEnemy();
		for( int i=0; i<5; i++ ){
			if( m_BattleEnemyData[i].m_CharacterID != -1 ){
				if( DropMember == i ){
					m_BattleEnemyData[i].m_Drop = 1;
				} else {
					m_BattleEnemyData[i].m_Drop = 0;
				}
				m_EnemyObjectScript[i].SetDrop(m_BattleEnemyData[i].m_Drop);
				m_EnemyObjectScript[i].SetHPGauge( (float)m_BattleEnemyData[i].m_HP / (float)m_BattleEnemyData[i].m_HPMax );
				float DispCorrect = 0f;
				int GraphicEgg = FieldAndBattle.CalcClass.GetEnemyGraphicSizeID( m_BattleEnemyData[i].m_GraphicName ); 
				if( GraphicEgg == 1 ){
					if( i == 1 ){
						DispCorrect = -45;
					} else if ( i == 3 ){
						DispCorrect = 45;
					}
				}
				m_BattleEnemyData[i].m_PositionX = 50f + 90f * i + DispCorrect;
				m_BattleEnemyData[i].m_PositionY = 280;
				int Defense = GetElementCorrection( m_BattleEnemyData[i].m_Element,
			                                   m_CommonData.PartyCharacter[0].Element );
				m_BattleEnemyData[i].m_AttackDamage = CalcEnemyAttackDamage( i, Defense );
				m_BattleEnemyData[i].m_AttackWeak = Defense;

				SetActionRemnantTurn( i );

				float SetPosX = m_BattleEnemyData[i].m_PositionX;
				float SetPosY = m_BattleEnemyData[i].m_PositionY;
				m_PositionData.ConversionPosition( ref SetPosX, ref SetPosY );
				int DepthCorrection = 4005;
				switch( i )
				{
				case 0:
					DepthCorrection += 3;
					break;
				case 1:
					DepthCorrection++;
					break;
				case 2:
					DepthCorrection = DepthCorrection;
					break;
				case 3:
					DepthCorrection += 2;
					break;
				case 4:
					DepthCorrection += 4;
					break;
				}
				UIAtlas atlas = FieldAndBattle.AtlasData.Single.GetEnemyAtlas(m_BattleEnemyData[i].m_GraphicName);
				int GraphicSizeID = FieldAndBattle.CalcClass.GetEnemyGraphicSizeID( m_BattleEnemyData[i].m_GraphicName );
				int EggGraphicNumber = FieldAndBattle.CalcClass.GetEggGraphicNumber( m_BattleEnemyData[i].m_RareRank );
				m_EnemyObjectScript[i].SetPosition( SetPosX, SetPosY );
				m_EnemyObjectScript[i].SetSpriteName( m_BattleEnemyData[i].m_GraphicName, DepthCorrection,
				                                     m_BattleEnemyData[i].m_ActionRemnantTurn,
				                                     EggGraphicNumber,
				                                     atlas,
				                                     GraphicSizeID);
				// The graphic name is checked for "S" first, then "M", to pick the target marker
				// offset.
				if( m_BattleEnemyData[i].m_GraphicName.IndexOf( "S" ) >= 0 ){
					TargetCorrection[i] = 48f;
				} else if ( m_BattleEnemyData[i].m_GraphicName.IndexOf( "M" ) >= 0 ){
					TargetCorrection[i] = 80f;
				} else {
					TargetCorrection[i] = 121f;
				}
			}
		}
	}

	/// <summary>
	/// Virtual hook; by default each enemy starts a battle with its full action countdown.
	/// </summary>
	protected virtual void SetActionRemnantTurn( int Index ){
		m_BattleEnemyData[Index].m_ActionRemnantTurn = m_BattleEnemyData[Index].m_ActionRemnantTurnMax;
	}

	// エフェクト初期
	private void FadeInBattleWindows(){
		// Alpha is cos(90°·t/6) with integer math, where t runs 5 down to 0: t = 5 gives cos 75° ≈
		// 0.26, and 0 is forced to full alpha.
		m_BattleEffectObjects.SetActive (true);
		BattleWindowSprite.alpha = Mathf.Cos( StartAndEndEffectTime * 90 / 6 / 180f * Mathf.PI );
		PlayerWindowSprite.alpha = Mathf.Cos( StartAndEndEffectTime * 90 / 6 / 180f * Mathf.PI );
		if( StartAndEndEffectTime == 0 ){
			BattleWindowSprite.alpha = 1f;
			PlayerWindowSprite.alpha = 1f;
		}
	}

	// エフェクト終了
	private void FadeOutBattleWindows(){
		// Alpha is sin(90°·t/6): t = 5 gives sin 75° ≈ 0.97, and at 0 the windows are cleared and
		// the effect root is hidden.
		BattleWindowSprite.alpha = Mathf.Sin( StartAndEndEffectTime * 90 / 6 / 180f * Mathf.PI );
		PlayerWindowSprite.alpha = Mathf.Sin( StartAndEndEffectTime * 90 / 6 / 180f * Mathf.PI );
		if( StartAndEndEffectTime == 0 ){
			BattleWindowSprite.alpha = 0f;
			PlayerWindowSprite.alpha = 0f;
			m_BattleEffectObjects.SetActive (false);
		}
	}

	// getter
	public HandCard		GetHandCard( int Index )			{return( m_HandCard[Index] );									}
	public BattleEnemyData	GetBattleEnemyData( int Index ){return( m_BattleEnemyData[Index] );								}
	public UISprite			GetHandCardSprite( int Index )	{return( m_HandCardSprite[Index] );								}
	/// <summary>
	/// Lets a caller that has set a card's sprite itself update the cache, so
	/// SetHandCardObjectParameter leaves that sprite alone.
	/// </summary>
	public void SetBeforeElement( int Index, int Element ){m_BeforeHandCardElement[Index] = Element;
	}
}
