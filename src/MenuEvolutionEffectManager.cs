/*
 * Plays a frame-stepped evolution animation: material circles appear, lights fly in, a beam
 * builds, a white flash swaps the old monster sprite for the new one, and a rarity label shrinks
 * into place. A touch button then returns to the evolution menu. SetMonster stores both monsters
 * and the material count, and Init prepares every object and hides header and footer. Update
 * advances start_en through phases, moving on when the phase's Update_startN returns true. Most
 * phases step fixed amounts per frame, so their length is counted in frames. Shared counters are
 * reset by SetUpdateFunction.
 */
using UnityEngine;

public class MenuEvolutionEffectManager : UISubController
{
	#region static fields

	/// <summary>
	/// Phase 6 timing in seconds: the sprite grows in over the first 0.4, wobbles over 0.6, and the
	/// phase may end at 1.
	/// </summary>
	private const float MONS_EFFECT_TIME_MAX = 1f;

	private const float MONSTER_SPRITE_WAVE = 0.6f;
	private const float MONSTER_SPRITE_APPEAR_END = 0.4f;

	#endregion

	private bool isInput = false;

	// Child GameObject.
	public GameObject objMagicMarker;
 	public GameObject Touch_Btn;
	public GameObject[] Magic_mini;
	public GameObject[] Magic_light;
	public GameObject[] Magic_light_r;
	public GameObject[] Magic_piller;
	public GameObject char_light;
	public GameObject char_light_r;
	public GameObject char_piller;
	public GameObject Monster_sprite1;
	public GameObject Monster_sprite2;
	public GameObject font_rare_main;
	public GameObject[] font_rare;
	public GameObject w_fedo;
	
	private PopUPWindow popupWindow = null;
	private UISprite w_fedo_sprite;
	private float w_fedo_count = 0.0f;
	
	// Magic GameObject method.
	private int start_en = 0;
	private float magic_mini = 0.0f;
	private float magic_light = 0.0f;
	private float add_pos_z = 0.0f;
	private float add_light_sc = 0.0f;
	private float add_light_sk = 0.0f;
	private int stop_count = 0;
	private float last_big_sc = 0.0f;
	private float last_big_sk = 0.0f;
	private float rare_hikari = 0.0f;
	private float size_h = 0.0f;
	
	private float monsEffectTime = 0f;

	private float magicMarkerRot1 = 20.0f;	// 通常時の回転温度.
	private float magicMarkerRot2 = 400.0f;	// 中間時の回転温度.
	private float magicMarkerRot3 = 600.0f;	// 高速時の回転温度.
	
	// モンスターRGB(撮影用)
	private UISprite CharacterSprite;
	public CharacterParameter fast_Monster;
	public CharacterParameter last_Monster;
	
	/// <summary>
	/// Rarity label scale, counted down from 20 to 1 in phase 7.
	/// </summary>
	private float rare_size = 20f;
	
	/// <summary>
	/// Number of material slots shown; Init clamps it to 1..5 and Set_MonsterDraw picks slots from
	/// it.
	/// </summary>
	private int mons_kazu = 5;
	
	public MenuEvolutionEffectManager()
	{
	}
	
	private static bool _isEvolutionEffect = false;
	public  static bool isEvolutionEffect
	{
		get
		{
			return _isEvolutionEffect;
		}
	}
	
	void Start()
	{
		SetUpdateFunction(UpdateNone);
	}
	
	// マテリアル数をセット.
	public void SetMonster( CharacterParameter delMonster, CharacterParameter addMonster , int materialCount )
	{
		fast_Monster = delMonster;
		last_Monster = addMonster;
		mons_kazu = materialCount;
	}
	
