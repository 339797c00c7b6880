/*
 * Runs the in-dungeon common menu: Init finds and lays out the HUD labels, the menu window and its
 * dungeon and retire pages, and builds the digit sprites for a floating gain popup. Each frame,
 * Update advances that popup when StartMoneyEffect or StartEggEffect has started one. The caller
 * is expected to call OpenCommonMenuWindow and, while the window is open, MainLoop. MainLoop tests
 * the close button, then the tab strip, then the active page, each against fixed rectangles in the
 * layout coordinates used before ConversionPosition. OpenWindowType and LockWindowType are the
 * shared state that decides which page is shown and whether closing or switching tabs is allowed.
 */
using UnityEngine;

public class CommonMenuManager : MonoBehaviour
{
	/// <summary>
	/// Prefab copied once per started money or egg effect whose value is zero or more.
	/// </summary>
	public GameObject		ItemGetParticle;

	/// <summary>
	/// The one live copy of ItemGetParticle; a new effect destroys it before making another, so at
	/// most one exists at a time.
	/// </summary>
	private GameObject		ParticleObject = null;

	private FieldAndBattle.CommonData				m_CommonData;
	private FieldAndBattle.PositionData				m_PositionData;
	private GameObject								CommonMenuWindowObject;
	private DropEnemyViewManager					m_DropEnemyViewManager;
	private LoadedData								m_LoadedData;
	private GameObject								DungeonObject;
	private GameObject								RetireObject;
	private UISprite								DungeonButtonSprite;
	private UISprite								RetireButtonSprite;
	private UISprite								WindowBaseSprite;
	private UILabel									FloorLabel;
	private UILabel									MenuButtonFloorLabel;
	private UILabel									DropEnemyNumLabel;
	private UILabel									GetMoneyNumLabel;

	/// <summary>
	/// Horizontal step, in layout units, between neighbouring sprites of the popup number.
	/// </summary>
	const float PLAYER_EFFECT_NUMBERS_MARGIN = 24;

	/// <summary>
	/// The -1 value also marks an idle popup timer, because PlayerEffect only advances
	/// PlayerEffectTime while it is zero or more.
	/// </summary>
	const int PLAYER_EFFECT_TYPE_NONE = -1;
	const int PLAYER_EFFECT_TYPE_MONEY = 0;
	const int PLAYER_EFFECT_TYPE_EGG   = 1;

	/// <summary>
	/// Frame counts of the money popup: the group is shown on frame 1 and hidden on frame 30, the
	/// label is refreshed on frame 15, and the fade starts on frame 5.
	/// </summary>
	const int MONEY_EFFECT_END = 30;
	const int MONEY_REFRECT_DISP = 15;
	const int MONEY_VALUE_DISP_START = 1;
	const int MONEY_VALUE_DISP_FADEOUT_START = 5;
	const int MONEY_VALUE_DISP_END = 30;

	const int EGG_EFFECT_END = 30;
	const int EGG_REFRECT_DISP = 15;
	const int EGG_VALUE_DISP_START = 1;
	const int EGG_VALUE_DISP_FADEOUT_START = 5;
	const int EGG_VALUE_DISP_END = 30;

	/// <summary>
	/// Page ids held in OpenWindowType; -1 means the window is closed.
	/// </summary>
	const int OPEN_WINDOW_CLOSE = -1;
	const int OPEN_WINDOW_DUNGEON = 0;
	const int OPEN_WINDOW_RETIRE = 2;

	/// <summary>
	/// Set each frame from TouchDropEnemyView while the dungeon page is active; any nonzero value
	/// blocks the close button and the tab strip.
	/// </summary>
	int								LockWindowType = 0;
	int								OpenWindowType = OPEN_WINDOW_CLOSE;

	/// <summary>
	/// Compared with FloorNumber to decide whether the dungeon page floor label is rewritten.
	/// </summary>
	int								BeforeFloorNum = -1;

	//プレイヤーエフェクト
	int								PlayerEffectValue		= 0;
	/// <summary>
	/// Popup frame counter: -1 when idle, reset to 0 by the Start effect methods, then raised by
	/// one per frame.
	/// </summary>
	int								PlayerEffectTime		= PLAYER_EFFECT_TYPE_NONE;
	int								PlayerEffectType		= PLAYER_EFFECT_TYPE_NONE;
	GameObject						PlayerEffectValueObjects;
	/// <summary>
	/// Resting position of the popup group, worked out by SetPlayerEffectValueNumbers; the
	/// per-frame motion is an offset from it.
	/// </summary>
	float							PlayerEffectValueDefaultX;
	float							PlayerEffectValueDefaultY;
	/// <summary>
	/// Number of digit sprites; it must not exceed the length of PlayerEffectValueSprite, because
	/// the loops index that array up to this count.
	/// </summary>
	int								PLAYER_EFFECT_NUM_LENGTH = 8;
	UISprite[]						PlayerEffectValueSprite = new UISprite[8];

