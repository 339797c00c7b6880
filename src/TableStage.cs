/*
 * Loads the stage table on Awake and records in maxAreaCount the largest number of comma-separated
 * AreaId entries found in any row. The same scan runs in the event stage table. Release and
 * OnDestroy reset the read flag and free the data but leave the static slot set.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// ステージデータテーブル.
/// </summary>
/// </summary>
public class TableStage : DataTable
{
    /// <summary>
    /// Stays 0 until the scan in Awake runs, and also when no row can be read.
    /// </summary>
    public int  maxAreaCount{ get; private set; }

	//=========================================================================
	// 変数(readonly).
	//=========================================================================
	
	private bool				bRead		= false;
	
	private static TableStage	_single = null;
	public	static TableStage	single
	{
		get { return _single; }
	}
	
	//=========================================================================
	// 定数.
	//=========================================================================
	public struct TAG
	{
		public const string NAME						= "Name";
		public const string WORLD_ID					= "WorldId";
		public const string AREA_ID						= "AreaId";
		
		public const string POS_X					= "PosX";
		public const string POS_Y					= "PosY";

		public const string WINDOW_POS_X			= "WindowPosX";
		public const string WINDOW_POS_Y			= "WindowPosY";

		public const string TEXT					= "Text";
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
			// The duplicate is removed after the frame, so it loads the table and computes its own
			// count as well.
			GameObject.Destroy( gameObject );
		}

		//=============================================================
		//テーブル読み込みを含む処理。
		//=============================================================
		hashtable = new Hashtable();

		// テーブル読み込み開始
		if( JsonTxtDecoder.LoadDecodeBandle( "TableStage", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableStage" );
		}

		bRead = true;

        maxAreaCount = 0;
        // GetStringValue sets lp through ref; the first row that comes back with lp false is not
        // counted and ends the loop.
        bool lp = true;
        int line = 0;
        while(lp)
        {
            string areaIds = GetStringValue(TAG.AREA_ID, line, ref lp);
            if(lp == true)
            {
                // Commas plus one: "1,2" has length 3 and length 2 without commas, so 3 - 2 + 1 =
                // 2.
                int areaCnt = areaIds.Length - areaIds.Replace(",", string.Empty).Length + 1;
                if(maxAreaCount < areaCnt)
                {
                    maxAreaCount = areaCnt;
                }
            }
            // Rows are visited in order with no skipping, so the scan stops at the first row for
            // which the getter clears lp.
            line++;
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
	}
}
