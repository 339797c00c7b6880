/*
 * Shows up to 20 drop icons as a grid inside a clipped UIPanel, lets the player drag the grid with
 * inertia, and moves a scroll bar knob to match. ChangeMode shows, hides or lays out the view;
 * SetMode fixes the panel size and spacing, then places icons, computes the scroll limit and
 * resets the scroll, in that order, since the knob size depends on the limit. UpdateDropEnemyNum
 * fills icon sprites from the common data's two drop lists, and RotationAllObject flips the icons
 * of DropEnemys entries one at a time to reveal their enemy icon. TouchDropEnemyView turns drag
 * deltas into ScrollSpeed, which Update applies, clamps between the limit and zero, and decays
 * each frame.
 */
using UnityEngine;

//ドロップしたモンスターをみんなでみるマネージャー
public class DropEnemyViewManager : MonoBehaviour
{
	//パラメータ
	private float ScrollValue;//パネル移動量
	/// <summary>
	/// Horizontal and vertical grid spacing between icons, set by SetMode.
	/// </summary>
	private float Margin_X;
	private float Margin_Y;
	/// <summary>
	/// Height of the visible clip area; it stays 0 until SetMode sets it to 135 or 160.
	/// </summary>
	private float PanelSizeY;

	private int DropEnemyNum; //ドロップしたモンスター数
	private int DropEnemyFixedNum; //確定ドロップしたモンスター数
	private int LockDropEnemyNum;//ロックしたドロップ数
	private int DropEnemyPutHorizonNum; //横に配置するドロップ数
	private Vector4 ClipRangeNum;//表示領域

	private float ScrollSpeed; //スクロールの速さ
	private float ScrollRimit; //スクロールの限界値
	private float KnobDefaultPosition_Y; //つまみの初期座標

	private int ScrollKnobSize; //つまみのサイズ
	/// <summary>
	/// 0 lets Update move the panel this frame; 1 means scrolling is idle, set once the speed
	/// decays below 0.5.
	/// </summary>
	private int ScrollUpdateLock; //更新ロック
	/// <summary>
	/// 0 while Update should still check the scroll limit; set to 1 once the limit is zero or
	/// positive (all rows fit), after which drags no longer unlock scrolling.
	/// </summary>
	private int ScrollRimitLock; //限界値ロック
	private int Mode; //閲覧モード
	
	//オブジェクト配列
	private GameObject DropEnemyViewObjects;//オブジェクトのキャッシュ
	private GameObject DropObjects;//移動するパネルのキャッシュ
	private GameObject PanelObject;//パネルのキャッシュ
	private GameObject ScrollBarBase;//スクロールバーベースのキャッシュ
	private GameObject ScrollBarKnob;//スクロールバーつまみのキャッシュ
	private UISprite ScrollBarBaseSprite;//スクロールバーベースのスプライト
	private UISprite ScrollBarKnobSprite;//スクロールバーつまみのスプライト
	private UISprite[] IconObjectSprite;//ドロップモンスターのキャッシュ
	private UISprite[] IconNewSprite;//バー
	/// <summary>
	/// Flip angle per slot in degrees, from 0 to 180, advanced by RotationAllObject.
	/// </summary>
	private int[] IconRotation;//ローテーションカウンタ

	private UIPanel DropEnemyPanel;//ドロップしたパネルの表示領域
	private FieldAndBattle.CommonData m_CommonData;
	private FieldAndBattle.PositionData m_PositionData;
	private bool nowActive;//表示中フラグ

	//タッチ系
	private float BeforePositionY;
	/// <summary>
	/// 1 while a drag that started inside the panel's hit area is in progress.
	/// </summary>
	private int isStartTouch;




	void Start()
	{
		Init ();
	}
	
	// 初期化
	void Init()
	{
		m_CommonData = GameObject.Find("_CommonData").GetComponent<FieldAndBattle.CommonData>();
		m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();

		//オブジェクトの生成
		GenerateEffectObject();

		//初期値設定
		SetDefault();
	}

