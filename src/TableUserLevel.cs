/*
 * Two table singletons, TableUserLevel and TableWorld, each load a named JSON table into the
 * inherited hashtable when their component wakes. The first instance of each becomes the static
 * single, and a later one destroys its own GameObject. isRead turns true once loading has been
 * attempted. Release clears it and destroys the object, and OnDestroy clears it again and frees
 * the data through DestroyData.
 */
using UnityEngine;
using System.Collections;

/**********************************

テーブルデータ クラス

**********************************/
public class TableUserLevel : DataTable {
    private bool bRead;
    private static TableUserLevel _single = null;

    public TableUserLevel() {}

    /// <summary>
    /// String keys naming each column of a user-level row.
    /// </summary>
    public struct TAG {
        public const string LEVEL			= "Level";
        public const string NEXT_LEVEL_EXP	= "NextLevelExp";
        public const string SUM_EXP			= "SumExp";
        public const string STAMINA_MAX		= "MaxStamina";
        public const string FRIEND_MAX		= "MaxFriend";
        public const string COST_MAX		= "MaxCost";
    };

    public static TableUserLevel single {
        get { return _single; }
    }

    public bool isRead {
        get { return this.bRead; }
    }

    //--- [初期化] ------------------------------
    private void Awake() {
        // Destroy is deferred to the end of the frame, so a duplicate still runs the rest of Awake
        // and loads the table before it goes.
        if( _single == null ) _single = this;
        else Destroy( this.gameObject );

        // HashTable構築
        this.hashtable = new Hashtable();
        
        // JSONファイルよりテーブルデータロード
        if( !JsonTxtDecoder.LoadDecodeBandle( "TableUserLevel", this ) ) {
            Debug.LogError( "TableLoadError!! - TableUserLevel" );
        }
        // Set even when the load fails; a failure is only logged.
        this.bRead = true;
    }
    public void Release() {
        // Cleared before Destroy so isRead is already false for the rest of this frame, while the
        // object still exists.
        this.bRead = false;
        Destroy( this.gameObject );
    }

    //--- [解放] --------------------------------
    private void OnDestroy() {
        // The singleton is cleared below only when it is this instance, so destroying a duplicate
        // leaves the live table registered.
        this.bRead = false;

        // スクリプト解放
        DestroyData();
        // シングルトン解除
        if( _single == this ) _single = null;
    }
}

/**********************************

テーブルデータ クラス

**********************************/
public class TableWorld : DataTable {
    private bool bRead;
    private static TableWorld _single = null;

    public TableWorld() {}

    public struct TAG {
        public const string NAME = "Name";
    };

    public static TableWorld single {
        get { return _single; }
    }

    public bool isRead {
        get { return this.bRead; }
    }

    //--- [初期化] ------------------------------
    private void Awake() {
        // Same startup as TableUserLevel, loading the table named TableWorld.
        if( _single == null ) _single = this;
        else Destroy( this.gameObject );

        // HashTable構築
        this.hashtable = new Hashtable();
        
        // JSONファイルよりテーブルデータロード
        if( !JsonTxtDecoder.LoadDecodeBandle( "TableWorld", this ) ) {
            Debug.LogError( "TableLoadError!! - TableWorld" );
        }
        this.bRead = true;
    }
    public void Release() {
        this.bRead = false;
        Destroy( this.gameObject );
    }

    //--- [解放] --------------------------------
    private void OnDestroy() {
        this.bRead = false;

        // スクリプト解放
        DestroyData();
    }
}
