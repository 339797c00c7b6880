/*
 * Loads the characters' normal-skill table into the inherited hashtable when the object wakes and
 * publishes the first instance through single. isRead becomes true once Awake finishes. Release
 * and OnDestroy reset it and free the data, without touching the static slot.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// キャラクター通常スキルテーブル.
/// </summary>
/// </summary>
public class TableCharacterSkillNormal : DataTable
{
	private bool				bRead		= false;
	
	private static TableCharacterSkillNormal	_single = null;
	public	static TableCharacterSkillNormal	single
	{
		get { return _single; }
	}
	
	//フィールドを追加
	public struct TAG
	{
		/// <summary>
		/// Column keys for a normal-skill row: seven Need columns (Fire, Water, Wind, Light, Dark,
		/// Void and Heart) followed by effect type, target type, element and value.
		/// </summary>
		public const string ID						= "id";
		public const string NAME					= "Name";
		public const string DESCRIPTION				= "Description";
		
		public const string NEED_FIRE				= "NeedFire";
		public const string NEED_WATER				= "NeedWater";
		public const string NEED_WIND				= "NeedWind";
		public const string NEED_LIGHT				= "NeedLight";
		public const string NEED_DARK				= "NeedDark";
		public const string NEED_VOID				= "NeedVoid";
		public const string NEED_HEART				= "NeedHeart";
		
		public const string EFFECT_TYPE				= "EffectType";
		public const string TARGET_TYPE				= "TargetType";
		
		public const string EFFECT_ELEMENT			= "EffectElemet";
		
		public const string EFFECT_VALUE			= "EffectValue";
	};
	
	// 読み込み完了したかどうか
	public	bool		isRead
	{
		get { return bRead; }
	}
	
	//---------------------------------------------------------------------------
	// Awake.
	//---------------------------------------------------------------------------
	
	private void Awake()
	{
		if( _single == null )
		{
			_single = this;
		}
		else
		{
			// Only queues this object for removal; the load below still runs for the duplicate.
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if( JsonTxtDecoder.LoadDecodeBandle( "TableCharacterSkillNormal", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableCharacterSkillNormal" );
		}

		// Set whether or not the load succeeded, since failure just logs an error.
		bRead = true;
		
	}

	//Table破棄.
	public void Release()
	{
		bRead = false;
		
		GameObject.Destroy( this.gameObject );
	}
	
	
	private void OnDestroy()
	{
		bRead = false;
		
		DestroyData();
	}
}
