/*
 * Runs the field part of the game as a step machine: each MainLoop call refreshes touch input and
 * runs the method for the current m_FieldStep, which does one frame of work and may set the next
 * step. A floor is built from loaded area data into m_StageInfo, copied into the m_Mass grid and
 * pushed to a 5×5 grid of MassObjectScript visuals. Touches then open or use cells; enemy cells
 * lock their neighbours and start battles run by BattleManagerScript, and a key plus the door
 * advance the floor through ContinueManager. Start must run before the first MainLoop call, and
 * the AWAKE step runs Init before any other step.
 */
using UnityEngine;

public class FieldManager : MonoBehaviour {

	//プレハブ
	public GameObject EggOpenParticlePrefab;
	/// <summary>
	/// Played when an HP-recovery cell opens; SetMassParam passes it, the SP one or the money one
	/// as the "opened" prefab, and null for all other types.
	/// </summary>
	public GameObject HPRecoveryParticlePrefab;
	/// <summary>
	/// Surface prefab for every cell type except egg (5), enemy (4) and key (6), which each get
	/// their own prefab in SetMassParam.
	/// </summary>
	public GameObject PanelParticlePrefab;
	public GameObject PanelEnemyParticlePrefab;
	public GameObject PanelKeyParticlePrefab;
	public GameObject SPRecoveryParticlePrefab;
	public GameObject GetMoneyParticlePrefab;

//-----マネージャ

	private FieldAndBattle.CommonData m_CommonData = null;
	/// <summary>
	/// Set in Start rather than Init because MainLoop calls SettingTouchPosition on it before the
	/// AWAKE step has run Init.
	/// </summary>
	private FieldAndBattle.PositionData m_PositionData = null;
	private PartyMenuManager m_PartyMenuManager = null;
	private CommonMenuManager m_CommonMenuManager = null;
	private ContinueManager m_ContinueManager = null;
	private DropEnemyViewManager m_DropEnemyViewManager = null;
	private ClearManager m_ClearManager = null;
	/// <summary>
	/// Holds the area settings (cell counts, danger percentages, value ranges, enemy groups, drop
	/// candidates) that floor generation reads.
	/// </summary>
	private LoadedData m_LoadedData = null;
	private BattleRequestFriendManager m_BattleRequestFriendManager = null;

//-------------

//----FIELD に添付しているGameObject

	//マスオブジェクトを表示する親
	private GameObject MassObjects = null;
	//レディ演出で使うスプライトオブジェクト
	private GameObject ReadySpriteObject = null;
	//ゴー演出で使うスプライトオブジェクト
	private GameObject GoSpriteObject = null;

//------

	//フィールドのフェーズ
	protected int m_FieldStep = FIELD_STEP_AWAKE;

//フィールド ステップ

	protected const int FIELD_STEP_AWAKE = 0;
	/// <summary>
	/// The numeric values do not follow execution order: INVOKE_LEADERSKILL (30) runs between READY
	/// (21) and GO (22), and CLEAR (110) comes after RESULT (130); only the assignments in the step
	/// methods decide the order.
	/// </summary>
	protected const int FIELD_STEP_INIT = 1;
	protected const int FIELD_STEP_FLOOR_GENERATE = 10;
	protected const int FIELD_STEP_FLOOR_SET = 11;
	protected const int FIELD_STEP_START_WAIT = 20;
	protected const int FIELD_STEP_START_EFFECT_READY = 21;
	protected const int FIELD_STEP_INVOKE_LEADERSKILL = 30;
	protected const int FIELD_STEP_START_EFFECT_GO = 22;
	protected const int FIELD_STEP_START_EFFECT_READYGO_QUIT = 23;
	protected const int FIELD_STEP_START_EFFECT_END = 40;
	protected const int FIELD_STEP_WAIT = 50;
	protected const int FIELD_STEP_OPENING = 51;
	protected const int FIELD_STEP_OPENING_EFFECT_WAIT = 52;
	protected const int FIELD_STEP_ACTIVE_SKILL_JUDGE_USE = 60;
	protected const int FIELD_STEP_ACTIVE_SKILL_WINDOW = 61;
	protected const int FIELD_STEP_ACTIVE_SKILL_CUT_IN_EFFECT = 62;
	protected const int FIELD_STEP_ACTIVE_SKILL_DAMAGE = 63;
	protected const int FIELD_STEP_COMMONMENU_WAIT = 70;
	protected const int FIELD_STEP_BATTLE_WAIT = 80;
	protected const int FIELD_STEP_FIELDMENU_WAIT = 90;
	protected const int FIELD_STEP_FLOOR_PROGRESS_JUDGE = 100;
	protected const int FIELD_STEP_FLOOR_PROGRESS_EFFECT = 101;
	protected const int FIELD_STEP_FLOOR_PROGRESS = 102;
	protected const int FIELD_STEP_CLEAREFFECT = 120;
	protected const int FIELD_STEP_RESULT = 130;
	protected const int FIELD_STEP_REQUEST_FRIEND = 140;
	protected const int FIELD_STEP_CLEAR = 110;
	/// <summary>
	/// No case in MainLoop handles this value, so once FieldClearMain sets it, each MainLoop call
	/// only refreshes the touch position.
	/// </summary>
	protected const int FIELD_STEP_CLEAR_WAIT = 111;
	protected const int FIELD_STEP_BOSS_EFFECT_WAIT = 200;
	protected const int FIELD_STEP_PLAYER_EFFECT_END_WAIT = 300;
//----------

//---色んな変数
	//現在のフロアで獲得したキー数
	private int m_GetKey = 0;

	//フロアをクリアした
	private int FloorClear = 0;

	//フロア情報
	private StageInfomation m_StageInfo = null;
	//選択されたマス
	private int m_SelectMassX = -1;
	/// <summary>
	/// Both -1 means no cell is selected; JudgeSelectMass clears them on every wait-step call and
	/// sets them only when TouchState is 3 and the touch lies inside a cell.
	/// </summary>
	private int m_SelectMassY = -1;
	//エンカウント値 敵がいなければ-1
	private int EncountValue = -1;
//----------

//ドア

	private GameObject DoorObject = null;
	/// <summary>
	/// Reset by FloorInit on every floor set and told to open when a non-battle cell effect
	/// finishes while the key is held.
	/// </summary>
	private DoorObjectScript DoorScript = null;

//

//---演出用変数
	//リーダーときずなスキルの演出
	private int InvokedLeaderSkillFlag = 0;
	/// <summary>
	/// Frame counter for the leader skill sequence: at 0 the leader's cut-in starts, at 15 the
	/// friend's, and at 45 the step ends.
	/// </summary>
	private int LeaderSkillEffectTime = 0;
	//開始前演出
	private int StartEffectTime = 0;
//

//-----バトルマネージャ

	private BattleManagerScript m_BattleManager = null;

//------

//-----演出オブジェクト
	//クリア演出
	private ClearEffectScript clearEffect = null;
	//ボス演出
	private BossEffectObject bossEffect = null;
	//アクティブカットイン演出
	private GameObject ActiveSkillWindowObject = null;
	//リーダースキルカットイン演出
	private GameObject LeaderSkillWindowObject = null;
	
	//フェードイン用のオブジェクト
	private GameObject FadeObject = null;

	//リーダースキル演出プレハブ
	private GameObject m_LeaderSkillCutInPrefab = null;
	//アクティブスキル演出プレハブ
	private GameObject m_ActiveSkillCutInPrefab = null;

	//アクティブスキル演出の時間
	private int ActiveCutInTime = 0;
	//クリア演出中の時間
	private int ClearEffectTime;
	//ボス演出中の時間
	private int BossEffectTime;
//-------
	
	//フィールドマスの背景スプライト
	private UISprite StageBGSprite = null;
	
	//マスとマスオブジェクトをそれぞれ二次元配列
	private Mass [,] m_Mass = new Mass[5,5];
	/// <summary>
	/// Indexed [x, y] exactly like m_Mass, where x is the column (96 units wide) and y the row.
	/// </summary>
	private MassObjectScript[,] m_MassObjectScript = new MassObjectScript[5,5];
	
	public FieldManager(){
	}
	

	/// <summary>
	/// Only resets the step and fetches the position data; the rest of the setup waits for the
	/// first MainLoop call, which runs Init from the AWAKE step.
	/// </summary>
	void Start(){
		//CommonDataのポジションデータ類
		m_FieldStep = FIELD_STEP_AWAKE;
		// Throws if no "_PositionData" object with that component exists in the scene, since the
		// result is dereferenced at once.
		m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
	}

	//フェーズ内に入る前にしなければならない初期化
	protected virtual void Init(){
		// Both cut-in prefabs are instantiated again for every leader or active skill cut-in, so
		// they must be loaded here before the leader skill step.
		m_LeaderSkillCutInPrefab = Resources.Load ("Prefab/FieldAndBattle/EffectObject/LeaderSkillCutInObjects") as GameObject;
		m_ActiveSkillCutInPrefab = Resources.Load ("Prefab/FieldAndBattle/EffectObject/ActiveSkillCutInObjects") as GameObject;

		// LoadedData must already hold the area info, because FieldFloorGenerateMain reads it on
		// the step right after INIT.
		m_LoadedData = GameObject.Find("_LoadedData").GetComponent ( typeof(LoadedData)) as LoadedData;

		//共有データの取得
		m_CommonData = GameObject.Find("_CommonData").GetComponent<FieldAndBattle.CommonData>();

		//バトルマネージャをロードする
		BattleManagerLoad();

		//メニュー系のマネージャの取得
		//パーティメニュー系
		m_PartyMenuManager = GameObject.Find("PartyMenuManager").GetComponent<PartyMenuManager>();
		//共通メニューウインドウ系
		m_CommonMenuManager = GameObject.Find("CommonMenuManager").GetComponent<CommonMenuManager>();
		//コンティニューメニューウインドウ系
		m_ContinueManager = GameObject.Find("ContinueManager").GetComponent<ContinueManager>();
		//ドロップエネミービューマネージャー
		m_DropEnemyViewManager = (GameObject.Find("DropEnemyViewManager")).GetComponent<DropEnemyViewManager>();
		//クリアマネージャー
		m_ClearManager = (GameObject.Find("ClearManager")).GetComponent<ClearManager>();
		//バトルフレンドリクエストマネージャー
		m_BattleRequestFriendManager = (GameObject.Find ("BattleRequestFriendManager")).GetComponent<BattleRequestFriendManager>();

		//ドアオブジェクトをロードする
		DoorObject = GameObject.Find("DoorObject");
		// Every manager and object found in Init is dereferenced without a null check, so each
		// named object must exist in the scene.
		DoorScript = DoorObject.GetComponent<DoorObjectScript>();

		//ドアオブジェクトの位置をセッティングする
		
		float DoorObjectX = 183;
		// Design coordinates (183, 8) match the lower-left corner of the door hit box in
		// JudgeInvokeDoor; ConversionPosition turns them into local screen space.
		float DoorObjectY = 8;
		m_PositionData.ConversionPosition( ref DoorObjectX, ref DoorObjectY );
		DoorObject.transform.localPosition = new Vector3( DoorObjectX, DoorObjectY, 0);
		
		//現在地は階層1
		m_CommonData.FloorNumber = 0;

		//フィールド要素で使うエフェクトオブジェクトたちを生成する
		GenerateEffectObject();
	}	