	//-----------------------------------------
	// 初期値設定
	//-----------------------------------------
	void SetDefault()
	{
		//ドロップモンスター数
		DropEnemyNum = 0;

		//パネル内に配置するドロップ数
		DropEnemyPutHorizonNum = 1;
		
		//初期限界値
		ScrollUpdateLock = 1;
		// A 0 here makes the first Update check the limit; ScrollReset below also clears
		// ScrollUpdateLock, so the 1 set above does not last.
		ScrollRimitLock = 0;
		
		//初期モード
		Mode = 0;
		//パネルの初期サイズ
		PanelSizeY = 0;
		//スクロールの初期設定
		ScrollReset();
		
		nowActive = false;
		// The view starts hidden; ChangeMode with a nonzero mode shows it.
		DropEnemyViewObjects.SetActive( nowActive );

		isStartTouch = 0;
	}
	
	// Update is called once per frame
	void Update()
	{
		//スクロール更新ロックが空いていたら更新
		if(ScrollUpdateLock == 0)
		{
			// The panel moves by the speed from the latest drag, or by leftover inertia after
			// release.
			ScrollValue += ScrollSpeed;	//スクロール
		}
		//スクロールの限界値ロックが空いていたら
		if(ScrollRimitLock == 0)
		{
			//現在の限界値が0未満(負の数)だったら
			if(ScrollRimit < 0)
			{
				//スクロール量が限界値を超えたら
				if( ScrollValue < ScrollRimit )
				{
					// Clamp at the far end: with a limit of -108, a value of -115 becomes -108 and
					// the speed stops.
					ScrollValue = ScrollRimit;	//スクロール量を限界値に補正
					ScrollSpeed = 0;			//スクロールスピードを消す
					// Keeps the update pass below running this frame so the clamped position is
					// drawn.
					ScrollUpdateLock = 0;
				}
			}
			else	//現在の限界値が0以上だったら
			{
				// A limit of zero or more means the rows fit in the panel, so any offset is reset
				// and the limit check stops until CalcScrollRimit clears the lock again.
				if( ScrollValue > 0 )
				{
					ScrollReset();
				}
				ScrollUpdateLock = 0;
				ScrollRimitLock = 1;
			}

			//画面が下に行きすぎていたら(プラス側に行き過ぎる状態はない)
			if(ScrollValue > 0)
			{
				// The value never stays above 0, which is the top end.
				ScrollReset();
				ScrollUpdateLock = 0;
			}
		}

		//ドロップモンスター更新ロックが空いていたら更新
		if(ScrollUpdateLock == 0)
		{
			float InputX = 0;
			float InputY = ScrollValue;
			
			//ドロップモンスターの座標の変更
			m_PositionData.ConversionPosition( ref InputX, ref InputY );

			// Only Y follows the scroll; the panel's x and z are kept.
			DropObjects.transform.localPosition = new Vector3( DropObjects.transform.localPosition.x, InputY, DropObjects.transform.localPosition.z );

			//ノブの更新
			SetScrollKnobPosition();


			//スピードのダウン
			ScrollSpeed = ScrollSpeed * 0.85714287f;
			// Inertia decays each frame: a speed of 10 becomes about 8.57, then 7.35, and stops
			// once its size is under 0.5, which sets the idle lock.
			if( -0.5f < ScrollSpeed && ScrollSpeed < 0.5f)
			{
				ScrollSpeed = 0;
				ScrollUpdateLock = 1;
			}
			else
			{
				ScrollUpdateLock = 0;
			}
		}

	}

