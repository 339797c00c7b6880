/*
 * Builds the scrolling banner strip from the TableEventBanner master table, keeps only banners
 * whose event period is running, and routes a tap on the centred banner to a menu. Start must run
 * before Initialize, because Initialize uses the grid objects that Start caches. Initialize loads
 * the atlas shared by all managers, creates the banners once, then activates and renames them.
 * MoveBanner and OnTapCurrentBanner both rely on the numeric names that UpdateBanner gives to
 * visible banners.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// グリッドUIのバナー管理
/// </summary>
public class BannerManager : MonoBehaviour 
{
    private const string ATLAS_PATH = "AtlasBanner";
    /// <summary>
    /// The type column of the table is compared as a string against these codes, in AddBanner and
    /// in OnTapCurrentBanner.
    /// </summary>
    private struct BANNER_TYPE
    {
        public const string EVENT_STAGE_SELECT = "1";
        public const string STAGE_SELECT       = "2";
        public const string CAPSULE_TOY        = "3";
        public const string BUILD_UP           = "4";
        public const string EVENT_STAGE_DAYOFWEEK = "5";
    }

    private GameObject gridObject;
    private UICenterOnChild centerOnChild;
    private UIGrid grid;
    private List<GameObject> banners;
    public GameObject bannerPrefab;
    public bool isLoaded;

    /// <summary>
    /// Static, so a loaded atlas is reused by every manager until it is replaced.
    /// </summary>
    private static UIAtlas atlas = null;

    void Awake() 
    {
        banners = new List<GameObject>();
    }

    void Start()
    {
        gridObject = transform.FindChild("BannerGrid").gameObject;
        centerOnChild = gridObject.GetComponent<UICenterOnChild>();
        grid = gridObject.GetComponent<UIGrid>();
    }

    /// <summary>
    /// バナー初期化処理
    /// </summary>
    public void Initialize()
    {
        // Loads the atlas first so AddBanner can hand it to each new banner. The isLoaded flag
        // keeps a second call from creating duplicate banners.
        LoadAtlas();
        if (!isLoaded) {
            CreateBannersFromTable();
        }
        UpdateBanner();
    }


    /// <summary>
    /// マスターデータから、表示するバナーを作成する
    /// </summary>
    private void CreateBannersFromTable()
    {
        bool success = false;
        string spriteName  = string.Empty;
        string eventName   = string.Empty;
        string type        = string.Empty;
        string startE_Time = string.Empty;
        DateTime? startEventTime = null;
        DateTime? endEventTime   = null;

        TableEventBanner tableEventBanner = TableEventBanner.single;
        if (tableEventBanner == null) {
            TableGenerator.single.GenerateTable<TableEventBanner>();
            tableEventBanner = TableEventBanner.single;
        }
        // The row count comes from the EventName column, so every other column is read at the same
        // row indexes.
        var allCount = tableEventBanner.GetDataCount("EventName");
        for (var i = 0; i < allCount; i++) 
        {	
            // Cleared on each row, so a row with empty date cells is not given the previous row's
            // times.
            startEventTime = null;
            endEventTime   = null;

            // spriteName
            spriteName = tableEventBanner.GetStringValue("SpriteName", i, ref success);	
            if (!success) {
                Debug.LogError("BannerInit : failed get value of spriteName");
                // A failed read ends the whole loop. Banners added for earlier rows remain, and
                // isLoaded is still set to true below.
                break;
            }

            // EventName
            eventName = tableEventBanner.GetStringValue("EventName", i, ref success);
            if (!success) {
                Debug.LogError("BannerInit : failed get value of eventName");
                break;
            }

            // type
            type = tableEventBanner.GetStringValue("Type", i, ref success);
            if (!success) {
                Debug.LogError("BannerInit : failed get value of type");
                break;
            }

            // StartDateTime
            startE_Time = tableEventBanner.GetStringValue("StartDatetime", i, ref success);
            if (!success) {
                Debug.LogError("BannerInit : failed get value of startTime");
                break;
            }
            // An empty cell leaves the time null, which IsDuringEvent treats as no limit. A
            // non-empty cell must be a date format that DateTime.Parse accepts.
            if (startE_Time != string.Empty) {
                startEventTime = DateTime.Parse(startE_Time);
            }

            // EndDateTime
            startE_Time = tableEventBanner.GetStringValue("EndDatetime", i, ref success);
            if (!success) {
                Debug.LogError("BannerInit : failed get value of endTime");
                break;
            }
            if (startE_Time != string.Empty) {
                endEventTime = DateTime.Parse(startE_Time);
            }

            AddBanner(spriteName, eventName, type, startEventTime, endEventTime);
        }
        isLoaded = true;
    }

    /// <summary>
    /// Atlasをロードする
    /// </summary>
    public static void LoadAtlas()
    {
        // Loads from the asset bundle only while no atlas is cached. If the loaded object has no
        // UIAtlas, the field stays null and later calls try again.
        if(atlas == null)
        {
            GameObject targetObject = AssetBundleManager.Instance.GetObject(ATLAS_PATH) as GameObject;
            UIAtlas getAtlas = targetObject.GetComponent<UIAtlas>();
            if(getAtlas != null){
                atlas = getAtlas;
            }
        }
    }

    /// <summary>
    /// Atlasをアンロードする
    /// </summary>
    public static void UnloadAtlas()
    {
    }

    /// <summary>
    /// バナーの移動
    /// </summary>
    /// <param name="moveNum">移動数</param>
    public void MoveBanner(int moveNum)
    {
        // The centred banner's name must be a number, as assigned by UpdateBanner. For example,
        // with "2" centred and moveNum -1, the search is for "1". When no child has that name, the
        // view does not move.
        int centerNumber = int.Parse(centerOnChild.centeredObject.name);
        Transform movedTransrate = gridObject.transform.FindChild((centerNumber + moveNum).ToString());
        if (movedTransrate != null) 
        {
            centerOnChild.CenterOn(movedTransrate);
        }
    }

    /// <summary>
    /// バナーを追加する
    /// </summary>
    /// <param name="spriteName">スプライト名</param>
    /// <param name="eventName">イベント名</param>
    /// <param name="start">開始時間</param>
    /// <param name="end">終了時間</param>
    private void AddBanner(string spriteName, string eventName, string type, DateTime? start, DateTime? end) 
    {
        // A temporary Banner is built here only so IsDuringEvent can decide whether a grid object
        // is created at all.
        Banner banner = new Banner();
        banner.startEventTime = start;
        banner.endEventTime   = end;
        banner.type           = type;
        banner.spriteName     = spriteName;
        if (banner.IsDuringEvent)       
        {
            if (banner.type == BANNER_TYPE.EVENT_STAGE_DAYOFWEEK)                           // 日替わりイベントの場合
            {
                // DayOfWeek runs from Sunday = 0 to Saturday = 6, so on a Wednesday only the row
                // with sprite "QuestBanner_3" is shown.
                int dayOfWeek = (int)DateTime.Now.DayOfWeek;
                if (banner.spriteName == "QuestBanner_" + dayOfWeek)
                {                                                               // 当日用のバナーの場合は、表示する
                    GameObject bannerObject = Instantiate(bannerPrefab) as GameObject;
                    bannerObject.transform.parent = gridObject.transform;
                    bannerObject.transform.localScale = Vector3.one;
                    // SetAll copies the schedule and type onto the new component. The atlas is
                    // then assigned, which also finds the Background sprite if Awake has not yet
                    // done so.
                    bannerObject.AddComponent<Banner>();
                    bannerObject.GetComponent<Banner>().SetAll(banner);
                    bannerObject.GetComponent<Banner>().atlas = atlas;
                    UIButton nowBannerButton = bannerObject.GetComponent<UIButton>();
                    // Every banner calls the same handler. The handler acts on whichever banner is
                    // centred, not on the sender.
                    nowBannerButton.onClick.Add(new EventDelegate(this, "OnTapCurrentBanner"));
                    banners.Add(bannerObject);
                }   
            }
            else
            {
                    GameObject bannerObject = Instantiate(bannerPrefab) as GameObject;
                    bannerObject.transform.parent = gridObject.transform;
                    bannerObject.transform.localScale = Vector3.one;
                    bannerObject.AddComponent<Banner>();
                    bannerObject.GetComponent<Banner>().SetAll(banner);
                    bannerObject.GetComponent<Banner>().atlas = atlas;
                    UIButton nowBannerButton = bannerObject.GetComponent<UIButton>();
                    nowBannerButton.onClick.Add(new EventDelegate(this, "OnTapCurrentBanner"));
                    banners.Add(bannerObject);
            }
        }
    }

    /// <summary>
    /// バナーの活性状態を切り替える
    /// 現在日付内のイベントバナーのみ描画させる
    /// </summary>
    public void UpdateBanner()
    {
        // Visible banners are numbered 0, 1, 2… without gaps, and hidden ones are all named
        // "hide". This keeps MoveBanner's name lookup consistent after a period ends.
        var index = 0;
        foreach (var banner in banners) 
        {
            Banner b = banner.GetComponent<Banner>();
            if (b.IsDuringEvent) 
            {
                banner.SetActive(true);
                banner.name = index.ToString();
                index++;
            } 
            else {
                banner.SetActive(false);
                banner.name = "hide";
            }
        }
        Reposition();
    }


    private void Reposition()
    {
        // Recentres the scroll view and then re-lays out the grid, so inactive banners leave no
        // gaps.
        centerOnChild.Recenter();
        grid.Reposition();
    }


    /// <summary>
    /// 現在選択されているバナーを押した
    /// </summary>
    public void OnTapCurrentBanner()
    {
        Banner nowBanner = centerOnChild.centeredObject.GetComponent<Banner>();
        Debug.Log("Banner type : " + nowBanner.type.ToString());
        // A type that matches no case does nothing.
        switch (nowBanner.type) {
            case BANNER_TYPE.EVENT_STAGE_DAYOFWEEK:
            case BANNER_TYPE.EVENT_STAGE_SELECT :
                // The monster box is full when the count reaches MaxMonster; that case opens the
                // overflow menu instead of a stage.
                if (UserData.GetMonsterList().Count >= UserData.MaxMonster) {
                    // モンスター所持数がいっぱいなら
                    UIController.Instance.CallMenu("MenuMonsterBoxOver", 0, true, false);
                } else {
                    // Event banners set area mode 1 and select the event serial before the stage
                    // menu is used. The plain stage banner skips both steps.
                    SaveUser.Single.BattleAreaMode = 1;
                    UIController.Instance.CallMenu("MenuStage", 0, true, false);
                    UserData.SetStageSelect(Macros.EVENT_SERIAL_NUM, -1);
                }
                break;
            case BANNER_TYPE.STAGE_SELECT :
                if (UserData.GetMonsterList().Count >= UserData.MaxMonster) {
                    // モンスター所持数がいっぱいなら
                    UIController.Instance.CallMenu("MenuMonsterBoxOver", 0, true, false);
                } else {
                    UIController.Instance.CallMenu("MenuStage", 0, true, false);
                }
                break;
            case BANNER_TYPE.CAPSULE_TOY :
                UIController.Instance.CallMenu("MenuCapsuleToysPlay", 0, true, false);
                break;
            case BANNER_TYPE.BUILD_UP :
                UIController.Instance.CallMenu("MenuMonsterBuildUp", 0, true, false);
                break;
        }
    }

    /// <summary>
    /// バナーを全てDestroy
    /// </summary>
    private void BannerClear()
    {
        foreach (var banner in banners) 
        {
            // Destroys each created grid object and then empties the list, so the references do
            // not outlive the objects.
            Destroy(banner);
        }
        banners.Clear();
    }

    void OnDestroy()
    {
        BannerClear();
    }
}
