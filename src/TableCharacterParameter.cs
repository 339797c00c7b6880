/*
 * Holds the character parameter table as a singleton component. Awake registers the instance,
 * loads "TableCharacterParameter" into the inherited hashtable and sets the read flag. Other code
 * reads columns through the static single property using the TAG keys. Release destroys the host
 * object, and OnDestroy then frees the data and clears the slot only when it belongs to this
 * instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// キャラクターデータテーブル
/// </summary>
/// </summary>
public class TableCharacterParameter : DataTable
{
	private bool				bRead		= false;
	
	private static TableCharacterParameter	_single = null;
	public	static TableCharacterParameter	single
	{
		get { return _single; }
	}
	
	//フィールドを追加
	public struct TAG
	{
		/// <summary>
		/// Column keys for one character row: its id, name and three graphic names; one active, one
		/// leader and two normal skill ids; cost, rarity, type, race and sale price; max level and
		/// level-up type; and start and finish values for both HP and attack.
		/// </summary>
		public const string ID						= "id";
		public const string NAME					= "Name";
		public const string GRAPHIC_NAME			= "GraphicName";
		public const string ICON_GRAPHIC_NAME		= "IconGraphicName";
		public const string BATTLE_ICON_GRAPHIC_NAME= "BattleIconGraphicName";
		
		public const string SKILL_ACTIVE_ID			= "SkillActiveID";
		public const string SKILL_LDEADER_ID		= "SkillLeaderID";
		public const string SKILL_NORMAL_ID_0		= "NormalSkillID0";
		public const string SKILL_NORMAL_ID_1		= "NormalSkillID1";
		
		public const string COST					= "Cost";
		public const string RARITY					= "Rarity";
		public const string TYPE					= "Type";
		public const string RACE					= "Race";
		public const string SALE_PRICE				= "SalePrice";
		
		public const string MAX_LEVEL				= "MaxLevel";
		public const string LEVEL_UP_TYPE			= "LevelUpType";
		
		public const string START_HP				= "StartHP";
		public const string FINISH_HP				= "FinishHP";
		
		public const string START_ATK				= "StartAtk";
		public const string FINISH_ATK				= "FinishAtk";
		
		public const string MATERIAL_EXP			= "MaterialExp";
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
			// A second instance is only queued for destruction, so execution falls through and it
			// loads the table anyway.
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if( JsonTxtDecoder.LoadDecodeBandle( "TableCharacterParameter", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableCharacterParameter" );
		}

		// Set regardless of the load result, so callers that need the rows cannot rely on isRead
		// alone to show they exist.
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
		
		// The identity check keeps a destroyed duplicate from nulling the slot that the first
		// instance still owns.
		if( _single == this )
		{
			_single = null;
		}
	}
}