	//-----------------------------------------
	// オブジェクトの生成
	//-----------------------------------------
	void GenerateEffectObject()
	{
		// This runs before SetDefault because ScrollReset and SetActive there use these cached
		// objects, and GameObject.Find only finds active objects, so the lookup must happen before
		// SetDefault hides the root.
		DropEnemyViewObjects = GameObject.Find( "DropEnemyViewObjects" );

		//ドロップモンスターの格納パネルをセット
		DropObjects = DropEnemyViewObjects.transform.FindChild( "DropEnemyPanel/DropObjects" ).gameObject;
		
		//表示領域
		PanelObject = DropEnemyViewObjects.transform.FindChild( "DropEnemyPanel" ).gameObject;
		// The clipRange of this UIPanel decides which part of the moving DropObjects child is
		// visible.
		DropEnemyPanel = PanelObject.GetComponent<UIPanel>();

		//ドロップモンスターイメージオブジェクトの生成
		IconObjectSprite = new UISprite[20];
		// Twenty slots are shared by both drop lists; every loop in this class assumes this count.
		IconRotation = new int[20];

		GameObject TempObjectIcon = Resources.Load("Prefab/FieldAndBattle/EffectObject/DropIconSprite") as GameObject;
		for(int i =0;i < 20; i++)
		{
			GameObject TempObject  = Instantiate(TempObjectIcon) as GameObject;
			TempObject.name = "DropIconSprite_" + i;
			// Icons are children of DropObjects, so moving that one object scrolls them all.
			TempObject.transform.parent = DropObjects.transform;
			TempObject.transform.localScale = Vector3.one;
			TempObject.SetActive( false );
			IconObjectSprite[i] = TempObject.GetComponent<UISprite>();
			IconObjectSprite[i].depth = 0;
			IconRotation[i] = 0;
		}

		//ドロップモンスターイメージオブジェクトのNEW表示版生成
		IconNewSprite = new UISprite[20];

		GameObject TempObjectNewIcon = Resources.Load("Prefab/FieldAndBattle/EffectObject/DropIconNewSprite") as GameObject;
		for(int i =0;i < 20; i++)
		{
			GameObject TempObject  = Instantiate(TempObjectNewIcon) as GameObject;
			TempObject.name = "DropIconNewSprite_" + i;
			// Each NEW badge is a child of its icon, so it moves and flips with it.
			TempObject.transform.parent = IconObjectSprite[i].transform;
			TempObject.transform.localScale = Vector3.one;
			TempObject.SetActive( false );
			IconNewSprite[i] = TempObject.GetComponent<UISprite>();
			IconNewSprite[i].depth = 1;
			IconRotation[i] = 0;
			IconNewSprite[i].gameObject.SetActive( false );
		}

		//スクロールバーをセット
		ScrollBarBase = GameObject.Find( "DropEnemyViewObjects/ScrollBarBase" );
		ScrollBarKnob = GameObject.Find( "DropEnemyViewObjects/ScrollBarKnob" );
		ScrollBarBaseSprite = ScrollBarBase.GetComponent<UISprite>();
		ScrollBarKnobSprite = ScrollBarKnob.GetComponent<UISprite>();

		//オブジェクトのデプスを設定
		ScrollBarBaseSprite.depth = 7507;
		// The knob's depth is one above the base so it draws on top.
		ScrollBarKnobSprite.depth = 7508;
	}




	//-----------------------------------------
	// モードの変更
	//-----------------------------------------
	public void ChangeMode( int newMode )
	{
		// Any nonzero mode other than the current one shows the root if hidden and rebuilds the
		// layout through SetMode.
		if(newMode != Mode && newMode != 0)
		{
			if(nowActive == false)
			{
				nowActive = true;
				DropEnemyViewObjects.SetActive( nowActive );
			}

			SetMode(newMode);
		}
		else if( newMode == 0 )
		{
			// Mode 0 hides the view and resets the scroll but keeps Mode, so asking for that same
			// mode later takes the branch below.
			if( nowActive == true )
			{
				nowActive = false;
				ScrollReset();
				DropEnemyViewObjects.SetActive( nowActive );
			}
		}
		else if( newMode == Mode && nowActive == false )
		{
			// Reopening the same mode only shows it and resets the scroll, skipping layout; a call
			// with the current mode while already shown does nothing.
			nowActive = true;
			ScrollReset();
			DropEnemyViewObjects.SetActive( nowActive );
		}
	}