	//バトルマネージャを取得して起動する
	protected virtual void BattleManagerLoad(){
		// Virtual so a subclass can use another battle source; the base version also runs the
		// battle manager's awake step once here.
		m_BattleManager = GameObject.Find("BattleManager").GetComponent<BattleManagerScript>();
		m_BattleManager.BattleAwakeStepMain();
	}

	//フィールド要素で使うエフェクトオブジェクトたちを生成する
	protected virtual void GenerateEffectObject(){

		//フィールド要素でのみ使っているマスオブジェクトのロード
		GameObject MassObject = Resources.Load ("Prefab/FieldAndBattle/EffectObject/FieldOnly/MassObject") as GameObject;
		//マスオブジェクトの親オブジェクト
		MassObjects = GameObject.Find("FieldObjects/MassObjects");
		//5×5ぶん
		for (int j = 0; j < 5; j ++){
			// Cell (j, i) is placed at design position (1 + 96j, 100 + 96i), e.g. j=2, i=3 gives
			// (193, 388), the same layout JudgeSelectMass uses for hit testing.
			for (int i = 0; i < 5; i ++){
				//i,jをもとに、マスオブジェクトを生成して、マスオブジェクトの親オブジェクトの子として追加
				//スクリプトから生成してるのでもちろんプレハブのオリジナル設定のまま、必要な設定は再度行う
				GameObject mo = Instantiate(MassObject) as GameObject;
				mo.transform.parent = MassObjects.transform;
				// Names follow "Mass<column>-<row>", matching the [j, i] slot the script is stored
				// in.
				mo.name = "Mass" + j + "-" + i;
				mo.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				float nposx;
				float nposy;
				nposx = 1 + 96*j;
				nposy = 100 + 96*i;
				m_PositionData.ConversionPosition( ref nposx, ref nposy );
				// Position is converted after parenting, so it is local to the MassObjects parent.
				mo.transform.localPosition = new Vector3(nposx,nposy,0);
				//生成したマスオブジェクトスクリプトを二次元配列のマスクラス配列のアドレスにコピー
				m_MassObjectScript[j,i] = mo.GetComponent<MassObjectScript>();
			}
		}
		
		//アクティブスキル演出オブジェクトの読み込み
		ActiveSkillWindowObject = GameObject.Find("FieldObjects/ActiveSkillWindowSprite");
		UISprite sprite1;
		float objectPositionX = 0.0f;
		float objectPositionY = 338.0f;
		m_PositionData.ConversionPosition( ref objectPositionX, ref objectPositionY );
		ActiveSkillWindowObject.transform.localPosition = new Vector3( objectPositionX, objectPositionY, 0);
		ActiveSkillWindowObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		sprite1 = ActiveSkillWindowObject.GetComponent<UISprite>();
		// Depth 9 puts the skill windows above the field; the Ready and Go sprites use 9002 and
		// 9003 so they draw above everything set here.
		sprite1.depth = 9;
		ActiveSkillWindowObject.SetActive(false);
		
		//リーダースキル演出オブジェクトの読み込み
		LeaderSkillWindowObject = GameObject.Find("LeaderSkillWindowSprite");
		UISprite sprite2;
		float objectPositionX2 = 0.0f;
		float objectPositionY2 = 338.0f;
		m_PositionData.ConversionPosition( ref objectPositionX2, ref objectPositionY2 );
		LeaderSkillWindowObject.transform.localPosition = new Vector3( objectPositionX2, objectPositionY2, 0);
		LeaderSkillWindowObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		sprite2 = LeaderSkillWindowObject.GetComponent<UISprite>();
		sprite2.depth = 9;
		LeaderSkillWindowObject.SetActive(false);
		
		//最初の演出オブジェクトの読み込み
		ReadySpriteObject = GameObject.Find("ReadySprite");
		UISprite sprite3 = ReadySpriteObject.GetComponent<UISprite>();
		sprite3.depth = 9002;
		ReadySpriteObject.SetActive(false);
		//ゴー演出オブジェクトの読み込み
		GoSpriteObject = GameObject.Find("GoSprite");
		UISprite sprite4 = GoSpriteObject.GetComponent<UISprite>();
		sprite4.depth = 9003;
		GoSpriteObject.SetActive(false);
		//クリア演出オブジェクトの読み込み
		GameObject CEffectObject = GameObject.Find ("ClearEffect");
		clearEffect = CEffectObject.GetComponent<ClearEffectScript>();
		CEffectObject.SetActive(false);
		//ボス演出オブジェクトの読み込み
		GameObject BEffectObject = GameObject.Find ("BossEffectObjects");
		bossEffect = BEffectObject.GetComponent<BossEffectObject>();
		BEffectObject.SetActive(false);
		//背景スプライトの読み込み
		GameObject TempStageBGObject = GameObject.Find("StageBGSprite");
		StageBGSprite = TempStageBGObject.GetComponent<UISprite>();
		StageBGSprite.depth = 0;
		//共通データにある選択ステージが戦闘ステージか、ガチャステージか、ストーリーステージメニューから選択したかを判断して利用するステージの背景アトラスと画像を決定する
		int StageID = UserData.GetStageSelect();
		// Stage IDs at or above Macros.EVENT_SERIAL_NUM are event stages; the offset is subtracted
		// to get the index used for the event atlas and the "StageBG_" sprite name.
		if(StageID >= Macros.EVENT_SERIAL_NUM){//特殊ステージ
			Debug.Log("Before StageID is " + StageID);
			StageID -= Macros.EVENT_SERIAL_NUM;
			Debug.Log("After  StageID is " + StageID);
			StageBGSprite.atlas = FieldAndBattle.AtlasData.Single.GetBattleEventStageAtlas(StageID);
			StageBGSprite.spriteName = "StageBG_" + StageID;
		}else if(StageID == -1){//チュートリアル
			StageBGSprite.atlas = FieldAndBattle.AtlasData.Single.GetBattleStageAtlas(0);
			StageBGSprite.spriteName = "StageBG_0";
		}else{//普通のステージ
			StageBGSprite.atlas = FieldAndBattle.AtlasData.Single.GetBattleStageAtlas(StageID);
			StageBGSprite.spriteName = "StageBG_" + StageID;
		}
	}
	
	//不要オブジェクトの破壊
	void DestroyDisuseObject(){
		GameObject tutorialObject = GameObject.Find("__Tutorial");
		if( tutorialObject != null ){
			Destroy( tutorialObject );
		}
		Resources.UnloadUnusedAssets();//誰も参照してないアセットは解放される
	}

	//FieldManagerのメインループ関数
	public void MainLoop () {
		//バトルステップ中以外はタッチの位置情報を取得、保持する
		if( m_FieldStep != FIELD_STEP_BATTLE_WAIT ){
			// During the battle step the field skips this refresh and only runs the battle loop
			// inside BattleWaitMain.
			m_PositionData.SettingTouchPosition();
		}

		// Step values with no case here (60, 90, 111) make the call do nothing beyond the touch
		// refresh.
		switch(m_FieldStep){
		case FIELD_STEP_AWAKE:
			FieldAwakeMain();
			break;
		case FIELD_STEP_INIT:
			FieldInitMain();
			break;
		case FIELD_STEP_FLOOR_GENERATE:
			FieldFloorGenerateMain();
			break;
		case FIELD_STEP_FLOOR_SET:
			FieldFloorSetMain();
			break;
		case FIELD_STEP_START_WAIT:
			FieldStartWaitMain();
			break;
		case FIELD_STEP_START_EFFECT_READY:
			FieldStartEffectReadyMain();
			break;
		case FIELD_STEP_INVOKE_LEADERSKILL:
			FieldInvokeLeaderSkillMain();
			break;
		case FIELD_STEP_START_EFFECT_GO:
			FieldStartEffectGoMain();
			break;
		case FIELD_STEP_START_EFFECT_READYGO_QUIT:
			FieldStartEffectReadyGoQuitMain();
			break;
		case FIELD_STEP_START_EFFECT_END:
			FieldStartEffectEnd();
			break;
		case FIELD_STEP_WAIT:
			FieldWaitMain();
			break;
		case FIELD_STEP_OPENING:
			FieldMassOpeningMain();
			break;
		case FIELD_STEP_OPENING_EFFECT_WAIT:
			FieldMassOpeningEffectWaitMain();
			break;
		case FIELD_STEP_ACTIVE_SKILL_WINDOW:
			ActiveSkillWindowStepMain();
			break;
		case FIELD_STEP_ACTIVE_SKILL_CUT_IN_EFFECT:
			ActiveSkillCutInEffectStepMain();
			break;
		case FIELD_STEP_ACTIVE_SKILL_DAMAGE:
			ActiveSkillDamageStepMain();
			break;
		case FIELD_STEP_COMMONMENU_WAIT:
			CommonMenuWaitMain();
			break;
		case FIELD_STEP_BATTLE_WAIT:
			BattleWaitMain();
			break;
		case FIELD_STEP_FLOOR_PROGRESS_JUDGE:
			FieldFloorProgressJudgeMain();
			break;
		case FIELD_STEP_FLOOR_PROGRESS_EFFECT:
			FieldFloorProgressEffectMain();
			break;
		case FIELD_STEP_FLOOR_PROGRESS:
			FieldFloorProgressMain();
			break;
		case FIELD_STEP_CLEAREFFECT:
			FieldClearEffectMain();
			break;
		case FIELD_STEP_RESULT:
			FieldResultMain();
			break;
		case FIELD_STEP_REQUEST_FRIEND:
			FieldFriendRequestMain();
			break;
		case FIELD_STEP_CLEAR:
			FieldClearMain();
			break;
		case FIELD_STEP_BOSS_EFFECT_WAIT:
			FieldBossBattleWaitMain();
			break;
		case FIELD_STEP_PLAYER_EFFECT_END_WAIT:
			FieldPlayerEffectEndWaitMain();
			break;
		}
	}
		
