/*
 * Controls the capsule toy play screen as a single live instance. Init checks the monster box,
 * gives each window its price and an affordable pull count capped at 10, shows the tutorial or
 * normal layout, centers the scroll view on one window, and then asks the server for that window's
 * display characters. Outside the tutorial the crystal list (index 2) loads first and a successful
 * reply chains to the friend list (index 1); the tutorial loads index 0 only. A failed request
 * opens a popup whose yes or no retries the same request. Button presses from the windows go
 * through CatchButtonMessage, which prices the chosen type and routes to the effect, stage, shop,
 * home or close action.
 */
using System.Collections.Generic;
using UnityEngine;
using protectWeb;




public class MenuCapsuleToysPlayManager : UISubController {

	/// <summary>シングルトン化したインスタンスを保存する静的プロパティ</summary>
	private static MenuCapsuleToysPlayManager single = null;
    public static MenuCapsuleToysPlayManager Single { get { return single; } }

    //-----------------------
    [SerializeField]
    private CapsuleToysPlayWindow[] windows;
    //-----------------------
    [SerializeField]
    private UICenterOnChild centering;
    [SerializeField]
    private GameObject[] parentObject;
    [SerializeField]
    private GameObject btnBackObj;
    //-----------------------
    [SerializeField]
    private GameObject arrowObjectsParent;
    [SerializeField]
    private UILabel labelMenuTitle;

	/// <summary>
	/// Holds the gacha type of the last button press; Init reuses it to recenter on that window
	/// when returning from the result screen.
	/// </summary>
	private int type = 1;


    /// <summary>
    /// Local positions of the windows recorded in Awake, used in Init to put windows back and to
    /// shift the scroll panel onto a chosen window.
    /// </summary>
    private Vector3[] vecAwakePos;
    private PopUPWindow popUpWindow;

    /// <summary>
    /// Created once in Awake by the kept instance and reused for every display-character request.
    /// </summary>
    private PWWebConnect connect;
    private List<TableGacha.GachaType> gachaTypeList;
    private int playMaxNum;
	/// <summary>
	/// Set by CheckGachaInformationType: 0 friend affordable, 1 crystal affordable, 4 friend not
	/// affordable, 5 crystal not affordable.
	/// </summary>
	private int informationType;
    /// <summary>
    /// Index of the last request, used by the callback to pick the window, the retry popup id and
    /// whether to chain the next request.
    /// </summary>
    private int api_index;


    private enum CURSOR_INDEX {
        FRIEND = 0,
        CRYSTAL,
    }
    private CURSOR_INDEX _cursorIndex;
    /// <summary>
    /// The setter returns early on an unchanged value, and the backing field starts as FRIEND (0),
    /// so a first assignment of FRIEND does not write the title label.
    /// </summary>
    private CURSOR_INDEX cursorIndex {
        get { return _cursorIndex; }
        set {
            if (_cursorIndex == value) return;
            _cursorIndex = value;
            string menuTitle = null;
            switch (value) {
                case CURSOR_INDEX.FRIEND:
                    menuTitle = Localization.Localize("MenuCapsuleToys_Btnfriend");
                    break;
                case CURSOR_INDEX.CRYSTAL:
                    menuTitle = Localization.Localize("MenuCapsuleToys_BtnCrystal");
                    break;
            }
            labelMenuTitle.text = menuTitle;
        }
    }
	//-----------------------
    private struct POPUP_ID {
        public const int GET_CHARA_API_FAILED_CRYSTAL   = 1;
        public const int GET_CHARA_API_FAILED_FRIEND    = 2;
        public const int GET_CHARA_API_FAILED_TUTORIAL  = 3;
    }
	//-----------------------
    protected override void Awake() {
        // シングルトン
        if (single == null) {
            single = this;
            // A duplicate is destroyed before base.Awake, so only the kept instance records window
            // positions.
            connect = gameObject.AddComponent<PWWebConnect>();
        } else {
            Destroy(this.gameObject);
            return;
        }
        base.Awake();

        vecAwakePos = new Vector3[windows.Length];
        for (int i = 0; i < vecAwakePos.Length; i++)
            vecAwakePos[i] = windows[i].transform.localPosition;
    }

