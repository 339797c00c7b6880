/*
 * Holds the BGM list table, loaded in Awake of a single instance from Resources rather than the
 * asset bundle, with record numbers appended to keys.
 */
using UnityEngine;
using System.Collections;

public class TableBGMList : DataTable
{
    //データ読み込みフラグ
    private bool bRead = false;

    // シングルトン・インスタンス
    static TableBGMList single = null;
    static public TableBGMList Single
    {
        get { return single; }
    }

    //データの読み込みが完了しているかどうか
    public bool isRead
    {
        get { return bRead; }
    }

    void Awake()
    {
        if (single == null)
        {
            single = this;
        }
        else
        { 
            Destroy(this.gameObject);
        }

        // データの取得
        hashtable = new Hashtable();
        if (!JsonTxtDecoder.LoadDecode("Table/_etc/TableBGMList", this))
        {
            Debug.LogError("TableLoadError!! - TableBGMList");
        }

        bRead = true;
    }

    void OnDestroy()
    {
        // Clears the table but leaves bRead as it was; only Release resets the flag.
        DestroyData();
    }
    public void Release()
    {
        bRead = false;
        Destroy(gameObject);
    }
}