	// 初期化.
	void Init()
	{
		Rensaren.Singleton<SoundManager>.Instance.PlayBGM("Evolution");
		
		// ヘッダーとフッターを消す.
		UIController.Instance.objHeaderFooter.SetActive( false );
		UIController.Instance.BackGroundSprite.spriteName = "bg_evolution" ;
		
		isInput = false;
		// 確認ボタン消す.
		Touch_Btn.SetActive( false );
		
		// 素材のチェック.
		if( 1 >= mons_kazu )
		{
			// Counts of 1 or less, including 0 and negatives, become 1; 5 and above become 5.
			mons_kazu = 1;
		}
		if( 5 <= mons_kazu )
		{
			mons_kazu = 5;
		}
		
		// Slots chosen by Set_MonsterDraw start at zero scale so phase 1 can grow them, and unused
		// slots are hidden; all three arrays need five entries.
		for( int l=0;l<5;l++ )
		{
			if( true == Set_MonsterDraw(l) )
			{
				if( null != Magic_mini[l] )
				{
					Magic_mini[l].transform.localScale = new Vector3( 0f, 0f, 0f );
					Magic_mini[l].SetActive( true );
				}
				if( null != Magic_light[l] )
				{
					Magic_light[l].transform.localScale = new Vector3( 0f, 0f, 0f );
					Magic_light[l].transform.localPosition = new Vector3( 0f, 0f, 0f );
					Magic_light[l].SetActive( true );
				}
				if( null != Magic_piller[l] )
				{
					Magic_piller[l].transform.localScale= new Vector3( 0f, 1f, 1f );
					Magic_piller[l].transform.localPosition = new Vector3( 0f, -25f, 0f );
					Magic_piller[l].SetActive( true );
				}
			}
			else
			{
				Magic_mini[l].SetActive( false );
				Magic_light[l].SetActive( false );
				Magic_piller[l].SetActive( false );
			}
		}
		char_light.transform.localScale = new Vector3( 1f, 1f, 1f );
		// The beam light starts far back at z -800; phase 4 moves it forward 20 per frame.
		char_light.transform.localPosition = new Vector3( 0f, 0f, -800f );
		char_light.SetActive( false );
		char_light_r.transform.localScale = new Vector3( 1.5f, 1.5f, 1.5f );
		char_light_r.transform.localPosition = new Vector3( 0f, 0f, 0f );
		char_light_r.SetActive( false );
		char_piller.transform.localScale= new Vector3( 1f, 1f, 1f );
		char_piller.transform.localPosition = new Vector3( 0f, 10f, 0f );
		char_piller.SetActive( false );
		
		w_fedo.SetActive( true );
		// w_fedo is switched on briefly because GetComponentInChildren skips inactive objects; its
		// sprite is fetched and made transparent.
		w_fedo_sprite = w_fedo.GetComponentInChildren<UISprite>();
		w_fedo_sprite.alpha = 0f;
		w_fedo.SetActive( false );
		
		UISprite CharacterSprite1 = null;
		UISprite CharacterSprite2 = null;
		if( null != fast_Monster && null != Monster_sprite1 )
		{
			Monster_sprite1.SetActive( true );
			CharacterSprite1 = Monster_sprite1.GetComponentInChildren<UISprite>();
			MonsterSprite.ChangeBodySprite( ref CharacterSprite1, fast_Monster, Vector2.one);
		}
		if( null != last_Monster && null != Monster_sprite2 )
		{
			Monster_sprite2.SetActive( true );
			CharacterSprite2 = Monster_sprite2.GetComponentInChildren<UISprite>();
			// CharacterSprite is the sprite phase 6 scales; it stays null when last_Monster or
			// Monster_sprite2 is missing.
			CharacterSprite = Monster_sprite2.GetComponentInChildren<UISprite>();
			MonsterSprite.ChangeBodySprite( ref CharacterSprite2, last_Monster, Vector2.one);
			Monster_sprite2.SetActive( false );
			
		}

		if( null != CharacterSprite2 )
		{
			UISpriteData sData = CharacterSprite2.GetAtlasSprite();
			// Label height is the sprite height minus 46, capped at 210: height 300 gives 210,
			// height 200 gives 154.
			size_h = sData.height - 46f;
			if (210f <= size_h) size_h = 210f;
		}
		
		// フォント消しておく.
		font_rare_main.SetActive( true );
		font_rare_main.transform.localScale = new Vector3( 20f, 20f, 20f );
		font_rare_main.transform.localPosition = new Vector3( font_rare_main.transform.localPosition.x, size_h, font_rare_main.transform.localPosition.z );
		
		if( null != last_Monster )
		{
			// Rank 3 or 4 shows font_rare[0], 5 or 6 shows font_rare[1], 7 or higher shows
			// font_rare[2]; below 3 none is shown.
			if( null != font_rare[0] )
			{
				if
				(
					3 == last_Monster.rank ||
					4 == last_Monster.rank )
				{
					font_rare[0].SetActive( true );
				}
				else
				{
					font_rare[0].SetActive( false );
				}
			}
			if( null != font_rare[1] )
			{
				if
				(
					5 == last_Monster.rank ||
					6 == last_Monster.rank )
				{
					font_rare[1].SetActive( true );
				}
				else
				{
					font_rare[1].SetActive( false );
				}
			}
			if( null != font_rare[2] )
			{
				if
				(
					7 <= last_Monster.rank )
				{
					font_rare[2].SetActive( true );
				}
				else
				{
					font_rare[2].SetActive( false );
				}
			}
		}

		// The label stays hidden until phase 6 finishes fading the flash.
		font_rare_main.SetActive( false );
		
		// Resets all phase counters and start_en, including size_h, after size_h has already
		// placed the label.
		SetUpdateFunction(UpdateNone);
		
		isInput = true;
		
		monsEffectTime = 0f;
	}
	