	// Use this for initialization
	void Start()
	{
		Init();
	}
	/// <summary>
	/// Looks up the four scene components by object name before any layout, since
	/// GenerateEffectObject reads m_PositionData and m_LoadedData throughout.
	/// </summary>
	private void Init()
	{
		LockWindowType = 0;

		m_CommonData				= GameObject.Find( "_CommonData" ).GetComponent<FieldAndBattle.CommonData>( );
		m_PositionData				= GameObject.Find( "_PositionData" ).GetComponent<FieldAndBattle.PositionData>( );
		m_DropEnemyViewManager		= GameObject.Find( "DropEnemyViewManager" ).GetComponent<DropEnemyViewManager>( );
		m_LoadedData				= GameObject.Find( "_LoadedData" ).GetComponent<LoadedData>( );

		GenerateEffectObject( );
	}
	/// <summary>
	/// Every block here finds a scene object, sets its draw depth and places it by passing a layout
	/// position through ConversionPosition. GameObject.Find returns only active objects, so the
	/// menu window and the popup group are deactivated only after all lookups under them are done.
	/// </summary>
	private void GenerateEffectObject()
	{
		// 獲得敵数
		{
			GameObject		DropEnemyNumObject		= GameObject.Find("GetEnemyNumLabel");
			DropEnemyNumLabel			= DropEnemyNumObject.GetComponent<UILabel>();
			// Depths are written elsewhere as thousands plus hundreds plus units, e.g.
			// (5*1000)+(5*100)+12 gives 5512.
			DropEnemyNumLabel.depth		= 3511;

			float			PositionX	= 25.0f;
			// Subtracting DirrectionCorrectionHeight here matches the hit tests in
			// OpenCommonMenuWindow, which add it back to the touch Y.
			float			PositionY	= 33.0f - m_PositionData.DirrectionCorrectionHeight;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			DropEnemyNumObject.transform.localPosition = new Vector3( PositionX, PositionY, 0.0f );
		}

		// 獲得資金
		{
			GameObject		GetMoneyNumObject		= GameObject.Find("GetMoneyNumLabel");
			GetMoneyNumLabel			= GetMoneyNumObject.GetComponent<UILabel>();
			GetMoneyNumLabel.depth		= 3510;

			float			PositionX	= 25.0f;
			float			PositionY	= 15.0f - m_PositionData.DirrectionCorrectionHeight;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			GetMoneyNumObject.transform.localPosition = new Vector3( PositionX, PositionY, 0.0f );
		}

		// 階層情報
		{
			GameObject		MenuButtonFloorLabelObject		= GameObject.Find("MenuButtonFloorLabel");
			MenuButtonFloorLabel			= MenuButtonFloorLabelObject.GetComponent<UILabel>();
			// Same depth, 5512, as the floor label on the dungeon page.
			MenuButtonFloorLabel.depth		= ( 5 * 1000 ) + ( 5 * 100 ) + 12;

			float			PositionX	= 360.0f;
			float			PositionY	= 15.0f - m_PositionData.DirrectionCorrectionHeight;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			MenuButtonFloorLabelObject.transform.localPosition = new Vector3( PositionX, PositionY, 0.0f );
		}

		// ダンジョン名
		{
			DungeonObject						= GameObject.Find("CommonMenuObjects/CommonMenuWindowObject/DungeonWindowObject");
			GameObject		StageLabelObject	= DungeonObject.transform.FindChild( "StageLabel").gameObject;
			float			PositionX			= 167.0f;
			float			PositionY			= 208.0f;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			StageLabelObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );

			UILabel			StageLabel			= StageLabelObject.GetComponent<UILabel>();
			// Stage and area names are set only once, here; only the floor label is refreshed
			// later.
			StageLabel.text = m_LoadedData.areaInfo.StageName;
			StageLabel.depth		= ( 5 * 1000 ) + ( 5 * 100 ) + 10;
		}

		// エリア名
		{
			GameObject		AreaLabelObject		= DungeonObject.transform.FindChild( "AreaLabel").gameObject;
			float			PositionX			= 167.0f;
			float			PositionY			= 238.0f;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			AreaLabelObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );

