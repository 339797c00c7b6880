/*
 * Sound front end that registers clips with SoundUtil and plays music and effects by clip name.
 * SOUND holds the clip names, some under aliases whose value differs from the constant name, and
 * SOUND_VOLUME holds per-clip volumes. SetSound loads the listed clips from the asset bundle into
 * SoundUtil's 2D list. PlayBGM and JinglePlayBGM stop the previous music, start a looping track
 * and remember its name in bgmSoundNum, which FadeOutBGM then fades.
 */
using UnityEngine;
using Rensaren;

/// <summary>
/// Sound manager.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
	/// <summary>
	/// Values are the clip names looked up in the asset bundle and in SoundUtil; for example, BGM01
	/// refers to the clip named Title. PUT_ELEMENT and CARDTURNING hold the same clip name.
	/// </summary>
	public struct SOUND
	{
		public const string None             = "None";
		public const string battle_sample    = "battle_sample";
		public const string BGM01            = "Title";
		public const string BGM02            = "BGM02";
		public const string BGM03            = "Field_Menu";
		public const string BGM05            = "BGM05";
		public const string M_BGM03_2mix     = "M_BGM03_2mix";
		public const string JGL01            = "JGL01";
		public const string JGL02            = "JGL02";
		public const string JGL03            = "JGL03";
		public const string JGL04            = "JGL04";
		public const string JGL05            = "JGL05";
		public const string SE01             = "SE01";
		public const string SE02             = "SE02";
		public const string SE03             = "SE03";
		public const string SE04             = "SE04";
		public const string SE05             = "SE05";
		public const string SE06             = "SE06";
		public const string SE10             = "SE10";
		public const string SE11             = "SE11";
		public const string SE12             = "SE12";
		public const string SE13             = "SE13";
		public const string SE14             = "SE14";
		public const string SE16             = "SE16";
		public const string SE17             = "SE17";
		public const string SE18             = "SE18";
		public const string SE19             = "SE19";
		public const string SE20             = "SE20";
		public const string SE22             = "SE22";
		public const string SE23             = "SE23";
		public const string SE24             = "SE24";
		public const string SE25             = "SE25";
		
		public const string BATTLE_NORMAL = "BattleZako";
		public const string BATTLE_BOSS = "BattleBoss";
		public const string ENCOUNT = "Encount";
		public const string WARNING = "Warning";
		public const string BATTLE_CLEAR = "BattleClear";
		public const string LEVEL_UP = "LevelUp";
		public const string OK  = "OK";
		public const string CANCEL = "Cancel";
		public const string FIRE_ATTACK = "FireAttack";
        public const string WATER_ATTACK = "WaterAttack";
        public const string WIND_ATTACK = "WindAttack";
        public const string LIGHT_ATTACK = "LightAttack";
        public const string DARK_ATTACK = "DarkAttack";
        public const string VOID_ATTACK = "VoidAttack";
		public const string HP_HEEL = "Hp_01";
		public const string SP_HEEL = "Sp_02";
		public const string ENEMY_DEAD = "Disappearance";
		public const string CARDTURNING = "CardTurning";
		public const string GET_COIN  = "CoinGet_02";

		public const string PUT_ELEMENT = "CardTurning";
		public const string DAMAGE 	  = "PutElementCard";
		public const string COUNTDOWN	= "CountDown";
		public const string GET_KEY		= "GetKey";
		public const string INVOKE_SKILL	= "InvokeSkill"; 
		public const string LIFT_ENEMY		= "LiftSelectEnemy";
		public const string SELECT_ENEMY	= "SelectEnemy";
		public const string WINDOW_OPEN		= "WindowOpen";

	}
	
	/// <summary>
	/// Only min_volume is referenced in this class, as the base of PlaySE's default volume.
	/// </summary>
	public struct SOUND_VOLUME
	{
		public const float None             = 0.0f;
		public const float max_volume		= 1.0f;
		public const float min_volume 		= 0.0f;
		public const float battle_sample    = 1.0f;
		public const float BGM01            = 1.0f;
		public const float BGM02            = 1.0f;
		public const float BGM03            = 1.0f;
		public const float BGM05            = 1.0f;
		public const float M_BGM03_2mix     = 1.0f;
		public const float JGL01            = 1.0f;
		public const float JGL02            = 1.0f;
		public const float JGL03            = 1.0f;
		public const float JGL04            = 1.0f;
		public const float JGL05            = 1.0f;
		public const float SE01             = 1.0f;
		public const float SE02             = 1.0f;
		public const float SE03             = 1.0f;
		public const float SE04             = 1.0f;
		public const float SE05             = 1.0f;
		public const float SE06             = 1.0f;
		public const float SE10             = 1.0f;
		public const float SE11             = 1.0f;
		public const float SE12             = 1.0f;
		public const float SE13             = 1.0f;
		public const float SE14             = 1.0f;
		public const float SE16             = 1.0f;
		public const float SE17             = 1.0f;
		public const float SE18             = 1.0f;
		public const float SE19             = 1.0f;
		public const float SE20             = 1.0f;
		public const float SE22             = 1.0f;
		public const float SE23             = 1.0f;
		public const float SE24             = 1.0f;
		public const float SE25             = 1.0f;
	}
		
	/// <summary>
	/// Holds the name of the current music clip, or None when no music has been started.
	/// </summary>
	private string bgmSoundNum = SOUND.None;

	/// <summary>
	/// Registers only the entries from battle_sample to SE25; the named clips after them, such as
	/// BATTLE_NORMAL, are not registered by this call.
	/// </summary>
	public void SetSound()
	{
		SetAudio2D( SOUND.battle_sample );
		SetAudio2D( SOUND.BGM01 );
		SetAudio2D( SOUND.BGM02 );
		SetAudio2D( SOUND.BGM03 );
		SetAudio2D( SOUND.BGM05 );
		SetAudio2D( SOUND.M_BGM03_2mix );
		SetAudio2D( SOUND.JGL01 );
		SetAudio2D( SOUND.JGL02 );
		SetAudio2D( SOUND.JGL03 );
		SetAudio2D( SOUND.JGL04 );
		SetAudio2D( SOUND.JGL05 );
		SetAudio2D( SOUND.SE01 );
		SetAudio2D( SOUND.SE02 );
		SetAudio2D( SOUND.SE03 );
		SetAudio2D( SOUND.SE04 );
		SetAudio2D( SOUND.SE05 );
		SetAudio2D( SOUND.SE06 );
		SetAudio2D( SOUND.SE10 );
		SetAudio2D( SOUND.SE11 );
		SetAudio2D( SOUND.SE12 );
		SetAudio2D( SOUND.SE13 );
		SetAudio2D( SOUND.SE14 );
		SetAudio2D( SOUND.SE16 );
		SetAudio2D( SOUND.SE17 );
		SetAudio2D( SOUND.SE18 );
		SetAudio2D( SOUND.SE19 );
		SetAudio2D( SOUND.SE20 );
		SetAudio2D( SOUND.SE22 );
		SetAudio2D( SOUND.SE23 );
		SetAudio2D( SOUND.SE24 );
		SetAudio2D( SOUND.SE25 );
	}
	
	private void SetAudio2D( string clipName )
	{
		// Clips already in SoundUtil's 2D list are skipped, so calling SetSound again loads
		// nothing twice.
		if ( !SoundUtil.instance.CheckSoundList2D( clipName ) ){
	       AudioClip clip = AssetBundleBase<AssetBundleManager>.Instance.GetObjectWithT<AudioClip>( clipName );
		   if( clip != null ){
			   SoundUtil.instance.SetAudioClip2D( clip );
		   }else{
			   // When the bundle lacks the clip, a new empty AudioClip is registered in its place.
			   clip = new AudioClip();
			   SoundUtil.instance.SetAudioClip2D( clip );
		   }
		}
	}

	public void PlayBGM( string bgmName )
	{
		float volume = 0.5f;

        // Skipped on the first call, when no music has been stored yet.
        if (bgmSoundNum != SOUND.None)
        {
            SoundUtil.instance.SetStop(bgmSoundNum);
        }
		
		SoundUtil.instance.SetLoop( bgmName, true );
		SoundUtil.instance.Play2D( bgmName, volume, -1.0f, -1.0f );
		// Remembered so the next PlayBGM, JinglePlayBGM or FadeOutBGM acts on this track.
		bgmSoundNum = bgmName;
	}
	
	public void JinglePlayBGM( string JingleName, string bgmName )
	{
		float volume = 0.5f;

        if (bgmSoundNum != SOUND.None)
        {
            SoundUtil.instance.SetStop(bgmSoundNum);
        }
		
		// Both fixed end times are set on every call, whichever jingle is passed.
		SoundUtil.instance.SetLEndTime( SOUND.WARNING, 4.205f );
		SoundUtil.instance.SetLEndTime( SOUND.ENCOUNT, 4.325f );
		SoundUtil.instance.SetLoop( bgmName, true );
		// The jingle and the music both play at volume 0.5. Only the music name is stored, so a
		// later stop or fade targets the loop, not the jingle.
		SoundUtil.instance.PlayChangeSound( JingleName, bgmName, volume, -1.0f, -1.0f, volume, -1.0f, -1.0f );
		bgmSoundNum = bgmName;
	}

	public bool CheckBGM( int soundNum )
	{
		return false;
	}


	public void FadeOutBGM( float time )
	{
		// Before any music has started, this passes None as the clip name.
		SoundUtil.instance.SetFadeOut2D( bgmSoundNum, time );
	}

	/// <summary>
	/// The default volume is 0.0 + 0.5 = 0.5, the same as the music volume.
	/// </summary>
	public void PlaySE( int seNum, float voloume = SOUND_VOLUME.min_volume + 0.5f )
	{
		SoundUtil.instance.PlayOnShot2D( seNum, voloume, -1.0f, -1.0f );
	}
	
	public void PlaySE( string seName, float voloume = SOUND_VOLUME.min_volume + 0.5f )
	{
		SoundUtil.instance.PlayOnShot2D( seName, voloume, -1.0f, -1.0f );
	}
	
	protected override void Awake ()
	{
		base.Awake ();
	}

	// Use this for initialization
	protected override void Start () {
		base.Start ();
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy();
	}
}