	/// <summary>
	/// Zeroes every shared phase counter and puts start_en back to 0; the func argument is not
	/// read.
	/// </summary>
	void SetUpdateFunction(System.Action func)
	{
		start_en = 0;
		magic_mini = 0.0f;
		magic_light = 0.0f;
		add_pos_z = 0.0f;
		add_light_sc = 0.0f;
		add_light_sk = 0.0f;
		stop_count = 0;
		last_big_sc = 0.0f;
		last_big_sk = 0.0f;
		w_fedo_count = 0.0f;
		rare_size = 20f;
		rare_hikari = 0.0f;
		size_h = 0f;
	}
	
	void Update()
	{
		// The marker spins every frame at 20 degrees per second regardless of phase. start_en
		// advances one phase when the current step returns true; Update_start8 never does, so it
		// rests at 8 waiting for the touch button.
		objMagicMarker.transform.Rotate( 0f, 0f, magicMarkerRot1 * Time.deltaTime );
		
		// 入力反映.
		switch( start_en )
		{
		case 0:
		start_en = 1;
		break;
		case 1:
			if( true == Update_start1() )
			{
				start_en = 2;
				Debug.Log( "Evo Event : "+start_en );
			}
		break;
		case 2:
			if( true == Update_start2() )
			{
				start_en = 3;
				Debug.Log( "Evo Event : "+start_en );
			}
		break;
		case 3:
			if( true == Update_start3() )
			{
				start_en = 4;
				Debug.Log( "Evo Event : "+start_en );
			}
		break;
		case 4:
			if( true == Update_start4() )
			{
				start_en = 5;
				Debug.Log( "Evo Event : "+start_en );
			}
		break;
		case 5:
			if( true == Update_start5() )
			{
				start_en = 6;
				Debug.Log( "Evo Event : "+start_en );
				// The after-evolution sound plays once, on the frame phase 5 finishes.
				SoundUtil.instance.PlayOnShot("AftEvolution", -1, -1, -1);
			}
		break;
		case 6:
			if( true == Update_start6() )
			{
				
				start_en = 7;
				Debug.Log( "Evo Event : "+start_en );
			}
		break;
		case 7:
			if( true == Update_start7() )
			{
				start_en = 8;
				Debug.Log( "Evo Event : "+start_en );
			}
		break;
		case 8:
			if( true == Update_start8() )
			{
				start_en = 9;
				Debug.Log( "Evo Event : "+start_en );
			}
		break;
		default : break;
		}
	}
	
	bool Update_start1()
	{
		bool ret = false;
		
		// Grows circles and pillar widths by 0.1 per frame, about ten frames to full size, then
		// sets the fly-in step and light pulse for phase 2.
		magic_mini += 0.1f;
		if( 1.0f <= magic_mini )
		{
			magic_mini = 1.0f;
			for( int l=0;l<5;l++ )
			{
				add_pos_z = 20.0f;
				add_light_sc = 0.0f;
				add_light_sk = 0.15f;
			}
			ret = true;
		}
		
		for( int i=0;i<5;i++ )
		{
			if( true == Set_MonsterDraw(i) )
			{
				if( null != Magic_mini[i] )
				{
					Magic_mini[i].transform.localScale = new Vector3( magic_mini, magic_mini, magic_mini );
				}
				if( null != Magic_piller[i] )
				{
					Magic_piller[i].transform.localScale = new Vector3( magic_mini, 1f, 1f );
				}
			}
		}
		
		return ret;
	}
	
