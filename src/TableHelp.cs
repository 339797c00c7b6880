/*
 * Loads the help table, which has title and detail columns, into the inherited hashtable when the
 * object wakes, and publishes the first instance through single. Release and OnDestroy clear the
 * read flag and free the data.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// ヘルプテーブル.
/// </summary>
/// </summary>
public class TableHelp : DataTable
{
	private bool				bRead		= false;
	
	private static TableHelp	_single = null;
	public	static TableHelp	single
	{
		get { return _single; }
	}
	
	//フィールドを追加
	public struct TAG
	{
		public const string TITLE		= "Title";
		public const string DETAIL		= "Detail";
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
			// A duplicate still runs the load below, since destruction happens after the frame.
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if( JsonTxtDecoder.LoadDecodeBandle( "TableHelp", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableHelp" );
		}

		// Set whether or not LoadDecodeBandle succeeded.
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