    /// <summary>
    /// True while any one of the four listed tutorial steps is current; this changes the box check,
    /// the layout, the request id and the multi-pull handling.
    /// </summary>
    protected override bool isTutorial {
        get {
            return (
                Tutorial.instance.IsCurrentTutorial("t_GatyaA") ||
				Tutorial.instance.IsCurrentTutorial("t_GatyaB") ||
				Tutorial.instance.IsCurrentTutorial("t_GatyaDetail") ||
                Tutorial.instance.IsCurrentTutorial("t_GatyaC")
            );
        }
    }
    public bool isTutorialFlag {
        get { return isTutorial; }
    }

    void Start() {
		// ボタンメッセージ先の作成
		btnBackObj.GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
        // テーブルが無い場合は、生成する
        if (TableGachaDetail.single == null) {
            // The detail table is created as a child of this object only when no instance exists
            // yet.
            GameObject obj = new GameObject();
            obj.AddComponent<TableGachaDetail>();
            obj.name    = "TableGachaDetail";
            obj.transform.localPosition = Vector3.zero;
            obj.transform.parent        = this.gameObject.transform;
        }
    }

    void LateUpdate() {
        // The title follows whichever window the centering component last snapped to; a name
        // containing neither word leaves the cursor unchanged.
        string _centerName = centering.centeredObject.name;

        if (_centerName.Contains("Friend")) cursorIndex = CURSOR_INDEX.FRIEND;
        else if (_centerName.Contains("Crystal")) cursorIndex = CURSOR_INDEX.CRYSTAL;
    }

    public override void Init() {
        // モンスターBOXの要チェック
        if (!isTutorial && UserData.GetMonsterList().Count >= UserData.MaxMonster) {// →いっぱい
            // The tutorial skips this check; outside it, a full box returns before any window is
            // set up or any request is made.
            UIController.Instance.CallMenu("MenuMonsterBoxOver");
            return;
        }

        gachaTypeList = TableGacha.single.GetGachaTypeList;
        //タイトルの編集
        GameObject obj = GameObject.Find("Footer");
        if (obj != null) obj.BroadcastMessage("SetHeaderInfoStr", Localization.Localize("MenuCapsuleToys_HeaderInfo"), SendMessageOptions.DontRequireReceiver);

        SetTutorialDisableButton(isTutorial);

        //----------------------------

        for (int i = 0; i < windows.Length; i++) {
            int _num = 0;
            // Windows 0 and 2 are priced in crystals and window 1 in friend points; 35 crystals at
            // a cost of 5 gives 7, and 300 points at a cost of 10 gives 30, which is capped to 10.
            if (i == 0 || i == 2) _num = (int)(UserData.Crystal / gachaTypeList[i].value);
            else if (i == 1) _num = (int)(UserData.FriendPoint / gachaTypeList[i].value);
            if (_num > 10) _num = 10;
            windows[i].InitWindow(i, _num, gachaTypeList[i].value);
        }


        //----------------------------

        int index = isTutorial ? 0 : 1;
        // parentObject[0] holds the tutorial layout and parentObject[1] the normal one; every
        // other entry is deactivated.
        for (int i = 0; i < parentObject.Length; i++)
            parentObject[i].SetActive(index == i);

        //----------------------------

        #region アロー
        arrowObjectsParent.SetActive(!isTutorial);
        if (!isTutorial) {
            // Coming back from the result screen shows the last played type; any other previous
            // menu shows window 2.
            int showTypeGacha = UIController.Instance.CurrentStringID_Past == "MenuCapsuleToysResult" ?
            type : 2;
            // The panel moves left by the window's recorded x and its clipOffset moves right by
            // the same amount; a window at x = 640 gives a panel x of -640 and a clipOffset of
            // 640, keeping the clip area in place while the content slides.
            Vector3 pos = parentObject[1].transform.localPosition;
            pos.x = -vecAwakePos[showTypeGacha].x;
            parentObject[1].transform.localPosition = pos;
            parentObject[1].GetComponent<UIPanel>().clipOffset = Vector2.right * ( -pos.x );
            for (int i = 0; i < windows.Length; i++) {
                // Window 0 keeps its current position; the rest are reset to where Awake found
                // them.
                if (i == 0) continue;
                windows[i].transform.localPosition = vecAwakePos[i];
            }

            centering.CenterOn(windows[showTypeGacha].transform);

            // Window 1 is the friend gacha, so only it selects FRIEND; windows 0 and 2 select
            // CRYSTAL.
            switch (showTypeGacha) {
                case 1: cursorIndex = CURSOR_INDEX.FRIEND; break;
                default: cursorIndex = CURSOR_INDEX.CRYSTAL; break;
            }
        } else {
            cursorIndex = CURSOR_INDEX.CRYSTAL;
        }
        #endregion

        //----------------------------
        ConnectDispCharaAPI(isTutorial ? 0 : 2);
    }

