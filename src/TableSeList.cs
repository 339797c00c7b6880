/*
 * Loads the sound effect list with LoadDecode from the path "Table/_etc/TableSEList" rather than
 * from a bundle name. The static field is named single and is read through the property Single.
 * OnDestroy only frees the data, and it neither resets isRead nor clears the static slot.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// サウンドテーブル.
/// </summary>
/// </summary>
public class TableSEList : DataTable
{
	//=========================================================================
	// 変数(readonly).
	//=========================================================================
	
	private bool				bRead		= false;
	
	private static TableSEList	single = null;
	public   static TableSEList	Single
	{
		get { return single; }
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
		if( single == null )
		{
			single = this;
		}
		else
		{
			// Only queues the duplicate for removal; it still loads the list below.
			GameObject.Destroy( gameObject );
		}

		//=============================================================
		//テーブル読み込みを含む処理。
		//=============================================================
		hashtable = new Hashtable();

		// テーブル読み込み開始
		if( JsonTxtDecoder.LoadDecode( "Table/_etc/TableSEList", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableSEList" );
		}

		// Set even if LoadDecode returned false.
		bRead = true;
	}

	private void OnDestroy()
	{
		DestroyData();
	}
	
	//Table破棄.
	public void Release()
	{
		bRead = false;
		
		GameObject.Destroy( this.gameObject );
	}
}