			UILabel			AreaLabel			= AreaLabelObject.GetComponent<UILabel>();
			AreaLabel.text = m_LoadedData.areaInfo.Name;
			AreaLabel.depth		= ( 5 * 1000 ) + ( 5 * 100 ) + 11;
		}

		// 階層
		{
			GameObject		FloorLabelObject	= DungeonObject.transform.FindChild( "FloorLabel").gameObject;
			float			PositionX			= 167.0f;
			float			PositionY			= 268.0f;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			FloorLabelObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );

			FloorLabel			= FloorLabelObject.GetComponent<UILabel>();
			FloorLabel.depth		= ( 5 * 1000 ) + ( 5 * 100 ) + 12;
		}

		// リタイアダイアログ・Yesボタン
		{
			// The retire page button and label offsets below are the same numbers RetireMain uses
			// for its Yes (280..465) and No (30..215) hit rectangles.
			RetireObject								= GameObject.Find("CommonMenuObjects/CommonMenuWindowObject/RetireObject");
			GameObject		RetireDialogYesObject		= RetireObject.transform.FindChild( "YesButtonSprite").gameObject;
			UISprite		RetireDialogYesSprite		= RetireDialogYesObject.GetComponent<UISprite>();
			RetireDialogYesSprite.depth		= ( 5 * 1000 ) + ( 0 * 100 ) + 15;
			float			PositionX					= 280.0f;
			float			PositionY					= 398.0f;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			RetireDialogYesObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );

			GameObject		LabelObject					= RetireDialogYesObject.transform.FindChild("Label").gameObject;
			UILabel			Label						= LabelObject.GetComponent<UILabel>();
			Label.depth		= ( 5 * 1000 ) + ( 5 * 100 ) + 20;
			Label.text		= Localization.Localize( "Btn_Yes" );	

		}
		
		// リタイアダイアログ・Noボタン
		{
			GameObject		RetireDialogNoObject		= RetireObject.transform.FindChild( "NoButtonSprite").gameObject;
			UISprite		RetireDialogNoSprite		= RetireDialogNoObject.GetComponent<UISprite>();
			RetireDialogNoSprite.depth		= ( 5 * 1000 ) + ( 0 * 100 ) + 15;
			float			PositionX					= 30.0f;
			float			PositionY					= 398.0f;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			RetireDialogNoObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );

			GameObject		LabelObject					= RetireDialogNoObject.transform.FindChild("Label").gameObject;
			UILabel			Label						= LabelObject.GetComponent<UILabel>();
			Label.depth		= ( 5 * 1000 ) + ( 5 * 100 ) + 21;
			Label.text		= Localization.Localize( "Btn_No" );	
		}

		// リタイアダイアログ・本文
		{
			// Found by a global name search, not under RetireObject like the buttons above.
			GameObject		BodyTextLabelObject			= GameObject.Find("BodyTextLabel");
			UILabel			BodyTextLabel				= BodyTextLabelObject.GetComponent<UILabel>();
			BodyTextLabel.depth		= ( 5 * 1000 ) + ( 5 * 100 ) + 22;
			float			PositionX					= 240.0f;
			float			PositionY					= 272.0f;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			BodyTextLabelObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );

			BodyTextLabel.text		= Localization.Localize( "FieldContinue_MainText" );	
		}

		// 全体ベース
		{
			GameObject		CommonMenuBaseObject			= GameObject.Find("CommonMenuObjects/CommonMenuBase");
			UISprite		CommonMenuBaseSprite			= CommonMenuBaseObject.GetComponent<UISprite>();
			CommonMenuBaseSprite.depth		= ( 5 * 1000 ) + ( 0 * 100 ) + 6;
			float			PositionX						= 329.0f;
			float			PositionY						= 0.0f - m_PositionData.DirrectionCorrectionHeight;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			CommonMenuBaseObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );
		}

		// 「メニュー」ボタン
		{
			GameObject		CommonMenuButtonObject			= GameObject.Find("CommonMenuObjects/CommonMenuButtonSprite");
			UISprite		CommonMenuButtonSprite			= CommonMenuButtonObject.GetComponent<UISprite>();
			CommonMenuButtonSprite.depth		= ( 5 * 1000 ) + ( 0 * 100 ) + 8;
			float			PositionX						= 415.0f;
			float			PositionY						= 12.0f - m_PositionData.DirrectionCorrectionHeight;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			CommonMenuButtonObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );
		}

		// ドロップアイテム背景
		{
			GameObject		CommonMenuScoreObject			= GameObject.Find("CommonMenuObjects/CommonMenuScoreSprite");
			UISprite		CommonMenuScoreSprite			= CommonMenuScoreObject.GetComponent<UISprite>();
			// Drawn far below the 5xxx menu depths.
			CommonMenuScoreSprite.depth		= ( 0 * 1000 ) + ( 0 * 100 ) + 15;
			float			PositionX						= 0.0f;
			float			PositionY						= 0.0f - m_PositionData.DirrectionCorrectionHeight;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			CommonMenuScoreObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );
		}

		// メニュー全体
		{
			// The window is left active until the end of this block so its children can still be
			// found.
			CommonMenuWindowObject			= GameObject.Find("CommonMenuObjects/CommonMenuWindowObject");

			// ウインドウベース
			{
				GameObject		CommonMenuWindowBaseObject			= CommonMenuWindowObject.transform.FindChild( "CommonObject/CommonMenuWindowBaseSprite").gameObject;
				WindowBaseSprite									= CommonMenuWindowBaseObject.GetComponent<UISprite>();
				WindowBaseSprite.depth								= ( 5 * 1000 ) + ( 0 * 100 ) + 11;
				float			PositionX							= 0.0f;
				float			PositionY							= 132.0f;
				m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
				CommonMenuWindowBaseObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );
			}
			// 閉じるボタン
			{
				GameObject		CloseButtonObject			= CommonMenuWindowObject.transform.FindChild( "CommonObject/CommonMenuCloseButton").gameObject;
				UISprite		CloseButtonSprite			= CloseButtonObject.GetComponent<UISprite>();
				CloseButtonSprite.depth						= ( 5 * 1000 ) + ( 0 * 100 ) + 11;
				float			PositionX					= 426.0f;
				float			PositionY					= 78.0f;
				m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
				CloseButtonObject.transform.localPosition	= new Vector3( PositionX, PositionY, 0.0f );
			}

			// 階層選択タブ
			{
				GameObject		MenuButtonDungeonObject					= CommonMenuWindowObject.transform.FindChild( "CommonObject/MenuButtonDungeonSprite").gameObject;
				DungeonButtonSprite										= MenuButtonDungeonObject.GetComponent<UISprite>();
				DungeonButtonSprite.depth								= ( 5 * 1000 ) + ( 0 * 100 ) + 12;
				float			PositionX								= 0.0f;
				float			PositionY								= 476.0f;
				m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
				MenuButtonDungeonObject.transform.localPosition			= new Vector3( PositionX, PositionY, 0.0f );
			}

			// リタイアタブ
			{
				GameObject		MenuButtonRetireObject					= CommonMenuWindowObject.transform.FindChild( "CommonObject/MenuButtonRetireSprite").gameObject;
				RetireButtonSprite										= MenuButtonRetireObject.GetComponent<UISprite>();
				RetireButtonSprite.depth								= ( 5 * 1000 ) + ( 0 * 100 ) + 14;
				float			PositionX								= 240.0f;
				float			PositionY								= 476.0f;
				m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
				MenuButtonRetireObject.transform.localPosition			= new Vector3( PositionX, PositionY, 0.0f );
			}
			// OpenWindowType is still closed here, so this only calls ChangeMode(0) on the drop
			// enemy view.
			WindowTypeDispChange();

			// 背景Fadeスプライト
			{
				GameObject		FadeObject						= CommonMenuWindowObject.transform.FindChild( "CommonObject/FadeSprite").gameObject;
				UISprite		FadeSprite						= FadeObject.GetComponent<UISprite>();
				FadeSprite.depth								= ( 5 * 1000 ) + ( 0 * 100 ) + 0;
				// Stretched to the corrected screen height so it spans the full screen.
				FadeSprite.height								= m_PositionData.CorrectionedScreenHeight;
				float			PositionX						= 0.0f;
				float			PositionY						= 0.0f - m_PositionData.DirrectionCorrectionHeight;
				m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
				FadeObject.transform.localPosition				= new Vector3( PositionX, PositionY, 0.0f );
			}

			// こちらでアクティブにするまで非表示としておく
			CommonMenuWindowObject.SetActive( false );
		}

		// Sets the drop enemy view mode to 0 again, the same mode used while the window is closed.
		m_DropEnemyViewManager.ChangeMode( 0 );

		// プレイヤーが獲得するK
		{
			// Popup number: sprite 0 already exists in the scene and the other seven are copies of
			// it.
			PlayerEffectValueObjects		= GameObject.Find("CommonMenuEffectValueObjects");

			// 数字ベース
			{
				GameObject		EffectValueNum_0			= GameObject.Find("CommonMenuEffectValueObjects/CommonMenuEffectValueNum_0");
				PlayerEffectValueSprite[0]					= EffectValueNum_0.GetComponent<UISprite>();
				PlayerEffectValueSprite[0].depth			= ( 6 * 1000 ) + ( 0 * 100 ) + 39;

				//子オブジェクトを作る
				for( int i=1; i < PLAYER_EFFECT_NUM_LENGTH; i++ )
				{
					// Copies 1 to 7 are parented to the group and get depths 6040 to 6046, one
					// above the previous, with sprite 0 at 6039.
					GameObject		EffectValueNum			= GameObject.Instantiate( EffectValueNum_0 ) as GameObject;
					EffectValueNum.name						= "CommonMenuEffectValueNum_" + i;
					EffectValueNum.transform.parent			= PlayerEffectValueObjects.transform;
					EffectValueNum.transform.localScale		= Vector3.one;
					EffectValueNum.transform.localPosition	= Vector3.zero;
					PlayerEffectValueSprite[i]				= EffectValueNum.GetComponent<UISprite>();
					PlayerEffectValueSprite[i].depth		= ( 6 * 1000 ) + ( 0 * 100 ) + 39 + i;
				}
			}

			// こちらでアクティブにさせるまで非表示としておく
			PlayerEffectValueObjects.SetActive( false );
		}
	}

	// Update is called once per frame
	void Update()
	{
		PlayerEffect();
	}

	/// <summary>
	/// Called every frame; does nothing while PlayerEffectTime is negative, otherwise counts one
	/// frame and runs the animation for the current effect type.
	/// </summary>
	private void PlayerEffect()
	{
		if( PlayerEffectTime >= 0 )
		{
			PlayerEffectTime++;
			switch( PlayerEffectType )
			{
				case PLAYER_EFFECT_TYPE_MONEY:		MoneyEffect();						break;
				case PLAYER_EFFECT_TYPE_EGG:		EggEffect();						break;
			}
		}
	}

	/// <summary>
	/// Drives the money popup over 30 frames: it appears on frame 1, moves and fades, refreshes the
	/// money label halfway, and is hidden on frame 30.
	/// </summary>
	private void MoneyEffect()
	{
		// Reached on frame 31; returns the timer and type to idle and clears PlayerEffectWaitFlag,
		// so PlayerEffect stops calling this.
		if( PlayerEffectTime > MONEY_EFFECT_END )
		{
			PlayerEffectTime = PLAYER_EFFECT_TYPE_NONE;
			PlayerEffectValue = 0;
			PlayerEffectType = PLAYER_EFFECT_TYPE_NONE;
			m_CommonData.PlayerEffectWaitFlag = 0;

			PlayerEffectValueObjects.SetActive( false );
		}
		if( PlayerEffectTime == 1 )
		{
			PlayerEffectValueObjects.SetActive( true );
		}
		// Hidden one frame before the reset above.
		if( PlayerEffectTime == MONEY_EFFECT_END )
		{
			PlayerEffectValueObjects.SetActive( false );
		}

		float			Moving			= 10.0f;
		float			AdjustY			= 0.0f;
		// A negative value reverses the motion: with 10 and 0 the Y offset runs from -10 to 0, and
		// with -10 and -10 it runs from 0 to -10.
		if( PlayerEffectValue < 0 )
		{
			Moving		= -10;
			AdjustY		= -10;
		}

		// Quarter sine: on frame 1 the angle is 0 degrees, on frame 30 it is 90 degrees, so DiffY
		// goes from 0 to Moving.
		float			DiffY			=	Mathf.Sin( ( 90 * ( PlayerEffectTime - 1 ) ) / 29.0f / 180.0f * 3.14159f ) * Moving;
		PlayerEffectValueObjects.transform.localPosition	= new Vector3( PlayerEffectValueDefaultX, PlayerEffectValueDefaultY - Moving + AdjustY + DiffY, 0.0f );

		// Quarter cosine starting on frame 5: alpha is 1 there and reaches cos 90 degrees, which
		// is 0, on frame 30; frames 1 to 4 give angles below zero, e.g. frame 1 gives about 0.97.
		float			Alpha			=	Mathf.Cos( ( 90 * ( PlayerEffectTime - MONEY_VALUE_DISP_FADEOUT_START ) ) / 25.0f / 180.0f * 3.14159f );
		for( int i=0; i < PLAYER_EFFECT_NUM_LENGTH; i++ )
		{
			PlayerEffectValueSprite[i].alpha				= Alpha;
		}

		// The HUD money text changes only on frame 15, partway through the popup, not when the
		// effect starts.
		if( PlayerEffectTime == MONEY_REFRECT_DISP )
		{
			UpdateMoney( );
		}
	}

	/// <summary>
	/// Same timeline and curves as MoneyEffect, but it refreshes the enemy count label and uses a
	/// different offset for negative values.
	/// </summary>
	private void EggEffect()
	{
		if( PlayerEffectTime > EGG_EFFECT_END )
		{
			PlayerEffectTime = PLAYER_EFFECT_TYPE_NONE;
			PlayerEffectValue = 0;
			PlayerEffectType = PLAYER_EFFECT_TYPE_NONE;
			m_CommonData.PlayerEffectWaitFlag = 0;

			PlayerEffectValueObjects.SetActive( false );
		}
		if( PlayerEffectTime == 1 )
		{
			PlayerEffectValueObjects.SetActive( true );
		}
		if( PlayerEffectTime == EGG_EFFECT_END )
		{
			PlayerEffectValueObjects.SetActive( false );
		}

		float			Moving			= 10.0f;
		float			AdjustY			= 0.0f;
		// For negative values the Y offset runs from +15 down to +5 instead of the money case's 0
		// to -10.
		if( PlayerEffectValue < 0 )
		{
			Moving		= -10;
			AdjustY		= 5;
		}

		float			DiffY			=	Mathf.Sin( ( 90 * ( PlayerEffectTime - 1 ) ) / 29.0f / 180.0f * 3.14159f ) * Moving;
		PlayerEffectValueObjects.transform.localPosition	= new Vector3( PlayerEffectValueDefaultX, PlayerEffectValueDefaultY - Moving + AdjustY + DiffY, 0.0f );

		float			Alpha			=	Mathf.Cos( ( 90 * ( PlayerEffectTime - EGG_VALUE_DISP_FADEOUT_START ) ) / 25.0f / 180.0f * 3.14159f );
		for( int i=0; i < PLAYER_EFFECT_NUM_LENGTH; i++ )
		{
			PlayerEffectValueSprite[i].alpha				= Alpha;
		}

		// The enemy count label is refreshed on frame 15.
		if( PlayerEffectTime == EGG_REFRECT_DISP )
		{
			UpdateDropEnemy( );
		}
	}

	/// <summary>
	/// Rewrites all three HUD labels from CommonData in one call.
	/// </summary>
	public void UpdateAlwaysTexts()
	{
		UpdateFloorNumber( );
		UpdateDropEnemy( );
		UpdateMoney( );
	}

	public void UpdateFloorNumber()
	{
		// FloorNumber counts from 0; with FloorNumber 0 and FloorNumberMax 5 the button shows
		// "1/5".
		MenuButtonFloorLabel.text = ( m_CommonData.FloorNumber + 1 ) + "/" + m_CommonData.FloorNumberMax;
	}

	public void UpdateDropEnemy()
	{
		DropEnemyNumLabel.text = "" + m_CommonData.GetEnemyCount;
	}

	public void UpdateMoney()
	{
		GetMoneyNumLabel.text = "" + m_CommonData.GetMoney;
	}

	/// <summary>
	/// Returns 1 and opens the window on the dungeon page when TouchState is 3 and the touch is
	/// inside the menu button; otherwise returns 0 and changes nothing.
	/// </summary>
	public int OpenCommonMenuWindow( )
	{
		if( 3 != m_PositionData.TouchState )
		{
			return 0;
		}

		// The rectangle's corner, 415 and 12, is the button's layout position. Adding
		// DirrectionCorrectionHeight to the touch Y cancels the subtraction applied when the
		// button was placed.
		if( ( 415 < m_PositionData.TouchPositionX ) && ( m_PositionData.TouchPositionX < 474 )
		 && (  12 < ( m_PositionData.TouchPositionY + m_PositionData.DirrectionCorrectionHeight ))
		 && ((m_PositionData.TouchPositionY + m_PositionData.DirrectionCorrectionHeight) <  28 ) )
		{
			CommonMenuWindowObject.SetActive( true );
			ChangeOpenWindowType( OPEN_WINDOW_DUNGEON );

			FieldAndBattle.SoundPlayer.PlayCommonMenuOpenSE();

			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Returns 1 after closing when the touch hits the close button; a nonzero LockWindowType
	/// blocks it.
	/// </summary>
	public int TouchCloseButton( )
	{
		if( ( LockWindowType != 0 ) || ( m_PositionData.TouchState != 3 ) )
		{
			return 0;
		}
		// The rectangle starts at the close button's layout position, 426 and 78, and spans 54
		// units each way.
		if( 426 < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < 480
		 && 78 < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < 132 )
		{
			CommonMenuWindowObject.SetActive( false );
			ChangeOpenWindowType( OPEN_WINDOW_CLOSE );
			FieldAndBattle.SoundPlayer.PlayCommonMenuCloseSE();
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Applies OpenWindowType to the tab sprites, the window frame, the two page objects and the
	/// drop enemy view mode. The closed case only resets that mode, because the caller has already
	/// deactivated the window.
	/// </summary>
	private void WindowTypeDispChange()
	{
		switch( OpenWindowType )
		{
			//階層選択
			case OPEN_WINDOW_DUNGEON:
			{
				DungeonButtonSprite.spriteName	= "QItab_on";
				RetireButtonSprite.spriteName	= "Rtab_off";
				WindowBaseSprite.spriteName		= "menu_window";

				// Rewrites the floor label with spaces, e.g. "3 / 5" for FloorNumber 2.
				if( BeforeFloorNum != m_CommonData.FloorNumber )
				{
					FloorLabel.text	= ( m_CommonData.FloorNumber + 1 ) + " / " + m_CommonData.FloorNumberMax;
				}
				DungeonObject.SetActive( true );
				m_DropEnemyViewManager.ChangeMode( 1 );
				RetireObject.SetActive( false );

				break;
			}

			//リタイア
			case OPEN_WINDOW_RETIRE:
			{
				DungeonButtonSprite.spriteName	= "QItab_off";
				RetireButtonSprite.spriteName	= "Rtab_on";
				WindowBaseSprite.spriteName		= "menu_windowR";
				DungeonObject.SetActive( false );
				m_DropEnemyViewManager.ChangeMode( 0 );
				RetireObject.SetActive( true );

				break;
			}

			//windowを閉じているのでデフォルトに戻す
			case OPEN_WINDOW_CLOSE:
			{
				// Mode 0 is also what the retire page uses; only the dungeon page sets mode 1.
				m_DropEnemyViewManager.ChangeMode( 0 );
				break;
			}
		}
	}

	/// <summary>
	/// Returns 1 when a touch hits one of the two tabs; MainLoop then skips the page logic for that
	/// frame.
	/// </summary>
	private int TouchChangeDispWindowButton( )
	{
		if( ( LockWindowType != 0 ) || ( m_PositionData.TouchState != 3 ) )
		{
			return 0;
		}

		// The tab strip spans 0..480 by 476..532 and is split at 240; a touch exactly on x = 240
		// or on an edge hits neither tab.
		if( 0 < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < 240
		 && 476 < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < 532 )
		{
			ChangeOpenWindowType( OPEN_WINDOW_DUNGEON );
			FieldAndBattle.SoundPlayer.PlayButtonYesSE();
			return 1;
		}
		else if( 240 < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < 480
		 && 476 < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < 532 )
		{
			ChangeOpenWindowType( OPEN_WINDOW_RETIRE );
			FieldAndBattle.SoundPlayer.PlayButtonYesSE();
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Skips the redraw when the page does not change; a repeated tab tap still plays its sound in
	/// the caller.
	/// </summary>
	private void ChangeOpenWindowType( int newType )
	{
		if( newType == OpenWindowType )
		{
			return;
		}
		OpenWindowType = newType;
		WindowTypeDispChange();
	}

	/// <summary>
	/// Per-frame handler while the window is open: it returns 1 only when the close button was hit,
	/// and the checks run in a fixed order so that one touch triggers at most one action.
	/// </summary>
	public int MainLoop()
	{
		if( TouchCloseButton() == 1 )
		{
			return 1;
		}
		// Page touches are handled only when no tab was hit, so a tab tap is not also read by the
		// newly shown page.
		if( TouchChangeDispWindowButton() == 0 )
		{
			TouchWindowType();
		}
		return 0;
	}

	/// <summary>
	/// The closed state has no case, so a touch does nothing there.
	/// </summary>
	private void TouchWindowType()
	{
		switch( OpenWindowType )
		{
			//階層選択
			case OPEN_WINDOW_DUNGEON:
			{
				DungeonCheckMain();
				break;
			}

			//リタイア
			case OPEN_WINDOW_RETIRE:
			{
				RetireMain();
				break;
			}
		}
	}

	/// <summary>
	/// Yes ends the field and battle with FieldAndBattleClear set to 0 before FinishFieldAndBattle
	/// is called; No goes back to the dungeon page.
	/// </summary>
	private void RetireMain()
	{
		if( m_PositionData.TouchState == 3 )
		{
			if( 280 < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < 465
			 && 398 < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < 446 )
			{
				// The clear value is written before FinishFieldAndBattle so that call can read it.
				m_CommonData.FieldAndBattleClear = 0;
				m_CommonData.FinishFieldAndBattle();
				FieldAndBattle.SoundPlayer.PlayButtonYesSE();
				return;
			}
			else if( 30 < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < 215
			 && 398 < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < 446 )
			{
				// Returning to the dungeon page also sets the drop enemy view back to mode 1
				// through WindowTypeDispChange.
				ChangeOpenWindowType( OPEN_WINDOW_DUNGEON );
				FieldAndBattle.SoundPlayer.PlayButtonNoSE();
				return;
			}
		}
	}

	/// <summary>
	/// Passes the touch to the drop enemy view and keeps its result, which gates the close button
	/// and tabs on later frames.
	/// </summary>
	private void DungeonCheckMain()
	{
		LockWindowType	= m_DropEnemyViewManager.TouchDropEnemyView();
	}

	/// <summary>
	/// Starts, or restarts if one is running, the money popup showing newValue next to the money
	/// label. A negative value shows the minus sign and gets no particle.
	/// </summary>
	public void StartMoneyEffect( int newValue )
	{
		if( null != ParticleObject ) {
			Destroy( ParticleObject );
			ParticleObject = null;
		}
		// The particle is placed at the same layout point, 25 and 15, as the money label.
		if( newValue >= 0 )
		{
			ParticleObject		= GameObject.Instantiate( ItemGetParticle ) as GameObject;
			ParticleObject.transform.parent = GameObject.Find("CommonMenuObjects").transform;
			
			float			PositionX	= 25.0f;
			float			PositionY	= 15.0f - m_PositionData.DirrectionCorrectionHeight;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			ParticleObject.transform.localPosition = new Vector3( PositionX, PositionY, 0.0f );
		}

		// The timer is set to 0 so the next Update raises it to 1 and shows the popup; until then
		// the group stays hidden.
		PlayerEffectTime	= 0;
		PlayerEffectType	= PLAYER_EFFECT_TYPE_MONEY;
		PlayerEffectValue	= newValue;

		SetPlayerEffectValueNumbers( );
	}

	/// <summary>
	/// Same as StartMoneyEffect, but anchored at the enemy count label (Y 33) and run by EggEffect.
	/// </summary>
	public void StartEggEffect( int newValue )
	{
		if( null != ParticleObject ) {
			Destroy( ParticleObject );
			ParticleObject = null;
		}

		if( newValue >= 0 )
		{
			ParticleObject		= GameObject.Instantiate( ItemGetParticle ) as GameObject;
			ParticleObject.transform.parent = GameObject.Find("CommonMenuObjects").transform;
								
			float			PositionX	= 25.0f;
			float			PositionY	= 33.0f - m_PositionData.DirrectionCorrectionHeight;
			m_PositionData.ConversionPosition( ref PositionX, ref PositionY );
			ParticleObject.transform.localPosition = new Vector3( PositionX, PositionY, 0.0f );
		}

		PlayerEffectTime	= 0;
		PlayerEffectType	= PLAYER_EFFECT_TYPE_EGG;
		PlayerEffectValue	= newValue;

		SetPlayerEffectValueNumbers( );
	}

	/// <summary>
	/// Lays out the absolute value of PlayerEffectValue right to left, ones digit first, then a
	/// sign sprite. It shifts the group so the number's left end sits at the label anchor, and
	/// leaves the group hidden for PlayerEffect to show.
	/// </summary>
	private void SetPlayerEffectValueNumbers()
	{
		int				Value		= PlayerEffectValue;
		if( Value < 0 )
		{
			// Only the magnitude is drawn; the sign comes from PlayerEffectValue below.
			Value		*= -1;
		}

		string			HeadName	= "";
		float			Width		= 0.0f;
		float			PositionX	= 0.0f;
		float			PositionY	= 0.0f;
		float			AddX		= 0.0f;

		// Both types use the same sprite name prefix and spacing and differ only in anchor Y.
		switch( PlayerEffectType )
		{
			case PLAYER_EFFECT_TYPE_MONEY:
			{
				HeadName		= "coin_number_";
				Width			= PLAYER_EFFECT_NUMBERS_MARGIN;
				PositionX		= 25.0f;
				PositionY		= 15.0f - m_PositionData.DirrectionCorrectionHeight;
				break;
			}
			case PLAYER_EFFECT_TYPE_EGG:
			{
				HeadName		= "coin_number_";
				Width			= PLAYER_EFFECT_NUMBERS_MARGIN;
				PositionX		= 25.0f;
				PositionY		= 33.0f - m_PositionData.DirrectionCorrectionHeight;
				break;
			}
		}

		int				EffectValueDigit	= 0;

		// Example: 305 puts digits 5, 0 and 3 in sprites 0 to 2 at x 0, -24 and -48, and hides
		// sprites 3 to 7.
		for( int i=0; i < PLAYER_EFFECT_NUM_LENGTH; i++ )
		{
			// The i == 0 test draws a single "0" for a zero value instead of an empty number.
			if( ( Value > 0 ) || ( i == 0 ) )
			{
				int				Num					= Value % 10;
				PlayerEffectValueSprite[i].gameObject.SetActive( true );
				PlayerEffectValueSprite[i].spriteName	= HeadName + Num;
				PlayerEffectValueSprite[i].transform.localPosition	= new Vector3( AddX, 0, 0 );
				AddX				-= Width;
				EffectValueDigit++;
			}
			else
			{
				PlayerEffectValueSprite[i].gameObject.SetActive( false );
			}
			PlayerEffectValueSprite[i].alpha	= 1.0f;
			// Every sprite's alpha is set back to 1 so a restarted popup does not keep the
			// previous fade.
			Value				/= 10;
		}

		//+と-のスプライト
		PlayerEffectValueSprite[EffectValueDigit].gameObject.SetActive( true );
		if( PlayerEffectValue < 0 )
		{
			PlayerEffectValueSprite[EffectValueDigit].spriteName	= HeadName + "-";
		}
		else
		{
			PlayerEffectValueSprite[EffectValueDigit].spriteName	= HeadName + "+";
		}
		// The sign takes the first slot after the digits, which the loop has just hidden, e.g.
		// sprite 3 at x -72 for 305, leaving AddX at -96.
		PlayerEffectValueSprite[EffectValueDigit].transform.localPosition	= new Vector3( AddX, 0, 0 );
		AddX							-= Width;

		m_PositionData.ConversionPosition( ref  PositionX , ref PositionY );

		// Subtracting the negative AddX moves the group right by the number's full width, e.g. 96
		// for "+305", so the sign sits at the anchor and the digits run to its right.
		PlayerEffectValueDefaultX				= PositionX - AddX;
		PlayerEffectValueDefaultY				= PositionY;
		PlayerEffectValueObjects.transform.localPosition	= new Vector3( PlayerEffectValueDefaultX, PlayerEffectValueDefaultY, 0.0f );
		// Kept hidden until PlayerEffect shows the group on frame 1.
		PlayerEffectValueObjects.SetActive( false );
	}
}