    /// <summary>
    /// msg 0 is a single pull and msg 1 a multi-pull; the type is stored before pricing so
    /// CheckGachaInformationType reads the pressed window.
    /// </summary>
    public void CatchButtonMessage(int type, int msg) {
        this.type = type;
		UserData.capToyKind = type;
        Debug.Log("Play Gatya Count : " + type + msg);
        CheckGachaInformationType();

        // The play count is set to 1 before routing, even when the route goes to the stage or shop
        // menu instead of the effect.
        if (msg == 0) {
            UserData.capToyPlayNum = 1;
			switch(informationType){
				case 0: UIController.Instance.CallMenu("MenuCapsuleToysEffect");break;
				case 1: UIController.Instance.CallMenu("MenuCapsuleToysEffect");break;
				case 4: UIController.Instance.CallMenu("MenuStage");break;
				case 5: UIController.Instance.CallMenu("MenuShopBuyCrystal");break;
				default: UIController.Instance.CloseMenu();break;
			}
            if (isTutorial) {
                if (Tutorial.instance.arrowMark != null) Tutorial.instance.arrowMark.SetActive(false);
            }
        } else if (msg == 1) {
            // For a multi-pull, friend points play whatever is affordable up to 10, crystals with
            // fewer than 10 affordable pulls open the shop, and in the tutorial the crystal cases
            // do nothing.
            switch (informationType) {
                case 0:
                    UserData.capToyPlayNum = playMaxNum;
                    UIController.Instance.CallMenu("MenuCapsuleToysEffect", 0, false, false, true, false);
                    break;
                case 1:
                    if (!isTutorial) {
                        if (playMaxNum < 10) UIController.Instance.CallMenu("MenuShopBuyCrystal");
                        else {
							UserData.capToyPlayNum = playMaxNum;
                            UIController.Instance.CallMenu("MenuCapsuleToysEffect", 0, false, false, true, false);
                        }
                    }
                    break;
                case 4:
                    UIController.Instance.CallMenu("MenuHome");
					break;
				case 5:
                    if (!isTutorial) {
						if (playMaxNum < 10) UIController.Instance.CallMenu("MenuShopBuyCrystal");
						else{
							UserData.capToyPlayNum = playMaxNum;
                            UIController.Instance.CallMenu("MenuCapsuleToysEffect", 0, false, false, true, false);
						}
                    }
                    break;
                default:
                    UIController.Instance.CloseMenu();
                    break;
            }
        }
    }

    private void DiscButtonMessage(string str) {
        if (str.Equals("BtnBack"))
            UIController.Instance.CloseMenu();
    }

    /// <summary>
    /// Counts affordable pulls for the current type; for example 3 crystals at a cost of 5
    /// truncates to 0, giving informationType 5 and playMaxNum 0.
    /// </summary>
    private void CheckGachaInformationType() {
        int buyNum = 0;
        switch (type) {
            case 1:
                buyNum = (int)(UserData.FriendPoint / gachaTypeList[type].value);
                if (buyNum > 0)informationType = 0;
                else informationType = 4;
                break;
            case 0:
            case 2:
                buyNum = (int)(UserData.Crystal / gachaTypeList[type].value);
                if (buyNum > 0) informationType = 1;
                else informationType = 5;
                break;
        }
        // A type other than 0, 1 or 2 leaves buyNum at 0 but keeps the previous informationType.
        playMaxNum = buyNum;
        if (playMaxNum > 10) playMaxNum = 10;
        Debug.Log("Use Friend Point : " + playMaxNum);
    }