	//-----------------------------------------
	// ドロップモンスター画像の配置
	//-----------------------------------------
	void SetMode(int newMode)
	{
		// Only modes 1 and 2 have layouts; any other value keeps the previous spacing and
		// positions but still runs the steps after the switch.
		Mode = newMode;

		switch(Mode)
		{
		//新規捕獲時
		case 1:
				Margin_X = 82;
				Margin_Y = 82;
				DropEnemyPutHorizonNum = 5;
				// The clip rect set below is 410 wide and PanelSizeY tall, centered at x 205 and y
				// -PanelSizeY/2 (-67.5 here), so it spans x 0 to 410 and y 0 down to -135.
				PanelSizeY = 135;

				// Layout points are given in the input space of ConversionPosition, which rewrites
				// them before use.
				float InputX = 30;
				float InputY = 321;
				
				//ドロップモンスターのパネルの座標変更
				m_PositionData.ConversionPosition( ref InputX, ref InputY );
				
				PanelObject.transform.localPosition = new Vector3( InputX, InputY, 0 );

				//表示範囲を取得
				DropEnemyPanel.clipRange =  new Vector4( 205, -1 * PanelSizeY / 2,410,PanelSizeY);

				//スクロールバーを取得
				float BarInputX = 450;
				float BarInputY = 319;
				
				//ドロップモンスターのパネルの座標変更
				m_PositionData.ConversionPosition( ref BarInputX, ref BarInputY );
				
				ScrollBarBase.transform.localPosition = new Vector3( BarInputX, BarInputY, 0 );
				// The bar base is 5 shorter than the panel here and 3 shorter in mode 2.
				ScrollBarBaseSprite.height = (int)(PanelSizeY-5);

				// The knob's top-of-track Y; ScrollReset and SetScrollKnobPosition offset the knob
				// from it.
				KnobDefaultPosition_Y = 319;

				//スクロールつまみを取得
				float KnobInputX = 445;
				float KnobInputY = 319;
				
				//ドロップモンスターのパネルの座標変更
				m_PositionData.ConversionPosition( ref KnobInputX, ref KnobInputY );
				
				ScrollBarKnob.transform.localPosition = new Vector3( KnobInputX, KnobInputY, 0 );
			break;

		//捕獲ライン変更
		case 2:
				Margin_X = 82;
				Margin_Y = 82;
				DropEnemyPutHorizonNum = 5;
				// The same grid as mode 1 with a taller panel placed at a different Y, reusing the
				// variables declared in case 1.
				PanelSizeY = 160;

				InputX = 30;
				InputY = 280;
				
				//ドロップモンスターのパネルの座標変更
				m_PositionData.ConversionPosition( ref InputX, ref InputY );
				
				PanelObject.transform.localPosition = new Vector3( InputX, InputY, 0 );

				//表示範囲を取得
				DropEnemyPanel.clipRange =  new Vector4( 205, -1 * (PanelSizeY / 2),410,PanelSizeY);
				
				//スクロールバーを取得
				BarInputX = 450;
				BarInputY = 282;
				
				//ドロップモンスターのパネルの座標変更
				m_PositionData.ConversionPosition( ref BarInputX, ref BarInputY );
				
				ScrollBarBase.transform.localPosition = new Vector3( BarInputX, BarInputY, 0 );
				ScrollBarBaseSprite.height = (int)(PanelSizeY-3);

				KnobDefaultPosition_Y = 282;
				
				//スクロールつまみを取得
				KnobInputX = 445;
				KnobInputY = 282;
				
				//ドロップモンスターのパネルの座標変更
				m_PositionData.ConversionPosition( ref KnobInputX, ref KnobInputY );
				
				ScrollBarKnob.transform.localPosition = new Vector3( KnobInputX, KnobInputY, 0 );
			break;
		}
		
		//ドロップモンスターの配置
		SetIconObjects();
		
		//スクロールの限界値を計算
		CalcScrollRimit();

		//スクロールの初期設定
		ScrollReset();
	}

	//-----------------------------------------
	//スクロールの限界値を計算
	//-----------------------------------------
	public void CalcScrollRimit()
	{
		// Clearing the lock makes the next Update recheck the limit against the new count.
		ScrollRimitLock = 0;

		int NumForCalc = DropEnemyNum - 1;
		// Zero drops count like one, so the division below never sees a negative value.
		if(NumForCalc < 0)
		{
			NumForCalc = 0;
		}
	
		// The limit is the negated overflow: full rows below the first times Margin_Y, plus 79,
		// minus PanelSizeY. In mode 1 with 12 drops, 11/5 = 2 and 82*2+79-135 = 108, giving -108;
		// with 5 drops the result is 56, a positive value that means no scrolling.
		ScrollRimit = (Margin_Y * (NumForCalc / DropEnemyPutHorizonNum) + 79 - PanelSizeY) * -1;
	}

