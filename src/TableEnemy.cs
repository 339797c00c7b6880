/*
 * Loads the enemy table into the inherited hashtable when the object wakes and exposes the first
 * instance through single. Each row pairs an enemy id with a character id and its own combat
 * numbers. Release and OnDestroy reset the read flag and free the data.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// 敵キャラクターデータテーブル
/// </summary>
/// </summary>
public class TableEnemy : DataTable
{
	private bool				bRead		= false;
	
	private static TableEnemy	_single = null;
	public	static TableEnemy	single
	{
		get { return _single; }
	}
	
	/// <summary>
	/// Column keys: EnemyId identifies the row and CharacterId refers to a separate character id,
	/// followed by HP, Atk, Def, Turn and DropPercent.
	/// </summary>
	public struct TAG
	{
		public const string ID							= "EnemyId";
		public const string CHARACTER_ID				= "CharacterId";
		public const string HP							= "HP";
		public const string ATTACK						= "Atk";
		public const string DEFENSE						= "Def";
		public const string TURN						= "Turn";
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
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if( JsonTxtDecoder.LoadDecodeBandle("TableEnemy", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableCharacterParameter" );
		}

		// Set after the load attempt whether it succeeded or not.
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