    private void OnDestroy() {
        if (single == this) single = null;
    }

    //-----------------------
    //ガチャ情報を取得 (キャラOrレア)
    //-----------------------
    public override void PopButtonYes() {
        // Each retry sends the new request before closing the popup; an unknown popup id does
        // nothing.
        if (popUpWindow.popupID == POPUP_ID.GET_CHARA_API_FAILED_CRYSTAL) {
            ConnectDispCharaAPI(2);
            popUpWindow.DestroyPopUP();
        }
        else if (popUpWindow.popupID == POPUP_ID.GET_CHARA_API_FAILED_FRIEND) {
            ConnectDispCharaAPI(1);
            popUpWindow.DestroyPopUP();
        }
        else if (popUpWindow.popupID == POPUP_ID.GET_CHARA_API_FAILED_TUTORIAL) {
            ConnectDispCharaAPI(0);
            popUpWindow.DestroyPopUP();
        }
    }
    /// <summary>
    /// No behaves like yes, so dismissing the failure popup also retries.
    /// </summary>
    public override void PopButtonNo() { PopButtonYes(); }

    /// <summary>
    /// The request sends the tutorial registration id or the user id, a token only when one is
    /// saved, and the gacha type as gacha_id.
    /// </summary>
    private void ConnectDispCharaAPI(int type) {
        api_index = type;
        this.connect.Init(Constants.URLs.API.gacha_ads_get_url, false, true);
        this.connect.AddCallBack(new PWEventDelegate(this, "EndConnectDispCharaAPI"));

        if (isTutorial) this.connect.AddForm("registration_id", UserData.TutorialID.ToString(), true);
        else this.connect.AddForm("user_id", UserData.UserID.ToString(), true);
        if (!string.IsNullOrEmpty(SaveUser.Token)) this.connect.AddForm("token", SaveUser.Token, true);
        this.connect.AddForm( "gacha_id", type.ToString(), false );
        this.connect.Connect();
    }

    public void EndConnectDispCharaAPI(bool result, object obj) {
        // Converts the request index into the popup id that PopButtonYes later maps back for a
        // retry.
        int gacha_id = 0;
        switch (api_index) {
            case 2: gacha_id = 1; break;
            case 1: gacha_id = 2; break;
            case 0: gacha_id = 3; break;
        }
        Debug.Log("api_id : " + api_index);
        if (!result) {
            // A failed connection opens popup type 11 and stops; no later request in the chain
            // runs.
            popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 11, gacha_id);
            return;
        }

        WWW www = obj as WWW;
        try {
            if (string.IsNullOrEmpty(www.error)) {
                Debug.Log(www.text);
                Dictionary<string, object> dictionary = LitJsonMapper.ToDictionary(www.text);
                string error    = dictionary.GetSafeValue("error_code").ToString();
                // A nonzero error_code that parses as an int is shown by ErrorCodeCheck; one that
                // does not parse shows nothing. Either way the chain stops.
                if (error != "0") {
                    int errCode = 0;
                    bool res    = int.TryParse(error, out errCode);
                    if (res) ErrorCodeCheck.instance.DrawPopUp(errCode, ref connect);
                    return;
                }


                // The monster_list string goes to the window matching the request index, so index
                // 2 fills the crystal window and index 1 fills the friend window.
                string mlist = dictionary["monster_list"] as string;
                windows[api_index].InitDispChara(mlist);

            } else {
                popUpWindow = PopUPManager.Single.CreateWindow(gameObject, gameObject, 11, gacha_id);
                return;
            }
        }
        finally { if (www != null) ((System.IDisposable)www).Dispose(); }

        // 通信終わったら次のAPIを
        if (api_index == 2) {
            // Only a successful crystal load chains to the friend request; loads at index 1 or 0
            // end the chain.
            ConnectDispCharaAPI(1);
        }
    }
}
