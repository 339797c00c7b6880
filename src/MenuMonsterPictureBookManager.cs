/*
 * Shows the monster picture book as pages of up to 25 icons, each numbered by monster ID and
 * filled in only when that ID is in UserData.myPictureBookList. Awake wires the back button, Start
 * builds a fixed pool of icons once in LoadIcon, and Init resets the view and shows page 0; after
 * that, SetPage only rebinds that same pool. Tapping an icon sends its 1-based ID to
 * DiscButtonMessage(int), which switches to the INFO state and opens a detail window. The back
 * button either destroys that window or returns to the MenuMonster menu. SceneOutMessage tears
 * down any open detail window before letting the scene finish.
 */
using UnityEngine;
using System.Collections;

public class MenuMonsterPictureBookManager : UISubController
{
    /// <summary>
    /// Icons per page; LoadIcon creates exactly this many, and SetPage rebinds the same pool for
    /// every page.
    /// </summary>
    private const int ONE_PAGE_LIST = 25;

    private enum ST
    {
        MEMBER,			            // モンスター一覧
        INFO,						// モンスター詳細
        /// <summary>
        /// Count of real states; SetState loops up to it, so stateObj needs an entry for each state
        /// before it.
        /// </summary>
        MAX,
    };

    // 存在するモンスターの数
    public static int monsterMax
    {
        get
        {
            // SetPage shows indexes 0 to monsterMax - 1, displayed as IDs 1 to monsterMax.
            return TableCharacterParameter.single.GetDataCount("Name") - 1;
        }
    }

    /// <summary>
    /// Index of the last page by integer division. For example, with monsterMax 50, (50 - 1) / 25 =
    /// 1, so there are pages 0 and 1 and the label reads "x / 2"; with 51 it becomes 2.
    /// </summary>
    private static int pageMax { get { return (monsterMax - 1) / ONE_PAGE_LIST; } }

    public GameObject btnBackObj;                                          // 戻るボタン
    public MonsterIconHide mih;                                            // アイコン非表示

    private int pageID = 0;
    /// <summary>
    /// Set by DiscButtonMessage(int) just before SetState(ST.INFO), which hands it to the new
    /// detail window.
    /// </summary>
    private CharacterParameter infoMonsterParam = null;

    private ST state = ST.MEMBER;
    public GameObject[] stateObj;

    private MonsterDetailInfo monsterDetailInfo;                            // モンスター調査台
    /// <summary>
    /// Assigned in LoadIcon from the scroll view above the icon root; Init calls ResetPosition on
    /// it, so it is null until Start has run.
    /// </summary>
    private UIScrollView scroolView;                                        // モンスターリストのスクロール
    private bool isMenuInit = false;
    public  UILabel labelPage;
    public GameObject objPageParent;
    /// <summary>
    /// Pool filled by LoadIcon in creation order; SetPage indexes it from 0 to ONE_PAGE_LIST - 1.
    /// </summary>
    private System.Collections.Generic.List<MonsterIconFunc> monster_list;

    /// <summary>
    /// 初期化
    /// </summary>
    void Awake()
    {
        // Init can call Awake directly, so this flag keeps the list and the back-button target
        // from being set up twice.
        if (isMenuInit == true)
        {
            return;
        }

        monster_list = new System.Collections.Generic.List<MonsterIconFunc>();

        /// 戻るボタンにデリバリーの設定
        btnBackObj.GetComponent<UIButtonArgDelivery>().targetObject = base.gameObject;

        isMenuInit = true;
    }


    // Use this for initialization
    void Start()
    {
        LoadIcon();
    }

    /// <summary>
    /// メニューの初期化
    /// </summary>
    void Init()
    {
        // Any detail window left from an earlier visit is destroyed before the member list is
        // shown again.
        if (monsterDetailInfo != null)
        {
            monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
        }

        monsterDetailInfo = null;

        if (isMenuInit == false)
        {
            Awake();
        }

        this.transform.localPosition = new Vector3(0, 0, 0);

        SetState(ST.MEMBER);

        GameObject footer = GameObject.Find("Footer");
        if (footer)
        {
            footer.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuMonsterPB_HeaderInfo"), SendMessageOptions.DontRequireReceiver);
        }

        // Both the scroll view and the icon pool come from LoadIcon, which runs in Start, so Init
        // depends on Start having run first.
        this.scroolView.ResetPosition();

        SetPage(0);
    }

