/*
 * Drives the stage select screen: it builds the normal and event stage maps, lets the player page
 * between worlds, pick a stage, pick an area, choose a helper and start the battle. SetState moves
 * between the ST screens by activating one root object per state, and both DiscButtonMessage
 * overloads route clicks by the numeric names given to the generated stage, area and helper
 * objects. Three server calls share one connection: mission records must arrive before any area
 * list is shown, the helper list is refetched when the date or user level changes, and crystals
 * restore stamina. DispWorldMode (0 normal, 1 event) picks which tables, lists and panel every
 * step uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using LitJson;
using System.Linq;
/// <summary>
/// StageSelectManager の説明
/// ステージ選択シーンでのステージ選択、ヘルパー選択などの処理を引き受けるクラス。
/// </summary>
public class StageSelectManager : UISubController
{
	/// <summary>
	/// Coarse mode that Update reads each frame to set bAreaWindowPop and bAreapop2, and that
	/// SceneOutMessage checks. Within this class, SetState switches it to FSM_AreaSelect and
	/// ButtonReturnToStage switches it back to FSM_StageSelect.
	/// </summary>
	public enum FSM
	{
		FSM_StageSelect	=0,
		FSM_AreaSelect,
		FSM_FriendSelect,
		FSM_FriendConf,
		FSM_FriendMonster,
		FSM_Max,
	};

	/// <summary>
	/// Identifiers compared against popUpWindow.popupID in PopButtonYes and PopButtonNo to decide
	/// what the popup's buttons do.
	/// </summary>
	private struct POPUP_ID {
		public const int CONFIRM_RESTORE_STAMINA= 1;
		public const int DIALOG_STAMINA_RESTORED= 2;
		public const int API_ERROR_HELPER = 3;
		public const int CONFIRM_MISSION_RECORD = 4;
		public const int OVER_STAMINA = 5;
	}

	/// <summary>
	/// Screen states. Every value except MAX indexes stateObj, in the order Awake fills it.
	/// EVENT_STAGE_SEL shares the value 0 with STAGE_SEL, so AREA_SEL is 1, FRIEND_MONSTER is 4 and
	/// MAX is 5, the length of stateObj.
	/// </summary>
	private enum ST
	{
		STAGE_SEL		=0,
		EVENT_STAGE_SEL	=0,
		AREA_SEL		,
		FRIEND_SEL		,
		FRIEND_CONF		,
		FRIEND_MONSTER	,
		MAX
	};
		// フレンドリストに表示するヘルパー数
		private const int MAX_FRIEND = 50;
		// フレンドリストに表示するヘルパー数
		private const int MAX_HELPER = 3;
		// 実際にリストに表示する数(ヘルパーを含めた数)
		private const int MAX_LIST = 53;
		/// <summary>
		/// Current screen, which still holds its default 0 (STAGE_SEL) during Awake. SetState
		/// copies it into stateOld before overwriting it, so that the cleanup for the screen being
		/// left can run.
		/// </summary>
		private ST					state;
		private ST					stateOld;
		/// <summary>
		/// One root object per ST value. SetState activates only the one whose index equals the new
		/// state.
		/// </summary>
		private GameObject[]		stateObj;
		private GameObject			titleObj;
		private FSM					idx;					//!< 現在のシーンの状態
		private bool				bStageSelect;			//!< ステージ選択状態か
		private Transform			AreaWindowTrans;		//!< エリア窓
		private TweenPosition		AreaWindowTween;		//!< エリア窓の移動コンポーネント
		private bool				bAreaWindowPop;			//!< エリア窓が出ているか
		private TweenPosition[]		AreaTween;				//!< エリア表示時の移動をかけるコンポーネント
		private List<Transform>		AreaTrans;				//!< エリア表示時の移動をかけるコンポーネント
		private TweenPosition		AreaTween2;				//!< エリア表示時の全体移動をかけるコンポーネント
		/// <summary>
		/// Sized in Awake to the stage-progress maximum plus one. Start and Update reset every
		/// entry to false, and Update does so every frame.
		/// </summary>
		private bool[]				bAreapop;				//!< 各エリアが移動中か
		private bool				bAreapop2;				//!< エリアが移動中か
		private UISprite			Arrow;					//!< 後に使いそうな矢印画像
		/// <summary>
		/// Static, so it outlives this component, but GetSaveDataAPI overwrites it from saved data
		/// in every Awake. IsAPI compares only its date part with today's date.
		/// </summary>
		private static DateTime     api_last_time = DateTime.Now;          //!< 最後に取得した時間
		/// <summary>
		/// User level at the last helper fetch. IsAPI refetches when UserData.Level differs from
		/// it, and GetSaveDataAPI sets int.MinValue when nothing is saved, which never equals a
		/// real level.
		/// </summary>
		private int                 api_last_user_level = 1;    //!< API取得した時のユーザーレベル
		private UIScrollView		AreaList;				//!< エリアリストのスクロールビュー
		private UILabel				labelPrice;
		/// <summary>
		/// Once set, AdjustWorldMap no longer falls back to the last world when no stage is stored,
		/// so later calls keep the world the player paged to.
		/// </summary>
		private bool				AdjustedSelectWorldNone = false;	//!< 選択したワールドを最終ワールドから選ぶために選択が リセットされた時にedされる
		/// <summary>
		/// Same one-time guard for the event panel, whose fallback is event world 0.
		/// </summary>
		private bool				AdjustedSelectEventWorldNone = false;	//!< 選択したワールドを最終ワールドから選ぶために選択が リセットされた時にedされる
		/// <summary>
		/// -1 until the first SetWorld or SetWorldNotMove. SetState places the panel at offset 0
		/// for any negative value.
		/// </summary>
		private int					selectWorld		= -1;	//!< 現在選択されているワールド
		private int					selectStage		= -1;	//!< 現在選択されているステージ
		/// <summary>
		/// Target that Update eases StageSelectPanelObject toward each frame. Worlds are packed 480
		/// units apart, so world index n is reached at x = -480 * n.
		/// </summary>
		private Vector3				vWorldPosTo = new Vector3(0, 0, 0);	//!< ワールドを動かす際の目標座標
		/// <summary>
		/// Counts only the event worlds that passed the date checks in CreateEventStagePanel, and
		/// is the upper bound for selectEventWorld.
		/// </summary>
		private int					maxEventWorld = -1;	//!< イベントワールドの数
		private int					selectEventWorld = -1;	//!< 現在選択されているイベントワールド
		private Vector3 			vEventWorldPosTo = new Vector3(0, 0, 0);	//!< ワールドを動かす際の目標座標

		/// <summary>
		/// 0 shows normal stages and 1 shows event stages; ChangeDispStageMode flips it. It has no
		/// initializer here, so it stays 0 until ChangeDispStageMode runs.
		/// </summary>
		private int					DispWorldMode;
		private GameObject			StageSelectPanelObject;
		/// <summary>
		/// Number of World_n containers that CreateStagePanel created. SetWorld and SetWorldNotMove
		/// clamp the world index to maxWorld - 1.
		/// </summary>
		private int					maxWorld;
		/// <summary>
		/// Indexed by stage id: entry i holds the area ids parsed from stage i's AreaId column, in
		/// table order.
		/// </summary>
		private List<List<int>>		stageList = new List<List<int>>();
		//! ワールド名
		private List<string>		WorldName;
		//! id
		private List<int>			WorldIDs;



		private GameObject			EventStageSelectPanelObject;
		private int					selectEvetStage;
		/// <summary>
		/// Area id lists for event stages. CreateEventStagePanel appends one for each stage whose
		/// world id is non-negative, even when the date checks hide that stage, and CreateAreaPanel
		/// indexes the list by stage id.
		/// </summary>
		private List<List<int>>     stageEventList = new List<List<int>>();
		//! イベントワールド名
		private List<string>		EventWorldName;
		//! イベントワールドID
		private List<int>			EventWorldIDs;



		/// <summary>
		/// Back button, shown in every state except STAGE_SEL.
		/// </summary>
		private GameObject objBtnBack;
		// ボタン
		private GameObject BtnWorldNext;
		private GameObject BtnWorldBack;
		/// <summary>
		/// Filled by CreateMonsterbrief with the selected helper's parameters. BtnSel destroys its
		/// object and sets this field to null.
		/// </summary>
		public Monsterbrief monsterbrief;			//!< フレンド選択時のヘルパー情報を表示するオブジェクト
		
		// モンスターの詳細情報ウィンドウ
		private MonsterDetailInfo monsterDetailInfo;
		
		// ポップアップ
		private PopUPWindow popUpWindow;

		// 更新/表示/非表示用のパネル
		public UIPanel AreaPanel;

		// 選択可能なフレンドのヘルパー装備ステータス
		private List<FriendHelperData> data_friend;

		// 選択可能なヘルパーモンスターのヘルパー装備ステータス
		private List<FriendHelperData> data_helper;
		/// <summary>
		/// Rows actually shown in the helper list: usable friends first, then up to MAX_HELPER
		/// random helpers, as built by SetHelperList. Row i is displayed by helperListItem[i],
		/// which is named i, and that name becomes sel_friend_id when the row is clicked.
		/// </summary>
		private List<FriendHelperData> data_list;

		// リストアイテムプレハブから生成したインスタンス
		private BattleHelperListItem[] helperListItem;
		
		// リストアイテムを生成する際、待機させておくオブジェクト
		public Transform helperPool;
		/// <summary>
		/// Its Init runs at the end of createHelperData to reset the icon state.
		/// </summary>
		public MonsterIconHide mih;

		// 選択中のフレンドof番号
		private int sel_friend_id = 0;
		
		// 通信オブジェクト
		private protectWeb.PWWebConnect connect = null;

		/// <summary>
		/// Set once IsAPI has loaded the saved helper lists, so later calls skip the load.
		/// </summary>
		private bool isLoadSeveData = false;

		/// <summary>
		/// Set when an area is chosen with enough stamina. SetState(FRIEND_SEL) consumes it and
		/// starts the fetch, so returning to FRIEND_SEL with the back button does not fetch again.
		/// </summary>
		private bool gethelper = false;

		/// <summary>
		/// Becomes true when the mission record API succeeds. Until then SetState defers AREA_SEL,
		/// and ConnectMissionRecordAPI keeps sending requests.
		/// </summary>
		private bool ReRegistedAreaRecord = false;

		/// <summary>
		/// Records that AREA_SEL was asked for before the mission records arrived.
		/// EndConnectMissionRecordAPI then enters AREA_SEL and clears the flag.
		/// </summary>
		private bool WaitDispAreaPanel = false;

		private GameObject EventButton;
		private UILabel    EventButtonLabel;
		public  UILabel    WorldNameLabel;

		/// <summary>
		/// Larger of the normal and event tables' maximum area counts, so a single pool covers
		/// either mode.
		/// </summary>
		private int maxAreaCount;						//!< エリアの最大数。エリア表示に使うプールの数
		/// <summary>
		/// Area rows created once in Awake and reused. CreateAreaPanel activates the first num rows
		/// and hides the rest.
		/// </summary>
		private GameObject[] poolAreaWindow;			//!< エリアウィンドウ用のプール
		/// <summary>
		/// Area Start button kept while the stamina-restore popups are open. PopButtonYes replays
		/// its click after the restore, while ClosePopUp and Init clear it.
		/// </summary>
		private GameObject objLastSelectedStage = null;	//!< 最後に選択されたステージのオブジェクト

		/// <summary>
		/// Exposes idx; Update branches on it every frame.
		/// </summary>
		public FSM fsm
		{
			get { return idx; }
			set { idx = value; }
		}

		// 選択中のヘルパーデータ
		public FriendHelperData select_helper_data
		{
			// Reads data_list at sel_friend_id on each access, so it reflects the list as it is
			// now. Use it only while that index exists, not after CreateClearList has emptied the
			// list.
			get { return data_list[sel_friend_id]; }
		}

		/// <summary>
		/// Builds everything that does not depend on progress: the state roots, the helper row
		/// pool, the data tables and the area row pool. It also reads the saved helper-fetch time
		/// and level. The stage panels themselves are built later, in Start.
		/// </summary>
		void Awake()
		{
			// This one connection component serves the helper, mission record and crystal
			// requests; each of them re-inits it before connecting.
			connect = gameObject.AddComponent<protectWeb.PWWebConnect>();

			WorldName = new List<string>();
			WorldIDs  = new List<int>();

			EventWorldName = new List<string>();
			EventWorldIDs  = new List<int>();

			//--------------------------------------------------------

			AreaWindowTrans = GameObject.Find("AreaPanelWindow").transform;
			AreaWindowTween = AreaWindowTrans.GetComponent<TweenPosition>();

			//--------------------------------------------------------

			stateObj	= new GameObject[(int)ST.MAX];
			// Filled in ST order, from index 0 (STAGE_SEL) to index 4 (FRIEND_MONSTER). SetState
			// relies on this order to activate the right root.
			stateObj[0] = transform.FindChild("AnchorCenter/StageSelectObjects/StageSelect").gameObject;
			stateObj[1] = transform.FindChild("AnchorTop/AreaSelect").gameObject;
			stateObj[2] = transform.FindChild("AnchorTop/FriendSelect").gameObject;
			stateObj[3] = transform.FindChild("AnchorTop/FriendConf").gameObject;
			stateObj[4] = transform.FindChild("AnchorTop/FriendMonster").gameObject;
			titleObj = transform.FindChild("AnchorTop/Title").gameObject;
			
			//--------------------------------------------------------

			int	min=0,max=0;
			// Only max is used here: AreaTween and bAreapop each get max + 1 slots.
			UserData.GetStageProgress(ref min,ref max);
			AreaTrans	= new List<Transform>();
			AreaTween	= new TweenPosition[max+1];
			bAreapop	= new bool[AreaTween.Length];
			stageList	= new List<List<int>>();
			stageEventList = new List<List<int>>();

			//--------------------------------------------------------

			BtnWorldNext	= stateObj[0].transform.FindChild("BtnWorldNext").gameObject;
			BtnWorldBack	= stateObj[0].transform.FindChild("BtnWorldBack").gameObject;
			BtnWorldNext.SetActive(false);
			BtnWorldBack.SetActive(false);

			//--------------------------------------------------------

			// 戻るボタンを取得しておく
			objBtnBack = transform.FindChild("AnchorTop/BtnBack").gameObject;
			// state still holds its default STAGE_SEL here, so the back button starts hidden.
			objBtnBack.SetActive(state!=ST.STAGE_SEL);
			if(objBtnBack.activeSelf==true) {
				objBtnBack.GetComponent<UIButton>().enabled = true;
			}

			// フレンドのヘルパーリストを生成する
			GameObject kScrollObject = stateObj[(int)ST.FRIEND_SEL].transform.FindChild("FriendPanel").gameObject;
			GameObject prefab = Resources.Load("Prefab/Menu/HelperDataTab") as GameObject;
			data_friend = new List<FriendHelperData>();
			data_helper = new List<FriendHelperData>();
			data_list   = new List<FriendHelperData>();
			helperListItem = new BattleHelperListItem[MAX_LIST];
			// Creates MAX_LIST (53) inactive helper rows parked under helperPool; createHelperData
			// later moves the needed ones into the visible list. Each row sends its clicks to this
			// object and its drags to the friend scroll view.
			for(int i=0;i<MAX_LIST;i++) {
				GameObject obj = Instantiate(prefab) as GameObject;
				obj.transform.parent = helperPool;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = Vector3.zero;
				
				helperListItem[i] = obj.GetComponent<BattleHelperListItem>();
				
				// ボタンを押した時に、イベントをこのゲームオブジェクトへ飛ばす
				obj.GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
				
				// ドラッグ操作の対象をスクロールビューへ
				obj.GetComponent<UIDragScrollView>().scrollView = kScrollObject.GetComponent<UIScrollView>();
				
				obj.GetComponentInChildren<UIMultiEventButton>().eventTargetObject = gameObject;
				
				obj.SetActive(false);
			}

			// Runs before any helper fetch, so IsAPI compares against the saved values rather than
			// the static defaults.
			GetSaveDataAPI ();
		
			//------------------------------------------------------------------------------
			if (TableAreaPanel.single == null) {
				// Each table is generated only if it does not exist yet. All of them must exist
				// before the area pool is sized below and before Start builds the stage panels.
				TableGenerator.single.GenerateTable<TableAreaPanel>();
			}

			if( TableArea.single == null )
			{
				TableGenerator.single.GenerateTable<TableArea>();
			}
			
			if( TableStage.single == null )
			{
				TableGenerator.single.GenerateTable<TableStage>();
			}
			
			if( TableWorld.single == null )
			{
				TableGenerator.single.GenerateTable<TableWorld>();
			}
			
			if( TableEventArea.single == null )
			{
				TableGenerator.single.GenerateTable<TableEventArea>();
			}
			
			if( TableEventStage.single == null )
			{
				TableGenerator.single.GenerateTable<TableEventStage>();
			}
			
			if( TableEventWorld.single == null )
			{
				TableGenerator.single.GenerateTable<TableEventWorld>();
			}

			EventButton = GameObject.Find ("MenuStage/AnchorTop/BtnEvent");
			EventButtonLabel = GameObject.Find ("MenuStage/AnchorTop/BtnEvent/EventButtonLabel").GetComponent<UILabel>();
			StageSelectPanelObject = GameObject.Find("StageSelectPanel");
			EventStageSelectPanelObject = GameObject.Find ("EventStageSelectPanel");
			// GameObject.Find only returns active objects, so the event panel is looked up first
			// and deactivated afterwards. From then on it is reached only through this field.
			EventStageSelectPanelObject.SetActive(false);
			monsterbrief.gameObject.SetActive (false);
			ReRegistedAreaRecord = false;
			WaitDispAreaPanel = false;

			//-------------------------
			// エリアウィンドウプールを作成
			//-------------------------
			maxAreaCount	= Mathf.Max (TableStage.single.maxAreaCount , TableEventStage.single.maxAreaCount);

			poolAreaWindow	= new GameObject[maxAreaCount];

			Transform objAreaList	= stateObj[(int)ST.AREA_SEL].transform.Find("AreaPanels/AreaList");
			GameObject	objAreaPanel= Resources.Load("Prefab/World/AreaPanel") as GameObject;
			// Each pooled row starts inactive under AreaList, at the zero position and unit scale.
			for(int i=0;i<maxAreaCount;i++) {
				var instance = Instantiate( objAreaPanel , Vector3.zero , Quaternion.identity ) as GameObject;
				
				poolAreaWindow[i] = instance;
				instance.transform.parent	  = objAreaList;
				instance.transform.localPosition = Vector3.zero;
				instance.transform.localScale = Vector3.one;
				
				instance.SetActive(false);
			}
		}

		///test====================================
		private void CreateDummyList()
		{
			// Fills the lists with random placeholder data and rebuilds data_list through
			// SetHelperList. It makes exactly MAX_HELPER helpers and between 0 and 49 friends,
			// because the int overload of Random.Range excludes its upper bound.
			data_friend.Clear();
			data_helper.Clear();
			data_list.Clear();
			
			int num = UnityEngine.Random.Range(0, MAX_FRIEND);
			for(int i=0; i<num; i++)
			{
				data_friend.Add( new FriendHelperData("Friend-"+(i+1), 0, 1, UnityEngine.Random.Range(1,256), "0,"+UnityEngine.Random.Range(1,100)+","+UnityEngine.Random.Range(1,10)+",0,0,0,0;", 20) );
			}
			
			num = MAX_HELPER;
			for(int i=0; i<num; i++)
			{
				data_helper.Add( new FriendHelperData("Helper-"+(i+1), 0, 0, UnityEngine.Random.Range(1,256), "0,"+UnityEngine.Random.Range(1,100)+","+UnityEngine.Random.Range(1,10)+",0,0,0,0;", 10) );
			}
			
			SetHelperList();
		}




		/// <summary>
		/// Builds the normal panel up to the stage reported by GetDispStage, then the event panel,
		/// and then labels the event button to match DispWorldMode.
		/// </summary>
		void Start()
		{
			Debug.Log("StageSelect Start()");
			int nowStageSel = 0;
			int nowE = 0;

			UserData.GetDispStage(ref nowStageSel , ref nowE);

			// nowStageSel is the last normal stage to build; CreateStagePanel makes stages 0
			// through nowStageSel inclusive.
			CreateStagePanel(nowStageSel);

			CreateEventStagePanel();

			// Takes the first UIScrollView found among the children.
			AreaList = gameObject.GetComponentInChildren<UIScrollView>();
			for(int i=0;i<bAreapop.Length;i++)
			{
				bAreapop[i]=false;
			}
			Debug.Log("area len:" + bAreapop.Length);
			// In event mode the button offers the way back to normal stages, so the label and
			// sprite are swapped.
			if (DispWorldMode == 1)
			{
				EventButtonLabel.text = Localization.Localize("StageSelect_EventButton_Nomal");
				EventButton.GetComponentInChildren<UISprite>().spriteName = "button_08";
			}
			else if (DispWorldMode == 0)
			{
				EventButtonLabel.text = Localization.Localize("StageSelect_EventButton");
				EventButton.GetComponentInChildren<UISprite>().spriteName = "button_10";
			}
			Debug.Log("Start stage select ,with mode [" + DispWorldMode+"]");
		}

		/// <summary>
		/// Returns to the stage map. If the monster box is full it opens the overflow menu and
		/// returns before any reset. Otherwise it shows STAGE_SEL at world 0, clears the footer
		/// header text, unloads enemy atlases and closes any open popup. It then lets
		/// AdjustWorldMap move to the stored stage and finally requests the mission records.
		/// </summary>
		private void Init()
		{
			if (UserData.GetMonsterList().Count >= UserData.MaxMonster) {
				UIController.Instance.CallMenu ("MenuMonsterBoxOver", 0, true, false, true, false);
				return;
			}
			SetState (ST.STAGE_SEL);
			SetWorld (0);
			// フッタのヘッダ領域を非表示
			GameObject footer = GameObject.Find("Footer");
			if (footer) {
				footer.BroadcastMessage ("SetHeaderInfoStr", string.Empty, SendMessageOptions.DontRequireReceiver);
			}


			// 戻るボタンを取得しておく
			objBtnBack.SetActive(state!=ST.STAGE_SEL);
			if(objBtnBack.activeSelf==true) {
				objBtnBack.GetComponent<UIButton>().enabled = true;
			}

			Debug.Log("StageSelectInit");

			FieldAndBattle.AtlasData.Single.UnLoadAllEnemy();
			FieldAndBattle.AtlasData.Single.UnLoadAllEnemyIcon();

			// ポップアップウィンドウを閉じる
			GameObject objPopUpWindow = GameObject.Find("PopUpWindow");
			if(objPopUpWindow != null) {
				PopUPManager.Single.ClosePopup( objPopUpWindow.GetComponent<PopUPWindow>() );
			}
			
			// Forgets any area kept for a stamina-restore replay.
			objLastSelectedStage = null;

			//------------------------------
			// マップをワールドに戻す際のアニメーション
			AdjustWorldMap ();

			// AdjustWorldMap just above reads isStageClear, so the flag is cleared only
			// afterwards. While it is true, the stored normal stage is not reopened.
			UserData.isStageClear = false;

			//------------------------------
			// 念のため、各クリア状況を取得し直す為ここで実行しておく
			ConnectMissionRecordAPI();
		}

		/// <summary>
		/// Eases both stage panels toward their targets. With Time.deltaTime at 1/60 the factor is
		/// 5/60, so about 8% of the remaining distance is covered each frame.
		/// </summary>
		void Update()
		{
			StageSelectPanelObject.transform.localPosition = Vector3.Lerp (StageSelectPanelObject.transform.localPosition, vWorldPosTo, Time.deltaTime * 5.0f);

			EventStageSelectPanelObject.transform.localPosition = Vector3.Lerp (EventStageSelectPanelObject.transform.localPosition, vEventWorldPosTo, Time.deltaTime * 5.0f);

			if(bAreapop != null) for(int i=0;i<bAreapop.Length;i++)
			{
				bAreapop[i]=false;
			}

			// Only the two FSM values below change the flags; any other value leaves them as they
			// were.
			switch(fsm)
			{
			case FSM.FSM_StageSelect :
				bAreaWindowPop = false;
				bAreapop2      = false;
				break;

			case FSM.FSM_AreaSelect :
				bAreaWindowPop = true;
				bAreapop2      = true;
				break;
			}
		}

		//! マップを通常の世界へ戻す
		private void AdjustWorldMap()
		{
			// Pages the maps to match UserData.GetStageSelect(). A value at or above
			// EVENT_SERIAL_NUM means an event stage, and -1 means nothing is stored. With nothing
			// selected, the first call falls back to the last normal world and the first event
			// world.
			bool	flgSelectWorld	= false;
			bool	flgSelectEventWorld	= false;
			int nSelectId			= UserData.GetStageSelect();

			//------------
			// 選択中のステージに合わせてワールドを移動する
			if(nSelectId >= Macros.EVENT_SERIAL_NUM)	// 100000をベースにする
			{
				flgSelectEventWorld = true;

				// The event world comes from selectStage, the event stage index kept from the last
				// stage click, not from nSelectId. IndexOf gives -1 when the world is not listed,
				// and SetEventWorldNotMove clamps that to 0.
				int	worldId = GetEventWorldIDFromStageID( selectStage );
				SetEventWorldNotMove( EventWorldIDs.IndexOf( worldId ) );

				// An event stage is stored, so switch to event mode if the normal panel is
				// showing.
				if( DispWorldMode != 1 )
				{
					ChangeDispStageMode();
				}
			}
			else if( nSelectId != -1 && UserData.isStageClear == false )
			{
				// A stored normal stage is reopened only when the last battle did not clear it.
				selectStage		= nSelectId;
				flgSelectWorld	= true;

				int	worldId = GetNormalWorldIDFromStageID( selectStage );
				SetWorldNotMove( WorldIDs.IndexOf( worldId ) );

				// エリア選択にしておく
				state = ST.STAGE_SEL;
				// state was set to STAGE_SEL just above, so SetState treats this as leaving the
				// stage map and shows the footer header. If the mission records have not arrived
				// yet, SetState only sets WaitDispAreaPanel.
				SetState(ST.AREA_SEL);


				// イベントボタンは非表示にする
				EventButton.SetActive(false);
			}

			if( !flgSelectWorld && !AdjustedSelectWorldNone )
			{
				// maxWorld is one past the last index, and SetWorldNotMove clamps it. With three
				// worlds, id 3 becomes 2, the last world.
				SetWorldNotMove( maxWorld );
				flgSelectWorld = true;
				AdjustedSelectWorldNone = true;
			}
			if( !flgSelectEventWorld && !AdjustedSelectEventWorldNone )
			{
				SetEventWorldNotMove( 0 );
				flgSelectEventWorld = true;
				AdjustedSelectEventWorldNone = true;
			}
		}
		//! 削除前の処理
		void OnDisable()
		{
			
			// モンスターの詳細情報ウィンドウを放っておかない
			if(monsterDetailInfo != null) {
				// The result of DestroyDetailInfo replaces the field, so the old reference is not
				// kept.
				monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
			}
		}
		/// <summary>
		/// Looks up the WorldId column for a normal stage. The error flag is not examined, so the
		/// result is whatever GetIntValue returns.
		/// </summary>
		private int GetNormalWorldIDFromStageID( int StageID )
		{
			int nRet = 0;
			bool bErrFlag = false;
			nRet = TableStage.single.GetIntValue("WorldId", StageID, ref bErrFlag);
			
			return nRet;
		}

		/// <summary>
		/// Same lookup in the event stage table.
		/// </summary>
		private int GetEventWorldIDFromStageID( int StageID )
		{
			int nRet = 0;
			bool bErrFlag = false;
			nRet = TableEventStage.single.GetIntValue("WorldId", StageID, ref bErrFlag);
			
			return nRet;
		}

		/// <summary>
		/// Switches screens. It defers AREA_SEL until the mission records are loaded, tidies the
		/// screen being left, activates only the new state's root and then runs that state's setup.
		/// Calling it with the current state still reruns the setup.
		/// </summary>
		private void SetState( ST state )
		{
			// When deferred, state is left unchanged, and EndConnectMissionRecordAPI calls
			// SetState(AREA_SEL) again once the records arrive.
			if(ReRegistedAreaRecord==false && state == ST.AREA_SEL)
			{
				WaitDispAreaPanel=true;
				return;
			}

			stateOld = this.state;
			this.state = state;
			
			// The cleanup depends only on the state being left.
			if(stateOld == ST.FRIEND_CONF) {
				monsterbrief.gameObject.SetActive(false);
			}
			else if(stateOld == ST.AREA_SEL) {
				// エリアスクロールビューを初期位置に戻しておく
				GameObject kScrollObject = stateObj[(int)ST.AREA_SEL].transform.Find("AreaPanels").gameObject;
				UIScrollView kScrollView = kScrollObject.GetComponent<UIScrollView>();
				kScrollView.ResetPosition();
			}
			else if(stateOld == ST.FRIEND_MONSTER) {
				// モンスター詳細情報を削除しておく
				if(monsterDetailInfo != null) {
					monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
				}
			}
			else if(stateOld == ST.STAGE_SEL) {
				// フッタのヘッダ領域を表示
				GameObject footer = GameObject.Find("Footer");
				if (footer) {
					footer.BroadcastMessage ("SetHeaderInfoStr", Localization.Localize("MenuStage_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
				}
			}


			// ステートオブジェクトの切り替え
			for(int i=0;i<(int)ST.MAX;i++){
				stateObj[i].SetActive( i==(int)state );
			}

			// Both panels snap to their selected world and the targets are set to the same place,
			// so no slide plays. For example, selectWorld 2 gives x = -960.
			if(state == ST.STAGE_SEL) {
				WorldNameLabel.transform.parent.gameObject.SetActive(true);
				titleObj.SetActive(false);

				// ステージパネルの位置を戻しておく
				if(this.selectWorld < 0) {
					this.StageSelectPanelObject.transform.localPosition = new Vector3(0 , 0 , 0);
					vWorldPosTo = StageSelectPanelObject.transform.localPosition;
				}
				else {
					this.StageSelectPanelObject.transform.localPosition = new Vector3( -480*this.selectWorld , 0 , 0);
					vWorldPosTo = StageSelectPanelObject.transform.localPosition;
				}

				if(this.selectEventWorld < 0) {
					this.EventStageSelectPanelObject.transform.localPosition = new Vector3(0 , 0 , 0);
					vEventWorldPosTo = EventStageSelectPanelObject.transform.localPosition;
				}
				else {
					this.EventStageSelectPanelObject.transform.localPosition = new Vector3( -480*this.selectEventWorld , 0 , 0);
					vEventWorldPosTo = EventStageSelectPanelObject.transform.localPosition;
				}

			// イベントボタンを表示
			EventButton.SetActive(true);
			}
			else if(state == ST.AREA_SEL) {
				WorldNameLabel.transform.parent.gameObject.SetActive(false);
				titleObj.SetActive(false);
				
				// Entering AREA_SEL switches fsm, so Update marks the area window as shown.
				fsm = FSM.FSM_AreaSelect;
				// The rows come from the current mode's area list, indexed by selectStage.
				if( DispWorldMode == 0 )
				{
					CreateAreaPanel(selectStage , stageList);
				}
				else
				{
					CreateAreaPanel(selectStage , stageEventList);
				}
			}
			else if(state == ST.FRIEND_SEL)
			{
				titleObj.SetActive(true);
				
				// ヘルパーのAPI取得
				if(gethelper == true)
				{
					ConnectStartGetHelper ();
					gethelper = false;
				}
			}
			else if(state == ST.FRIEND_CONF) {
				titleObj.SetActive(true);
				
				// Reads the helper at sel_friend_id, which came from the clicked row's name.
				CharacterParameter param = select_helper_data.param;
				CreateMonsterbrief(param);
			}
			else if(state == ST.FRIEND_MONSTER) {
				titleObj.SetActive(true);
				
				CharacterParameter param = select_helper_data.param;
				// モンスターの詳細情報ウィンドウを作成
				monsterDetailInfo = MonsterDetailInfoManager.Single.CreateWindow(stateObj[(int)ST.FRIEND_MONSTER], gameObject, 0, param, false);
			}

			// The back button is refreshed after the new state is set.
			objBtnBack.SetActive(state!=ST.STAGE_SEL);
		}

		// フレンド選択
		private void createHelperData()
		{
			// スクロールバーと、その右のボタンを移動させる必要があるので、親を取得しておく
			GameObject kParent = stateObj[(int)ST.FRIEND_SEL];
			
			// スクロールビュー
			GameObject kScrollObject = stateObj[(int)ST.FRIEND_SEL].transform.FindChild("FriendPanel").gameObject;
			GameObject kListObject = stateObj[(int)ST.FRIEND_SEL].transform.FindChild("FriendPanel/FriendList").gameObject;

			
			// Row i is shown only when i < data_list.Count. With 5 entries, items 0 to 4 move into
			// FriendList named "0" to "4", and items 5 to 52 return to helperPool inactive.
			// DiscButtonMessage parses those names back into sel_friend_id.
			for(int i=0;i<MAX_LIST;i++)
			{
				GameObject item = helperListItem[i].gameObject;
				
				// 表示待機ポールからゲームオブジェクトを移動
				if(i < data_list.Count) {
					item.name = i.ToString();
					item.transform.parent		= kListObject.transform;
					item.transform.localPosition= Vector3.zero;
					item.transform.localScale	= Vector3.one;
					helperListItem[i].Init( data_list[i] );
					
					if(item.activeSelf==false) {
						item.SetActive(true);
					}
				}
				// 不必要なら表示待機ポールの子に戻す
				else {
					item.transform.parent		= helperPool;
					item.transform.localPosition= Vector3.zero;
					item.transform.localScale	= Vector3.one;
					
					if(item.activeSelf==true) {
						item.SetActive(false);
					}
				}
			}
			
			// サイズが変わったのでグリッドを更新しておく
			UIGrid kGrid = kListObject.GetComponent<UIGrid>();
			// The grid is repositioned after the row count changes and before the scroll view is
			// reset, so the reset sees the new content.
			kGrid.Reposition();
			
			// スクロールバーを最初の位置へ移動
			kParent.transform.localPosition = new Vector3(0, -210f, 0);
			
			// スクロールビューを初期位置に戻しておく
			UIScrollView kScrollView = kScrollObject.GetComponent<UIScrollView>();
			kScrollView.ResetPosition();
			
			// モンスターアイコンの状態を初期化
			mih.Init();
		}

		// ヘルパー・モンスター情報
		private void CreateMonsterbrief( CharacterParameter param )
		{
			// The brief is activated before SetMonsterParam fills it with the helper's parameters
			// and name.
			monsterbrief.gameObject.SetActive(true);
			monsterbrief.SetMonsterParam(param , this.gameObject , this.select_helper_data.name);
		}

		//!< 戻る・進むボタンの状態更新
		public void DispButtonArrowUpdate()
		{
			// Shows or hides the back and next arrows and sets the world name label for the mode
			// on screen.
			int mSelectWorld	= 0;
			int mMaxWorld	= 0;

			if( DispWorldMode == 0 )
			{
				mSelectWorld = selectWorld;
				mMaxWorld    = maxWorld;
			}
			else
			{
				// When no event world is selected yet, it selects world 0 instead, and
				// SetEventWorld calls back into this method. With no event worlds, maxEventWorld
				// is 0 and the clamp yields -1. SetEventWorld then returns early and the arrows
				// keep their previous state.
				if( selectEventWorld < 0 )
				{
					Debug.Log( "selectEventWorld is "+selectEventWorld );
					SetEventWorld(0);
					return;
				}

				mSelectWorld = selectEventWorld;
				mMaxWorld    = maxEventWorld;
			}

			// For example, with three worlds: at world 0 back is hidden and next is shown; at
			// world 2 back is shown and next is hidden. A single world hides both.
			if( mSelectWorld > 0 )
			{
				BtnWorldBack.SetActive(true);
			}
			else
			{
				BtnWorldBack.SetActive(false);
			}
			if( mSelectWorld < (mMaxWorld-1) )
			{
				BtnWorldNext.SetActive(true);
			}
			else
			{
				BtnWorldNext.SetActive(false);
			}

			// 現在のワールドに名前を表示する
			if( DispWorldMode == 0 )
			{
				// WorldName holds the names in panel order, so the panel index picks the right
				// name.
				WorldNameLabel.text = WorldName[selectWorld];
			}
			else
			{
				WorldNameLabel.text = EventWorldName[selectEventWorld];
			}
		}

		//! ワールドをセット(移動なし)
		private void SetWorldNotMove( int id )
		{
			// Clamps like SetWorld but also snaps the panel to the target, so no slide plays.
			// Selecting the current world returns early without refreshing the arrows.
			id = Mathf.Max( 0 , id );					// idが0未満にならないように
			id = Mathf.Min( id , maxWorld - 1 );		// idが最大ワールド数-1以上にならないように

			if( selectWorld == id ) return;



			selectWorld = id;

			// 現在のワールドの位置に移動
			vWorldPosTo.Set(-480*id , 0 , 0);
			// ステージパネルの位置がセットされるまで今の位置より先に全体を移動させる
			StageSelectPanelObject.transform.localPosition = new Vector3(-480*id , 0 , 0);

			// モードに合わせて前へ進む後ろへ戻るボタンを変化させる
			DispButtonArrowUpdate ();
		}

		//! ワールドをセット
		private void SetWorld( int id )
		{
			// Sets only the target, and Update slides the panel over the following frames. For
			// example, moving from world 1 to world 2 sets the target x to -960.
			id = Mathf.Max( 0 , id );					// idが0未満にならないように
			id = Mathf.Min( id , maxWorld - 1 );		// idが最大ワールド数-1以上にならないように

			if( selectWorld == id ) return;


			selectWorld = id;

			// 現在のワールドの位置に移動
			vWorldPosTo.Set(-480*id , 0 , 0);

			// モードに合わせて前へ進む後ろへ戻るボタンを変化させる
			DispButtonArrowUpdate ();
		}


		//! ワールドをセット(移動なし)
		private void SetEventWorldNotMove( int id )
		{
			// Event counterpart of SetWorldNotMove. Its bound is maxEventWorld, so it clamps to -1
			// when there are no event worlds.
			id = Mathf.Max( 0 , id );					// idが0未満にならないように
			id = Mathf.Min( id , maxEventWorld - 1 );		// idが最大ワールド数-1以上にならないように
			
			if( selectEventWorld == id ) return;

			selectEventWorld = id;
			
			// 現在のワールドの位置に移動
			vEventWorldPosTo.Set(-480*id , 0 , 0);
			// ステージパネルの位置がセットされるまで今の位置より先に全体を移動させる
			EventStageSelectPanelObject.transform.localPosition = new Vector3(-480*id , 0 , 0);

			// モードに合わせて前へ進む後ろへ戻るボタンを変化させる
			DispButtonArrowUpdate ();
		}

		//! イベントワールドのセット
		private void SetEventWorld( int id )
		{
			// Event counterpart of SetWorld, used by the arrows and by DispButtonArrowUpdate.
			id = Mathf.Max( 0 , id );					// idが0未満にならないように
			id = Mathf.Min( id , maxEventWorld - 1 );		// idが最大ワールド数-1以上にならないように
			
			if( selectEventWorld == id ) return;
			
			
			selectEventWorld = id;
			
			// 現在のワールドの位置に移動
			vEventWorldPosTo.Set(-480*id , 0 , 0);
			
			// モードに合わせて前へ進む後ろへ戻るボタンを変化させる
			DispButtonArrowUpdate ();
		}		
		//! シーンを折りたたむか拡げるか
		private void SetScenePopAnm( bool flg )
		{
			// true toggles the area window tween and restarts it; false pushes the normal stage
			// panel to x 480, and Update then eases it back toward vWorldPosTo. In both cases flg
			// is stored in bStageSelect and bAreaWindowPop.
			if( flg )
			{
				AreaWindowTween.Toggle();
				AreaWindowTween.ResetToBeginning();

				Vector3	v= AreaWindowTrans.localPosition;
				v.Set( 480.0f , AreaWindowTrans.localPosition.y , AreaWindowTrans.localPosition.z );
			}
			else
			{
				StageSelectPanelObject.transform.localPosition = new Vector3(480 , 0 , 0);
			}

			bStageSelect = flg;
			bAreaWindowPop = flg;
		}

		//! ステージパネルの生成
		private void CreateStagePanel(int maxstage)
		{
			// Builds one stage button per normal stage from 0 to maxstage, grouped under World_n
			// containers, and collects each stage's area ids in stageList. A second pass lays out
			// the worlds with their backgrounds and fills WorldName and WorldIDs. Stage ids must
			// run consecutively from 0, because the stageList index equals the stage id.
			WorldName.Clear();
			WorldIDs.Clear();


			GameObject objStagePanel	= Resources.Load("Prefab/World/StagePanel") as GameObject;

			Vector3	v		= new Vector3( 0 , -130f , 0 );
			Vector3	vZero	= new Vector3( 0 , 0  , 0 );

			bool bErrFlag = false;


			//ワールド毎に表示する設定
			stageList.Clear();
			maxWorld = 0;
			int worldMax = 0;

			//MAXワールドの取得
			for( int i=0 ; i <= maxstage ; ++i )
			{
				// This first pass only finds the highest world id, so the background pass knows
				// how far to search.
				int nWorldId = GetNormalWorldIDFromStageID( i );

				// WorldId が MAXを超えたら MAX値を更新
				if( nWorldId > worldMax ) worldMax = nWorldId;
			}

			for(int i = 0 ; i <= maxstage ; ++ i )
			{
				//要求ステージまでのすべてのステージを生成
				
				int nWorldId = GetNormalWorldIDFromStageID( i );
				// A container is created the first time a world id appears; later stages of the
				// same world reuse it.
				Transform trsWold = StageSelectPanelObject.transform.FindChild("World_"+nWorldId);
				if( trsWold == null )
				{
					maxWorld++;//ワールド数をカウント
					GameObject	objWorld	= new GameObject("World_"+nWorldId);
					trsWold					= objWorld.transform;
					trsWold.parent			= StageSelectPanelObject.transform;
					trsWold.localScale		= Vector3.one;
					objWorld.layer			= StageSelectPanelObject.transform.gameObject.layer;
				}

				GameObject	toP		= Instantiate( objStagePanel , Vector3.zero , Quaternion.identity ) as GameObject;
				GameObject	toW		= toP.transform.FindChild("StageNameWindow").gameObject;
				GameObject	tobj	= toP.transform.FindChild("0").gameObject;

				toP.name				= i.ToString();
				toP.transform.parent	= trsWold;
				toP.transform.localScale= Vector3.one;
				UIButtonArgDelivery	tUADScript = tobj.GetComponent<UIButtonArgDelivery>();
				tUADScript.targetObject	= gameObject;

				// StageObject の 要素の1つ1つに座標を設定
				float tx = TableStage.single.GetIntValue("PosX", i, ref bErrFlag);
				float ty = TableStage.single.GetIntValue("PosY", i, ref bErrFlag);
				// Table coordinates become local ones: subtract 240 and 360, then flip y. For
				// example, PosX 300 and PosY 100 give (60, 260).
				tx -= 240.0f;
				ty -= 360.0f;
				ty *= (-1);
				v.x = tx;
				v.y = ty;
				toP.transform.localPosition = v;



				// The int overload of Random.Range(2, 9) gives 2 to 8. The delay is ((i *
				// WaitTime) % 10) * 0.1; for example, i 3 and WaitTime 4 give 12 % 10 = 2, so 0.2
				// seconds.
				int WaitTime = UnityEngine.Random.Range(2,9);
				TweenPosition	toPos = tobj.GetComponent<TweenPosition>();
				toPos.delay = (i * (float)WaitTime % 10) * 0.1f;

				//--------------------
				// 画像を変更
				UISprite	ws		= tobj.GetComponent<UISprite>();


				// D2 pads to at least two digits: stage 0 uses "fieldicon_01", and stage 99 gives
				// "fieldicon_100".
				string spriteName   = string.Format("fieldicon_{0:D2}" , i + 1);
				ws.atlas		= FieldAndBattle.AtlasData.Single.GetFieldIconAtlas(i);
				SpriteHelper.ChangeSprite( ref ws , spriteName );

				string str = TableStage.single.GetStringValue("Name", i, ref bErrFlag);
				AreaData test = new AreaData (i);
				
				int num = 0;
				GameObject objNew = null;
				
				objNew = toP.transform.FindChild("New").gameObject;
				// Stages before the current progress show their full area count and hide New. The
				// current stage shows GetAreaProgress, so 2 of 5 areas reads "2/5".
				if(i < UserData.GetStageProgress()) {
					num = test.AreaNum;
					objNew.SetActive(false);
				}
				else {
					num = UserData.GetAreaProgress();
				}

				
				str += "\n" + TableStage.single.GetStringValue("Text", i, ref bErrFlag) + "\n" + num + "/" + test.AreaNum;
				toW.transform.FindChild("StageName").GetComponent<UILabel>().text = str;
				vZero.x = 0.0f;
				vZero.y = -66.0f;
				toW.transform.localPosition = vZero;
				// Only a New marker that is still active, which happens on the progress stage, is
				// moved into place.
				if(objNew.activeSelf==true) {
					vZero.x = -60.0f;
					vZero.y = -35.0f;
					objNew.transform.localPosition = vZero;
				}
				//--------------------

				// リストに表示するエリアを作成しておく
				string areaIds = TableStage.single.GetStringValue("AreaId" , i , ref bErrFlag );
				string sprite_name = TableStage.single.GetStringValue("Sprite", i , ref bErrFlag );
				
				// "3,4,5" becomes [3, 4, 5]; int.Parse throws on an empty or non-numeric entry.
				string[] ids = areaIds.Split(',');
				List<int> list = new List<int>();
				foreach(string id in ids) {
					list.Add( int.Parse(id) );
				}
				stageList.Add( list );
			}


			//--------------------------
			// ワールド背景の表示
			//--------------------------
			GameObject	objWorldBg	= Resources.Load("Prefab/World/WorldBackgroundSprite") as GameObject;
			int			newId		= 0;
			// Walks world ids upward and packs the existing containers 480 apart by newId, so gaps
			// in the ids leave no gaps on screen: worlds 0 and 2 land at x 0 and 480. WorldName
			// and WorldIDs follow the same order, which lets WorldIDs.IndexOf map a world id to
			// its panel index.
			for(int i=0; i<=worldMax; i++) 
			{
				Transform trs = StageSelectPanelObject.transform.FindChild("World_"+i);
				if( trs != null )
				{
					trs.localPosition			= new Vector3( 480 * newId , 0 , 0 );

					GameObject	wBg				= Instantiate( objWorldBg ) as GameObject;
					wBg.transform.parent		= trs;
					wBg.transform.localPosition	= Vector3.down * 30f;
					wBg.transform.localScale	= Vector3.one;

					UISprite	bgSprite		= wBg.GetComponent<UISprite>();
					bgSprite.atlas				= FieldAndBattle.AtlasData.Single.GetFieldBGAtlas(i);
					bgSprite.spriteName			= "WorldMap_"+(i+1);
					bgSprite.depth				= -1;

					String tName				= TableWorld.single.GetStringValue( "Name" ,i , ref bErrFlag );
					WorldName.Add( tName );
					WorldIDs.Add ( i );

					newId ++;
				}
			}
		}


		/// <summary>
		/// Like CreateStagePanel, but for event stages. A stage button is made only when both its
		/// world and the stage itself pass JudgeDisp. stageEventList still receives an entry for
		/// every stage with a non-negative world id.
		/// </summary>
		private void CreateEventStagePanel()
		{
			EventWorldName.Clear();
			EventWorldIDs.Clear();


			GameObject	objStagePanel	= Resources.Load("Prefab/World/StagePanel") as GameObject;			
			
			Vector3	v		= new Vector3( 0 , -130f , 0 );
			Vector3	vZero	= new Vector3( 0 , 0  , 0 );
			
			bool bErrFlag = false;
			
			
			//ワールド毎に表示する設定
			stageEventList.Clear();
			maxEventWorld = 0;
			int entWorldMax = 0;
			int entEventMax = 0;

			//MAXエリア、ワールドの取得
			for( int i=0 ; i < 100 ; i++ )
			{
				// entEventMax grows by one on every pass and ends at 100. The loop also records
				// the highest WorldId among stages 0 to 99.
				int Type          = TableEventStage.single.GetIntValue( "Type", i, ref bErrFlag);
				string StartDatet = TableEventStage.single.GetStringValue( "StartDatetime", i, ref bErrFlag);
				string EndDatet   = TableEventStage.single.GetStringValue( "EndDatetime", i, ref bErrFlag );
				
				entEventMax++;

				int nWorldId = GetEventWorldIDFromStageID( i );
				// WorldId が MAXを超えたら MAX値を更新
				if( nWorldId > entWorldMax ) entWorldMax = nWorldId;
			}

			// The bound is inclusive, so stages 0 to 100 are visited.
			for( int i=0 ; i <= entEventMax ; i++ )
			{
				//要求ステージまでのすべてのステージを生成
				int nWorldId = GetEventWorldIDFromStageID( i );
				if(nWorldId >= 0)
				{
					//日付・曜日判定=====
					int mType          = TableEventWorld.single.GetIntValue( "Type", nWorldId, ref bErrFlag);
					string mStartDatet = TableEventWorld.single.GetStringValue( "StartDatetime", nWorldId, ref bErrFlag);
					string mEndDatet   = TableEventWorld.single.GetStringValue( "EndDatetime", nWorldId, ref bErrFlag );
					
					// A world result of 0 hides every stage in that world, whatever the stage's
					// own rule says.
					int WorldNowFlag = JudgeDisp (mType, mStartDatet, mEndDatet);
					//===================
					if (WorldNowFlag != 0)
					{
						//日付・曜日判定=====
						int Type          = TableEventStage.single.GetIntValue( "Type", i, ref bErrFlag);
						string StartDatet = TableEventStage.single.GetStringValue( "StartDatetime", i, ref bErrFlag);
						string EndDatet   = TableEventStage.single.GetStringValue( "EndDatetime", i, ref bErrFlag );
						
						int NowFlag = JudgeDisp (Type, StartDatet, EndDatet);
						//===================
						if (NowFlag != 0)
						{
							Transform trsWold = EventStageSelectPanelObject.transform.FindChild("World_"+nWorldId);
							if( trsWold == null )
							{
								GameObject	objWorld	= new GameObject("World_"+nWorldId);
								trsWold					= objWorld.transform;
								trsWold.parent			= EventStageSelectPanelObject.transform;
								trsWold.localScale		= Vector3.one;
								// This position is overwritten later by the packing pass below.
								trsWold.localPosition   = new Vector3((480 * nWorldId), 0 , 0 );
								objWorld.layer			= EventStageSelectPanelObject.transform.gameObject.layer;
								// Only worlds with at least one visible stage are counted.
								maxEventWorld++;//ワールド数をカウント
							}
							
							GameObject	toP		= Instantiate( objStagePanel , Vector3.zero , Quaternion.identity ) as GameObject;
							GameObject	toW		= toP.transform.FindChild("StageNameWindow").gameObject;
							GameObject	tobj	= toP.transform.FindChild("0").gameObject;
							
							toP.name				= i.ToString();
							toP.transform.parent	= trsWold;
							toP.transform.localScale= Vector3.one;

							GameObject objNew = null;
							objNew = toP.transform.FindChild("New").gameObject;
							// Event stages never show the New marker.
							objNew.SetActive(false);

							UIButtonArgDelivery	tUADScript = tobj.GetComponent<UIButtonArgDelivery>();
							tUADScript.targetObject	= gameObject;
							
							// StageObject の 要素の1つ1つに座標を設定
							float tx = TableEventStage.single.GetIntValue("PosX", i, ref bErrFlag);
							float ty = TableEventStage.single.GetIntValue("PosY", i, ref bErrFlag);
							tx -= 240.0f;
							ty -= 360.0f;
							ty *= (-1);
							v.x = tx;
							v.y = ty;
							toP.transform.localPosition = v;
							
							
							
							int WaitTime = UnityEngine.Random.Range(2,9);
							TweenPosition	toPos = tobj.GetComponent<TweenPosition>();
							toPos.delay = (i * (float)WaitTime % 10) * 0.1f;
							
							//--------------------
							// 画像を変更
							UISprite	ws		= tobj.GetComponent<UISprite>();
							ws.atlas		= FieldAndBattle.AtlasData.Single.GetEventFieldIconAtlas(i);


							string spriteName   = string.Format("fieldicon_{0:D2}" , i + 1);
							SpriteHelper.ChangeSprite( ref ws , spriteName );
							
							string str = TableEventStage.single.GetStringValue("Name", i, ref bErrFlag) + "\n" + TableEventStage.single.GetStringValue("Text", i, ref bErrFlag);
							
							// テキストを挿入
							toW.transform.FindChild("StageName").GetComponent<UILabel>().text = str;
							vZero.x = 0.0f;
							vZero.y = -66.0f;
							toW.transform.localPosition = vZero;
							
						}
					}
						
						// リストに表示するエリアを作成しておく
						string areaIds = TableEventStage.single.GetStringValue("AreaId" , i , ref bErrFlag );
						string sprite_name = TableEventStage.single.GetStringValue("Sprite", i , ref bErrFlag );
						
						// Same parsing as for normal stages; this runs for hidden stages too,
						// which keeps the list index equal to the stage id.
						string[] ids = areaIds.Split(',');
						List<int> list = new List<int>();
						foreach(string id in ids) {
							list.Add( int.Parse(id) );
						}
						stageEventList.Add( list );

				}
			}
			
			
			
			
			
			//--------------------------
			// ワールド背景の表示
			//--------------------------
			GameObject	objWorldBg	= Resources.Load("Prefab/World/WorldBackgroundSprite") as GameObject;
			int			newId		= 0;
			// Packs the visible event worlds 480 apart, exactly as the normal pass does. The
			// sprite name is the same for all of them, and only the atlas varies per world.
			for(int i=0; i<=entWorldMax; i++)
			{
				Transform trs = EventStageSelectPanelObject.transform.FindChild("World_"+i);
				
				if( trs != null )
				{
					trs.localPosition			= new Vector3( 480 * newId , 0 , 0 );
					
					GameObject	wBg				= Instantiate( objWorldBg ) as GameObject;
					wBg.transform.parent		= trs;
					wBg.transform.localPosition	= Vector3.down * 30f;
					wBg.transform.localScale	= Vector3.one;
					
					UISprite	bgSprite		= wBg.GetComponent<UISprite>();
					bgSprite.atlas				= FieldAndBattle.AtlasData.Single.GetEventFieldBGAtlas(i);
					bgSprite.spriteName			= "EventWorldMap_1";
					bgSprite.depth				= -1;


					String tName				= TableEventWorld.single.GetStringValue( "Name" ,i , ref bErrFlag );
					EventWorldName.Add( tName );
					EventWorldIDs.Add ( i );
					
					newId ++;
				}
			}
		}
		
		//! 日付、曜日の判定
		//! 自身のmstタブのTypeから引っ掛かる条件を取ってくる
		int JudgeDisp(int ID, string DateStrStart, string DateStrEnd)
		{

			//表示する場合 1――表示しない場合 0
			int nowFlag = 0;
			// Returns 1 to show and 0 to hide. ID 0 hides, 1 to 7 show on Monday to Sunday, 8
			// shows inside the date range and 9 always shows. Any other value, negatives included,
			// hides; for example, -3 enters the ID <= 7 branch, matches no case and returns 0.
			if(ID == 0)
			{
				nowFlag = 0;
				return nowFlag;
			}
			else if(ID <= 7)
			{
				switch(ID)
				{
				//月曜日のみ表示
				case 1:
					if (DateTime.Now.DayOfWeek == DayOfWeek.Monday)
					{
						nowFlag = 1;
					}
					break;
				//火曜日のみ表示
				case 2:
					if (DateTime.Now.DayOfWeek == DayOfWeek.Tuesday)
					{
						nowFlag = 1;
					}
					break;
				//水曜日のみ表示
				case 3:
					if (DateTime.Now.DayOfWeek == DayOfWeek.Wednesday)
					{
						nowFlag = 1;
					}
					break;
				//木曜日のみ表示
				case 4:
					if (DateTime.Now.DayOfWeek == DayOfWeek.Thursday)
					{
						nowFlag = 1;
					}
					break;
				//金曜日のみ表示
				case 5:
					if (DateTime.Now.DayOfWeek == DayOfWeek.Friday)
					{
						nowFlag = 1;
					}
					break;
				//土曜日のみ表示
				case 6:
					if (DateTime.Now.DayOfWeek == DayOfWeek.Saturday)
					{
						nowFlag = 1;
					}
					break;
				//日曜日のみ表示
				case 7:
					if (DateTime.Now.DayOfWeek == DayOfWeek.Sunday)
					{
						nowFlag = 1;
					}
					break;
				}
			}
			else if(ID == 8)
			{
				DateTime strStart; 
				strStart = new DateTime();
				  
				DateTime strEnd; 
				strEnd = new DateTime();

				//表示期間チェック
				DateTime.TryParse(DateStrStart,out strStart);
				// On failure TryParse sets DateTime.MinValue. An unparsable start therefore never
				// blocks, while an unparsable end makes the range empty and hides the entry.
				DateTime.TryParse(DateStrEnd,out strEnd);
				
				// Both ends are inclusive and compared against local time.
				if( strStart <= DateTime.Now && DateTime.Now <= strEnd)
				{
					nowFlag = 1;
				}
			}
			else if(ID == 9)
			{
				nowFlag = 1;
			}

			return nowFlag;
		}
		//! エリアパネルの生成
		private void CreateAreaPanel( int stageId , List<List<int>> selfStageList )
		{

			// Fills the pooled area rows for stage stageId from selfStageList, last area first. In
			// normal mode only the unlocked areas are shown (GetDispAreaNum); in event mode the
			// count comes from AreaData for the offset id. It also fills the stage progress,
			// difficulty and name labels.
			FieldAndBattle.AtlasData.Single.UnLoadAllEnemyIcon();


			int num = 0;
			if( DispWorldMode == 1)
			{
				// Event area data is addressed by stage id plus EVENT_SERIAL_NUM, the same value
				// the stage click stores.
				num = AreaData.GetAreaCount(stageId + Macros.EVENT_SERIAL_NUM);
			}
			else if( DispWorldMode == 0)
			{
				num = UserData.GetDispAreaNum(stageId);
			}

			Debug.Log ("stageId: "+stageId+" areaNum: "+num);
			
			List<int> areaList = selfStageList[stageId];
			
			GameObject kParent = stateObj[(int)ST.AREA_SEL];
			GameObject kScrollObject = stateObj[(int)ST.AREA_SEL].transform.Find("AreaPanels").gameObject;
			GameObject kListObject = stateObj[(int)ST.AREA_SEL].transform.Find("AreaPanels/AreaList").gameObject;
			
			// エリア数の安全チェック
			if(num > areaList.Count) {
				num = areaList.Count;
			}
			Debug.Log ("areaList.Count:" + areaList.Count);
			Debug.Log ("areaNum:" + num);
			
			AreaTrans.Clear();
			
			// クエストの進捗
			UILabel progress = kParent.transform.Find("StageInfo/StageProgress").GetComponent<UILabel>();
			progress.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
			progress.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
			if( DispWorldMode == 0 )
			{
				int cleared;
				// The current progress stage shows its area progress; earlier stages show their
				// display count.
				if(stageId == UserData.GetStageProgress()) {
					Debug.Log( "now stage "  );
					cleared = UserData.GetAreaProgress();
				}
				else {
					cleared = UserData.GetDispAreaNum(stageId);
				}
				
				progress.text = Localization.Localize("MenuStageAS_StageProgress");
				progress.text += " " + cleared + " / " + areaList.Count;
			}
			else
			{
				progress.text = string.Empty;
			}
			
			// 攻略難度
			bool bErrFlag = false;
			
			UILabel difficulty = kParent.transform.Find("StageInfo/StageDifficulty").GetComponent<UILabel>();
			difficulty.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
			difficulty.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
			difficulty.text = Localization.Localize("MenuStageAS_StageDifficulty");
			difficulty.text += " ";
			// NGUI colour markup tints the difficulty text appended after it.
			difficulty.text += "[fd9603]";
			if( DispWorldMode == 0 )
			{
				difficulty.text += TableStage.single.GetStringValue("Text", stageId, ref bErrFlag);
			}
			else
			{
				difficulty.text += TableEventStage.single.GetStringValue("Text", stageId, ref bErrFlag);
			}
			
			// ワールド名
			bErrFlag = false;
			UILabel worldName = kParent.transform.Find("WorldInfo/WorldLabel").GetComponent<UILabel>();
			worldName.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
			worldName.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
			if( DispWorldMode == 0 )
			{
				worldName.text =TableStage.single.GetStringValue( "Name" ,stageId , ref bErrFlag );
			}
			else
			{
				worldName.text =TableEventStage.single.GetStringValue( "Name" ,stageId , ref bErrFlag );
			}

			// Runs over the whole pool, so rows left from a previously shown stage are hidden.
			for(int i=0;i<maxAreaCount;i++)
			{
				if(i >= num) {
					poolAreaWindow[i].SetActive(false);
					continue;
				}
				
				bErrFlag = false;
				// For example, with num 4, rows 0 to 3 show list positions 3, 2, 1 and 0. Each
				// row's name is its index i, which the Start click parses back.
				int idx		= num - i - 1;				//!< ボタンを逆順で並べる
				var iArea	= areaList[idx];
				
				var instance = poolAreaWindow[i];
				
				instance.name		= i.ToString();
				// AreaTrans was cleared above and gains one entry per shown row, in order, so
				// AreaTrans[i] is this instance.
				AreaTrans.Add( instance.transform );
				AreaTrans[i].parent				= kListObject.transform;
				AreaTrans[i].position			= transform.position;
				AreaTrans[i].localPosition		= Vector3.zero;
				AreaTrans[i].localScale			= Vector3.one;
				
				instance.transform.FindChild("Start").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;

				// クリア状況
				UISprite iconNew   = AreaTrans[i].FindChild("IconNew").GetComponent<UISprite>();
				UISprite iconClear = AreaTrans[i].FindChild("IconClear").GetComponent<UISprite>();
				if(DispWorldMode == 0)
				{
					// On the progress stage only the row matching the area progress shows New, and
					// the others show Clear. Event rows show neither.
					if(stageId == UserData.GetStageProgress()) {
						var progress2 = UserData.GetAreaProgress();
						iconNew.enabled = ( progress2 == idx );
						iconClear.enabled = !iconNew.enabled;
					}
					else {
						iconNew.enabled   = false;
						iconClear.enabled = true;
					}
				}
				else
				{
					iconNew.enabled   = false;
					iconClear.enabled = false;
				}
				
				// スタートボタン
				UILabel startButton = AreaTrans[i].FindChild("Start/ButtonLabel").GetComponent<UILabel>();
				startButton.text = Localization.Localize("Btn_Start");
				startButton.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
				startButton.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
				
				// ○○F
				UILabel stageNo = AreaTrans[i].Find("LabelStage").GetComponent<UILabel>();
				stageNo.color = Constants.ColorDefine.ORANGE_TEXT_BASE;
				stageNo.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
				if( DispWorldMode == 0 )
				{
					stageNo.text = TableArea.single.GetStringValue("Name", iArea, ref bErrFlag);
				}
				else
				{
					stageNo.text = TableEventArea.single.GetStringValue("Name", iArea, ref bErrFlag);
				}
				
				// エリア数のタイトル
				UILabel floorTitle = AreaTrans[i].Find("FloorTitle").GetComponent<UILabel>();
				floorTitle.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
				floorTitle.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
				floorTitle.text = Localization.Localize("MenuStageAS_StageFloor");
				
				// エリア数
				string areaName = string.Empty;
				if( DispWorldMode == 0 )
				{
					areaName = TableArea.single.GetStringValue("AreaPanelID", iArea, ref bErrFlag);
				}
				else
				{
					areaName = TableEventArea.single.GetStringValue("AreaPanelID", iArea, ref bErrFlag);
				}
				// Counts the comma-separated AreaPanelID entries: "4,5,6" gives 3, and an empty
				// string still gives 1.
				int areaCount = areaName.Split(',').Length;
				UILabel floor = AreaTrans[i].Find("Floor").GetComponent<UILabel>();
				floor.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
				floor.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
				floor.text = areaCount.ToString();
				
				// 必要スタミナのタイトル
				UILabel staminaTitle = AreaTrans[i].Find("StaminaTitle").GetComponent<UILabel>();
				staminaTitle.text = Localization.Localize("MenuStageAS_AreaUseStamina");
				staminaTitle.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
				staminaTitle.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
				
				// 必要スタミナ
				UILabel stamina = AreaTrans[i].Find("Stamina").GetComponent<UILabel>();
				stamina.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
				stamina.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
				if( DispWorldMode == 0 )
				{
					stamina.text = TableArea.single.GetStringValue("Stamina", iArea, ref bErrFlag);
				}
				else
				{
					stamina.text = TableEventArea.single.GetStringValue("Stamina", iArea, ref bErrFlag);
				}
				
				// 入手Exp
				UILabel expTitle = AreaTrans[i].Find("ExpTitle").GetComponent<UILabel>();
				expTitle.text = Localization.Localize("MenuStageAS_AreaEXP");
				expTitle.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
				expTitle.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
				
				// 見つかるモンスターのレアリティ
				UILabel exp = AreaTrans[i].Find("Exp").GetComponent<UILabel>();
				exp.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
				exp.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
				if( DispWorldMode == 0 )
				{
					exp.text = TableArea.single.GetStringValue("Exp", iArea, ref bErrFlag);
				}
				else
				{
					exp.text = TableEventArea.single.GetStringValue("Exp", iArea, ref bErrFlag);
				}
				
				
				UILabel elementTitle = AreaTrans[i].Find("ElementTitle").GetComponent<UILabel>();
				elementTitle.text = Localization.Localize("MenuStageAS_AreaElement");
				elementTitle.color = Constants.ColorDefine.DEFAULT_TEXT_BASE;
				elementTitle.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
				
				string element = String.Empty;
				if( DispWorldMode == 0 )
				{
					element = TableArea.single.GetStringValue("Type", iArea, ref bErrFlag);
				}
				else
				{
					element = TableEventArea.single.GetStringValue("Type", iArea, ref bErrFlag);
				}
				UILabel elementlabel = AreaTrans[i].Find("Element").GetComponent<UILabel>();
				elementlabel.color = Constants.ColorDefine.WHITE;
				elementlabel.effectColor = Constants.ColorDefine.DEFAULT_TEXT_LINE;
				elementlabel.text = string.Empty;
				
				string[] ElementNum  = {"0", "1", "2", "3","4", "5"};
				string[] ElementCol  = {"[ff1e00]","[00e1ff]","[00ff66]","[ffff00]","[ae63ff]","[ffffff]"};
				string[] ElementName = {Localization.Localize("Status_AttriFire"),Localization.Localize("Status_AttriWater"),Localization.Localize("Status_AttriWind"),Localization.Localize("Status_AttriLight"),Localization.Localize("Status_AttriDarkness"),Localization.Localize("Status_AttriVoid")};
				
				// Each of the six attributes is coloured when the Type text contains its digit or
				// contains "7", and grey otherwise. "13" colours attributes 1 and 3, and any "7"
				// colours all six. IndexOf matches substrings, so "10" counts as both 1 and 0.
				for(int j=0;j<=5;j++)
				{
					if(element.IndexOf(ElementNum[j])>=0 || element.IndexOf("7")>=0)
					{
						elementlabel.text += ElementCol[j];
					}
					else
					{
						elementlabel.text += "[6a6a6a]";
					}
					elementlabel.text += ElementName[j];
				}
				
				// Copy of the stored record for this area; the record mode is 0 for normal and 1
				// for event.
				AreaRecord item = new AreaRecord();

				int rcd_mode = 0;
				if( DispWorldMode == 0 )
				{
					rcd_mode = 0;
				}
				else
				{
					rcd_mode = 1;
				}
				
				item.SetCopyAreaRecord( UserData.GetAreaRecord(rcd_mode, iArea) );
				// Five monster slots per area. A slot is hidden when its id is -1 or its rate is
				// not positive. A visible slot shows the enemy icon when its GetFlag entry is
				// non-zero, and the placeholder frame otherwise.
				for(int j=0;j<5;j++)
				{
					bool bErr = false;

					int GetID  = 0;
					int GetPer = 0;
					if( DispWorldMode == 0 )
					{
						string[] getidst  = { "GetMonsID0" , "GetMonsID1" , "GetMonsID2" , "GetMonsID3" , "GetMonsID4" };
						string[] getperst = { "GetMonsPer0" , "GetMonsPer1" , "GetMonsPer2" , "GetMonsPer3" , "GetMonsPer4" };

						GetID  = TableArea.single.GetIntValue(getidst[j], iArea, ref bErr);
						GetPer = TableArea.single.GetIntValue(getperst[j], iArea, ref bErr);
					}
					else
					{
						string[] getidst  = { "GetMonsID0" , "GetMonsID1" , "GetMonsID2" , "GetMonsID3" , "GetMonsID4" };
						string[] getperst = { "GetMonsPer0" , "GetMonsPer1" , "GetMonsPer2" , "GetMonsPer3" , "GetMonsPer4" };

						GetID  = TableEventArea.single.GetIntValue(getidst[j], iArea, ref bErr);
						GetPer = TableEventArea.single.GetIntValue(getperst[j], iArea, ref bErr);
					}

					
					GameObject objIcon = AreaTrans[i].FindChild("Icon"+j).gameObject;

					UISprite iconSprite = objIcon.GetComponent<UISprite>();
					
					if( GetID == -1 || GetPer <= 0 )
					{
						iconSprite.gameObject.SetActive(false);
						objIcon.SetActive( false );
					}
					else
					{
						iconSprite.gameObject.SetActive(true);
						objIcon.SetActive( true );
						if(item.GetFlag[j] != 0) {
							string Name = TableCharacterParameter.single.GetStringValue("IconGraphicName" , GetID , ref bErr );
							iconSprite.atlas	 = FieldAndBattle.AtlasData.Single.GetEnemyIconAtlas(Name);
							iconSprite.spriteName= Name;

						}
						else {
							iconSprite.atlas = MonsterSprite.AtlasIconBg;
							iconSprite.spriteName = "waku_08";

						}

					}
				}
				instance.SetActive(true);
			}
			
			// The grid is repositioned after the rows are activated, and the list scroll is reset
			// last.
			kListObject.GetComponent<UIGrid>().Reposition();
			kParent.transform.localPosition = new Vector3(-10, -163f, 0);
			
			// スクロールビューを初期位置に戻しておく
			UIScrollView kScrollView = kScrollObject.GetComponent<UIScrollView>();
			kScrollView.ResetPosition();
		}

		//! ボタンメッセージ
		public void DiscButtonMessage(string str)
		{
			// Handles buttons identified by name. BtnBack steps one state back: FRIEND_MONSTER to
			// FRIEND_CONF to FRIEND_SEL to AREA_SEL to STAGE_SEL. Leaving AREA_SEL also stores -1,
			// -1, which AdjustWorldMap reads as no selection.
			Debug.Log ("DiscButtonMessage:" + str);

			switch(str)
			{
			case "BtnBack":

				ST st = ST.STAGE_SEL;

				// From STAGE_SEL itself, st stays STAGE_SEL.
				switch(state) {
					case ST.AREA_SEL	:	st = ST.STAGE_SEL;  UserData.SetStageSelect(-1,-1);
						// フッタのヘッダ領域を非表示
						GameObject footer = GameObject.Find("Footer");
						if (footer) {
							footer.BroadcastMessage ("SetHeaderInfoStr", string.Empty, SendMessageOptions.DontRequireReceiver);
						}

						break;
					case ST.FRIEND_SEL	:	st = ST.AREA_SEL;break;
					case ST.FRIEND_CONF	:	st = ST.FRIEND_SEL;break;
					case ST.FRIEND_MONSTER:	st = ST.FRIEND_CONF;break;
				}
				SetState(st);
				break;


			case "BtnWorldBack":
				if( DispWorldMode == 0 )
				{
					SetWorld( selectWorld - 1);
				}
				else
				{
					SetEventWorld( selectEventWorld - 1);
				}
				break;
					
			case "BtnWorldNext":
				// ワールドを一つ進める
				if( DispWorldMode == 0 )
				{
					SetWorld( selectWorld + 1);
				}
				else
				{
					SetEventWorld( selectEventWorld + 1);
				}
				break;
				
			// Starts the battle: it registers the chosen helper, charges the selected area's
			// stamina from the current mode's table, saves and loads the field. The stamina check
			// already happened when the area was clicked.
			case "BtnSel":
				
				Destroy(monsterbrief.gameObject);
				monsterbrief = null;


				// 次画面へ情報を渡す
				UserData.RegistToTakeFriend(select_helper_data.userID , select_helper_data.isFriend);
				UserData.RegistToTakeFriendData(select_helper_data.monsterID , select_helper_data.userLv , select_helper_data.name);
				
				UserData.myParty.friend = select_helper_data.param;
				select_helper_data.UseHelper();
				
				// スタミナ消費
				bool bErrFlag = false;
				int staminaCnt = 0;
				// GetStageSelect includes the event offset in event mode, and AreaData maps the
				// stored area index to an area id.
				AreaData num = new AreaData( UserData.GetStageSelect() );
				
				if( DispWorldMode == 0 )
				{
					staminaCnt = TableArea.single.GetIntValue("Stamina", num.GetAreaID(UserData.GetAreaSelect()), ref bErrFlag);
				}
				else
				{
					staminaCnt = TableEventArea.single.GetIntValue("Stamina", num.GetAreaID(UserData.GetAreaSelect()), ref bErrFlag);
				}
				// Stamina is deducted before SaveUser saves, so the saved data already includes
				// the cost.
				UserData.Stamina -= staminaCnt;

				// データをセーブしておく
				SaveUser.Single.Save ();
				
				// フィールドに向かう
				var instance = Resources.Load("Prefab/Loading/LoadingRoot") as GameObject;
				var loadingRoot = Instantiate(instance) as GameObject;
				loadingRoot.name = "LoadingRoot";
				Loading script = loadingRoot.GetComponent<Loading>();
				script.SetGoToFieldAndBattle();
				break;
			case "BtnEvent":
				// After the mode flips, the arrows and world name are refreshed for the panel now
				// shown.
				ChangeDispStageMode();
				DispButtonArrowUpdate();
				break;

			// ヘルパーモンスター情報を見る
			case "BtnInfo":
				SetState(ST.FRIEND_MONSTER);
				break;
			}
		}

		/// <summary>
		/// Flips DispWorldMode, stores the new mode in SaveUser.BattleAreaMode, shows only the
		/// matching panel and relabels the event button. The world selected in each mode is kept.
		/// </summary>
		public void ChangeDispStageMode()
		{
			// モードによって二つのステージ表示と、ボタンの切り替えを行う
			if( DispWorldMode == 0 )
			{
				DispWorldMode = 1;
				SaveUser.Single.BattleAreaMode = 1;
				EventStageSelectPanelObject.SetActive(true);
				StageSelectPanelObject.SetActive(false);
				EventButtonLabel.text = Localization.Localize("StageSelect_EventButton_Nomal");
				EventButton.GetComponentInChildren<UISprite>().spriteName = "button_08";
			}
			else
			{
				DispWorldMode = 0;
				SaveUser.Single.BattleAreaMode = 0;
				EventStageSelectPanelObject.SetActive(false);
				StageSelectPanelObject.SetActive(true);
				EventButtonLabel.text = Localization.Localize("StageSelect_EventButton");
				EventButton.GetComponentInChildren<UISprite>().spriteName = "button_10";
			}
		
		}
		
		// プレイヤーの解放済みフラグを確認する

		private int IsGetUnit( int AreaID , int Number)
		{
			bool check = true;
			if(check)
			{
				return 1;
			}
			else
			{
				return 0;
			}
		}



		//! ボタンメッセージ
		public void DiscButtonMessage(GameObject obj)
		{
			// Identifies clicks by the generated object names. A stage button "0" sits under a
			// stage object named by its stage index, under World_n, under StageSelectPanel or
			// EventStageSelectPanel. An area Start button sits under a pool row named by its
			// display row, under AreaList. Helper rows are named by their data_list index.
			Debug.Log ("stagesel DiscButtonMessage:" + obj + " p:" + obj.transform.parent.gameObject.name);

			int num;
			// parent is true when the clicked object's own name is a number; the last branch uses
			// this for helper rows.
			bool parent = int.TryParse(obj.name, out num);
			
			if(obj != null) {
				Debug.Log( obj.transform.parent.transform.parent.transform.parent.gameObject.name );

				// 今が通常ステージ選択なら
				if(obj.transform.parent.transform.parent.transform.parent.gameObject.name == "StageSelectPanel") {
						// The parent's name is the stage index; the area index -1 means no area
						// has been chosen yet.
						selectStage = int.Parse (obj.transform.parent.gameObject.name);
						UserData.SetStageSelect(selectStage,-1);
						//ステージ選択時の処理-------------------------------------------------------------------
						SetState(ST.AREA_SEL);
						// イベントボタンは非表示にする
						EventButton.SetActive(false);

				} else if(obj.transform.parent.transform.parent.transform.parent.gameObject.name == "EventStageSelectPanel") {
					selectStage = int.Parse (obj.transform.parent.gameObject.name);
					// Event stages are stored with the EVENT_SERIAL_NUM offset, while selectStage
					// keeps the plain index.
					UserData.SetStageSelect(selectStage + Macros.EVENT_SERIAL_NUM,-1);
						//ステージ選択時の処理-------------------------------------------------------------------
						SetState(ST.AREA_SEL);
						// イベントボタンは非表示にする
						EventButton.SetActive(false);

				} else if(obj.transform.parent.transform.parent.name == "AreaList") {
						// The row number maps back to an area index because the rows were laid out
						// in reverse: with 4 areas, row 0 is index 3.
						int parentNumber = int.Parse(obj.transform.parent.name);
						bool bErrFlag = false;
						int parsetNum = 0;
						if( DispWorldMode == 0 )
						{
							parsetNum = selectStage;
						}
						else
						{
							parsetNum = selectStage + Macros.EVENT_SERIAL_NUM;
						}

						int makeNum = 0;
						int stamina = 0;
						if( DispWorldMode == 0 )
						{
							makeNum = UserData.GetDispAreaNum(parsetNum) - parentNumber -1;
							AreaData data = new AreaData(parsetNum);
							stamina = TableArea.single.GetIntValue("Stamina", data.GetAreaID(makeNum), ref bErrFlag);
						}
						else
						{
							TableEventStage stageinst = TableEventStage.single;
							bool err = false;
							// The event path re-reads the stage's AreaId list and reverses the row
							// number against the list's full length.
							string[] Idlist = stageinst.GetStringValue( "AreaId", parsetNum - Macros.EVENT_SERIAL_NUM, ref err).Split(',');
							makeNum = Idlist.Length - 1 - parentNumber;
							stamina = TableEventArea.single.GetIntValue("Stamina", int.Parse(Idlist[makeNum]) , ref bErrFlag );
						}
						
						//スタミナ判定
						if(UserData.Stamina < stamina)
						{
							if(UserData.MaxStamina < stamina)
							{
								string t1 = Localization.Localize("MenuStage_StaminaSmall");
								
								string t2 = Localization.Localize("MenuStage_MaxStaminaSmall");

								popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, 0, t1, t2, Localization.Localize("Btn_Yes"), Localization.Localize("Btn_No"), 1, 5);
							}
							else
							{

							string t1 = Localization.Localize("MenuStage_StaminaSmall");

							string t2 = Localization.Localize("MenuStage_UseCrystal");

							objLastSelectedStage = obj;

							popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, 0, t1, t2, Localization.Localize("Btn_Yes"), Localization.Localize("Btn_No"), 0, 1);
							}
						}
						else
						{
							if( DispWorldMode == 0 )
							{
								// Stores the stage together with the resolved area index, which
								// BtnSel later reads to charge stamina.
								UserData.SetStageSelect(parsetNum, makeNum);
							}
							else
							{
								UserData.SetStageSelect(parsetNum, makeNum);
							}


							// The list is emptied first, so rows from an earlier area stay hidden.
							// SetState(FRIEND_SEL) then sees gethelper and starts the fetch.
							gethelper = true;
							
							// ヘルパー一覧をクリア
							CreateClearList();
							// テクスチャをすべて開放
							FieldAndBattle.AtlasData.Single.AllUnLoad();
							
							SetState (ST.FRIEND_SEL);
						}
					
				}
				
				// ヘルパー一覧の中の情報をクリック
				else if (obj.transform.name == "BtnInfo") {
					SetState(ST.FRIEND_MONSTER);
					
				}
				else if (obj.transform.name == "BtnSel") {
					// The brief's own BtnSel only destroys the brief. A list row's BtnSel parses
					// the row's name as the helper index.
					if(obj.transform.parent.name.Equals("Monsterbrief")) {
						Destroy(monsterbrief.gameObject);
						monsterbrief = null;
						Debug.LogError("yabakune?");
					}
					else {
						sel_friend_id = int.Parse(obj.transform.parent.name);
						SetState(ST.FRIEND_CONF);
					}
				}
				
				// 戻る
				else if(obj.transform.name == "BtnBack") {
					// Forwarded to the string overload, which decides the previous state.
					DiscButtonMessage (obj.transform.name);
				}
				
				// モンスターをクリック
				else if (parent == true) {
					// Any other numerically named object is treated as a helper row at that index.
					sel_friend_id = num;
					SetState(ST.FRIEND_CONF);
				}
			}
		}
		
		// ステージ選択へ戻る
		public void ButtonReturnToStage()
		{
			// Changes only fsm; the active state root is left as it is.
			fsm = FSM.FSM_StageSelect;
		}
		
	 	
		public void DiscButtonWaitMessage(GameObject obj)
		{
			// The parent's name is the helper index and opens its detail window. A non-numeric
			// parent name is ignored.
			Debug.Log ("objName : " + obj.transform.parent.gameObject.name);
			int num;
			bool parent = int.TryParse(obj.transform.parent.gameObject.name, out num);
			
			
			if(parent == true) {
				sel_friend_id = num;
				SetState(ST.FRIEND_MONSTER);
			}
			
		}
		
		//スタートメッセージ
		private void SceneOutMessage(SceneRoot root)
		{
			// During area select it returns and leaves root untouched. Otherwise it clears
			// isSceneOut, pushes the stage panel aside and lets the coroutine set the flag back.
			if(fsm==FSM.FSM_AreaSelect) return;

			root.isSceneOut	= false;

			SetScenePopAnm(false);


			StartCoroutine(CheckSceneOut(root));
		}

		IEnumerator CheckSceneOut(SceneRoot root)
		{
			// yield return 0 waits one frame, so isSceneOut turns true no earlier than the next
			// frame.
			yield return 0;

			while(true)
			{
				// アニメーション中か
				bool isAnm = false;
				if(isAnm) {
					yield return 0;
				}
				else {
					break;
				}
			}

			root.isSceneOut = true;
		}
		
		// モンスター情報を消した時に、フレンド情報状態に戻る
		void ClosedMonsterDetailInfo()
		{
			// Returns to FRIEND_CONF. Because FRIEND_MONSTER is the state being left, SetState
			// destroys the detail window and rebuilds the brief.
			SetState(ST.FRIEND_CONF);
		}
		
		// 別のウィンドウが選択された時の処理
		public override void ClosePopUp( )
		{
			// Clears the button kept for replay, so a later restored-stamina dialog does not
			// replay a stale click.
			objLastSelectedStage = null;
		}



		
		// 二種類のヘルパーを判定し保存する
		public string[] GetSaveString()
		{
			// Friend data goes first and helper data second.
			string[] ret = new string[2];
			ret[0] = FriendHelperData.CreateSaveString(data_friend);
			ret[1] = FriendHelperData.CreateSaveString(data_helper);
			return ret;
		}
		
		// 保存データを確認しておく
		public void CreateLoadList()
		{
			// Empties all three lists. The friend and helper lists are replaced only when their
			// save key exists, and data_list stays empty until SetHelperList runs.
			bool isFri = false;
			bool isHel = false;
			
			string save_string_friend = SaveUser.Single.GetStringValue( "HelperFriend" , out isFri );
			string save_string_helper = SaveUser.Single.GetStringValue( "HelperHelper" , out isHel );
			
			Debug.Log("save_string_friend" + save_string_friend);
			
			data_friend.Clear();
			data_helper.Clear();
			data_list.Clear();
			
			if(isFri == true) {
				data_friend  = FriendHelperData.GetLoadList(save_string_friend);
			}
			if(isHel == true) { 	
				data_helper = FriendHelperData.GetLoadList(save_string_helper);
			}
		}
		
		// リストを一旦クリアする
		public void CreateClearList()
		{
			// Empties data_list and hides all 53 rows without moving them back to the pool.
			data_list.Clear();
			for(int i=0;i<MAX_LIST;i++)
			{
				GameObject item = helperListItem[i].gameObject;
				
				item.SetActive(false);
			}
			
		}
		
		
		
		///////////////////////////////////////////////////////////////////////////////////////////////
		// ・日付が変わるか、ユーザーLvが変化した場合に取得する
		// ・一度ヘルパー情報を取得したら別のタブに移動しても再度取得はない
		///////////////////////////////////////////////////////////////////////////////////////////////






		// 保存した時間を読み込む
		void GetSaveDataAPI ()
		{
			// Missing keys yield DateTime.MinValue and int.MinValue, which make IsAPI fetch.
			// DateTime.Parse throws if the stored text is not a date.
			bool error;
			string it;
			if (SaveUser.Single.getHash.Contains ("LastHelperApiDatetime")) {
				it = SaveUser.Single.GetStringValue ("LastHelperApiDatetime", out error);
				api_last_time = DateTime.Parse (it);
			}
			else {
				api_last_time = DateTime.MinValue;
			}
			if (SaveUser.Single.getHash.Contains ("LastHelperApiUserLevel")) {
				api_last_user_level = SaveUser.Single.GetIntValue ("LastHelperApiUserLevel", out error);
			}
			else {
				api_last_user_level = int.MinValue;
			}

		}

		// フレンドヘルパーリストの中身を作り直す(重複を避けてるが中身は被ってしまうかも？)
		private void SetHelperList() {
			// Rebuilds data_list: every friend with isUse set, then min(MAX_HELPER, helper count)
			// distinct random helpers, redrawing an index until it differs from the earlier picks.
			// Since that count never exceeds the number of helpers, distinct picks exist and the
			// loop ends. With 2 helpers, both are added in random order.
			data_list.Clear();
			data_list.TrimExcess();
			
			// 使用許可が出てるフレンドヘルパーを最大数入れる
			for(int i=0; i<data_friend.Count; i++) {
				if(data_friend[i].isUse) {
					data_list.Add(data_friend[i]);
				}
			}
			
			// ランダムで指定人数分のヘルパーを追加で入れる
			int max = Mathf.Min(MAX_HELPER, data_helper.Count);
			int[] randomHelpers = new int[max];
			for(int i=0; i<max; i++) {
				bool rpt = false;
				do {
					// ランダムでヘルパーを決める
					rpt = false;
					// The int overload excludes its upper bound, so indices run from 0 to Count -
					// 1.
					randomHelpers[i] = UnityEngine.Random.Range(0, data_helper.Count);
					
					// 被った番号があるかを調べる
					for(int j=0; j<i; j++) {
						if(randomHelpers[i] == randomHelpers[j]) {
							rpt = true;
						}
					}
				} while(rpt);
				
				// 最後にリストに追加
				data_list.Add( data_helper[ randomHelpers[i] ] );
			}
		}

		//APIを使うかどうか判定
		private bool IsAPI() {

			// 最初1回だけ保存データを確認しておく
			if(isLoadSeveData == false) 
			{
				// 保存データが無い場合はデフォルトで取りにいく
				if(SaveUser.Single.IsSaveHelper() == true)
				{
					// On the first call, saved helpers are loaded and the load is marked done.
					// Without saved helpers it returns true at once and marks nothing, so the next
					// call checks again. After that it refetches when the last fetch was on an
					// earlier date or the level changed; a fetch at 23:59 yesterday and a check at
					// 00:01 today already differ.
					CreateLoadList();
				}
				else
				{
					Debug.Log("なければ強制");
					return true;
				}
				isLoadSeveData = true;
			}
			
			if(api_last_time.Date < DateTime.Now.Date) 
			{
				// 違う日に取得した場合は更新する
				return true;
			}
			if(api_last_user_level != UserData.Level)
			{
				// 現在のレベルと最後に取得したレベルが違う場合は更新する
				return true;
			}
			
			return false;
		}

		//! ヘルパーを取得しにいく
		public void ConnectStartGetHelper()
		{
			// Starts the helper fetch by running the version check first.
			VersionCheckManager.VersionCheck (this);
		}
		//------------------------------------------------------------------
		void EndVerCheck () {
			// Either requests the helper list with the user id and token, with _ConnectEndCallBack
			// as the callback, or rebuilds the rows from the saved lists when no refetch is due.
			if (IsAPI()) {
				connect.Init (Constants.URLs.API.mission_helper_list_url, false, true);
				connect.AddCallBack (new protectWeb.PWEventDelegate (this, "_ConnectEndCallBack"));
				connect.AddForm ("user_id", UserData.UserID.ToString (), true);
				if (!string.IsNullOrEmpty (SaveUser.Token))
					connect.AddForm ("token", SaveUser.Token, true);
				connect.Connect ();
			} else {
				SetHelperList ();
				createHelperData ();
			}
		}
		//------------------------------------------------------------------
		protected override void _ConnectEndReflect( int error_code )
		{
			// On success, createHelperData shows whatever data_list holds, which _JsonDecode
			// rebuilds when it parses error_code 0. The fetch time and level are then recorded and
			// persisted. On failure, ErrorCodeCheck shows a popup.
			if(error_code == 0) {
				createHelperData();
				//------------------------------------
				// APIを使用した時間をPlayerPrefに保存しておく
				api_last_time = DateTime.Now;
				api_last_user_level = UserData.Level;
				SaveUser.Single.SaveHelperAPI();
			}
			else {
				Debug.Log( error_code );
				ErrorCodeCheck.instance.DrawPopUp(error_code, ref connect, false, false, true);
			} 
		}
		protected override int _JsonDecode(string json)
		{
			Debug.Log( json );
			
			// Scans the JSON token by token and matches keys by their value. friend_list and
			// helper_list switch which set the following fields go into. Fields are appended by
			// index: 0 user_id, 1 user_name, 2 lv, 3 category, 4 leader_monster. A non-empty
			// error_text seen while error_code is 0 returns -1 at once.
			var reader = new JsonReader(json);
			int error_code = 0;//エラーコード
			bool frined = false;
			var help = new List<string>[5];
			var frien = new List<string>[5];
			for(int i = 0 ; i < 5 ; ++ i)
			{
				help[i] = new List<string>();
				frien[i] = new List<string>();
			}
			while( reader.Read() )
			{
				
				var strValue = reader.Value != null ? reader.Value.ToString() : string.Empty;
				if(strValue.Equals("error_code"))
				{
					reader.Read();
					error_code = int.Parse(reader.Value.ToString());
				}
				if(strValue.Equals("error_text"))
				{
					reader.Read();
					string error_text = reader.Value.ToString();
					if(!string.IsNullOrEmpty(error_text) && error_code == 0)
					{
						Debug.LogError("error_text : " + error_text);
						return -1;
					}
				}
				if(strValue.Equals("friend_list"))
				{
					frined = true;
				}
				if(strValue.Equals("helper_list"))
				{
					frined = false;
				}
				if(strValue.Equals("user_id"))
				{
					reader.Read();
					if(frined) frien[0].Add( reader.Value.ToString());
					else help[0].Add( reader.Value.ToString());
				}
				if(strValue.Equals("user_name"))
				{
					reader.Read();
					if(frined) frien[1].Add( reader.Value.ToString());
					else help[1].Add( reader.Value.ToString());
				}
				if(strValue.Equals("lv"))
				{
					reader.Read();
					if(frined) frien[2].Add( reader.Value.ToString());
					else help[2].Add( reader.Value.ToString());
				}
				if(strValue.Equals("category"))
				{
					reader.Read();
					if(frined) frien[3].Add( reader.Value.ToString());
					else help[3].Add( reader.Value.ToString());
				}
				if(strValue.Equals("leader_monster"))
				{
					reader.Read();
					if(frined) frien[4].Add( reader.Value.ToString());
					else help[4].Add( reader.Value.ToString());
				}
			}
			
			Debug.Log ("error_code : " + error_code);
			
			if (error_code == 0) {
				// リストを一旦リセットしておく
				data_friend.Clear();
				data_helper.Clear();
				data_list.Clear();
				
				// The entry count is the shortest of the five lists, so an entry missing a field
				// cannot overrun them. For example, 3 ids but 2 names give 2 friends.
				int num = frien[0].Count;
				for(int i=1;i<5;i++) {
					num = Mathf.Min(num, frien[i].Count);
				}
				for(int i=0;i<num;i++) {
					data_friend.Add( new FriendHelperData(frien[1][i], int.Parse(frien[0][i]), int.Parse(frien[3][i]), int.Parse(frien[2][i]), frien[4][i], 20) );
				}
				
				num = help[0].Count;
				for(int i=1;i<5;i++) {
					num = Mathf.Min(num, help[i].Count);
				}
				for(int i=0;i<num;i++) {
					// 好感度、タッチ数をパースする
					string[] inter = help[4][i].Split(',');
					
					// leader_monster must have at least three comma fields, with numeric second
					// and third fields, or the indexing or int.Parse throws.
					int pref = int.Parse(inter[1]);
					int msp = int.Parse(inter[2]);
					
					data_helper.Add( new FriendHelperData(help[1][i], int.Parse(help[0][i]), int.Parse(help[3][i]), int.Parse(help[2][i]), help[4][i], 10) );
				}

				// リストを再構築しておく
				SetHelperList();
			}
			return error_code;
		}
		
		/// <summary>
		/// Acts on the open popup by its id. Restore offer: buy stamina or go to the shop. Restored
		/// dialog: replay the area click. Helper error: go back a state. Mission record error:
		/// retry. Over stamina: just close.
		/// </summary>
		public void PopButtonYes()
		{
			if(popUpWindow.popupID == POPUP_ID.CONFIRM_RESTORE_STAMINA) 
			{
				// With no crystals the popup is destroyed and the crystal shop opens; otherwise
				// one crystal is spent on the recovery request.
				if(UserData.Crystal <= 0)
				{
					// ポップアップを削除
					if(popUpWindow != null) {
						popUpWindow = popUpWindow.DestroyPopUP();
					}
					//クリスタルが足りないのでクリスタルのショップへ飛ばす処理
					UIController.Instance.CallMenu( "MenuShopBuyCrystal" , 0, true, false, true, false );
				}
				else
				{
					// クリスタルを使ってスタミナを回復
					RecovoryStaminaAPI();
				}
			} 
			// スタミナ回復後、選択していたエリアへ進む
			else if(popUpWindow.popupID == POPUP_ID.DIALOG_STAMINA_RESTORED) 
			{
				
				// Stamina is now at its maximum, so replaying the kept area click passes the
				// stamina check and moves on to helper selection.
				DiscButtonMessage(objLastSelectedStage);
				objLastSelectedStage = null;
				popUpWindow.DestroyPopUP ();
			}
			// ヘルパー取得APIが失敗したら、ステージ(ワールド)選択に戻る
			// ErrorCodeCheckから呼ばれる
			else if(popUpWindow.popupID == POPUP_ID.API_ERROR_HELPER) 
			{
				// The popup is destroyed first, then BtnBack leaves the helper screen.
				popUpWindow.DestroyPopUP ();
				
				// 最初のステージ選択に戻る
				DiscButtonMessage ("BtnBack");
			}
			else if(popUpWindow.popupID == POPUP_ID.CONFIRM_MISSION_RECORD )
			{
				// Retries the mission record request, which ConnectMissionRecordAPI skips if the
				// records were already loaded.
				ConnectMissionRecordAPI();
				popUpWindow.DestroyPopUP ();
			}
			// 最大スタミナが足りない場合は閉じるだけ
			else if(popUpWindow.popupID == POPUP_ID.OVER_STAMINA)
			{
				popUpWindow.DestroyPopUP ();
			}
		}
		//キャンセル
		private void PopButtonNo()
		{
			// Only the restore offer is closed here, through the popup manager.
			if(popUpWindow.popupID == POPUP_ID.CONFIRM_RESTORE_STAMINA) {
				if(popUpWindow != null) {
					PopUPManager.Single.ClosePopup(popUpWindow);
				}
			} 
		}
		//------------------
		private void RecovoryStaminaAPI()
		{
			// 接続オブジェクトがまだ無かったら、作成する
			if(connect == null) {
				connect = gameObject.AddComponent<protectWeb.PWWebConnect>();
			}
			
			// データを送るための設定
			// フリークリスタルを優先して1個消費し、足りない分は有償クリスタルを使う
			
			int use = 1;
			// Spends one crystal and uses free crystals first. With CrystalFree 0, use_crystals is
			// 1 and use_crystals_free is 0; with CrystalFree 1 or more, they are 0 and 1.
			long fcrystal = 1;
			long pcrystal = 0;
			
			if(UserData.CrystalFree < fcrystal) {
				pcrystal = fcrystal-UserData.CrystalFree;
				fcrystal = UserData.CrystalFree;
			}
			
			LitJson.JsonData json = new LitJson.JsonData();
			json["use_crystals"] = pcrystal;
			json["use_crystals_free"] = fcrystal;
			
			
			// フォームに情報をセットしてサーバに送信
			connect.Init(Constants.URLs.API.use_crystal_url, false, false);
			connect.AddCallBack(new protectWeb.PWEventDelegate(this, "CallbackStaminaAPI"));
			connect.AddForm("use_type", use.ToString(), false);
			connect.AddForm("user_id", SaveUser.UserId , true);
			connect.AddForm("update_data", json.ToJson(), true);
			if(!string.IsNullOrEmpty(SaveUser.Token))
				connect.AddForm("token", SaveUser.Token, true);
			// Check runs before Connect sends the form.
			connect.Check ();
			connect.Connect();
		}

		private void CallbackStaminaAPI(bool flg , object obj)
		{
			// A failed request or a WWW error opens a popup and returns. A non-zero error_code
			// goes to ErrorCodeCheck. On success, the user status from the first entry of
			// user_status is applied. The using block disposes the WWW in every path.
			if( flg == true ) {
				using (WWW www = obj as WWW) {
					if( string.IsNullOrEmpty( www.error ) ) {
						Debug.Log( www.text );
						
						// テキストをディクショナリに変換
						var json = LitJsonMapper.ToDictionary( www.text );
						
						// 値を取得取得し、エラーコードを判定
						var error_code = DictionaryExtensions.GetSafeValue(json, "error_code").ToString();
						if(error_code != "0") {
							// ポップアップを開く
							ErrorCodeCheck.instance.DrawPopUp( int.Parse(error_code) , ref connect , false , false , true);
							return;
						} 
						
						// ふたたび、ディクショナリを解析する
						var data = json["user_status"] as List<System.Collections.Generic.Dictionary<string, object>>;
						
						// UserDataにセットしておく
						UserData.SetUserDataWithDictonary(data[0], false);
					}
					else {
						// 通信エラー
						popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 11, 0);
						return;
					}
				}
				
			}
			else {
				// 通信エラー
				popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 11, 0);
				return;
			}
			
			// スタミナを最大値に戻しておく
			UserData.Stamina = UserData.MaxStamina;
			// Reached only on success. Stamina is set to the maximum locally, then the dialog
			// opens with a last argument equal to DIALOG_STAMINA_RESTORED, whose Yes replays the
			// kept click.
			popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 0, 0,
			                                               Localization.Localize("MenuShop_StaminaRecovery"),
			                                               Localization.Localize("MenuShopSR_StaminaRecoveredStr"),
			                                               Localization.Localize("Btn_Yes"), Localization.Localize("Btn_No"), 1, 2);
		}

		// ヘッダー付きデータからこちらの情報を置き換える場合はここのDictionaryを
		// そっくり入れ替えればよさそう
		private FriendHelperData CreateHelperDataFromDictionary(System.Collections.Generic.Dictionary<string, object> source)
		{
			// Reads the same keys that _JsonDecode collects and builds a friend entry with the
			// same final argument, 20, that friend entries use.
			FriendHelperData ret = new FriendHelperData( source ["user_name"].ToString (), int.Parse (source ["user_id"].ToString ()), int.Parse (source ["category"].ToString ()), int.Parse (source ["lv"].ToString ()), source ["leader_monster"].ToString (), 20);
			return(ret);
		}

		// ミッションに関するデータを更新するタイミングで行う処理
		private void ConnectMissionRecordAPI()
		{
			// ミッションデータAPIを一度通信している場合は、通信しない
			if (ReRegistedAreaRecord) return;
			
			// Once ReRegistedAreaRecord is true, this request is skipped for the rest of this
			// component's life.
			connect.Init( Constants.URLs.API.mission_record_url , false, true );
			connect.AddCallBack( new protectWeb.PWEventDelegate( this , "EndConnectMissionRecordAPI" ) );
			connect.AddForm("user_id", UserData.UserID.ToString(), true);
			if(!string.IsNullOrEmpty(SaveUser.Token))
				connect.AddForm("token", SaveUser.Token, true);
			connect.Connect();
		}

		
		private void EndConnectMissionRecordAPI(bool result , object obj)
		{
			// A failed request opens a popup with CONFIRM_MISSION_RECORD, whose Yes retries the
			// request.
			if(result == false) {
				popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 11, POPUP_ID.CONFIRM_MISSION_RECORD);
				return;
			}
			
			using (WWW www = obj as WWW) {
				if( string.IsNullOrEmpty( www.error ) ) {
					Debug.Log( www.text );
					
					// テキストをディクショナリに変換
					var json = LitJsonMapper.ToDictionary( www.text );
					
					// 値を取得取得し、エラーコードを判定
					var error_code = DictionaryExtensions.GetSafeValue(json, "error_code").ToString();
					// A non-numeric error code returns without a popup. ReRegistedAreaRecord stays
					// false, so a later request is still allowed.
					if(error_code != "0") {
						int e = 0;
						bool success_err_code = int.TryParse(error_code, out e);
						if(success_err_code)
						{
							// ポップアップを開く
							ErrorCodeCheck.instance.DrawPopUp( e , ref connect , false , false , true);
						}
						return;
					} 
					
					
					// 戦況にデータを保存しておく
					ReRegistedAreaRecord = true;
					
					string STR_Norm = json ["normal_record"] as string;
					// Mode 0 receives the normal records and mode 1 the event records, matching
					// rcd_mode in CreateAreaPanel.
					UserData.ReRegistationAreaRecordFromAPI(0, STR_Norm);
					
					string STR_Event = json ["event_record"] as string;
					UserData.ReRegistationAreaRecordFromAPI(1, STR_Event);
					
					// エリア選択へ移動する
					if(WaitDispAreaPanel == true) {
						// ReRegistedAreaRecord is already true, so SetState now builds the area
						// list instead of deferring it again.
						SetState(ST.AREA_SEL);
						WaitDispAreaPanel = false;
					}
				}
				else {
					// 通信エラー
					popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 11, POPUP_ID.CONFIRM_MISSION_RECORD);
				}
			}

			
		}
}