	//---------------actMain------------------//
	//フィールドの初期化処理
	private void FieldAwakeMain(){
		// Init runs exactly once, on the first MainLoop call, before any floor work.
		Init ();
		m_FieldStep = FIELD_STEP_INIT;
	}

	//フィールドの初期化
	private void FieldInitMain(){
		// FloorNumber is set to 0 here as in Init; it is a zero-based index, so 0 is the first
		// floor.
		Resources.UnloadUnusedAssets();//誰も参照してないアセットは解放される
		//現在の階層を1に
		m_CommonData.FloorNumber = 0;

		//次のアクションパターンにうつる
		m_FieldStep = FIELD_STEP_FLOOR_GENERATE;
		
		//フィールド用のBGM
		FieldAndBattle.SoundPlayer.PlayFieldAndBattleBGM();
	}

	//階層を設置するための危険度とマスの配置情報、マスの性質の生成
	//危険度を元に生成したオブジェクトは保持し続けるので、
	//ステップをまたいだりした場合でも、指定した危険度にあったドロップ敵の設定ができる
	private void FieldFloorGenerateMain(){
		//階層情報の生成
		//シャッフルして、各マスに与えるデータを決めていく
		//マス属性とマス値と危険度を決めて、ダウンロードしたデータを元に各マスに配置する
		m_StageInfo = new StageInfomation();
		// m_StageInfo keeps the generated floor so a retry can restore it through
		// FIELD_STEP_FLOOR_SET without generating again.
		m_StageInfo.SetDefault();

		AreaPanelInfo AreaPanelInfomation = new AreaPanelInfo();
		// FloorNumber indexes AreaPanel directly, so it must stay below the number of configured
		// floors.
		AreaPanelInfomation.SetCopyAreaPanelInfo( m_LoadedData.areaInfo.AreaPanel[m_CommonData.FloorNumber] );
		
		//マスのタイプ7種類ごとの配置数
		int[] typenum = new int[7];
		int choicetype = 0;
		
		// Type codes used throughout: 0 empty, 1 money, 2 HP heal, 3 SP heal, 4 enemy, 5 egg, 6
		// key; exactly one key is placed per floor.
		typenum[ 1 ] = AreaPanelInfomation.MassMoneyNum;
		typenum[ 4 ] = AreaPanelInfomation.MassEnemyNum;
		typenum[ 2 ] = AreaPanelInfomation.MassHPHealNum;
		typenum[ 3 ] = AreaPanelInfomation.MassSPHealNum;
		typenum[ 5 ] = AreaPanelInfomation.MassGetCharaNum;
		typenum[ 6 ] = 1;
		
		//全て数えて値を足す
		for( int q = 1; q < 7; q++ ){
			// Whatever the configured types leave of the 25 cells becomes empty cells (type 0).
			choicetype += typenum[ q ];
		}
		
		//上で足した値の数値のマスは空き
		typenum[ 0 ] = (5*5) - choicetype;
		
		//選ぶタイプのインデックス
		int typeindex = 0;
		//配置済みのマスの数だけループする
		//先に生成して、一応保持しておき、後で取り出してシャッフルをすることでマス情報を取り出して添付する。
		for( int x = 0; x < 5; x++ ){
			// Cells are filled in order (0,0), (0,1) … (4,4), using up each type's count before
			// moving on; e.g. counts 10/5/2/2/4/1/1 fill columns 0–1 with empties, column 2 with
			// money, and end with the egg at (4,3) and the key at (4,4). If no type has a count
			// left, the inner loop stops after seven tries and places the type it ended on.
			for( int y = 0; y < 5; y++ ){
				
				//配置可能数が0以上になるまでループする
				//0～6の範囲でtypeindexを加算する
				for( int z = 0; z < 7; z++ ){
					// typeindex is not reset per cell, so the search resumes from the last type
					// used and wraps from 6 back to 0.
					if( typenum[ typeindex ] > 0 ){
						break;
					}
					typeindex++;
					typeindex %= 7;
				}
				//居た場所にタイプを配置して
				GenerateMass( x, y, typeindex );
				//次回からはそのタイプを配置できないようにする
				typenum[ typeindex ]--;
			}
		}
		
		//ここでもう一回シャッフルして、配置状態をゴチャゴチャにする
		ShuffleAllMass();
		
		//次へ
		m_FieldStep = FIELD_STEP_FLOOR_SET;
	}
	
	//マススタータスの引き渡しを行う
	private void GenerateMass(int x, int y, int type){
		//属性
		m_StageInfo.m_Mass[x,y].m_Type = type;
		//危険度
		m_StageInfo.m_Mass[x,y].m_Danger = SetMassDanger(type);
		//値
		m_StageInfo.m_Mass[x,y].m_Value = SetMassValue(type, m_StageInfo.m_Mass[x,y].m_Danger);
	}
	
	//ここでもう一回シャッフルして、配置状態をゴチャゴチャにする
	private void ShuffleAllMass(){
		//作法に沿って、一回指定したマスとシャッフルする
		for( int x = 0; x < 5; x++ ){
			for( int y = 0; y < 5; y++ ){
				// Each cell's contents are swapped with those of a random cell through
				// SetCopyMass, so the Mass objects stay in place and only their data moves.
				Mass nMass = new Mass();
				
				int range = 25;
				// Random.Range with int arguments excludes the upper bound, giving 0–24, one value
				// per cell.
				int rnd = Random.Range( 0, range );
				// rnd is split into row-major coordinates, e.g. 17 gives [3, 2], which is then
				// used as the first and second index of m_Mass.
				int rY = rnd / 5;
				int rX = rnd % 5;
				
				//交換するトランプ
				nMass.SetCopyMass( m_StageInfo.m_Mass[x, y] );
				//ランダムに出した値の場所のトランプを配置したいマスにコピー
				m_StageInfo.m_Mass[x, y].SetCopyMass( m_StageInfo.m_Mass[rY, rX] );
				//コピーするために保持しておいたトランプを配置する
				m_StageInfo.m_Mass[rY, rX].SetCopyMass( nMass );
				
			}
		}
	}
	
	//マスの危険度を決める（赤:2 黄:1 青:0）
	private int SetMassDanger( int type ){
		// e.g. with RedMassPercent 20 and YellowMassPercent 30, rolls 0–19 give red (2), 20–49
		// yellow (1), and 50–99 blue (0).
		int rnd = Random.Range( 0, 100 );//生成結果は0～99
		if( rnd < m_LoadedData.areaInfo.RedMassPercent ){
			return 2;
		}else if( rnd < m_LoadedData.areaInfo.RedMassPercent + m_LoadedData.areaInfo.YellowMassPercent ){
			return 1;
		}
		return 0;
	}
	
	//マスバリューおよびマスの中身決定
	//マスのタイプから値をもっと詳しく設定する
	private int SetMassValue( int type, int danger ){
		// The returned value means something different per type: money amount, heal amount, enemy
		// group ID, or drop character ID; empty and key cells get 0 and unknown types -1.
		switch(type){
		case 0:
			return 0;
		case 1:
			//値の初期化
			int choiceValue = 0;
			// The +1 on each max makes the range inclusive, since the int Random.Range excludes
			// its upper bound.
			if(danger == 2){//赤区間だったら、多いお金
				//通常区間よりも値が多めのお金
				choiceValue = Random.Range(m_LoadedData.areaInfo.L_Money_Min, m_LoadedData.areaInfo.L_Money_Max + 1);
			}else if(danger == 1){//黄区間は普通
				//黄区間の値
				choiceValue = Random.Range(m_LoadedData.areaInfo.M_Money_Min, m_LoadedData.areaInfo.M_Money_Max + 1);
			}else{//青区間は少ないお金
				//青区間の値
				choiceValue = Random.Range(m_LoadedData.areaInfo.S_Money_Min, m_LoadedData.areaInfo.S_Money_Max + 1);
			}
			// Every generated money value is added here, including on later floors; nothing in
			// this file resets the total.
			m_ContinueManager.SumMoneyValue += choiceValue;
			return choiceValue;
		case 2:
			//赤区間青区間黄区間は関係なしにランダムで回復量を決める
			int rndHealHPValue = Random.Range( m_LoadedData.areaInfo.Heal_HP_Min, m_LoadedData.areaInfo.Heal_HP_Max + 1 );
			return rndHealHPValue;
		case 3:
			//赤区間青区間黄区間は関係なしにランダムで回復量を決める
			int rndHealSPValue = Random.Range( m_LoadedData.areaInfo.Heal_SP_Min, m_LoadedData.areaInfo.Heal_SP_Max + 1 );
			return rndHealSPValue;
		case 4:
			//候補の敵グループからランダムに選ぶ
			int rndGroupID = Random.Range(0, m_LoadedData.CandidacyEnemyGroupNum);
			return m_LoadedData.areaInfo.EnemyGroupID[rndGroupID];
		case 5:
			// Weighted pick over five drop slots: e.g. weights 50/30/0/20/0 sum to 100, and a roll
			// of 65 passes 50, falls under 80 and selects slot 1.
			int GetCharaID = 0;
			int SumGetCharaPercent = 0;
			//種確定のキャラ出現タイプがあった時に、各確率を加算する
			for( int i = 0; i < 5; i++ ){
				//有効なデータだったら加算する
				if( m_LoadedData.areaInfo.GetCharaPercent[ i ] > 0 ){
					SumGetCharaPercent += m_LoadedData.areaInfo.GetCharaPercent[ i ];
				}
			}
			//加算した確率の和を取って疑似的に（100分率の）「選択」状態にする
			int rndIndex = Random.Range( 0, SumGetCharaPercent );
			// If every weight is 0, the roll is 0, no slot matches, and GetCharaID stays 0.
			int nowIndex = 0;
			for( int i = 0; i < 5; i++){
				//確率を足し合わせて
				nowIndex += m_LoadedData.areaInfo.GetCharaPercent[ i ];
				//足された確率数値の範囲内で、生成されたインデックス値が見つかればそのときのインデックスを決定する
				if( rndIndex < nowIndex ){
					GetCharaID = i;
					break;
				}
			}
			//禁止値だったときにインデックス0のキャラを与えて問題を起こさないようにする
			if( m_LoadedData.CandidacyDropEnemyID[ GetCharaID ] != -1 ){
				// A slot whose candidate ID is -1 falls back to the candidate at index 0.
				return m_LoadedData.CandidacyDropEnemyID[ GetCharaID ];
			}
			return m_LoadedData.CandidacyDropEnemyID[ 0 ];
		case 6:
			// Key cells carry no value; taking one only sets m_GetKey.
			return 0;
		default:
			// Any code outside 0–6 yields -1.
			return -1;
		}
	}
	