	//-----------------------------------------
	// ドロップモンスターの配置
	//-----------------------------------------
	public void UpdateDropEnemyNum( int AllUnLock )
	{
		// Counts restart; DropEnemyFixedNum counts only DropEnemys entries, while DropEnemyNum
		// counts both lists.
		DropEnemyNum = 0;
		DropEnemyFixedNum = 0;

		for(int i = 0; i < 20;i++)
		{
			// Entries with CharacterID -1 are empty and skipped.
			if( m_CommonData.DropEnemys[i].CharacterID != -1)
			{
				//レア度でイメージを決定する
				IconObjectSprite[i].spriteName = "egg_icon_lv" + FieldAndBattle.CalcClass.GetEggGraphicNumber( m_CommonData.DropEnemys[i].RareRank );

				IconObjectSprite[DropEnemyNum].gameObject.SetActive( true );

				// AllUnLock of 1 returns the icon to the normal color, clearing any lock gray;
				// other values keep the current color.
				if(AllUnLock == 1 )
				{
					IconObjectSprite[i].color = Constants.ColorDefine.DROP_ICON_NORMAL;
				}

				DropEnemyNum++;
				DropEnemyFixedNum ++;
			}
		}

		// Floor drops fill slots from DropEnemyNum onward, after those counted from DropEnemys;
		// HandleDropEnemyLock relies on this offset.
		for(int i = 0; i < 20;i++)
		{
			if( m_CommonData.DropFloorEnemys[i].CharacterID != -1)
			{
				//レア度でイメージを決定する
				IconObjectSprite[DropEnemyNum].spriteName = "egg_icon_lv" + FieldAndBattle.CalcClass.GetEggGraphicNumber( m_CommonData.DropFloorEnemys[i].RareRank );
				
				IconObjectSprite[DropEnemyNum].gameObject.SetActive( true );

				if(AllUnLock == 1 )
				{
					IconObjectSprite[DropEnemyNum].color = Constants.ColorDefine.DROP_ICON_NORMAL;
				}

				DropEnemyNum++;
			}
		}

		//以降ないものは以外は非表示に
		for(int i = DropEnemyNum; i < 20;i++)
		{
			// Trailing slots are hidden and reset to the normal color.
			IconObjectSprite[i].gameObject.SetActive( false );
			IconObjectSprite[i].color = Constants.ColorDefine.DROP_ICON_NORMAL;
		}

		//スクロールの限界値を計算
		CalcScrollRimit();
	}

	//-----------------------------------------
	// ドロップモンスターのロック操作
	//-----------------------------------------
	public void HandleDropEnemyLock( int Lock, int Index )
	{
		//ロック
		if(Lock == 1)
		{
			// Index counts within DropFloorEnemys, so DropEnemyFixedNum shifts it to the icon
			// slot; with 3 fixed drops, Index 1 grays slot 4.
			IconObjectSprite[Index + DropEnemyFixedNum ].color = Constants.ColorDefine.DROP_ICON_GRAY;
			LockDropEnemyNum++;
		}
		else	//アンロック
		{
			IconObjectSprite[Index + DropEnemyFixedNum ].color = Constants.ColorDefine.DROP_ICON_NORMAL;
			LockDropEnemyNum--;

		}
	}

	//-----------------------------------------
	// スクロールの初期設定
	//-----------------------------------------
	public void ScrollReset()
	{
		// The scroll goes back to the top (value 0) with no inertia.
		ScrollValue = 0;
		ScrollSpeed = 0;

		//パネルの移動量を初期化
		float InputX = 0;
		float InputY = ScrollValue;
		
		//ドロップモンスターのパネルの座標変更
		m_PositionData.ConversionPosition( ref InputX, ref InputY );

		DropObjects.transform.localPosition = new Vector3( DropObjects.transform.localPosition.x, InputY, DropObjects.transform.localPosition.z );

		//つまみを最上部に移動
		float KnobInputX = 0;
		float KnobInputY = KnobDefaultPosition_Y;
		
		//ドロップモンスターのパネルの座標変更
		m_PositionData.ConversionPosition( ref KnobInputX, ref KnobInputY );

		ScrollBarKnob.transform.localPosition = new Vector3( ScrollBarKnob.transform.localPosition.x, KnobInputY, 0 );

		//スクロールのサイズ
		int ScrollBarBaseSize = 0;
		int AllMoveY = 1;
		int AllDropY = 1;

		//モードで参照する基礎値を決定
		if(Mode == 1)
		{
			// Track length and visible height for each mode; in mode 0 the track is 0, so the knob
			// gets height 0.
			ScrollBarBaseSize = 130;
			AllDropY = 135;
		}
		else if( Mode == 2 )
		{
			ScrollBarBaseSize = 157;
			AllDropY = 160;
		}

		// Total scroll height is the visible height plus the distance the limit allows, and never
		// less than the visible height.
		AllMoveY = AllDropY + ((int)ScrollRimit * -1);
		if(AllMoveY < AllDropY)
		{
			AllMoveY = AllDropY;
		}

		//スクロールの高さを計算
		ScrollKnobSize = ScrollBarBaseSize*(AllDropY)/(AllMoveY);
		// The knob height computed above is the track scaled by the visible share, in integer
		// math: mode 1 with a limit of -108 gives 130*135/243 = 72.
		ScrollBarKnobSprite.height = ScrollKnobSize;

		// Leaves scrolling unlocked so the next Update redraws the panel and knob at the reset
		// position.
		ScrollUpdateLock = 0;
	}