	bool Update_start2()
	{
		bool ret = false;
		
		magic_light += 0.1f;
		if( 1.0f <= magic_light )
		{
			magic_light = 1.0f;
		}
		for( int i=0;i<5;i++ )
		{
			if( true == Set_MonsterDraw(i) )
			{
				if( null != Magic_light[i] )
				{
					Magic_light[i].transform.transform.Rotate(0f, 0f, magicMarkerRot2 * Time.deltaTime);
					Magic_light[i].transform.localScale = new Vector3( magic_light, magic_light, magic_light );
					Magic_light[i].transform.localPosition = new Vector3( Magic_light[i].transform.localPosition.x, Magic_light[i].transform.localPosition.y, Magic_light[i].transform.localPosition.z - add_pos_z);
				}
				if( null != Magic_light_r[i] )
				{
					Magic_light_r[i].transform.transform.Rotate(0f, 0f, magicMarkerRot3 * Time.deltaTime);
					Magic_light_r[i].transform.localScale = new Vector3( add_light_sc, add_light_sc, add_light_sc );
				}
			}
		}
		// add_pos_z drops by 1 per frame from 20, so lights move back ever slower; after 21 frames
		// it sits at -1 and they drift forward by 1. From then the ring scale rises by a step that
		// shrinks by 0.01 each frame: from 0.15 it peaks near 1.2 and returns to 0 about 31 frames
		// later, ending the phase.
		add_pos_z--;
		if( -1.0f >= add_pos_z )
		{
			add_pos_z = -1.0f;
			add_light_sc = add_light_sc + add_light_sk;
			add_light_sk = add_light_sk - 0.01f;
			if( 0 >= add_light_sk &&
					0 >= add_light_sc )
			{
				ret = true;
			}
		}
		return ret;
	}
	
	bool Update_start3()
	{
		bool ret = false;
		
		for( int i=0;i<5;i++ )
		{
			if( true == Set_MonsterDraw(i) )
			{
				if( null != Magic_light[i] )
				{
					Magic_light[i].transform.localPosition = new Vector3( Magic_light[i].transform.localPosition.x, Magic_light[i].transform.localPosition.y, Magic_light[i].transform.localPosition.z - add_pos_z);
				}
			}
		}
		// Continuing from -1, the step grows by 5 per frame; after 25 frames it passes 120
		// (reaching 124), is clamped, and the beam objects appear.
		add_pos_z = add_pos_z + 5f;
		if( 120f < add_pos_z )
		{
			// ビームあらわすよ.
			char_light.SetActive( true );
			char_piller.SetActive( true );
			
			add_pos_z = 120f;
			ret = true;
		}
		
		return ret;
	}

	bool Update_start4()
	{
		bool ret = false;
		
		char_light.transform.Rotate(0f, 0f, magicMarkerRot3 * Time.deltaTime);
		char_light_r.transform.Rotate(0f, 0f, magicMarkerRot3 * Time.deltaTime);
		
		// Pillars narrow by 0.1 per frame back to zero width.
		magic_mini -= 0.1f;
		if( 0f >= magic_mini )
		{
			magic_mini = 0f;
		}
		for( int i=0;i<5;i++ )
		{
			if( true == Set_MonsterDraw(i) )
			{
				if( null != Magic_piller[i] )
				{
					Magic_piller[i].transform.localScale = new Vector3( magic_mini, 1f, 1f );
				}
			}
		}
		
		if( null != char_light )
		{
			char_light.transform.localPosition = new Vector3( char_light.transform.localPosition.x, char_light.transform.localPosition.y, char_light.transform.localPosition.z + 20f );
		}
		// From -800 at 20 per frame the light reaches -40 after 38 frames; stop_count 30 then
		// holds phase 5 still for 30 frames with the light at scale 0.8.
		if( -40f <= char_light.transform.localPosition.z )
		{
			stop_count = 30;
			last_big_sc = 0f;
			last_big_sk = 0.8f;
			ret = true;
		}
		
		return ret;
	}