	//二次元配列に念のためインスタンスを生成してマスステータスを渡す
	//演出の無い初期化
	private void FieldFloorSetMain(){
		
		// FloorInit runs first so the key, clear flag and door are reset before the cells are
		// shown again, both for a new floor and for a retry.
		FloorInit();
		
		for( int x = 0; x < 5; x++ ){
			for( int y = 0; y < 5; y++ ){
				// Play changes only m_Mass, so copying fresh from m_StageInfo here restores the
				// floor exactly as generated.
				m_Mass[ x, y ] = new Mass();
				m_Mass[ x, y ].SetDefault();
				m_Mass[ x, y ].SetCopyMass( m_StageInfo.m_Mass[ x, y ] );
				// SetMassParam receives a separate copy rather than the m_Mass instance itself.
				Mass nMass = new Mass();
				nMass.SetCopyMass( m_Mass[ x, y ] );
				SetMassParam(x,y,nMass);
			}
		}
		//共通メニュー系の数値テキストの更新を行う
		m_CommonMenuManager.UpdateAlwaysTexts();
		
		//次へ
		m_FieldStep = FIELD_STEP_START_WAIT;
		// When no "LoadingRoot" exists, no fade starts and FieldStartWaitMain moves on at its
		// first call.
		FadeObject = GameObject.Find ("LoadingRoot");
		if(FadeObject != null){
			Loading fadeScript = FadeObject.GetComponent<Loading>();
			fadeScript.SetFadeIn(FIELD_STEP_INVOKE_LEADERSKILL, false);
		}
	}

	//マスのタイプごとのプレハブをマスオブジェクトに渡す
	public void SetMassParam( int x, int y, Mass newMass ){
		//タイプごとのマスの表面にくっつけるプレハブ
		GameObject particle = null;
		// Surface prefab by type: egg, enemy and key have their own, every other type uses the
		// plain panel prefab.
		if( newMass.m_Type == 5 ){//エッグのタイプの時はエッグのエフェクトオブジェクトを渡す
			particle = EggOpenParticlePrefab;
		}else if( newMass.m_Type == 4 ){//敵タイプ
			particle = PanelEnemyParticlePrefab;
		}else if( newMass.m_Type == 6 ){//鍵タイプ
			particle = PanelKeyParticlePrefab;
		}else{
			particle = PanelParticlePrefab;
		}
		
		//タイプごとのマスが開ける時のエフェクトのプレハブ
		GameObject opened = null;
		// Only HP, SP and money cells get an opening effect; for other types null is passed.
		if( newMass.m_Type == 2 ){//Ｈｐ回復の場合は回復エフェクトのオブジェクトを渡す
			opened = HPRecoveryParticlePrefab;
		}else if( newMass.m_Type == 3 ){//ＳＰ回復の場合は回復エフェクトのオブジェクトを渡す
			opened = SPRecoveryParticlePrefab;
		}else if( newMass.m_Type == 1 ){//ゴールドオブジェクト
			opened = GetMoneyParticlePrefab;
		}
		
		//外部パラメータの引き渡し
		m_MassObjectScript[x,y].SetParameter( newMass, particle, opened);
	}

	//ゲーム開始前の待機
	private void FieldStartWaitMain(){
		//フェードイン
		FadeObject = GameObject.Find ("LoadingRoot");
		// Waits until the loader reports its fade-in as finished, then destroys the loader object
		// and starts the Ready animation.
		if(FadeObject != null){
			Loading fadeScript = FadeObject.GetComponent<Loading>();
			if( fadeScript.EndFadeIn ){
				//開始演出準備へつなぐ
				StartEffectTime = 0;
				m_FieldStep = FIELD_STEP_START_EFFECT_READY;
				Destroy(FadeObject);
			}
		}else{
			StartEffectTime = 0;
			m_FieldStep = FIELD_STEP_START_EFFECT_READY;
		}
	}

	//開始演出
	private void FieldStartEffectReadyMain(){

		//飛んでくる演出

		ReadySpriteObject.SetActive(true);
		
		// The counter runs 1 to 6, so the slide lasts six calls.
		StartEffectTime++;
		// The angle is 15° per frame, so cos goes from about 0.97 to 0: x runs from about -253 (1
		// × 0.966 × -314 + 50) to 50, sliding the sprite in from the left.
		float posuseX = Mathf.Cos (90f*StartEffectTime/6f/180f*Mathf.PI)*(-170-144);
		float posuseY = 200;
		posuseX += (320-270);
		m_PositionData.ConversionPosition( ref posuseX, ref posuseY );
		ReadySpriteObject.transform.localPosition = new Vector3(posuseX, posuseY, 0);

		// Ready stays visible at x 50 while the leader skill step runs; the Go and quit steps move
		// it later.
		if(StartEffectTime >= 6){
			StartEffectTime = 0;
			//リーダースキル・きずなスキルが存在していたら演出を行うステップへ
			LeaderSkillEffectTime = 0;
			m_FieldStep = FIELD_STEP_INVOKE_LEADERSKILL;
		}
	}

	//スキル演出を行う
	//キャラのデータからスキルを生成して演出に引き渡す
	private void LeaderSkillEffectSet(LeaderSkillData newSkillData, CharacterData newCharaData){
		//スキルの登録
		RegistLeaderSkill( newSkillData );
		//演出の生成と更新をスキルデータで呼び起こされたスクリプトのSetParamに代入して行う
		GameObject cutinPrefab = (GameObject)Instantiate(m_LeaderSkillCutInPrefab);
		// Each cut-in is a new instance parented under "FieldObjects"; this method does not
		// destroy it.
		LeaderSkillCutInScript cutinScript = cutinPrefab.GetComponent<LeaderSkillCutInScript>();
		cutinPrefab.transform.parent = GameObject.Find("FieldObjects").transform;
		cutinPrefab.transform.localScale = Vector3.one;
		
		// Design position (480, 396) is shared with the active skill cut-in.
		float posuseX = 480;
		float posuseY = 396;
		//位置情報の変換
		m_PositionData.ConversionPosition( ref posuseX, ref posuseY );
		
		//生成したオブジェクトのスクリプトにパラメータを代入して、演出を行うメソッド[SetParam]にそれらの情報を引き渡す

		cutinScript.SetParam(posuseX, posuseY, newSkillData.Name, newCharaData.Element, newCharaData.CutInIconName);

		FieldAndBattle.SoundPlayer.PlayInvokeLeaderSkill();
	}
	
	//ゴー演出に入る
	private void FieldStartEffectGoMain(){


		// Go slides during calls 1–6, then holds for calls 7 and 8, and the step ends on call 9.
		StartEffectTime++;
		
		if(StartEffectTime <= 6){
			GoSpriteObject.SetActive(true);
			
			// x = cos(15°·t)·230 + 250: about 472 at t=1 and exactly 250 at t=6, so Go slides in
			// from the right.
			float posuseX = Mathf.Cos (90f*StartEffectTime/6f/180f*Mathf.PI)*230;
			float posuseY = 330;

			posuseX+= (320-70);

			m_PositionData.ConversionPosition( ref posuseX, ref posuseY );
			GoSpriteObject.transform.localPosition = new Vector3(posuseX, posuseY, 0);
		}

		// The counter is reset so the quit animation starts its own count from 1.
		if(StartEffectTime >= 9){
			StartEffectTime = 0;
			m_FieldStep = FIELD_STEP_START_EFFECT_READYGO_QUIT;
		}
	}
	
	//ゴー演出終了
	private void FieldStartEffectReadyGoQuitMain(){

		// Both sprites leave over six calls, starting from where the earlier steps left them
		// (Ready at y 200, Go at y 330).
		StartEffectTime++;

		float posXu;
		float posYu;
		
		posXu = 50;
		// y = cos(15°·t)·328 - 128: 200 at t=0, about 189 at t=1 and -128 at t=6, so Ready drops
		// downward.
		posYu = Mathf.Cos (90f*StartEffectTime/6f/180f*Mathf.PI)*328;
		posYu+= -128;
		
		m_PositionData.ConversionPosition( ref posXu, ref posYu );
		
		ReadySpriteObject.transform.localPosition = new Vector3(posXu, posYu, 0);

		
		float posXg;
		float posYg;
		
		posXg = 320-70;
		// y = sin(15°·t)·390 + 330: 330 at t=0 and 720 at t=6, so Go rises off the top.
		posYg = Mathf.Sin (90f*StartEffectTime/6f/180f*Mathf.PI)*390;
		posYg+= 125+205;
		
		m_PositionData.ConversionPosition( ref posXg, ref posYg );
		
		GoSpriteObject.transform.localPosition = new Vector3(posXg, posYg, 0);


		// Both sprites are hidden before the step ends, so the field is clear when the wait step
		// begins.
		if(StartEffectTime >= 6){
			StartEffectTime = 0;

			ReadySpriteObject.SetActive(false);
			GoSpriteObject.SetActive(false);
			m_FieldStep = FIELD_STEP_START_EFFECT_END;
		}
	}
	
