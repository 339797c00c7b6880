/*
 * Follows the same pattern as TableArea for the area panel table. A single instance loads it from
 * the asset bundle in Awake with record numbers on keys, and Release or destruction clears it.
 */
using UnityEngine;
using System.Collections;

public class TableAreaPanel : DataTable
{
    //データ読み込みフラグ
    private bool bRead = false;

    //シングルトン・インスタンス

    private static TableAreaPanel _single = null;

    public static TableAreaPanel single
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
            Destroy(this.gameObject);
        }

        // データの取得
        hashtable = new Hashtable();
        if (!JsonTxtDecoder.LoadDecodeBandle("TableAreaPanel", this))
        {
            Debug.LogError("TableLoadError!! - TableAreaPanel");
        }

        // Set even when the load fails, so isRead only says that Awake ran.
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
        /// <summary>
        /// Each tag is read with the record number appended, so MassSum for record 0 is MassSum0.
        /// </summary>
        public const string MASS_ENEMY_NUM = "MassEnemyNum";
        public const string MASS_MONEY_NUM = "MassMoneyNum";
        public const string MASS_HP_REC_NUM = "MassHpRecNum";
        public const string MASS_SP_REC_NUM = "MassSpRecNum";
        public const string MASS_GET_CHARA_NUM = "MassGetCharaNum";
        public const string MASS_SUM = "MassSum";
    }
}