	bool Update_start5()
	{
		bool ret = false;
		
		char_light.transform.Rotate(0f, 0f, magicMarkerRot3 * Time.deltaTime);
		char_light_r.transform.Rotate(0f, 0f, magicMarkerRot3 * Time.deltaTime);

		stop_count--;
		
		if( null != char_light )
		{
			char_light.transform.localPosition = new Vector3( char_light.transform.localPosition.x, char_light.transform.localPosition.y, char_light.transform.localPosition.z );
			char_light.transform.localScale = new Vector3( last_big_sk, last_big_sk, last_big_sk );
		}

		// Once the hold ends, the light scale grows by 0.1 per frame and last_big_sc sums it: 0.9,
		// 1.0, 1.1 and so on pass 20 after 14 frames. The flash alpha gains 0.15 per frame, so it
		// is already at least 1 by then. The beam hides and the old sprite is swapped for the new
		// one.
		if( 0f >= stop_count )
		{
			w_fedo.SetActive( true );
			w_fedo_count += 0.05f;
			last_big_sk += 0.1f;
			last_big_sc += last_big_sk;
			if( 20f <= last_big_sc &&
					1f <= w_fedo_count)
			{
				w_fedo_count = 1f;
				char_light.SetActive( false );
				char_light_r.SetActive( false );
				char_piller.SetActive( false );
				ret = true;
				
				Monster_sprite1.SetActive( false );
				Monster_sprite2.SetActive( true );
			}
			w_fedo.SetActive( true );
			w_fedo_count += 0.1f;
			w_fedo_sprite.alpha = w_fedo_count;
		}

		return ret;
	}
	
	// モンスター進化
	bool Update_start6()
	{
		bool ret = false;
		bool scaleEffect = false;
		bool fontEffect = false;

		// 真っ白消失

		w_fedo_count -= 0.05f;
		// The flash fades by 0.05 per frame from the 1.1 left by phase 5, so it takes about 22
		// frames before the rarity label appears.
		if (0 >= w_fedo_count)
		{
			w_fedo_count = 0;
			w_fedo.SetActive(false);
			font_rare_main.SetActive(true);

			fontEffect = true;
		}
		else
		{
			w_fedo_sprite.alpha = w_fedo_count;
		}

		// モンスターSprite拡縮

		if(monsEffectTime >= MONS_EFFECT_TIME_MAX)
		{
			monsEffectTime = MONS_EFFECT_TIME_MAX;
			scaleEffect = true;
		}
		else
		{
			monsEffectTime += Time.deltaTime;

			float cScale = 1f;
			float wave   = 0f;

			// Growth follows a quarter sine over 0.4 s, and a half-sine bump of height 0.8 over
			// 0.6 s is added: at 0.3 s that is 0.92 + 0.8, about 1.72; from 0.6 s the scale is 1.
			if(monsEffectTime < MONSTER_SPRITE_APPEAR_END)
			{
				cScale = Mathf.Sin(( 90f * (monsEffectTime / MONSTER_SPRITE_APPEAR_END)) / 180f * Mathf.PI );
			}

			if(monsEffectTime < MONSTER_SPRITE_WAVE)
			{
				wave = Mathf.Sin(( 180f * (monsEffectTime / MONSTER_SPRITE_WAVE) ) / 180f * Mathf.PI ) * 0.8f;
			}

			cScale += wave;

			CharacterSprite.gameObject.transform.localScale = new Vector3( cScale, cScale, 1f );
		}

		// 終了判定

		if( scaleEffect && fontEffect )
		{
			ret = true;
		}

		return ret;
	}
	