	//リーダースキル演出
	private void FieldInvokeLeaderSkillMain(){
		// Skills are registered only on the first visit; later floors reach this step again but
		// jump straight to frame 30, giving a 15-frame pause without stacking buffs.
		if( InvokedLeaderSkillFlag == 0 ){
			// Frame 0 handles the party leader (slot 0); frame 15 handles the friend (slot 4).
			if( LeaderSkillEffectTime == 0 ){
				CharacterData tmp_Chara = new CharacterData();
				LeaderSkillData tmp_Skill = new LeaderSkillData();
				
				// Copies are read for the skill, so building the cut-in does not touch the party
				// data; RegistLeaderSkill changes it on purpose.
				tmp_Chara.SetCopyCharacterData( m_CommonData.PartyCharacter[0] );
				tmp_Skill.SetCopyLeaderSkillData( tmp_Chara.PossessLeaderSkill[0] );
				
				// Both the character and its first leader skill must have non -1 IDs; otherwise
				// the counter jumps to 15 and the friend is checked in the same call.
				if(m_CommonData.PartyCharacter[0].CharacterID != -1 && tmp_Skill.SkillID != -1 ){


					LeaderSkillWindowObject.SetActive(true);
					LeaderSkillEffectSet( tmp_Skill, tmp_Chara );
				}else{//キャラスキル発動してない
					// Skipping to 15 lets the friend check below run in this same call instead of
					// waiting 15 frames.
					LeaderSkillEffectTime = 15;
				}
			}
			// Reached either 15 frames after the leader cut-in or at once when the leader had no
			// skill.
			if( LeaderSkillEffectTime == 15 ){
				// The friend's skill runs only when InvokeFriendLeaderSkill is exactly 1;
				// otherwise the sequence goes to 30 and ends after 15 more calls.
				if( m_CommonData.InvokeFriendLeaderSkill==1 ){//フレンドスキル発動
					CharacterData tmp_Chara = new CharacterData();
					LeaderSkillData tmp_Skill = new LeaderSkillData();
					
					tmp_Chara.SetCopyCharacterData( m_CommonData.PartyCharacter[4] );
					tmp_Skill.SetCopyLeaderSkillData( tmp_Chara.PossessLeaderSkill[0] );
					
					if( m_CommonData.PartyCharacter[ 4 ].CharacterID != -1 && tmp_Skill.SkillID != -1 ){
						LeaderSkillWindowObject.SetActive(true);
						LeaderSkillEffectSet( tmp_Skill, tmp_Chara );
					}else{
						LeaderSkillEffectTime = 30;
					}
				}else{
					LeaderSkillEffectTime = 30;
				}
			}
		}else{
			// Later visits only need the final 15-frame wait, so any lower count is raised to 30.
			if( LeaderSkillEffectTime < 30 ){
				LeaderSkillEffectTime = 30;
			}
		}
		// The increment follows the checks above, so frames 0 and 15 are each seen exactly once.
		LeaderSkillEffectTime++;
		// e.g. with both skills shown, the step lasts 45 calls; with neither, 15 calls (30 to 44).
		if( LeaderSkillEffectTime >= 45 ){
			LeaderSkillEffectTime = 0;
			InvokedLeaderSkillFlag = 1;
			
			// Run after the skills are registered, so the floor score, drop counts and HP display
			// reflect any HP boost applied by ParamUP.
			m_CommonData.SetFloorScore();
			m_CommonData.SetDropEnemyCount();
			m_PartyMenuManager.UpdateHP();
			//階層の初めのチェンジに入る
			LeaderSkillWindowObject.SetActive(false);
			m_FieldStep = FIELD_STEP_START_EFFECT_GO;
		}
	}
	
	//開始時の演出終了
	protected virtual int FieldStartEffectEnd(){
		// Virtual hook at the end of the start sequence; MainLoop ignores the return value.
		m_FieldStep = FIELD_STEP_WAIT;
		return 1;
	}
	

	//共通メニューウインドウを開く
	protected virtual int JudgeOpenCommonMenu(){
		int nextstep = 0;
		// A result of 1 moves the field into the common menu step; any other value falls through
		// to the next checks in FieldWaitMain.
		nextstep = m_CommonMenuManager.OpenCommonMenuWindow();
		return nextstep;
	}

	//アクティブスキルメニュー開く
	protected virtual int ActiveSkillWindowOpen(){
		int nextstep = 0;
		nextstep = JudgeActiveSkillWindowOpen();
		return nextstep;
	}
	
	//待機状態
	//共通メニューウインドウを開けれるか
	//アクティブスキルウインドウを開けるか
	//ドアを押せるか
	//指定したマスは何か判定して、開けられるマスなら開ける演出へ行く
	private void FieldWaitMain(){
		//共通メニューウインドウを開くかの判定
		if( JudgeOpenCommonMenu() == 1 ){
			// Checks run in priority order each call: common menu, active skill window, door, then
			// cell selection, so one touch triggers at most one of them. The skill window check
			// reads the selection left by the previous call, since JudgeSelectMass runs only in
			// the last branch.
			m_FieldStep = FIELD_STEP_COMMONMENU_WAIT;
		}else if( ActiveSkillWindowOpen() != 0 ){
			m_FieldStep = FIELD_STEP_ACTIVE_SKILL_WINDOW;
		}else if( JudgeInvokeDoor() == 1 ){
			m_FieldStep = FIELD_STEP_FLOOR_PROGRESS_JUDGE;
		}else{
			//指定したマスは何かを判定する
			JudgeSelectMass();
			//開けられるマスか（どうか）判別する
			//開ければ開ける→開ける演出へ行く
			//開けられないので何もしない
			if( JudgeMassOpen() == 1 ){
				// Only cells that pass JudgeMassOpen start the opening step; other touches leave
				// the field waiting.
				m_FieldStep = FIELD_STEP_OPENING;
			}
		}
	}
	
	//マスを開ける
	private void FieldMassOpeningMain(){
		//マスを開けた時に起こる事
		InvokeMass();
		//共通メニュー系の数値テキストの更新を行う
		m_CommonMenuManager.UpdateAlwaysTexts();

		// Enemy and key cells always wait for their cell effect, because that wait step starts the
		// battle or opens the door.
		if ( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Type == 4 || m_Mass[ m_SelectMassX, m_SelectMassY ].m_Type == 6 ) {//敵か鍵のタイプ
			//開くエフェクトがたまっているかどうかを待つステップへ
			m_FieldStep = FIELD_STEP_OPENING_EFFECT_WAIT;
		}else{
			// Other types wait for the cell effect only when the touch used the cell up (m_Opened
			// now 0) and it is not empty; e.g. the first touch on an HP cell sets m_Opened to 1
			// and skips the wait.
			if(m_Mass[m_SelectMassX,m_SelectMassY].m_Opened == 0 && m_Mass[m_SelectMassX,m_SelectMassY].m_Type != 0){
				//開くエフェクトがたまっているかどうかを待つステップへ
				m_FieldStep = FIELD_STEP_OPENING_EFFECT_WAIT;
			}else{
				m_FieldStep = FIELD_STEP_PLAYER_EFFECT_END_WAIT;
			}
		}
		// Runs after the next step is chosen so a subclass can replace it.
		ChangeFieldStepJacking();
	}
	