    /// <summary>
    /// メニューの後処理
    /// </summary>
    public override void Close()
    {
        if (monsterDetailInfo != null)
        {
            monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
        }
    }


    /// <summary>
    /// アイコンの読み込み
    /// </summary>
    void LoadIcon()
    {
        // Icons go under MemberListRoot inside the member-state object; that root's parent holds
        // the UIScrollView each icon's drag component scrolls.
        GameObject objParent = stateObj[(int)ST.MEMBER].transform.FindChild("MemberPanel/MemberListRoot").gameObject;
        GameObject prefab = Resources.Load("Prefab/MenuMonster/MonsterIcon") as GameObject;

        for (int i = 0; i < ONE_PAGE_LIST; i++)
        {
            GameObject icon = Instantiate(prefab, Vector3.zero, Quaternion.identity) as GameObject;
            icon.transform.parent = objParent.transform;
            icon.transform.localScale = Vector3.one;
            // The start position only lasts until the UIGrid.Reposition call after the loop lays
            // the icons out.
            icon.transform.localPosition = new Vector3(480, 0, 0);
            icon.name = "Monster_" + i.ToString("D4");
			MonsterIconFunc iconfunc= icon.GetComponent<MonsterIconFunc>();
            iconfunc.IsSortShow = false;
            iconfunc.SetLabel(string.Empty);
			monster_list.Add(iconfunc);
            UIMultiEventButton mit = icon.GetComponent<UIMultiEventButton>();
            mit.eventTargetObject = base.gameObject;
            // Taps post an int (pint_Tap, set per page in SetPage) to DiscButtonMessage on this
            // object. Press-wait and press-start events stay off, and the toggle is disabled so a
            // tap does not mark the icon.
            mit.postType_Tap = UIMultiEventButton.POSTTYPE.Int;
            mit.eventName_Tap = "DiscButtonMessage";
            mit.isEnabled_Tap = true;
            mit.isEnabled_PressWait = false;
            mit.isEnabled_PressStart = false;
            icon.GetComponent<UIToggle>().enabled = false;
            UIDragScrollView sv = icon.AddComponent<UIDragScrollView>();
            sv.scrollView = objParent.transform.parent.GetComponent<UIScrollView>();
            scroolView = sv.scrollView;
        }

        objParent.GetComponent<UIGrid>().Reposition();

        GameObject listPanel = stateObj[(int)ST.MEMBER].transform.FindChild("MemberPanel").gameObject;
        UIScrollView scrollView = listPanel.GetComponent<UIScrollView>();
        scrollView.ResetPosition();

        mih.Init();
    }

    /// <summary>
    /// 指定ページにする
    /// </summary>
    /// <param name="id">ページ番号（0～）</param>
    void SetPage(int id)
    {
        pageID = id;
        int startId = id * ONE_PAGE_LIST;

        for (int i = 0; i < ONE_PAGE_LIST; i++)
        {
			MonsterIconFunc iconfunc = monster_list[i];
            CharacterParameter param = null;

            int monsterId = startId + i;
            // Slots past the last monster are hidden. For example, on page 1 with monsterMax 40,
            // startId is 25, slots 0–14 show IDs 26–40, and slots 15–24 are hidden.
            if (monsterId < monsterMax) {
                // The picture book holds 1-based IDs. An unregistered monster gets a null Param
                // but still shows its number, so gaps in the book stay visible.
                if (UserData.myPictureBookList.Contains( monsterId + 1))
                {
                    param = new CharacterParameter(monsterId + 1, 1);

                }
                else
                {
                    param = null;
                }

				iconfunc.Param = param;
				iconfunc.SetLabel(string.Empty);
				iconfunc.SetLabelNumber(string.Format("No.{0:D4}", monsterId + 1));
                UIMultiEventButton mit = iconfunc.GetComponent<UIMultiEventButton>();
                // The tap payload is the 1-based ID, which DiscButtonMessage(int) checks against
                // the picture book again before opening details.
                mit.pint_Tap = monsterId + 1;
				iconfunc.gameObject.SetActive(true);

            }
            else {
				iconfunc.gameObject.SetActive(false);
            }
        }


        GameObject listPanel = stateObj[(int)ST.MEMBER].transform.FindChild("MemberPanel").gameObject;
        UIScrollView scrollView = listPanel.GetComponent<UIScrollView>();
        scrollView.ResetPosition();

		// Shown 1-based; for example, pageID 0 with pageMax 1 reads "1 / 2".
		labelPage.text = (pageID+1) + " / " + (pageMax+1);
    }

