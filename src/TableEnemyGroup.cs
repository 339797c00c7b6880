/*
 * Loads the enemy group table into the inherited hashtable on Awake and publishes the first
 * instance through single. Release destroys the host object, and OnDestroy clears the read flag
 * and the loaded data but leaves the static slot set.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// 敵キャラクターグループデータテーブル
/// </summary>
/// </summary>
public class TableEnemyGroup : DataTable
{
	private bool				bRead		= false;
	
	private static TableEnemyGroup	_single = null;
	public	static TableEnemyGroup	single
	{
		get { return _single; }
	}
	
	/// <summary>
	/// Column keys: GroupID, five member columns numbered Member0 to Member4, and a DropPercent
	/// column for the group.
	/// </summary>
	public struct TAG
	{
		public const string ID							= "GroupID";
		public const string MEMBER_0					= "Member0";
		public const string MEMBER_1					= "Member1";
		public const string MEMBER_2					= "Member2";
		public const string MEMBER_3					= "Member3";
		public const string MEMBER_4					= "Member4";
		public const string DROP_PERCENT				= "DropPercent";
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
			// Unity performs this destruction after the frame, so a duplicate still loads the
			// table.
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if( JsonTxtDecoder.LoadDecodeBandle("TableEnemyGroup", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableCharacterParameter" );
		}

		// Marked read even if LoadDecodeBandle returned false.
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
