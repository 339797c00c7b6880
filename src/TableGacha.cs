/*
 * Loads the gacha table and copies each row into a list of GachaType structs that callers read
 * through GetGachaTypeList. Awake registers the singleton, loads "TableGacha" and then calls
 * CreateGachaTable. That method reads rows through the static single instance, starting at row 0,
 * until GachaId comes back as -1.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


/// <summary>
/// ガチャテーブル
/// </summary>
public class TableGacha : DataTable
{
	//=========================================================================
	// 変数(readonly).
	//=========================================================================

	private bool bRead = false;

	private static TableGacha _single = null;
	public static TableGacha single
	{
		get { return _single; }
	}

	/// <summary>
	/// Filled only by CreateGachaTable. The property returns this same list object, so callers see
	/// its live contents and can change them.
	/// </summary>
	private List<GachaType> gachaTypeList = new List<GachaType>();


	public List<GachaType> GetGachaTypeList
	{
		get { return gachaTypeList; }
	}
	
	// 読み込み完了したかどうか
	public bool isRead
	{
		get { return bRead; }
	}

	// ガチャ種別構造体
	public struct GachaType
	{
		/// <summary>
		/// One row of the gacha table, with fields that mirror the TAG columns; the datetime
		/// columns are kept as strings.
		/// </summary>
		public int gachaID;
		public int gachaCategory;
		public int value;
		public string startDateTime;
		public string endDateTime;
		public int detail;
	};

	public struct TAG
	{
		public const string GACHA_ID = "GachaId";
		public const string CATEGORY = "Category";
		public const string VALUE = "Value";
		public const string START_TIME = "StartDatetime";
		public const string END_TIME = "EndDatetime";
		public const string DETAIL = "Detail";
	}





	//---------------------------------------------------------------------------
	// Awake.
	//---------------------------------------------------------------------------

	private void Awake()
	{
		if ( _single == null )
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
		if ( JsonTxtDecoder.LoadDecodeBandle( "TableGacha", this ) == false )
		{
			Debug.LogError( "TableLoadError - TableGacha" );
		}

		bRead = true;

		// Must come after the load and after single is set, because CreateGachaTable reads through
		// single.
		CreateGachaTable();

	}

	//Table破棄.
	public void Release()
	{
		bRead = false;

		GameObject.Destroy( this.gameObject );
	}


	public void OnDestroy()
	{
		bRead = false;

		DestroyData();
	}





	/// <summary>
	/// Appends every row each time it is called. The list is never cleared here, so a second call
	/// adds a second copy of the rows.
	/// </summary>
	public void CreateGachaTable()
	{
		bool loop = true;
		int line = 0;
		bool flag;
		// A single struct is reused for every row. Because GachaType is a value type, Add stores a
		// copy, so changing it later does not affect rows already in the list.
		GachaType gachaData = new GachaType();

		while ( loop )
		{
            flag = false;

			gachaData.gachaID = single.GetIntValue("GachaId", line, ref flag);

            // -1 is the stop marker, so a row whose GachaId really is -1 would end the scan at
            // that point.
            if(gachaData.gachaID == -1)
            {
                loop = false;
                break;
            }

			// The remaining reads use literal column names that are identical to the TAG constant
			// values.
			gachaData.gachaCategory = single.GetIntValue("Category", line, ref flag);

			gachaData.value = single.GetIntValue("Value", line, ref flag);

            // 期間限定の期間を出力。

			gachaData.startDateTime = single.GetStringValue("StartDatetime", line, ref flag);

			gachaData.endDateTime = single.GetStringValue("EndDatetime", line, ref flag);

            // ガチャIDによって変わる。
            gachaData.detail = single.GetIntValue("Detail", line, ref flag);

            this.gachaTypeList.Add(gachaData);

            line++;
        }
	}



}
