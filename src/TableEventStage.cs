/*
 * Loads the event stage table on Awake and then scans every row's AreaId column to find the
 * largest number of comma-separated area entries, stored in maxAreaCount. The scan depends on the
 * load and on the getter's ref flag to know where the rows end. Release and OnDestroy reset the
 * read flag and free the data; the static slot stays set.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// イベントステージデータテーブル.
/// </summary>
/// </summary>
public class TableEventStage : DataTable
{
    /// <summary>
    /// Largest AreaId entry count over all rows. It stays 0 if the first GetStringValue call
    /// already clears the flag.
    /// </summary>
    public int  maxAreaCount{ get; private set; }

	//=========================================================================
	// 変数(readonly).
	//=========================================================================
	
	private bool				bRead		= false;
	
	private static TableEventStage	_single = null;
	public	static TableEventStage	single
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

		public const string START_DATETIME			= "StartDatetime";
		public const string END_DATETIME			= "EndDatetime";
		public const string TYPE					= "Type";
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
			// The duplicate is destroyed after this frame, so it also loads the table and runs the
			// scan below.
			GameObject.Destroy( gameObject );
		}

		//=============================================================
		//テーブル読み込みを含む処理。
		//=============================================================
		hashtable = new Hashtable();

		// テーブル読み込み開始
		if( JsonTxtDecoder.LoadDecodeBandle( "TableEventStage", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableEventStage" );
		}

		bRead = true;

        maxAreaCount = 0;
        // lp is both the loop condition and the getter's ref flag: rows are read from 0 upward,
        // and the first time GetStringValue leaves lp false that row is not counted and the loop
        // ends.
        bool lp = true;
        int line = 0;
        while(lp)
        {
            string areaIds = GetStringValue(TAG.AREA_ID, line, ref lp);
            if(lp == true)
            {
                // Entries are commas plus one: "3,5,7" has length 5 and 3 without commas, so 5 - 3
                // + 1 = 3. An empty string still counts as 1.
                int areaCnt = areaIds.Length - areaIds.Replace(",", string.Empty).Length + 1;
                if(maxAreaCount < areaCnt)
                {
                    maxAreaCount = areaCnt;
                }
            }
            // Advanced on every pass, but the loop condition is checked only after this, so
            // nothing is read once lp turns false.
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