	bool Update_start7()
	{
		bool ret = false;

		// Shrinks the label from 20 by 1 per frame; after 19 frames it sits at 1 and the touch
		// button appears.
		rare_size -= 1f;
		if( 1 >= rare_size )
		{
			rare_size = 1f;
			ret = true;
			Touch_Btn.SetActive( true );
		}
		
		font_rare_main.transform.localScale = new Vector3( rare_size, rare_size, rare_size );
		
		return ret;
	}
	bool Update_start8()
	{
		// Never finishes, keeping start_en at 8 until the touch button is pressed.
		return false;
	}
	// 削除.
	void effect_end()
	{
		// バックグラウンドを元にもどす.
		UIController.Instance.BackGroundSprite.spriteName = "bg" ;
		// ヘッダーを元にもどす.
		UIController.Instance.objHeaderFooter.SetActive( true );

		// Clears both monsters and blocks input so a second press does nothing.
		fast_Monster = null;
		last_Monster = null;
		
		isInput = false;
	}
	// 何にもなしの時に使うやつ.
	void UpdateNone()
	{
		
	}
	

	#region モンスター細部説明ウィンドウ.
	void DiscButtonMessage( string str )
	{
		// isInput is true only between the end of Init and effect_end; start_en 8 is reached once
		// phase 7 completes.
		if( false == isInput )
		{
			return;
		}

		switch (str)
		{
		case "TouchBtn" :
			if( 8 <= start_en )
			{
				Rensaren.Singleton<SoundManager>.Instance.PlayBGM("Field_Menu");
				effect_end();
				UIController.Instance.CallMenu("MenuMonsterEvolution", 0, true, false, true, false);
			}
		break;
		}
	}
	#endregion

	
	private bool Set_MonsterDraw(int mo_no)
	{
		// Maps the material count to the five slots: 1 uses slot 0; 2 uses 1 and 4; 3 uses 0, 2
		// and 3; 4 uses 1 to 4; 5 uses all. Count 0 or any other value shows none.
		bool ret = false;
		if( 0 == mons_kazu )
		{
			ret = false;
			if( 0 == mo_no )
			{
				ret = false;
			}
			if( 1 == mo_no )
			{
				ret = false;
			}
			if( 2 == mo_no )
			{
				ret = false;
			}
			if( 3 == mo_no )
			{
				ret = false;
			}
			if( 4 == mo_no )
			{
				ret = false;
			}
		}
		else if( 1 == mons_kazu )
		{
			ret = false;
			if( 0 == mo_no )
			{
				ret = true;
			}
			if( 1 == mo_no )
			{
				ret = false;
			}
			if( 2 == mo_no )
			{
				ret = false;
			}
			if( 3 == mo_no )
			{
				ret = false;
			}
			if( 4 == mo_no )
			{
				ret = false;
			}
		}
		else if( 2 == mons_kazu )
		{
			ret = false;
			if( 0 == mo_no )
			{
				ret = false;
			}
			if( 1 == mo_no )
			{
				ret = true;
			}
			if( 2 == mo_no )
			{
				ret = false;
			}
			if( 3 == mo_no )
			{
				ret = false;
			}
			if( 4 == mo_no )
			{
				ret = true;
			}
		}
		else if( 3 == mons_kazu )
		{
			ret = false;
			if( 0 == mo_no )
			{
				ret = true;
			}
			if( 1 == mo_no )
			{
				ret = false;
			}
			if( 2 == mo_no )
			{
				ret = true;
			}
			if( 3 == mo_no )
			{
				ret = true;
			}
			if( 4 == mo_no )
			{
				ret = false;
			}
		}
		else if( 4 == mons_kazu )
		{
			ret = false;
			if( 0 == mo_no )
			{
				ret = false;
			}
			if( 1 == mo_no )
			{
				ret = true;
			}
			if( 2 == mo_no )
			{
				ret = true;
			}
			if( 3 == mo_no )
			{
				ret = true;
			}
			if( 4 == mo_no )
			{
				ret = true;
			}
		}
		else if( 5 == mons_kazu )
		{
			ret = false;
			if( 0 == mo_no )
			{
				ret = true;
			}
			if( 1 == mo_no )
			{
				ret = true;
			}
			if( 2 == mo_no )
			{
				ret = true;
			}
			if( 3 == mo_no )
			{
				ret = true;
			}
			if( 4 == mo_no )
			{
				ret = true;
			}
		}
		return ret;
	}
}