	//-----------------------------------------
	// ノブの座標を変更
	//-----------------------------------------
	public void SetScrollKnobPosition()
	{
		//スクロールの高さを計算
		float KnobMove = 0;
		
		if(Mode == 1)
		{
			// Knob travel is the track length minus the knob height; 130 and 157 match
			// ScrollReset's track lengths.
			KnobMove = 130 - ScrollKnobSize;
		}
		else if(Mode == 2)
		{
			KnobMove = 157 - ScrollKnobSize;
		}

		// Offset is travel times value divided by limit, so a value of 0 gives 0 and a value at
		// the limit gives full travel; travel 58 with value -54 of -108 gives 29.
		float Temp = KnobMove * ScrollValue;

		// When the product is 0, the offset stays 0 without dividing.
		if(Temp != 0)
		{
			Temp = Temp / ScrollRimit;
		}
		
		//ノブのパネルの座標変更
		float KnobInputX = 0;
		float KnobInputY = KnobDefaultPosition_Y + Temp;
		
		//ドロップモンスターのパネルの座標変更
		m_PositionData.ConversionPosition( ref KnobInputX, ref KnobInputY );
		
		ScrollBarKnob.transform.localPosition = new Vector3( ScrollBarKnob.transform.localPosition.x, KnobInputY, 0 );
	}


	//-----------------------------------------
	// ビューの終了処理
	//-----------------------------------------
	public void CloseViewer()
	{
		// Closing only resets the scroll; visibility is left to ChangeMode.
		ScrollReset();
	}

	//-----------------------------------------
	// タッチイベント取得
	//-----------------------------------------
	public int TouchDropEnemyView()
	{
		//触り始めた瞬間にページの範囲かチェックする
		if(m_PositionData.TouchState == 1)
		{
			// Hit rectangle per mode, in the same unconverted coordinates as SetMode; in mode 0 it
			// stays all zero, so nothing hits.
			float InputSX = 0;
			float InputSY = 0;

			float InputX = 0;
			float InputY = 0;

			//モードによって当たり判定を判定
			switch(Mode)
			{
			case 1:
				InputSX = 30;
				InputSY = 321;
				InputX = 440;
				InputY = 456;
				break;
			case 2:
				InputSX = 30;
				InputSY = 280;
				InputX = 440;
				InputY = 440;
				break;
			}

			//タッチの判定
			if( InputSX < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < InputX && InputSY < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < InputY )
			{
				// The start Y is the base for the first drag delta.
				BeforePositionY = m_PositionData.TouchPositionY;
				isStartTouch = 1;

				return 1;
			}
		}
		else if( m_PositionData.TouchState != 0)
		{
			// After the start, this returns 1 only while a drag that began inside is moving or has
			// just ended; otherwise it returns 0.
			int Temp = 0;
			//触れていたら
			if(isStartTouch == 1)
			{
				//触れていて動いているなら
				if(m_PositionData.TouchState == 2)
				{
					// The finger's Y change since the last call becomes the speed that Update adds
					// to ScrollValue; the inertia after release is what remains of it.
					ScrollSpeed =m_PositionData.TouchPositionY - BeforePositionY;

					// While the limit lock is set (all rows fit), a drag changes the speed but
					// does not unlock movement.
					if(ScrollRimitLock == 0)
					{
						ScrollUpdateLock = 0;
					}

					BeforePositionY = m_PositionData.TouchPositionY;

					Temp = 1;
				}
				//指を離したら
				else if( m_PositionData.TouchState == 3)
				{
					// Releasing ends the drag; any remaining speed keeps decaying in Update.
					isStartTouch = 0;
					Temp = 1;
				}
			}

			return Temp;
		}

		//アイコンのオープン動作を開始
		if( JudgeOpeningIcon() == 1)
		{
			// A touch start outside the area, or TouchState 0, still reports 1 while any
			// DropEnemys icon has not finished flipping.
			return 1;
		}

		return 0;
	}