    /// <summary>
    /// ステートの変更
    /// </summary>
    /// <param name="state"></param>
    void SetState(ST state)
    {
        for (int i = 0; i < (int)ST.MAX; ++i) {
            // Only the object matching the new state stays active.
            stateObj[i].SetActive(i == (int)state);
        }

        if (state == ST.INFO)
        {
            // Each switch to INFO creates a new detail window for infoMonsterParam with the
            // favorite control hidden. The page controls stay hidden until the state returns to
            // MEMBER.
            monsterDetailInfo = MonsterDetailInfoManager.Single.CreateWindow(stateObj[(int)ST.INFO], base.gameObject, 0, infoMonsterParam, false);
            monsterDetailInfo.ShowFavorite(false);
			objPageParent.SetActive(false);
        }
	if (state == ST.MEMBER) {
			objPageParent.SetActive(true);
	}
        this.state = state;
    }

    /// <summary>
    /// ディスク上のボタンがクリックされた時の処理
    /// </summary>
    /// <param name="str"></param>
    void DiscButtonMessage(string str)
    {
        if (str.Equals("BtnBack") == true)
        {
            // In INFO, the back button only destroys the detail window; the state goes back to
            // MEMBER through ClosedMonsterDetailInfo, not here.
            if (state == ST.INFO)
            {
                monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
            }
            else
            {
                UIController.Instance.CallMenu("MenuMonster", 0, true, false, true, false);
            }
            return;
        }
    }

    /// <summary>
    /// ディスク上のボタンがクリックされた時の処理
    /// </summary>
    /// <param name="id"></param>
    void DiscButtonMessage(int id)
    {
        int monsterId = id;

        // IDs not in the picture book are ignored, so tapping an unregistered slot opens nothing.
        if (UserData.myPictureBookList.Contains(monsterId))
        {
            infoMonsterParam = new CharacterParameter(monsterId, 1);
            SetState(ST.INFO);
        }
    }

    /// <summary>
    /// モンスター詳細ウィンドウがとじた時の処理
    /// </summary>
    void ClosedMonsterDetailInfo()
    {
        SetState(ST.MEMBER);
    }

    // 前のページへ
    public void TapButtonPageL()
    {
        // Paging wraps around: going left from page 0 lands on the last page.
        if (pageID == 0)
        {
            pageID = pageMax;
        }
        else
        {
            pageID--;
        }

        SetPage(pageID);
    }

    // 次のページへ
    public void TapButtonPageR()
    {
        // Going right from the last page wraps to page 0; for example, with pageMax 2 the sequence
        // is 2 → 0.
        if (pageID == pageMax)
        {
            pageID = 0;
        }
        else 
        {
            pageID++;
        }

        SetPage(pageID);
    }



    /// <summary>
    /// シーンが終了する
    /// </summary>
    /// <param name="root"></param>
    void SceneOutMessage(SceneRoot root)
    {
        // The root sees the scene as unfinished until CheckSceneOut sets this flag back to true.
        root.isSceneOut = false;

        if (monsterDetailInfo != null)
        {
            monsterDetailInfo = monsterDetailInfo.DestroyDetailInfo();
        }

        StartCoroutine(CheckSceneOut(root));
    }

    /// <summary>
    /// シーン終了を確認する
    /// </summary>
    /// <param name="root"></param>
    private IEnumerator CheckSceneOut(SceneRoot root)
    {
        // Waits one frame before the loop; with isAnm false, the loop exits on its first pass and
        // the flag is restored.
        yield return 0;

        while (true)
        {
            bool isAnm = false;

            if (isAnm == true)
            {
                yield return 0;
            }
            else
            {
                break;
            }
        }

        root.isSceneOut = true;
    }
}
