/*
 * Loads the event world table into the inherited hashtable when the object wakes and exposes the
 * first instance through single. isRead becomes true at the end of Awake. Release and OnDestroy
 * turn it off and free the data without clearing the static slot.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// イベントワールドデータテーブル.
/// </summary>
/// </summary>
public class TableEventWorld : DataTable
{
	//=========================================================================
	// 変数(readonly).
	//=========================================================================
	
	private bool				bRead		= false;
	
	private static TableEventWorld	_single = null;
	public	static TableEventWorld	single
	{
		get { return _single; }
	}
	
	//=========================================================================
	// 定数.
	//=========================================================================
	public struct TAG
	{
		/// <summary>
		/// Column keys for a world row: a name, start and end datetime columns, and a type.
		/// </summary>
		public const string NAME	= "Name";
		public const string START_DATETIME	= "StartDatetime";
		public const string END_DATETIME	= "EndDatetime";
		public const string TYPE = "Type";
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
			// A later instance is only queued for destruction and still loads the table before it
			// goes away.
			GameObject.Destroy( gameObject );
		}

		//=============================================================
		//テーブル読み込みを含む処理。
		//=============================================================
		hashtable = new Hashtable();

		// テーブル読み込み開始
		if( JsonTxtDecoder.LoadDecodeBandle( "TableEventWorld", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableEventWorld" );
		}

		// Set even on a failed load.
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
