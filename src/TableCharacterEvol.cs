/*
 * Keeps the character evolution table as a singleton on a scene object. Awake claims the static
 * slot, fills the inherited hashtable from "TableCharacterEvol" and marks the table read. Release
 * unloads it by destroying the host object. OnDestroy then frees the data and empties the slot if
 * the slot still points at this instance.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// キャラクター進化テーブル.
/// </summary>
/// </summary>
public class TableCharacterEvol : DataTable
{
	/// <summary>
	/// Turned on at the end of Awake whatever the loader returned, and turned off again by Release
	/// and OnDestroy.
	/// </summary>
	private bool				bRead		= false;
	
	private static TableCharacterEvol	_single = null;
	public	static TableCharacterEvol	single
	{
		get { return _single; }
	}
	
	//フィールドを追加
	public struct TAG
	{
		public const string ID						= "MonsterID";
		public const string EV_ID1					= "nID1";
		public const string EV_ID2					= "nID2";
		public const string EV_ID3					= "nID3";
		public const string EV_ID4					= "nID4";
		public const string EV_ID5					= "nID5";
		public const string EVOLITION_ID			= "eID";
		public const string EV_MONEY				= "nMoney";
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
		// The first instance to wake owns the slot. A later copy only asks Unity to destroy its
		// object, which happens after the current frame, so that copy still runs the load below.
		if( _single == null )
		{
			_single = this;
		}
		else
		{
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if( JsonTxtDecoder.LoadDecodeBandle( "TableCharacterEvol", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableCharacterParameter" );
		}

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
		
		// Only the registered instance clears the slot, so a destroyed duplicate cannot unregister
		// the live table.
		if( _single == this )
		{
			_single = null;
		}
	}
}