	//開ける演出が終わるまで待機
	private void FieldMassOpeningEffectWaitMain(){
		//エフェクトタイムが格納されたオブジェクトを一個分流す時間がたまったら
		if( m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].EffectTime <= 0 ){
			//エンカウントの値が-1でなかったら
			if(EncountValue > -1){
				//同種オブジェクトの当てられるタイプ吹き出し演出を呼び出す
				int specializeType = JudgeSpecializeAttack();
				// Only an enemy cell that was touched a second time has set EncountValue, so other
				// cells end here without a battle.
				BattleStart( EncountValue, specializeType );
			}else{
				//マスを非選択状態にする
				m_SelectMassX = -1;
				// The selection is cleared only on this non-battle path; the battle path keeps it
				// so EndBattleWait can unlock around the same cell.
				m_SelectMassY = -1;
				//かぎなら取るだけとる
				if( m_GetKey == 1){
					//ドアが開く演出を行う
					DoorScript.OpenDoor();
				}

				//マスに全てのエフェクトを充て終わったらプレイヤー演出待ちへ
				m_FieldStep = FIELD_STEP_PLAYER_EFFECT_END_WAIT;
			}
		}
	}
	
	//画期的な効果判定を行って返す
	private int JudgeSpecializeAttack(){
		//0:通常 1:画期的効果 2:驚異的効果
		int JudgeValue = 0;
		//推移停止準備
		int JudgeValue2 = Random.Range( 0, 100 );
		int SubJudge;
		int SubJudge2;
		//ピコーン脚本
		if( m_Mass[m_SelectMassX, m_SelectMassY].m_Danger == 2 ){//マスは赤
			SubJudge = 10;
			SubJudge2 = 30;
		}else if( m_Mass[m_SelectMassX, m_SelectMassY].m_Danger == 1 ){//マスは黄
			SubJudge = 0;
			SubJudge2 = 10;
		}else{//マスは青
			SubJudge = 20;
			SubJudge2 = 0;
		}
		// Red: rolls 0–9 give 1 and 10–39 give 2. Yellow: never 1, rolls 0–9 give 2. Blue: rolls
		// 0–19 give 1, never 2.
		JudgeValue2 -= SubJudge;//推移停止
		// Results above 0 pass to BattleStart as the special type; 0 is the plain case.
		if(JudgeValue2 < 0){//推移停止が終わった
			JudgeValue = 1;//画期的効果
		}else{//推移停止が終わってない
			JudgeValue2 -= SubJudge2;
			if(JudgeValue2 < 0){//推移停止が終わった
				JudgeValue = 2;//驚異的効果
			}
		}
		return JudgeValue;	
	}

	//共通メニューウインドウを開いている時の挙動をここで
	private void CommonMenuWaitMain(){
		// The common menu runs its own loop until it returns 1, which returns the field to
		// waiting.
		if( m_CommonMenuManager.MainLoop() == 1 ){
			m_FieldStep = FIELD_STEP_WAIT;
		}
	}

	//アクティブスキルウインドウを開いて発動対象になるキャラ枠が押されたらカットインに進めるようにするステップ
	private void ActiveSkillWindowStepMain(){
		// Only calls with TouchState 3 are handled; other calls leave the window open and change
		// nothing.
		if(m_PositionData.TouchState == 3){
			//ウインドウが開かれていればウインドウを閉じられる状態かどうかを判定して閉じるかどうかを決定する
			if(m_PartyMenuManager.OpeningSkillWindow() == 0 && m_PartyMenuManager.JudgeCloseSkillWindow() == 1 ){

				// Return here so a touch that closes the window is not also used to invoke a
				// skill.
				m_FieldStep = FIELD_STEP_WAIT;
				return;
			}
			//アクティブスキルウインドウを開く（どのキャラのアクティブスキルを発動させるか、キャラのアクティブスキルの配列から指定する
			if( m_PartyMenuManager.InvokeActiveSkill() == 1 ){

				//アクティブスキルウインドウは閉じる
				m_PartyMenuManager.CloseSkillWindow();
				
				FieldAndBattle.SoundPlayer.PlayInvokeActiveSkillSE();
				
				// Reset so the cut-in step spawns its effect on its first call.
				ActiveCutInTime = 0;
				//アクティブスキル発動ステップ
				m_FieldStep = FIELD_STEP_ACTIVE_SKILL_CUT_IN_EFFECT;
			}
		}
	}

	//アクティブスキルのカットインを演出する
	private void ActiveSkillCutInEffectStepMain(){

		// The cut-in object is created only on the call where the counter is 0.
		if( ActiveCutInTime == 0 ){
			//カットインの背景を開く

			ActiveSkillWindowObject.SetActive(true);
			
			// A new cut-in instance is made for every skill use, under "FieldObjects".
			GameObject cutinPrefab = (GameObject)Instantiate(m_ActiveSkillCutInPrefab);
			ActiveSkillCutInScript cutinScript = cutinPrefab.GetComponent<ActiveSkillCutInScript>();
			cutinPrefab.transform.parent = GameObject.Find("FieldObjects").transform;
			cutinPrefab.transform.localScale = Vector3.one;
			
			float posuseX = 480;
			float posuseY = 396;
			
			//位置を変換する
			m_PositionData.ConversionPosition( ref posuseX, ref posuseY );
			
			//共通データから選ばれたキャラを取得して、そのキャラの状態からスキル名等を生成する
			CharacterData nCharaData = new CharacterData();
			// PartyMenuManager supplies both the party slot and the skill index chosen in the
			// window; the same pair is read again in the damage step.
			nCharaData.SetCopyCharacterData( m_CommonData.PartyCharacter[ m_PartyMenuManager.GetActiveSkillUseMember() ] );
			string nSkillName = nCharaData.PossessActiveSkill[ m_PartyMenuManager.GetActiveSkillUseIndex() ].calcData.Name;
			//情報を引き渡す
			cutinScript.SetParam(posuseX, posuseY, nSkillName, nCharaData.Element, nCharaData.CutInIconName);
		}

		// The window stays up for 31 calls (counter 0 to 30) before the effect step.
		if(ActiveCutInTime >= 30){

			ActiveSkillWindowObject.SetActive(false);
			
			ActiveCutInTime = 0;
			//アクティブスキル発動ステップ
			m_FieldStep = FIELD_STEP_ACTIVE_SKILL_DAMAGE;
		}
		// Runs after the check, so the counter ends at 1 when leaving; ActiveSkillWindowStepMain
		// resets it before the next cut-in.
		ActiveCutInTime++;

	}
	
	//アクティブスキルの効果を発動する
	private void ActiveSkillDamageStepMain(){
		
		//使用したスキルの残りターンを再チャージする
		m_CommonData.PartyCharacter[ m_PartyMenuManager.GetActiveSkillUseMember() ].PossessActiveSkill[ m_PartyMenuManager.GetActiveSkillUseIndex() ].InvokeRemnantTurnCharge();
		
		//発動するアクティブスキル
		CharacterData nCharaData = new CharacterData();
		// The turn recharge above writes to the live party data; the skill effect is then read
		// from a copy.
		nCharaData.SetCopyCharacterData( m_CommonData.PartyCharacter[ m_PartyMenuManager.GetActiveSkillUseMember() ] );
		CalcSkillData nSkillData = new CalcSkillData();
		nSkillData.SetCopyCalcSkillData( nCharaData.GetPossessActiveSkill( m_PartyMenuManager.GetActiveSkillUseIndex() ).calcData );
		// Only skill types 110 (SP heal), 100 (flat HP heal) and 101 (HP heal as a share of max)
		// have a field effect here; other types go to the wait step with no effect.
		if( nSkillData.Type == 110 ){
			//気力回復
			m_PartyMenuManager.StartSPHealEffect(nSkillData.Value);
		}else if( nSkillData.Type == 100 ){
			//体力回復
			m_PartyMenuManager.StartHPHealEffect(nSkillData.Value);
		}else if( nSkillData.Type == 101 ){//最大ＨＰの割合で回復
			// Integer percent of PlayerHPMax, e.g. max 2000 and Value 25 give 500.
			int drainHPValue = m_CommonData.PlayerHPMax * nSkillData.Value / 100;
			m_PartyMenuManager.StartHPHealEffect(drainHPValue);
		}
		
		// The field waits until the heal effects report finished before taking touches again.
		m_FieldStep = FIELD_STEP_PLAYER_EFFECT_END_WAIT;
	}

	//バトル中の処理、バトルが終わったらフィールドへ戻る
	private void BattleWaitMain(){
		//バトルパートを走らせる
		BattlePartLoop();

		//バトル状態が解除されていたら
		if( m_CommonData.IsBattle == 0 ){
			// FloorClear is 1 only after the door was used, so it marks the boss battle apart from
			// a normal encounter.
			if( FloorClear == 0 ){
				//マスロックは終了
				EndBattleWait();
			}else{
				//ボスバトルは終了
				EndBossBattleWait();
				//エンカウントしていたマスの値はクリアしておく
				EncountValue = -1;
				//次へのステップへ
				m_FieldStep = FIELD_STEP_FLOOR_PROGRESS_EFFECT;
			}
			//共通メニュー系の数値テキストの更新を行う
			m_CommonMenuManager.UpdateAlwaysTexts();
			//フィールド要素を呼び起こす
			MassObjects.SetActive(true);
		}
	}

	//バトルパート終了時の処理
	//敵マスのロックを解除して
	protected virtual void EndBattleWait(){
		//ロック解除()
		HandleLockMass(0, m_SelectMassX, m_SelectMassY);
		//マスを非選択状態にする
		m_SelectMassX = -1;
		// Clearing the selection and EncountValue keeps a later opening step from starting the
		// same battle again.
		m_SelectMassY = -1;
		//エンカウントしていたマスの値はクリアしておく
		EncountValue = -1;
		//マス開け状態へ
		m_FieldStep = FIELD_STEP_WAIT;
	}

	//ボスバトル終了時の処理
	protected virtual void EndBossBattleWait(){
	}

	//各バトル要素のメインループを呼び起こす
	protected virtual void BattlePartLoop(){
		// Called every frame of the battle step; the battle is over when CommonData.IsBattle
		// becomes 0.
		m_BattleManager.MainLoop ();
	}

	//ドアが押されたので、階層をクリアした状態にする
	//最終階層ならボスのエフェクト終了待ちへ
	private void FieldFloorProgressJudgeMain(){
		//一時的なクリアフラグ
		FloorClear = 1;
		
		//現在の階層数が配置した階層の最終の場合
		if( m_CommonData.FloorNumber == (m_CommonData.FloorNumberMax - 1) ){

			// FloorNumber is zero-based, so the last floor index is FloorNumberMax - 1; e.g. with
			// 3 floors the boss appears on index 2.
			FieldAndBattle.SoundPlayer.PlayStartBossBattleSE();

			// 36 frames of boss intro; FieldBossBattleWaitMain counts down and starts the battle
			// at 0.
			BossEffectTime = 36;
			bossEffect.gameObject.SetActive(true);

			//ボス演出待ちへいく
			m_FieldStep = FIELD_STEP_BOSS_EFFECT_WAIT;
			
		}else{//最終の場合以外
			//階層進行演出へいく
			m_FieldStep = FIELD_STEP_FLOOR_PROGRESS_EFFECT;
		}
	}
	
	//ボス演出
	private void FieldBossBattleWaitMain(){

		// The battle starts on the call where the count reaches 0; later calls do nothing until
		// BattleStart changes the step.
		if(BossEffectTime > 0){

			// Counting down first means MoveBossEffect receives 35 down to 0.
			BossEffectTime--;
			
			bossEffect.MoveBossEffect(BossEffectTime);
			
			// Hidden before BossBattleStart so the effect is not shown during the battle.
			if(BossEffectTime <= 0){
				//非表示にする
				bossEffect.gameObject.SetActive(false);
				//ボス戦開始
				BossBattleStart();
			}
		}
	}
	//プレイヤー演出待ち
	private void FieldPlayerEffectEndWaitMain(){
		//開けたマスによって発生するプレイヤーのエフェクトが終了したら
		if( m_CommonData.PlayerEffectWaitFlag == 0 ){
			//フィールド開けられる状態へ
			m_FieldStep = FIELD_STEP_WAIT;
		}
	}
	

	//フィールドからボスバトルに移行
	protected virtual void BossBattleStart(){
		// Boss battles always use the area's boss group with special type 0.
		BattleStart(m_LoadedData.areaInfo.BossGroupID, 0);
	}

	//階層進行時の演出を呼び起こす
	protected virtual void FieldFloorProgressEffectMain(){
		// Mode 2 is used after the last floor's boss and mode 1 for other floors; both pass the
		// count of usable money cells.
		if( m_CommonData.FloorNumber == (m_CommonData.FloorNumberMax - 1) ){
			// The ContinueManager screen runs next through FieldFloorProgressMain.
			m_ContinueManager.SetMode(2);//青い背景
			//開いたお金マスの数を数えて数値を渡す
			SetSumOpenedMoneyMass();
		}else{
			m_ContinueManager.SetMode(1);//白い背景
			//開いたお金マスの数を数えて数値を渡す
			SetSumOpenedMoneyMass();
		}
		
		m_FieldStep = FIELD_STEP_FLOOR_PROGRESS;
	}

	//ゴール演出からリザルト、クリア演出へ
	public void GoResult(){
		// Public so other code can start the clear sequence; it also runs after the last floor's
		// continue screen.
		FieldAndBattle.SoundPlayer.StopBGM();
		FieldAndBattle.SoundPlayer.PlayClearJingle();
		//クリア演出時間をセット
		ClearEffectTime = 90;
		//クリア演出オブジェクトの有効化
		clearEffect.gameObject.SetActive(true);
		//クリア演出開始
		clearEffect.StartClearEffect();
		
		//クリア演出中ステップへ
		m_FieldStep = FIELD_STEP_CLEAREFFECT;
	}

	//階層進行の画面の結果で次へ進むか、同じ階層をやり直すかを決める
	private void FieldFloorProgressMain(){
		// 0 means advance and 1 means retry; any other value keeps this step running.
		int progressResult = m_ContinueManager.MainLoop();
		if( progressResult == 0 ){//次へ進む
			// Checked before the increment below, so it still names the floor that was just
			// cleared.
			if( m_CommonData.FloorNumber == (m_CommonData.FloorNumberMax - 1) ){
				//最終階層ならクリア演出へ
				GoResult();
			}else{
				//次の階層を生成する
				m_FieldStep = FIELD_STEP_FLOOR_GENERATE;
			}
			// Runs on both branches; after GoResult on the last floor, FloorNumber ends at
			// FloorNumberMax.
			m_CommonData.AddDropEnemy();
			m_DropEnemyViewManager.UpdateDropEnemyNum(1);
			// FLOOR_GENERATE runs on the next MainLoop call, so it reads the increased FloorNumber
			// and builds the next floor.
			m_CommonData.FloorNumber++;
		}else if( progressResult == 1 ){//同じ階層をやり直す
			// FloorNumber stays the same, and FLOOR_SET re-copies m_StageInfo, so the retry shows
			// the same layout and values.
			m_CommonData.RollBackFloor();
			m_PartyMenuManager.UpdateHP();
			m_PartyMenuManager.UpdateSP();
			m_DropEnemyViewManager.UpdateDropEnemyNum(1);
			// Skips generation and the start effects run again; the leader skills are not
			// registered a second time.
			m_FieldStep = FIELD_STEP_FLOOR_SET;
		}
	}

	//クリア演出中
	private void FieldClearEffectMain(){
		// Counts 90 down with MoveClearEffect receiving 89 to 0, then one more call moves to the
		// result screen.
		if( ClearEffectTime > 0 ){
			ClearEffectTime--;
			clearEffect.MoveClearEffect(ClearEffectTime);
		}else{
			//リザルトへ
			m_FieldStep = FIELD_STEP_RESULT;
		}
	}

	//リザルト画面
	private void FieldResultMain(){
		// Moves on when the clear manager's loop returns 1.
		if( m_ClearManager.MainLoop() == 1 ){
			int friendID = 0;
			int friendState = 0;
			UserData.GetToTakeFriend( ref friendID, ref friendState );
			// A friendState of 0 shows the friend request screen; any other state goes straight to
			// clear.
			if( friendState == 0 ){
				//フレンド申請へ
				m_FieldStep = FIELD_STEP_REQUEST_FRIEND;
			}else{
				m_FieldStep = FIELD_STEP_CLEAR;
			}
		}
	}

	//フィールドとバトルを終了する
	private void FieldClearMain(){
		// Sets the clear flag before FinishFieldAndBattle, then parks in CLEAR_WAIT, which has no
		// MainLoop case.
		m_CommonData.FieldAndBattleClear = 1;
		m_CommonData.FinishFieldAndBattle();
		m_FieldStep = FIELD_STEP_CLEAR_WAIT;
	}

	//バトルを開始する
	protected virtual void BattleStart( int EncountID, int newSpecializeType ){
		// CommonData starts the battle; BattleWaitMain then runs the battle loop until
		// CommonData.IsBattle returns to 0.
		m_CommonData.SetBattleStart( EncountID, newSpecializeType );
		//バトル中はフィールド要素を隠す
		MassObjects.SetActive(false);
		// Hiding MassObjects here is undone in BattleWaitMain when the battle ends.
		m_FieldStep = FIELD_STEP_BATTLE_WAIT;
	}

	//選択したマスが開けられるかを判定する
	private int JudgeMassOpen(){
		// m_Opened states: 2 unopened, 1 opened and not yet used, 0 spent. A cell with any lock
		// count or no selection never opens.
		if( m_SelectMassX != -1 && m_SelectMassY != -1 && m_Mass[ m_SelectMassX, m_SelectMassY ].m_LockCount == 0 ){
			//未開封のマス
			if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 2 ){
				// Unopened cells open even while another cell's effect is running.
				return 1;
			}
			//開封済みで未使用のマスは演出中でなければ使える
			if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 1 && JudgeOpeningEffectRunning() == 0 ){
				// Using an opened cell needs every cell's effect to be finished; spent cells (0)
				// never pass.
				return 1;
			}
		}
		return 0;
	}

	//演出中のマスがあるか
	private int JudgeOpeningEffectRunning(){
		// Returns 1 as soon as any cell has EffectTime above 0.
		for( int x = 0; x < 5; x++ ){
			for( int y = 0; y < 5; y++ ){
				if( m_MassObjectScript[ x, y ].EffectTime > 0 ){
					return 1;
				}
			}
		}
		return 0;
	}

	//タッチされた位置からマスを選択する
	private void JudgeSelectMass(){
		// Cleared first so a call without a matching touch leaves no cell selected.
		m_SelectMassX = -1;
		m_SelectMassY = -1;
		// The test uses the same layout as GenerateEffectObject: cell (x, y) covers (1 + 96x, 100
		// + 96y) with width and height 96.
		if( m_PositionData.TouchState == 3 ){
			for( int x = 0; x < 5; x++ ){
				for( int y = 0; y < 5; y++ ){
					float massLeft = 1 + 96*x;
					float massBottom = 100 + 96*y;
					// Bounds are strict, so a touch exactly on a cell border selects nothing; e.g.
					// (200, 250) selects x=2 (193–289) and y=1 (196–292).
					if( massLeft < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < massLeft + 96
					 && massBottom < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < massBottom + 96 ){
						m_SelectMassX = x;
						m_SelectMassY = y;
						// The break exits only the inner loop, which is enough since cells do not
						// overlap.
						break;
					}
				}
			}
		}
	}

	//選択したマスを開けた時、使った時の処理
	private void InvokeMass(){
		//未開封のマスを開けた時はスタミナを消費する
		if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 2 ){
			// Only the first opening costs stamina and advances skill turns; using an already
			// opened cell does not.
			FieldAndBattle.SoundPlayer.PlayOpenMass();
			int staminaDamage = 0;
			// Danger levels 0–2 all spend 1 stamina; a value outside them spends none.
			switch( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Danger ){
			case 2://赤
			case 1://黄
			case 0://青
				// A positive return is shown as damage to the party.
				staminaDamage = m_CommonData.SpendStamina(1);
				break;
			}
			if( staminaDamage > 0 ){
				m_PartyMenuManager.StartSurviveDamageEffect( staminaDamage );
			}
			m_PartyMenuManager.UpdateSP();
			// Each opened cell advances the remaining turns of every character's skills.
			m_PartyMenuManager.AllCharaInvokeRemnantTurnProgress();
			//マスを開けるたびにＨＰが回復するリーダー効果
			if( m_CommonData.LeaderBuff[7] > 0 ){
				// Leader buff slot 7 heals a percent of PlayerHPMax per opened cell, e.g. max 1500
				// with buff 10 heals 150.
				int healValue = m_CommonData.PlayerHPMax * m_CommonData.LeaderBuff[7] / 100;
				m_PartyMenuManager.StartHPHealEffect( healValue );
			}
		}

		// Per type: empty goes 2→0; money 2→1 only; HP and SP go 2→1 on the first touch and 1→0 on
		// the second; enemies open on the first touch and start a battle on the second; the key is
		// spent at once; eggs go 2→1.
		switch( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Type ){
		case 0://空き
			// Empty cells are spent on opening, so JudgeMassOpen rejects them afterwards.
			if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 2 ){
				m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened = 0;
				m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].OpenMass(0);
			}
			break;
		case 1://お金
			if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 2 ){
				// Money stays at 1 after opening, which is what HandleLockMass and
				// SetSumOpenedMoneyMass look for.
				m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened = 1;
				m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].OpenMass(0);
				// Money is granted on opening; HandleLockMass later removes and restores it while
				// the cell is locked.
				m_CommonData.GetMoney += m_Mass[ m_SelectMassX, m_SelectMassY ].m_Value;
				FieldAndBattle.SoundPlayer.PlayCoinGetSE();
			}
			break;
		case 2://ＨＰ回復
			if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 2 ){
				// The first touch only reveals the heal; the second touch applies it and spends
				// the cell.
				m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened = 1;
				m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].OpenMass(0);
			}else if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 1 ){
				// The SE plays here; the heal itself is handled by the cell's use path.
				m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened = 0;
				m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].UseMass();
				FieldAndBattle.SoundPlayer.PlayHPHealSE();
			}
			break;
		case 3://ＳＰ回復
			if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 2 ){
				m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened = 1;
				m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].OpenMass(0);
			}else if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 1 ){
				m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened = 0;
				m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].UseMass();
				FieldAndBattle.SoundPlayer.PlaySPHealSE();
			}
			break;
		case 4://敵
			// The first touch reveals the enemy and locks its neighbours; the second touch starts
			// the encounter.
			if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 2 ){
				//開けたら周りのマスをロックする
				m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened = 1;
				// Locking happens as the enemy is revealed, so neighbouring rewards are held back
				// until EndBattleWait unlocks them.
				HandleLockMass( 1, m_SelectMassX, m_SelectMassY );
				m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].OpenMass(0);
			}else if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 1 ){
				//敵に触れたらエンカウント
				FieldAndBattle.SoundPlayer.PlayEncountJingle();
				// The enemy cell's value is its group ID, taken up by
				// FieldMassOpeningEffectWaitMain to start the battle.
				EncountValue = m_Mass[ m_SelectMassX, m_SelectMassY ].m_Value;
				m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened = 0;
				m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].UseMass();
			}
			break;
		case 6://鍵
			// The key is held for the rest of the floor; FloorInit clears it.
			m_GetKey = 1;
			// No m_Opened check here, so the key cell is spent on its first touch.
			m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened = 0;
			m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].OpenMass(1);
			FieldAndBattle.SoundPlayer.PlayGetKeySE();
			break;
		case 5://エッグ
			if( m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened == 2 ){
				// Until now the egg's value is a drop character ID from SetMassValue.
				int dropCharaID = m_Mass[ m_SelectMassX, m_SelectMassY ].m_Value;
				int dropIndex = m_LoadedData.GetDropEnemyIndex( dropCharaID );
				m_CommonData.GetUnitFromEgg[ dropIndex ]++;
				m_CommonMenuManager.StartEggEffect(1);
				//マスの値は階層のドロップ敵リストのインデックスに置き換える
				m_Mass[ m_SelectMassX, m_SelectMassY ].m_Value = GetEgg( dropCharaID );
				// After GetEgg, m_Value holds an index into CommonData.DropFloorEnemys, which
				// HandleLockMass relies on.
				m_Mass[ m_SelectMassX, m_SelectMassY ].m_Opened = 1;
				m_MassObjectScript[ m_SelectMassX, m_SelectMassY ].OpenMass(0);
			}
			break;
		}
	}

	//エッグを獲得して、階層のドロップ敵リストに追加したインデックスを返す
	private int GetEgg( int value ){
		// Reads a copy of the drop character so the loaded data is not changed.
		CharacterData dropChara = new CharacterData();
		dropChara.SetCopyCharacterData( m_LoadedData.GetDropEnemy( value ) );
		// The returned index points to the entry just added to the floor's drop list.
		int dropIndex = m_CommonData.AddDropFloorEnemy( dropChara.CharacterID, dropChara.IconName, dropChara.RareRank );
		m_DropEnemyViewManager.UpdateDropEnemyNum(0);
		return dropIndex;
	}

	//マスが選ばれていない時のタッチでアクティブスキルウインドウを開くか判定する
	public int JudgeActiveSkillWindowOpen(){
		// Only a touch with TouchState 3 and no selected cell can open the skill window.
		if( m_PositionData.TouchState == 3 && m_SelectMassX == -1 && m_SelectMassY == -1 ){
			return m_PartyMenuManager.OpeningSkillWindow();
		}
		return 0;
	}

	//鍵を持っている時にドアが押されたか判定する
	private int JudgeInvokeDoor(){
		// The key must be held and the touch inside the door box from (183, 8) to (297, 100),
		// bounds exclusive; the lower-left corner matches where Init places the door.
		if( m_GetKey == 1
		 && 183 < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < 297
		 && 8 < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < 100 ){
			return 1;
		}
		return 0;
	}

	//選択したマスの周囲のマスをロック(Lock=1)またはロック解除(Lock=0)する
	private void HandleLockMass( int Lock, int SelectX, int SelectY ){
		// The 3×3 block is clamped to the grid, e.g. for (0, 0) only x and y from 0 to 1 are
		// visited, giving three neighbours.
		int startX = Mathf.Max( SelectX - 1, 0 );
		int endX = Mathf.Min( SelectX + 1, 4 );
		int startY = Mathf.Max( SelectY - 1, 0 );
		int endY = Mathf.Min( SelectY + 1, 4 );

		//ロックによって増減するお金とエッグの数
		int moneyDiff = 0;
		// Totals are gathered so one money and one egg effect are shown per call instead of one
		// per cell.
		int eggDiff = 0;

		for( int x = startX; x <= endX; x++ ){
			for( int y = startY; y <= endY; y++ ){
				// The enemy's own cell is never locked; on unlock its enemy sprite is removed.
				if( x == SelectX && y == SelectY ){
					//中心のマスはロック解除時に敵のスプライトを消す
					if( Lock != 1 ){
						m_MassObjectScript[ x, y ].DeleteTypeSpriteObjectEnemy();
					}
					continue;
				}

				if( Lock == 1 ){
					// m_LockCount counts how many revealed enemies border the cell, so overlapping
					// enemies stack and a cell stays locked until all are defeated.
					m_Mass[ x, y ].m_LockCount++;
				}else{
					m_Mass[ x, y ].m_LockCount--;
				}
				// The visual follows the count, locked at 1 or more and unlocked at 0.
				if( m_Mass[ x, y ].m_LockCount >= 1 ){
					m_MassObjectScript[ x, y ].LockMass();
				}else{
					m_MassObjectScript[ x, y ].UnLockMass();
				}

				// Only opened eggs and money are affected; unopened or spent cells change nothing
				// here.
				if( m_Mass[ x, y ].m_Type == 5 && m_Mass[ x, y ].m_Opened == 1 ){
					//開封済みのエッグはロック中は獲得数から外す
					if( Lock == 1 ){
						// Removed only on the 0→1 transition, so a cell bordered by two enemies is
						// subtracted once and restored only when both unlock.
						if( m_Mass[ x, y ].m_LockCount == 1 ){
							m_CommonData.GetEnemyCount--;
							int dropIndex = m_LoadedData.GetDropEnemyIndex( m_CommonData.DropFloorEnemys[ m_Mass[ x, y ].m_Value ].CharacterID );
							m_CommonData.GetUnitFromEgg[ dropIndex ]--;
							eggDiff--;
							m_CommonData.DropFloorEnemys[ m_Mass[ x, y ].m_Value ].Lock = 1;
							m_DropEnemyViewManager.HandleDropEnemyLock( 1, m_Mass[ x, y ].m_Value );
						}
					}else if( m_Mass[ x, y ].m_LockCount == 0 ){
						// Restored only when the count returns to 0, the reverse of the lock
						// branch.
						m_CommonData.GetEnemyCount++;
						int dropIndex = m_LoadedData.GetDropEnemyIndex( m_CommonData.DropFloorEnemys[ m_Mass[ x, y ].m_Value ].CharacterID );
						m_CommonData.GetUnitFromEgg[ dropIndex ]++;
						eggDiff++;
						m_CommonData.DropFloorEnemys[ m_Mass[ x, y ].m_Value ].Lock = 0;
						m_DropEnemyViewManager.HandleDropEnemyLock( 0, m_Mass[ x, y ].m_Value );
					}
				}else if( m_Mass[ x, y ].m_Type == 1 && m_Mass[ x, y ].m_Opened == 1 ){
					//開封済みのお金はロック中は所持金から外す
					if( Lock == 1 ){
						// e.g. two locked 100-gold cells give moneyDiff -200, shown as one effect.
						if( m_Mass[ x, y ].m_LockCount == 1 ){
							moneyDiff -= m_Mass[ x, y ].m_Value;
						}
					}else if( m_Mass[ x, y ].m_LockCount == 0 ){
						// Unlocking returns the amounts removed when the cells were locked.
						moneyDiff += m_Mass[ x, y ].m_Value;
					}
				}
			}
		}

		// GetMoney is changed only by the net total, so a call with no money cell in range leaves
		// it alone.
		if( moneyDiff != 0 ){
			m_CommonData.GetMoney += moneyDiff;
			m_CommonMenuManager.StartMoneyEffect( moneyDiff );
		}
		if( eggDiff != 0 ){
			m_CommonMenuManager.StartEggEffect( eggDiff );
		}
	}

	//階層の初期化
	private void FloorInit(){
		// Called by FieldFloorSetMain for each new floor and each retry.
		FloorClear = 0;
		m_GetKey = 0;
		DoorScript.SetDefault();
		m_CommonData.SetFloorScore();
		m_CommonData.SetDropEnemyCount();
	}

	//リーダースキルの効果を登録する
	private void RegistLeaderSkill( LeaderSkillData newData ){
		// Type 10 and above is passed to CommonData as a buff; 0–9 change party stats, with 0
		// attack, 1 HP and 2 both.
		LeaderSkillData skillData = new LeaderSkillData();
		skillData.SetCopyLeaderSkillData( newData );
		int skillType = skillData.Type;
		// Negative types do nothing.
		if( skillType >= 10 ){
			//バフ系のスキル
			m_CommonData.AddLeaderBuff( skillType, skillData.Value, skillData.Element );
		}else if( skillType >= 0 ){
			//パラメータ上昇系のスキル
			int hpUpFlag = 0;
			// Types 3–9 match no case, so ParamUP runs with both flags 0 and only recalculates max
			// HP.
			int attackUpFlag = 0;
			// Each flag is read by ParamUP to decide which stat to scale.
			switch( skillType ){
			case 0://攻撃力
				attackUpFlag = 1;
				break;
			case 1://ＨＰ
				hpUpFlag = 1;
				break;
			case 2://ＨＰと攻撃力
				hpUpFlag = 1;
				attackUpFlag = 1;
				break;
			}
			// Element -1 makes ParamUP match by race instead of element.
			ParamUP( hpUpFlag, attackUpFlag, skillData.Element, skillData.Race, skillData.Value );
		}
	}

	//属性(7は全属性)または種族が一致するパーティキャラのパラメータを百分率で上げる
	private void ParamUP( int HPUpFlag, int AttackUpFlag, int Element, int Race, int Value ){
		// All five slots are checked, including the friend in slot 4.
		for( int i = 0; i < 5; i++ ){
			bool isTarget;
			// Element 7 matches every character; otherwise the element must match exactly.
			if( Element != -1 ){
				isTarget = ( m_CommonData.PartyCharacter[i].Element == Element || Element == 7 );
			}else{
				isTarget = ( m_CommonData.PartyCharacter[i].Race == Race );
			}
			if( !isTarget ){
				continue;
			}
			if( HPUpFlag == 1 ){
				// Value is a percent multiplier with integer truncation, e.g. 999 × 150 / 100
				// gives 1498.
				m_CommonData.PartyCharacter[i].HPMax = m_CommonData.PartyCharacter[i].HPMax * Value / 100;
			}
			if( AttackUpFlag == 1 ){
				// Attack uses the same percent rule as HPMax.
				m_CommonData.PartyCharacter[i].Attack = m_CommonData.PartyCharacter[i].Attack * Value / 100;
			}
		}
		// Recalculated after scaling so PlayerHPMax reflects the new character maxima.
		m_CommonData.CalcPlayerHPMax();
	}

	//開いていてロックされていないお金マスの数を数えて渡す
	public void SetSumOpenedMoneyMass(){
		// Counts money cells that are opened and not locked.
		int openedMoneyMass = 0;
		for( int x = 0; x < 5; x++ ){
			for( int y = 0; y < 5; y++ ){
				// Money cells never reach m_Opened 0, so this matches the opened state 1.
				if( m_Mass[ x, y ].m_Type == 1 && m_Mass[ x, y ].m_Opened <= 1 && m_Mass[ x, y ].m_LockCount == 0 ){
					openedMoneyMass++;
				}
			}
		}
		// The continue screen reads this count.
		m_ContinueManager.SumOpenMass = openedMoneyMass;
	}

	//フレンド申請画面
	protected virtual void FieldFriendRequestMain(){
		int result = 0;
		// The friend request screen runs until it returns 1, then the field clears.
		result = m_BattleRequestFriendManager.MainLoop();
		if( result == 1 ){
			m_FieldStep = FIELD_STEP_CLEAR;
		}
	}

	/// <summary>
	/// Public way to jump straight to the clear step.
	/// </summary>
	public void GoClear(){
		m_FieldStep = FIELD_STEP_CLEAR;
	}

	public PartyMenuManager GetPartyMenuManager(){
		return m_PartyMenuManager;
	}

	public FieldAndBattle.PositionData GetPositionData(){
		return m_PositionData;
	}

	public FieldAndBattle.CommonData GetCommonData(){
		return m_CommonData;
	}

	/// <summary>
	/// Returns the live cell, so changes made through it affect the field.
	/// </summary>
	public Mass GetMass( int x, int y ){
		return m_Mass[ x, y ];
	}

	public MassObjectScript GetMassObjectScript( int x, int y ){
		return m_MassObjectScript[ x, y ];
	}

	//マスを開けた後のステップを派生クラスで差し替えるためのもの
	protected virtual void ChangeFieldStepJacking(){
	}
}
