/*
 * Loads the event banner table into the inherited hashtable on Awake and publishes the first
 * instance through single. Rows carry an event name, a sprite name, start and end datetime columns
 * and a type. Release destroys the host object. OnDestroy then clears the read flag and the data
 * but not the static slot.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// イベントバナーデータテーブル.
/// </summary>
/// </summary>
public class TableEventBanner : DataTable
{
	//=========================================================================
	// 変数(readonly).
	//=========================================================================
	
	private bool				bRead		= false;
	
	private static TableEventBanner	_single = null;
	public	static TableEventBanner	single
	{
		get { return _single; }
	}
	
	//=========================================================================
	// 定数.
	//=========================================================================
	public struct TAG
	{
		/// <summary>
		/// Exact field names used to look up banner columns; StartDatetime and EndDatetime share
		/// their spelling with the stage, world and gacha tables.
		/// </summary>
		public const string EVENTNAME = "EventName";
		public const string SPRITENAME= "SpriteName";
		public const string STARTDATETIME = "StartDatetime";
		public const string ENDDATETIME = "EndDatetime";
		public const string TYPE	= "Type";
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
			// Only schedules destruction; the rest of Awake still runs for this duplicate.
			GameObject.Destroy( gameObject );
		}

		//=============================================================
		//テーブル読み込みを含む処理。
		//=============================================================
		hashtable = new Hashtable();

		// テーブル読み込み開始
		if( JsonTxtDecoder.LoadDecodeBandle( "TableEventBanner", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableEventBanner" );
		}

		// Set after the load attempt even when it failed.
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