	//-----------------------------------------
	// アイコンの配置
	//-----------------------------------------
	void SetIconObjects()
	{
		for(int i = 0;i < 20;i++)
		{
			// Row-major grid: slot 7 with 5 per row is column 2, row 1, giving 204 and 122 before
			// conversion.
			float InputX = (i % DropEnemyPutHorizonNum) * Margin_X + 40;
			float InputY = (i / DropEnemyPutHorizonNum) * Margin_Y + 40;

			//ドロップモンスターの座標変更
			m_PositionData.ConversionPosition( ref InputX, ref InputY );

			IconObjectSprite[i].transform.localPosition = new Vector3( InputX, InputY, 0 );

			// The badge offset is local to its parent icon.
			IconNewSprite[i].transform.localPosition = new Vector3( -35, 35, 0 );
		}
	}


	//-----------------------------------------
	//全部の回転を開始
	//-----------------------------------------
	public int RotationAllObject()
	{
		//パスを開始
		for(int i = 0;i < 20;i++)
		{
			// Only the first unfinished icon advances, by 10 degrees per call, and the method
			// returns 0 at once, so icons flip one after another, taking 18 calls each.
			if( m_CommonData.DropEnemys[i].CharacterID != -1 && IconRotation[i] < 180)
			{
				IconRotation[i] += 10;

				if(IconRotation[i] > 180)
				{
					IconRotation[i] = 180;
				}	

				float TempRot;

				//90度なら
				if(IconRotation[i] < 90)
				{
					TempRot = IconRotation[i];
				}
				else
				{
					// Past 90 degrees the angle maps to angle minus 180, so the turn continues
					// from -90 back to 0 showing the new face (100 gives -80, 180 gives 0); the
					// sprite swap starts at this halfway point.
					TempRot = IconRotation[i] - 180;

					//画像をアイコンに差し替える
					IconObjectSprite[i].atlas =  FieldAndBattle.AtlasData.Single.GetEnemyIconAtlas( m_CommonData.DropEnemys[i].IconName );
					IconObjectSprite[i].spriteName = m_CommonData.DropEnemys[i].IconName;
				
					//NEWを表示する
					if( m_CommonData.DropEnemys[i].New == 1)
					{
						IconNewSprite[i].gameObject.SetActive( true );
					}
				}
				IconObjectSprite[i].transform.localEulerAngles = new Vector3( 0, TempRot, 0 );

				//０の表示の時は終了判定を返す
				return 0;
			}
		}
		//全部０の表示になったら終了判定を返す
		return 1;
	}

	//-----------------------------------------
	//ドロップモンスターを最後整える
	//-----------------------------------------
	public void EndIconRotation()
	{
		for(int i = 0;i < 20;i++)
		{
			if( m_CommonData.DropEnemys[i].CharacterID != -1)
			{
				// Snaps every DropEnemys icon upright and sets its enemy sprite, whatever its
				// current angle.
				IconObjectSprite[i].transform.localEulerAngles = Vector3.zero;

				//最後にも一度同時しておく
				IconObjectSprite[i].atlas =  FieldAndBattle.AtlasData.Single.GetEnemyIconAtlas( m_CommonData.DropEnemys[i].IconName );
				IconObjectSprite[i].spriteName = m_CommonData.DropEnemys[i].IconName;
			}
		}
	}

	//-----------------------------------------
	//アイコンの表示を開始しているか
	//-----------------------------------------
	int JudgeOpeningIcon()
	{
		//パスを開始
		for(int i = 0;i < 20;i++)
		{
			// The same test as RotationAllObject, without advancing anything.
			if( m_CommonData.DropEnemys[i].CharacterID != -1 && IconRotation[i] < 180)
			{
				//回転が終わっていないドロップモンスターが居れば判定を返す
				return 1;
			}
		}
		//全員回転済みなら0を返す
		return 0;
	}
}
