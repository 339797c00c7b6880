/*
 * Loads the tutorial settings, of which only row 0 is read, and offers static getters for the
 * partner monster id per element and for the synthesis monster id. Each getter creates the table
 * through TableGenerator when no instance is registered, then reads the column from row 0. Release
 * and OnDestroy clear the read flag and the data but not the static slot.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// <summary>
/// チュートリアル用テーブル.
/// 表示するモンスターIDと初期戦闘に出現するモンスターを定義
/// </summary>
/// </summary>
public class TableTutorialSetting : DataTable
{
	private bool				bRead		= false;
	
	private static TableTutorialSetting	_single = null;
	public	static TableTutorialSetting	single
	{
		get { return _single; }
	}
	
	//フィールドを追加
	public struct TAG
	{
        /// <summary>
        /// The _A, _B and _C suffixes map to fire, water and wind in GetPartnerID. The PartyMember
        /// keys follow the same suffixes.
        /// </summary>
        public const string PARTNER_FIRE            = "mPartnerID_A";       //炎パートナーID
        public const string PARTNER_WATER           = "mPartnerID_B";       //水パートナーID
        public const string PARTNER_WIND            = "mPartnerID_C";       //風パートナーID

		public const string SYN_MONSTER_ID       = "mSynMonsterID";      //合成用のモンスターID

        //チュートリアル用パーティ作成後
		public const string PARTNER_MEMBER_FIRE    = "mPartnerID_A_PartyMember";   //炎パーティID
		public const string PARTNER_MEMBER_WATER   = "mPartnerID_B_PartyMember";   //水パーティID
        public const string PARTNER_MEMBER_WIND    = "mPartnerID_C_PartyMember";   //風パーティID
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
			// The duplicate still runs the load below, because Unity destroys it only after the
			// frame.
			GameObject.Destroy( gameObject );
		}

		//-----------------------------
		//テーブル読み込みを含む処理。
		//-----------------------------
		hashtable = new Hashtable();
		//テーブル読み込み。
		if( JsonTxtDecoder.LoadDecodeBandle( "TableTutorialSetting", this ) == false )
		{
			Debug.LogError( "TableLoadError!! - TableTutorialSetting" );
		}

		// Set even if the load failed.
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


    /// <summary>
    /// パートナーIDを取得する
    /// </summary>
    /// <returns></returns>
    public static int GetPartnerID(int element)
    {
        // Starts as the fire key, so any element other than fire, water or wind reads the fire
        // partner column.
        string tag  = TAG.PARTNER_FIRE;

        switch (element)
        {
            case (int)ElementInfo.ENUM.FIRE:     tag = TAG.PARTNER_FIRE; break;
            case (int)ElementInfo.ENUM.WATER:    tag = TAG.PARTNER_WATER; break;
            case (int)ElementInfo.ENUM.WIND:     tag = TAG.PARTNER_WIND; break;
        }


        bool flag = false;

        // GenerateTable must leave single set before returning, because the next line calls into
        // single directly.
        if (single == null)
        {
            TableGenerator.single.GenerateTable<TableTutorialSetting>();
        }

        // All settings are read from row 0.
        return single.GetIntValue(tag, 0, ref flag);
    }



	/// <summary>
	/// 合成用のモンスターID.
	/// </summary>
	/// <returns></returns>
	public static int GetSynMonsterID()
	{
		bool flag = false;

		if (single == null)
		{
			TableGenerator.single.GenerateTable<TableTutorialSetting>();
		}

		// Same pattern as GetPartnerID: create the table if no instance exists, then read row 0.
		return single.GetIntValue(TAG.SYN_MONSTER_ID, 0, ref flag);
	}
}
