/*
 * Loads the divination table through JsonTxtDecoder.GetHash, which replaces the inherited
 * hashtable instead of filling it. A null result logs an error and returns before isRead is set,
 * so here isRead does reflect a successful load. The instance is published as Single and
 * unregistered in OnDestroy.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// 占いテーブル.
/// </summary>
/// </summary>
public class TableDivination : DataTable
{
	//=========================================================================
	// 変数(readonly).
	//=========================================================================
	
	private bool				bRead		= false;
	private bool		local				= true;				//ローカルのJSONからとってくるかどうか
	
	private static TableDivination	_single = null;
	public	static TableDivination	Single
	{
		get { return _single; }
	}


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
			// The duplicate is destroyed only after this frame, so it still performs the load
			// below.
			GameObject.Destroy( gameObject );
		}

		//=============================================================
		//テーブル読み込みを含む処理。
		//=============================================================
		hashtable = new Hashtable();
		// テーブル読み込み開始
		hashtable = JsonTxtDecoder.GetHash( "DivinationTable", this );

        // By this point the empty Hashtable made just above has been thrown away, and on failure
        // hashtable is null.
        if(hashtable == null)
        {
            Debug.LogError("TableLoadError - DivinationTable load was faild.");
            return;
        }
        else
		{
			bRead = true;
		}
		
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

		// Clears the slot only when this instance is the registered one.
		if( _single == this )
		{
			_single = null;
		}
	}
}
