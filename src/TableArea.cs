/*
 * Loads the area table from the asset bundle once, in Awake, and serves it through the static
 * single reference. Fields are read with the TAG names plus a record number, so Name for record 2
 * is Name2. Release destroys the object, and OnDestroy clears the flag and the table.
 */
using UnityEngine;
using System.Collections;

public class TableArea : DataTable
{
    //データ読み込みフラグ
    private bool bRead = false;

    //シングルトン・インスタンス

    private static TableArea _single = null;

    public static TableArea single
    {
        get { return _single; }
    }

    //データの読み込みが完了しているかどうか
    public bool isRead
    {
        get { return bRead; }
    }


    //マネージャー
    void Awake()
    {
        if (_single == null)
        {
            _single = this;
        }
        else
        {
            // Destroy is deferred, so a later instance still runs the rest of Awake and loads into
            // its own table.
            Destroy(this.gameObject);
        }

        // データの取得
        hashtable = new Hashtable();
        if (!JsonTxtDecoder.LoadDecodeBandle("TableArea", this))
        {
            Debug.LogError("TableLoadError!! - TableArea");
        }

        // Set whether or not the load succeeded, so isRead means Awake has finished, not that data
        // is present.
        bRead = true;
    }

    public void Release()
    {
        bRead = false;
        Destroy(gameObject);
    }

    void OnDestroy()
    {
        bRead = false;
        DestroyData();
    }

    public struct TAG
    {
        public const string NAME = "Name";
        public const string TYPE = "Type";
        public const string STAMINA = "Stamina";
        public const string EXP = "Exp";
        public const string AREA_PANEL_ID = "AreaPanelID";
        public const string BOSS_GROUP_ID = "BossGroupID";
        public const string ENEMY_GROUP_ID = "EnemyGroupID";
        public const string RED_MASS_PER = "RedMassPer";
        public const string YELLOW_MASS_PER = "YellowMassPer";
        public const string BLUE_MASS_PER = "BlueMassPer";
        public const string S_MONEY_MIN = "SmoneyMin";
        public const string S_MONEY_MAX = "SmoneyMax";
        public const string M_MONEY_MIN = "MmoneyMin";
        public const string M_MONEY_MAX = "MmoneyMax";
        public const string L_MONEY_MIN = "LmoneyMin";
        public const string L_MONEY_MAX = "LmoneyMax";
        public const string HP_REC_MIN = "HPRecMin";
        public const string HP_REC_MAX = "HPRecMax";
        public const string SP_REC_MIN = "SPRecMin";
        public const string SP_REC_MAX = "SPRecMax";

        /// <summary>
        /// These names already end in a digit, so the record number follows it: GetMonsID0 for
        /// record 3 is looked up as GetMonsID03.
        /// </summary>
        public const string GET_MONS_ID_0 = "GetMonsID0";
        public const string GET_MONS_PER_0 = "GetMonsPer0";
        public const string GET_MONS_ID_1 = "GetMonsID1";
        public const string GET_MONS_PER_1 = "GetMonsPer1";
        public const string GET_MONS_ID_2 = "GetMonsID2";
        public const string GET_MONS_PER_2 = "GetMonsPer2";
        public const string GET_MONS_ID_3 = "GetMonsID3";
        public const string GET_MONS_PER_3 = "GetMonsPer3";
        public const string GET_MONS_ID_4 = "GetMonsID4";
        public const string GET_MONS_PER_4 = "GetMonsPer4";

        public const string BOOST_PER_0 = "BoostPer0";
        public const string BOOST_PER_1 = "BoostPer1";
        public const string BOOST_PER_2 = "BoostPer2";
        public const string BOOST_PER_3 = "BoostPer3";
        public const string BOOST_PER_4 = "BoostPer4";
    }
}
