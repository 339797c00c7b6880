/*
 * Runs the title screen's startup sequence: after the version check it reads the saved user and
 * tutorial ids and fetches user status, fetches registration status, or waits to register a new
 * tutorial record when Start is pressed. Pressing Start, the agreement popups, a successful
 * registration or a social login move the screen into DATA_CHECK, which starts asset bundle
 * loading and a coroutine that watches its progress. Once loading ends and set_JsonReader_flag is
 * up, it fetches the last horoscope result, applies the downloaded user data and loads the main
 * menu. Every web request is a coroutine that clears id_apiflag, connects, and spins until the
 * named callback sets it again. Most other coordination runs through boolean fields polled by
 * coroutines and Update.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All state lives in this one component; callbacks are registered by method name, so renaming a
/// public callback method breaks the matching AddCallBack string.
/// </summary>
public class TitleManager : MonoBehaviour
{
    /// <summary>
    /// Popup id accepted by CallErrorPopup; PopButtonYes restarts HoroscopeGetLastCoroutine when
    /// the open popup carries it.
    /// </summary>
    private const int horo_getlast_error = 45000;
    /// <summary>
    /// Popup id that TutorialUpdateApiCallBack raises through CallErrorPopup; PopButtonYes has no
    /// branch for it, so answering yes falls through to restarting the data check and download.
    /// </summary>
    private const int tutorial_reaset_error = 43000;
    private const int facebook_account_change = 36000;
    /// <summary>
    /// popupID of the data restore confirmation that LoginFacebookCallBack opens when the server
    /// reports is_change 1; PopButtonYes then runs the account change request, PopButtonNo drops
    /// the social link.
    /// </summary>
    private const int facebook_data_restore = 36001;
    private string bgm = "Sound/BGM/BGM01";
    private const int stateNum = 0;
    private const int ERROR_UNKNOWN = -1;
    private const int ERROR_FIND = -2;
    private const int ERROR_DATA = -3;
    /// <summary>
    /// Source of titleDataRestoreManager, read in Start and released in OnDestroy.
    /// </summary>
    public GameObject ObjTitleDataRestore;
    private TitleDataRestoreManager titleDataRestoreManager;
    public Root_confirmation root_check;
    /// <summary>
    /// SetState toggles elements 0 to 3, so the array needs at least four entries; element 1 also
    /// receives the OpenWebView, CloseWebView and ResetToggle messages, and element 3 is shown
    /// while bundles download.
    /// </summary>
    public GameObject[] stateObj;
    public Animation startAnime;
    /// <summary>
    /// At most one popup is tracked: CallDownLoadErrorPopup and callpopup do nothing while it is
    /// set, and PopButtonYes and PopButtonNo replace it with the result of DestroyPopUP.
    /// </summary>
    private PopUPWindow popup;
    private IndicatorManager loading;
    public UIProgressBar bundle_slider;
    public UILabel bundle_num;
    public UILabel bundle_maxnum;
    public GameObject objFaceBookLoginBtn;
    public GameObject objBtnStart;
    public UILabel labelStart;
    public GameObject objRestore;
    /// <summary>
    /// Written last in SetState, so code running inside SetState still sees the previous state.
    /// </summary>
    private TitleManager.ST state = TitleManager.ST.NONE;
    /// <summary>
    /// Awake fills these seven fields from GetComponent on this same object, so they all resolve to
    /// the first PWWebConnect there and share its callbacks and form data.
    /// </summary>
    private protectWeb.PWWebConnect userStatusGetApi;
    private protectWeb.PWWebConnect userRegistrationGetApi;
    private protectWeb.PWWebConnect registerTutorialApi;
    private protectWeb.PWWebConnect tutorialUpdateApi;
    private protectWeb.PWWebConnect login_Facebook;
    private protectWeb.PWWebConnect login_Facebook_AccountChange;
    private protectWeb.PWWebConnect horoscope_Get_Last;
    private string userStatusGet_error_text = string.Empty;
    private string userRegistrationGet_error_text = string.Empty;
    private string registerTutorial_error_text = string.Empty;
    private string facebook_account_cange_error_text = string.Empty;
    private string error_text = string.Empty;
    private string token = string.Empty;
    /// <summary>
    /// Deck number from the server, 1 to 5; SettingFromDownLoadTable turns it into a zero-based
    /// deck index.
    /// </summary>
    private int use_deck = 1;
    /// <summary>
    /// These deck, leader and monster strings are copied out of a user_status record by the status
    /// callbacks and handed to UserData in SettingFromDownLoadTable; empty strings are skipped
    /// there.
    /// </summary>
    private string deck1 = string.Empty;
    private string deck2 = string.Empty;
    private string deck3 = string.Empty;
    private string deck4 = string.Empty;
    private string deck5 = string.Empty;
    private string leader_monster = string.Empty;
    private string monster_list_picture_books = string.Empty;
    private string monster_list_have = string.Empty;
    /// <summary>
    /// Chosen in Init and decideFlg: a positive saved user id selects the user status request, else
    /// a positive tutorial id selects the registration status request.
    /// </summary>
    private bool isGetUserStatus;
    private bool isGetRegisterStatus;
    /// <summary>
    /// Gate for CoroutineDataDownLoad: after loading ends it waits until this is true before
    /// fetching the horoscope and leaving the scene.
    /// </summary>
    private bool set_JsonReader_flag;
    /// <summary>
    /// True when neither saved id is positive; BtnStart then registers a new tutorial record
    /// instead of going straight on.
    /// </summary>
    private bool isRegisterTutorial;
    /// <summary>
    /// Set only after a successful tutorial update response; read only for logging.
    /// </summary>
    private bool isFinishTutorialUpdate;
    private int userStatusGet_error_code;
    private int userRegistrationGet_error_code;
    private int registerTutorial_error_code;
    private int facebook_account_cange_error_code;
    /// <summary>
    /// Set at the end of Init; CoroutineLoginFacebook waits for it.
    /// </summary>
    private bool isEndInit;
    private int error_code;
    private bool isAccountChange;
    private int errorcode_request;
    /// <summary>
    /// Completion flag shared by every request: each request coroutine clears it and waits, and
    /// each callback sets it on every path, error or not.
    /// </summary>
    private bool id_apiflag;
    /// <summary>
    /// Set only when the horoscope request succeeds or is skipped; CoroutineDataDownLoad waits on
    /// it separately from id_apiflag because an error popup can retry the request.
    /// </summary>
    private bool horoscope_last_flag;
    /// <summary>
    /// True until the user agreement has been accepted; decides whether Update goes to
    /// USER_AGREEMENT or DATA_CHECK and whether CoroutineSceneOut saves.
    /// </summary>
    private bool isFirstGame;
    /// <summary>
    /// One-shot request consumed by Update, which clears it and picks the next state.
    /// </summary>
    private bool setTutorialflag;
    private bool isFlagtuId;
    private bool isFlagusId;
    private bool isTutorialReset;
    public bool manager_restoredata;
    /// <summary>
    /// Records which agreement popup was answered and how, so ClosePopUp can act after the popup is
    /// gone.
    /// </summary>
    private TitleManager.AGREEMENT_POPUP_ID agreement_popup_id;
    /// <summary>
    /// Progressing area id from a user_status record; 0 means none and is skipped in
    /// SettingFromDownLoadTable.
    /// </summary>
    private int areaID;
    private static Dictionary<string, int> ip;
    private bool wait;
    private int ver;
    private string newVer = string.Empty;
    private string[] urlList;

    /// <summary>
    /// Adds one connection component and points every request field at it, so all requests made
    /// here go through the same PWWebConnect.
    /// </summary>
    private void Awake()
    {
        this.isEndInit = false;
        this.gameObject.AddComponent<protectWeb.PWWebConnect>();
        if (this.userStatusGetApi == null)
            this.userStatusGetApi = this.gameObject.GetComponent<protectWeb.PWWebConnect>();
        if (this.userRegistrationGetApi == null)
            this.userRegistrationGetApi = this.gameObject.GetComponent<protectWeb.PWWebConnect>();
        if (this.registerTutorialApi == null)
            this.registerTutorialApi = this.gameObject.GetComponent<protectWeb.PWWebConnect>();
        if (this.login_Facebook == null)
            this.login_Facebook = this.gameObject.GetComponent<protectWeb.PWWebConnect>();
        if (this.login_Facebook_AccountChange == null)
            this.login_Facebook_AccountChange = this.gameObject.GetComponent<protectWeb.PWWebConnect>();
        if (this.horoscope_Get_Last == null)
            this.horoscope_Get_Last = this.gameObject.GetComponent<protectWeb.PWWebConnect>();
        // Equivalent to the null checks above: the field is filled only when still empty.
        if (this.tutorialUpdateApi != null)
            return;
        this.tutorialUpdateApi = this.gameObject.GetComponent<protectWeb.PWWebConnect>();
    }

    /// <summary>
    /// Runs as a coroutine so each step finishes before the next: fade in from black over 1.5
    /// seconds, wait for the version check, settle the social session, then run Init.
    /// </summary>
    private IEnumerator Start()
    {
        this.manager_restoredata = false;
        this.SetState(TitleManager.ST.NONE);
        this.titleDataRestoreManager = this.ObjTitleDataRestore.GetComponent<TitleDataRestoreManager>();
        CameraFade.single.SetScreenOverlayColor(Color.black);
        CameraFade.single.StartFade(new Color(0.0f, 0.0f, 0.0f, 0.0f), 1.5f);
        yield return this.StartCoroutine(VersionCheckManager.WaitForVersionCheck(null));
        // A live social session without a saved FacebookID is logged out, so a session not linked
        // to the saved data does not carry into the login flow.
        if (string.IsNullOrEmpty(SaveUser.FacebookID) && Rensaren.Singleton<SNSFacebookManager>.Instance.isSessionValid)
            Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.Logout();
        yield return this.StartCoroutine(this.Init());
        // Looked up only after Init, so nothing during Init may use startAnime or loading.
        this.startAnime = this.transform.FindChild("Start").animation;
        this.loading = GameObject.Find("IndicatorRoot").GetComponent<IndicatorManager>();
        yield return null;
    }

    /// <summary>
    /// OnDisable removes a delegate built from the same method and target, which matches the one
    /// added here, so the handler is registered only while the component is enabled.
    /// </summary>
    private void OnEnable() => Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.OnGetMeComplete += new SNSFB_SDK.onGetMeComplete(this.e_f_OnGetMeComplete);

    private void OnDisable() => Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.OnGetMeComplete -= new SNSFB_SDK.onGetMeComplete(this.e_f_OnGetMeComplete);

    private void OnDestroy()
    {
        this.titleDataRestoreManager = (TitleDataRestoreManager) null;
        this.ObjTitleDataRestore = (GameObject) null;
    }

    /// <summary>
    /// When no new version is pending, decides from the saved ids which status request to run and
    /// waits for it; the BGM call and isEndInit are set on both paths.
    /// </summary>
    private IEnumerator Init()
    {
        Rensaren.Debugger.PushLog("Title Manager Init");
        if (!VersionCheckManager.isNewVersion)
        {
            // A user who has not accepted the agreement is treated as a first game.
            this.isFirstGame = !SaveUser.IsUserAgreement;
            this.root_check = GameObject.Find("_Common").GetComponent<Root_confirmation>();
            // Entering START also starts CoroutineStartLogo through SetState.
            this.SetState(TitleManager.ST.START);
            this.root_check.Init();
            this.errorcode_request = 0;
            UnityEngine.Debug.Log("TutorialId : " + SaveUser.TutorialId + " UserId : " + SaveUser.UserId);
            bool isOK = false;
            long parsedId = 0;
            // TryParse leaves 0 on failure, so the test below rejects null, empty and non-numeric
            // ids alike.
            long.TryParse(SaveUser.TutorialId, out parsedId);
            UnityEngine.Debug.Log("SaveUser.TutorialId : " + SaveUser.TutorialId);
            // The tutorial id counts only when it parses to a positive number. A null, empty or
            // non-numeric value leaves parsedId at 0 and the flag false.
            if (0 < parsedId)
            {
                long tutorialId = 0;
                // Parses the same string again; since the first parse gave a positive value, this
                // one succeeds and isOK is true.
                isOK = long.TryParse(SaveUser.TutorialId, out tutorialId);
                if (isOK)
                    UserData.TutorialID = tutorialId;
                else
                    UserData.TutorialID = 0L;
                this.isFlagtuId = true;
            }
            else
                this.isFlagtuId = false;
            parsedId = 0L;
            long.TryParse(SaveUser.UserId, out parsedId);
            if (0 < parsedId)
                this.isFlagusId = true;
            else
                this.isFlagusId = false;
            UnityEngine.Debug.Log("Title Manager switching");
            // The user id wins: with UserId "12" and TutorialId "7" only the user status request
            // runs, and the registration status request is skipped.
            if (this.isFlagusId)
            {
                this.isGetUserStatus = true;
                // Started by name so it can be stopped by name; Init resumes only after the
                // callback sets id_apiflag.
                yield return this.StartCoroutine("CoroutineGetUserStatus");
                UnityEngine.Debug.Log("set_jsonReader_flg" + this.set_JsonReader_flag);
            }
            else
            {
                this.isGetUserStatus = false;
                if (this.isFlagtuId)
                {
                    this.isGetRegisterStatus = true;
                    yield return this.StartCoroutine("CoroutineGetRegisterStatus");
                }
                else
                    this.isGetRegisterStatus = false;
            }
            // With no usable id, the next BtnStart press runs CoroutineRegisterTutorial instead of
            // setting setTutorialflag directly.
            if (!this.isGetUserStatus && !this.isGetRegisterStatus)
                this.isRegisterTutorial = true;
        }
        Rensaren.Singleton<SoundManager>.Instance.PlayBGM("Title");
        this.isEndInit = true;
    }

    /// <summary>
    /// Starts a 2 second fade to transparent and finishes after half of it, without waiting for the
    /// fade to end.
    /// </summary>
    private IEnumerator CoroutineStartLogo()
    {
        float time = 2f;
        CameraFade.single.StartFade(new Color(0.0f, 0.0f, 0.0f, 0.0f), time);
        yield return new WaitForSeconds(time / 2f);
    }

    private IEnumerator CoroutineEndLogo()
    {
        this.startAnime.Play("TitleEnd");
        while (this.startAnime.isPlaying)
            yield return 0;
    }

    /// <summary>
    /// Shows and hides the four stateObj entries and the start and restore objects per state;
    /// FACEBOOK_LOGIN, DATA_RESTORE and MAX have no case, so for them only the state field changes.
    /// </summary>
    private void SetState(TitleManager.ST state)
    {
        switch (state)
        {
            case TitleManager.ST.DATA_CHECK:
                this.objRestore.SetActive(false);
                this.objBtnStart.SetActive(false);
                this.stateObj[1].SetActive(false);
                this.stateObj[3].SetActive(false);
                this.stateObj[0].SetActive(true);
                this.stateObj[2].SetActive(true);
                break;
            case TitleManager.ST.DATA_DOWNLOAD:
                this.stateObj[1].SetActive(false);
                this.stateObj[0].SetActive(true);
                this.stateObj[2].SetActive(false);
                break;
            case TitleManager.ST.START:
                this.objRestore.SetActive(false);
                this.objBtnStart.SetActive(false);
                this.stateObj[1].SetActive(false);
                this.stateObj[3].SetActive(false);
                this.stateObj[0].SetActive(true);
                this.stateObj[2].SetActive(false);
                break;
            case TitleManager.ST.USER_AGREEMENT:
                this.stateObj[1].SetActive(true);
                this.stateObj[3].SetActive(false);
                this.stateObj[0].SetActive(false);
                this.stateObj[2].SetActive(false);
                this.stateObj[1].SendMessage("OpenWebView", SendMessageOptions.DontRequireReceiver);
                break;
            case TitleManager.ST.NONE:
                this.stateObj[1].SetActive(false);
                this.stateObj[3].SetActive(false);
                this.stateObj[0].SetActive(false);
                this.stateObj[2].SetActive(false);
                break;
        }
        // START starts the logo fade; DATA_CHECK restarts bundle loading through EndVerCheck.
        if (state == TitleManager.ST.START)
            this.StartCoroutine("CoroutineStartLogo");
        else if (state == TitleManager.ST.DATA_CHECK)
            this.EndVerCheck();
        this.state = state;
    }

    /// <summary>
    /// Stops before starting so a repeated entry into DATA_CHECK leaves one copy of each loading
    /// coroutine, both beginning from scratch; skipped entirely while a new version is pending.
    /// </summary>
    private void EndVerCheck()
    {
        if (VersionCheckManager.isNewVersion)
            return;
        this.StopCoroutine("CoroutineDataCheck");
        this.StopCoroutine("CoroutineDataDownLoad");
        this.StartCoroutine("CoroutineDataCheck");
        this.StartCoroutine("CoroutineDataDownLoad");
    }

    /// <summary>
    /// Same effect as answering yes on the agree popup: the agreement is stored and loading begins.
    /// </summary>
    private void CloseUserAgreement()
    {
        SaveUser.IsUserAgreement = true;
        this.SetState(TitleManager.ST.DATA_CHECK);
    }

    /// <summary>
    /// Turns the one-shot setTutorialflag into a state change on the next frame: agreement screen
    /// for a first game, otherwise the data check.
    /// </summary>
    private void Update()
    {
        if (this.setTutorialflag)
        {
            this.setTutorialflag = false;
            if (!this.isFirstGame)
            {
                UnityEngine.Debug.Log("ST.DATA_CHECK");
                this.SetState(TitleManager.ST.DATA_CHECK);
            }
            else
            {
                UnityEngine.Debug.Log("ST.USER_AGREEMENT");
                this.SetState(TitleManager.ST.USER_AGREEMENT);
            }
        }
    }

    /// <summary>
    /// Dispatches button names; BtnStart also runs from LoginFacebookCallBack after a successful
    /// social login.
    /// </summary>
    private void DiscButtonMessage(string str)
    {
        switch (str)
        {
            case "BtnStart":
                // Without a usable id and without a social session, Start first registers a
                // tutorial record; RegisterTutorialCallback then raises setTutorialflag itself on
                // success.
                if (this.isRegisterTutorial && !Rensaren.Singleton<SNSFacebookManager>.Instance.isSessionValid)
                {
                    UnityEngine.Debug.Log("TitleManager -> CoroutineRegisterTutorial");
                    this.StartCoroutine("CoroutineRegisterTutorial");
                    break;
                }
                // Both flags go up together: Update leaves the title state, and
                // CoroutineDataDownLoad may go on once loading ends.
                this.setTutorialflag = true;
                this.set_JsonReader_flag = true;
                break;
            // Closes the agreement web view and asks for confirmation with popupID 10001; the
            // answer comes back through PopButtonYes or PopButtonNo and is applied in ClosePopUp.
            case "BtnAgree":
                this.stateObj[1].SendMessage("CloseWebView", SendMessageOptions.DontRequireReceiver);
                this.popup = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 15, 10001);
                UnityEngine.Debug.Log("Agree");
                break;
            // popupID 10002 marks the confirmation as coming from the disagree button.
            case "BtnDisagree":
                this.popup = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 16, 10002);
                UnityEngine.Debug.Log("Disagree");
                break;
            case "restore":
                break;
        }
    }

    /// <summary>
    /// Runs AssetBundleManager's load for the current version; CoroutineDataDownLoad watches its
    /// progress in parallel.
    /// </summary>
    private IEnumerator CoroutineDataCheck()
    {
        yield return this.StartCoroutine(AssetBundleBase<AssetBundleManager>.Instance.LoadFile(VersionCheckManager.now_version));
        yield return null;
    }

    /// <summary>
    /// Polls the bundle manager once per frame, mirrors its progress in the slider and labels, and
    /// raises an error popup for each failure state until END_LOAD.
    /// </summary>
    private IEnumerator CoroutineDataDownLoad()
    {
        this.objFaceBookLoginBtn.SetActive(false);
        this.objRestore.SetActive(false);
        bool ans = false;
        float cnt = 0.0f;
        float maxCnt = 0.0f;
        float maxProgress = 0.0f;
        while (AssetBundleBase<AssetBundleManager>.Instance.bundleProgress != AssetBundleManager.AssetBundleProgress.END_LOAD)
        {
            // Uses the counts from the previous frame, so the bar lags one frame; with cnt 30 and
            // maxCnt 120 the slider is 0.25.
            float val = cnt / maxCnt;
            this.bundle_slider.value = val;
            switch (AssetBundleBase<AssetBundleManager>.Instance.bundleProgress)
            {
                case AssetBundleManager.AssetBundleProgress.START_LOAD:
                    break;
                case AssetBundleManager.AssetBundleProgress.LOAD_BUNDLE:
                    // A positive bundle count means files are actually being fetched, so the
                    // download panel replaces the login and restore buttons.
                    if (AssetBundleBase<AssetBundleManager>.Instance.maxCnt > 0)
                    {
                        this.stateObj[3].SetActive(true);
                        this.objFaceBookLoginBtn.SetActive(false);
                        this.objRestore.SetActive(false);
                    }
                    // The total is read only on the first LOAD_BUNDLE frame, which is also when
                    // the state switches to DATA_DOWNLOAD.
                    if (!ans)
                    {
                        maxCnt = (float) AssetBundleBase<AssetBundleManager>.Instance.maxCnt;
                        maxProgress = maxCnt / 100f;
                        this.SetState(TitleManager.ST.DATA_DOWNLOAD);
                        ans = true;
                    }
                    cnt = (float) AssetBundleBase<AssetBundleManager>.Instance.cnt;
                    if (this.bundle_maxnum != null)
                        this.bundle_maxnum.text = maxCnt.ToString();
                    if (this.bundle_num != null)
                        this.bundle_num.text = cnt.ToString();
                    break;
                // Failure states repeat every frame, but CallDownLoadErrorPopup returns while a
                // popup is open, so only one popup appears; answering yes restarts both loading
                // coroutines.
                case AssetBundleManager.AssetBundleProgress.MISS_BUNDLE_LOAD:
                    this.CallDownLoadErrorPopup(11, 1);
                    break;
                case AssetBundleManager.AssetBundleProgress.MISS_DOWNLOAD_LIST:
                    this.CallDownLoadErrorPopup(11, 2);
                    break;
                case AssetBundleManager.AssetBundleProgress.MISS_REFERENCE_LOAD:
                    this.CallDownLoadErrorPopup(11, 3);
                    break;
                // When nothing needs downloading the progress and check panels are hidden.
                case AssetBundleManager.AssetBundleProgress.NOT_DOWNLOAD:
                    if (AssetBundleBase<AssetBundleManager>.Instance.maxCnt > 0)
                    {
                        this.stateObj[3].SetActive(false);
                        this.stateObj[2].SetActive(false);
                    }
                    break;
            }
            yield return null;
        }
        if (AssetBundleBase<AssetBundleManager>.Instance.bundleProgress == AssetBundleManager.AssetBundleProgress.END_LOAD)
        {
            UnityEngine.Debug.Log("END");
            // The sound bundle is loaded now: its clips are registered, and the title's BGM, asked
            // for by Init before they were there, starts.
            Rensaren.Singleton<SoundManager>.Instance.SetSound();
            Rensaren.Singleton<SoundManager>.Instance.PlayBGM("Title");
            // Cleared before the horoscope request so only that request's result can release the
            // wait below.
            this.horoscope_last_flag = false;
            // Released by BtnStart, a finished status callback or a successful tutorial
            // registration, whichever comes first.
            while (!this.set_JsonReader_flag)
                yield return null;
            Rensaren.Debugger.PushLog("HoroscopeGetLastCoroutine start");
            // The request coroutine returns once its callback runs, even on error; the loop below
            // then holds until a retry from the error popup succeeds.
            yield return this.StartCoroutine("HoroscopeGetLastCoroutine");
            while (!this.horoscope_last_flag)
                yield return null;
            // Applied only after bundles and tables are loaded, since SettingFromDownLoadTable
            // generates a table and rebuilds party and monster data.
            UserData.ReCalcNextExp();
            this.SettingFromDownLoadTable();
            Rensaren.Debugger.PushLog("isFinishTutorialUpdate" + this.isFinishTutorialUpdate);
            UnityEngine.Debug.Log("CoroutineSceneOut");
            // Stop before start keeps a single scene transition running.
            this.StopCoroutine("CoroutineSceneOut");
            this.StartCoroutine("CoroutineSceneOut");
        }
        yield return null;
    }

    /// <summary>
    /// Starts loading MainMenu in the background, fades sound and screen out over the same 2
    /// seconds, then lets the load complete.
    /// </summary>
    private IEnumerator CoroutineSceneOut()
    {
        this.SetState(TitleManager.ST.NONE);
        if (Tutorial.instance != null)
            Tutorial.instance.LoadData();
        SceneManager.single.LoadLevelAsync("MainMenu");
        float fadeTime = 2f;
        SoundUtil.instance.SetFadeOut2D("Title", fadeTime);
        CameraFade.single.StartFade(Color.black, fadeTime);
        // Saved data is written only once the user has accepted the agreement.
        if (!this.isFirstGame)
            SaveUser.Single.Save();
        yield return new WaitForSeconds(fadeTime);
        SceneManager.single.LoadLevelRun();
    }

    public void FaceBookAccountLogin() => Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.Login();

    public void FaceBookAccountLogOut() => Rensaren.Singleton<SNSFacebookManager>.Instance.facebook.Logout();

    private void LoginSucceededEvent()
    {
    }

    /// <summary>
    /// Marks restore mode and hands control to the restore manager obtained in Start.
    /// </summary>
    public void RestoreSetButton()
    {
        this.manager_restoredata = true;
        this.titleDataRestoreManager.Init();
    }

    /// <summary>
    /// Ignored while any popup is open, so callers may call it every frame.
    /// </summary>
    public void CallDownLoadErrorPopup(int popupKey, int popupID)
    {
        if (this.popup != null)
            return;
        this.popup = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, popupKey, popupID);
    }

    /// <summary>
    /// Suppressed during loading and while a popup is open; the popup it opens has popupID 0, which
    /// PopButtonYes answers by quitting.
    /// </summary>
    public void callpopup(int popupKey)
    {
        if (this.state == TitleManager.ST.DATA_CHECK || this.state == TitleManager.ST.DATA_DOWNLOAD || this.popup != null)
            return;
        this.popup = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, popupKey, 0);
    }

    /// <summary>
    /// Acts on the open popup's id, then destroys it: 0 quits, 10001 and 10002 record an agreement
    /// answer, the horoscope and restore ids restart their requests, and any other id, such as a
    /// download error or tutorial_reaset_error, restarts loading.
    /// </summary>
    public void PopButtonYes(string str)
    {
        // Reset first so only the agreement popups leave an answer for ClosePopUp.
        this.agreement_popup_id = TitleManager.AGREEMENT_POPUP_ID.NONE;
        if (this.popup.popupID == 0)
            Application.Quit();
        else if (this.popup.popupID == 10001)
            this.agreement_popup_id = TitleManager.AGREEMENT_POPUP_ID.YES_YES;
        else if (this.popup.popupID == 10002)
            this.agreement_popup_id = TitleManager.AGREEMENT_POPUP_ID.NO_YES;
        else if (this.popup.popupID == horo_getlast_error)
        {
            this.StopCoroutine("HoroscopeGetLastCoroutine");
            this.StartCoroutine("HoroscopeGetLastCoroutine");
        }
        else if (this.popup.popupID == facebook_data_restore)
        {
            this.StopCoroutine("CoroutineFacebookAccountChange");
            this.StartCoroutine("CoroutineFacebookAccountChange");
        }
        else
        {
            UnityEngine.Debug.Log(this.popup.popupID);
            this.StopCoroutine("CoroutineDataCheck");
            this.StopCoroutine("CoroutineDataDownLoad");
            this.StartCoroutine("CoroutineDataCheck");
            this.StartCoroutine("CoroutineDataDownLoad");
        }
        Rensaren.Debugger.PushLog("PopButtonYes :: " + str);
        Rensaren.Debugger.PushLog("fbdata_restore :: " + this.popup.popupID);
        // The popup is read in the log lines above, so it must be destroyed only here.
        this.popup = this.popup.DestroyPopUP();
    }

    /// <summary>
    /// A no on the agree confirmation also resets the web view toggle; a no on the restore popup
    /// unlinks the social account and shows login and restore again.
    /// </summary>
    public void PopButtonNo(string str)
    {
        this.agreement_popup_id = TitleManager.AGREEMENT_POPUP_ID.NONE;
        if (this.popup.popupID == 10001)
        {
            this.stateObj[1].SendMessage("ResetToggle", SendMessageOptions.DontRequireReceiver);
            this.agreement_popup_id = TitleManager.AGREEMENT_POPUP_ID.YES_NO;
        }
        else if (this.popup.popupID == 10002)
            this.agreement_popup_id = TitleManager.AGREEMENT_POPUP_ID.NO_NO;
        if (this.popup.popupID == facebook_data_restore)
        {
            Rensaren.Debugger.PushLog("FaceBook Account is not change");
            // Clears both the runtime and saved social ids before logging out, so Start's logout
            // check and later requests see no link.
            UserData.FaceBookID = 0L;
            SaveUser.FacebookID = string.Empty;
            this.objFaceBookLoginBtn.SetActive(true);
            this.objRestore.SetActive(true);
            this.FaceBookAccountLogOut();
        }
        Rensaren.Debugger.PushLog("Pop Button No");
        Rensaren.Debugger.PushLog("fbdata_restore id " + this.popup.popupID);
        this.popup = this.popup.DestroyPopUP();
    }

    /// <summary>
    /// Applies the answer that PopButtonYes or PopButtonNo recorded; NO_NO and NONE change nothing.
    /// </summary>
    public void ClosePopUp()
    {
        switch (this.agreement_popup_id)
        {
            case TitleManager.AGREEMENT_POPUP_ID.YES_YES:
                SaveUser.IsUserAgreement = true;
                // DATA_CHECK begins loading straight away through EndVerCheck.
                this.SetState(TitleManager.ST.DATA_CHECK);
                Rensaren.Debugger.PushLog("PushNotification");
                break;
            case TitleManager.AGREEMENT_POPUP_ID.YES_NO:
                this.stateObj[1].SendMessage("OpenWebView", SendMessageOptions.DontRequireReceiver);
                break;
            // After confirming disagreement the screen returns to START with the start button
            // back, and restore only when no social session is live.
            case TitleManager.AGREEMENT_POPUP_ID.NO_YES:
                this.SetState(TitleManager.ST.START);
                this.objBtnStart.SetActive(true);
                this.objRestore.SetActive(!Rensaren.Singleton<SNSFacebookManager>.Instance.isSessionValid);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Posts user_id, and the token only when one is saved, then waits for GetUserStatusCallback to
    /// raise id_apiflag.
    /// </summary>
    private IEnumerator CoroutineGetUserStatus()
    {
        UnityEngine.Debug.Log("CoroutineGetUserStatus");
        this.id_apiflag = false;
        if (this.isGetUserStatus)
        {
            UnityEngine.Debug.Log("get user status (api_07).");
            ((protectWeb.PWWebConnectBase) this.userStatusGetApi).Init(Constants.URLs.API.user_status_get_url);
            this.userStatusGetApi.AddCallBack(new protectWeb.PWEventDelegate((MonoBehaviour) this, "GetUserStatusCallback"));
            ((protectWeb.PWWebConnectBase) this.userStatusGetApi).AddForm("user_id", UserData.UserID.ToString());
            if (!string.IsNullOrEmpty(SaveUser.Token))
                ((protectWeb.PWWebConnectBase) this.userStatusGetApi).AddForm(nameof (token), SaveUser.Token);
            ((protectWeb.PWWebConnectBase) this.userStatusGetApi).Connect();
            UnityEngine.Debug.Log("SaveUser.UserId : " + SaveUser.UserId + " UserData.UserID : " + UserData.UserID.ToString() + "\n==============================");
        }
        while (!this.id_apiflag)
            yield return 0;
    }

    /// <summary>
    /// Same pattern as the user status request, keyed by the tutorial id that Init parsed into
    /// UserData.TutorialID.
    /// </summary>
    private IEnumerator CoroutineGetRegisterStatus()
    {
        UnityEngine.Debug.Log("CoroutineGetRegisterStatus");
        this.id_apiflag = false;
        if (this.isGetRegisterStatus)
        {
            Rensaren.Debugger.PushLog("get user registeration status(api_42).");
            ((protectWeb.PWWebConnectBase) this.userRegistrationGetApi).Init(Constants.URLs.API.user_registration_get_url);
            this.userRegistrationGetApi.AddCallBack(new protectWeb.PWEventDelegate((MonoBehaviour) this, "GetRegisterationStatusCallback"));
            ((protectWeb.PWWebConnectBase) this.userRegistrationGetApi).AddForm("registration_id", UserData.TutorialID.ToString());
            if (!string.IsNullOrEmpty(SaveUser.Token))
                ((protectWeb.PWWebConnectBase) this.userRegistrationGetApi).AddForm(nameof (token), SaveUser.Token);
            ((protectWeb.PWWebConnectBase) this.userRegistrationGetApi).Connect();
            Rensaren.Debugger.PushLog("isGetRegisterStatus(api_42) SaveUser.TutorialId : " + SaveUser.TutorialId + " UserData.TutorialID : " + UserData.TutorialID.ToString() + "\n==============================");
        }
        while (!this.id_apiflag)
            yield return 0;
    }

    /// <summary>
    /// Without a user id there is nothing to ask for, so both flags are raised at once and the
    /// download coroutine goes on without a request.
    /// </summary>
    private IEnumerator HoroscopeGetLastCoroutine()
    {
        this.horoscope_last_flag = false;
        this.id_apiflag = false;
        if (UserData.UserID != 0U)
        {
            ((protectWeb.PWWebConnectBase) this.horoscope_Get_Last).Init(Constants.URLs.API.horoscope_get_last_url);
            this.horoscope_Get_Last.AddCallBack(new protectWeb.PWEventDelegate((MonoBehaviour) this, "HoroscopeGetLastApiCallback"));
            ((protectWeb.PWWebConnectBase) this.horoscope_Get_Last).AddForm("user_id", UserData.UserID.ToString());
            if (!string.IsNullOrEmpty(SaveUser.Token))
                ((protectWeb.PWWebConnectBase) this.horoscope_Get_Last).AddForm(nameof (token), SaveUser.Token);
            ((protectWeb.PWWebConnectBase) this.horoscope_Get_Last).Connect();
        }
        else
        {
            this.id_apiflag = true;
            this.horoscope_last_flag = true;
        }
        while (!this.id_apiflag)
            yield return 0;
    }

    /// <summary>
    /// Walks the JSON with a token reader: a property name token carries the key in Value, and the
    /// following Read moves to its value.
    /// </summary>
    public void HoroscopeGetLastApiCallback(bool result, object obj)
    {
        UnityEngine.Debug.Log("HoroscopeGetLastApiCallback");
        if (result)
        {
            LitJson.JsonReader jsonReader = new LitJson.JsonReader((obj as WWW).text);
            UnityEngine.Debug.Log((obj as WWW).text);
            while (jsonReader.Read())
            {
                string key = jsonReader.Value == null ? string.Empty : jsonReader.Value.ToString();
                if (key.Equals("error_code"))
                {
                    jsonReader.Read();
                    if (key.ToString() != "0")
                        this.error_code = int.Parse(jsonReader.Value.ToString());
                }
                if (key.Equals("error_text"))
                {
                    jsonReader.Read();
                    if (!string.IsNullOrEmpty(jsonReader.Value.ToString()))
                    {
                        this.error_text = key.ToString();
                        break;
                    }
                }
                if (key.Equals("is_today"))
                {
                    jsonReader.Read();
                    UnityEngine.Debug.Log("is_today : " + jsonReader.Value.ToString());
                    // Any nonzero is_today counts as true in the saved copy; for example 1 and 2
                    // both set SaveUser.IsDivination.
                    UserData.IsDivination = int.Parse(jsonReader.Value.ToString());
                    Rensaren.Debugger.PushLog("HoroscopeGetLast is_today : " + UserData.IsDivination);
                    if (UserData.IsDivination == 0)
                    {
                        SaveUser.IsDivination = false;
                        UnityEngine.Debug.Log(SaveUser.IsDivination.ToString() + " >>> SaveUser.IsDivination ");
                    }
                    else
                        SaveUser.IsDivination = true;
                }
            }
            // The connection goes by ref to ErrorCodeCheck, which shows the error;
            // horoscope_last_flag stays false so the download coroutine keeps waiting.
            if (this.error_code != 0)
                ErrorCodeCheck.instance.DrawPopUp(this.error_code, ref this.horoscope_Get_Last);
            else
                this.horoscope_last_flag = true;
        }
        else
            ErrorCodeCheck.instance.DrawPopUp(-1, ref this.horoscope_Get_Last);
        UnityEngine.Debug.Log("horoscope_last_flag" + this.horoscope_last_flag);
        this.id_apiflag = true;
    }

    /// <summary>
    /// Builds the registration body by concatenation; with version "1.0.2", step 5 and text "ab" it
    /// gives {"app_type":0,"app_version":"1.0.2","tutorial_num":5,"tutorial_text":"ab"}.
    /// </summary>
    private string GetPostJson()
    {
        int appType = 0;
        string appVersion = VersionCheckManager.now_version.ToString();
        string json = "{" + $"\"app_type\":{appType}," + $"\"app_version\":\"{appVersion}\"," + $"\"tutorial_num\":{UserData.TutorialNum}," + $"\"tutorial_text\":\"{UserData.TutorialText}\"" + "}";
        UnityEngine.Debug.Log(json);
        return json;
    }

    /// <summary>
    /// Resets the local tutorial text before building the body, so the new record starts from it;
    /// RegisterTutorialCallback raises id_apiflag.
    /// </summary>
    private IEnumerator CoroutineRegisterTutorial()
    {
        this.id_apiflag = false;
        UserData.InitTutorialText();
        Rensaren.Debugger.PushLog("user register api flg is true.");
        ((protectWeb.PWWebConnectBase) this.registerTutorialApi).Init(Constants.URLs.API.register_tutorial_url);
        this.registerTutorialApi.AddCallBack(new protectWeb.PWEventDelegate((MonoBehaviour) this, "RegisterTutorialCallback"));
        string postJson = this.GetPostJson();
        ((protectWeb.PWWebConnectBase) this.registerTutorialApi).AddForm("user_data", postJson);
        ((protectWeb.PWWebConnectBase) this.registerTutorialApi).Connect();
        while (!this.id_apiflag)
            yield return 0;
        // One more frame after the callback before the coroutine ends.
        yield return 0;
    }

    /// <summary>
    /// Fires when the social profile has arrived: hides the login and restore buttons, relabels
    /// Start and starts the server login.
    /// </summary>
    private void e_f_OnGetMeComplete()
    {
        Rensaren.Debugger.PushLog("Facebook Login Succesful");
        this.objFaceBookLoginBtn.SetActive(false);
        this.objRestore.SetActive(false);
        this.labelStart.text = Localization.Localize("Button_start");
        this.StartCoroutine("CoroutineLoginFacebook");
    }

    /// <summary>
    /// Waits for Init first, because Init's status request also uses id_apiflag and must finish
    /// before this request clears it.
    /// </summary>
    private IEnumerator CoroutineLoginFacebook()
    {
        Rensaren.Debugger.PushLog("CoroutineLoginFacebook");
        while (!this.isEndInit)
        {
            Rensaren.Debugger.PushLog("isEndInit :: " + this.isEndInit);
            yield return new WaitForFixedUpdate();
        }
        yield return new WaitForFixedUpdate();
        this.id_apiflag = false;
        // The social id must be numeric; this is also why the fbid field below is sent only for a
        // nonzero id.
        UserData.FaceBookID = long.Parse(SNSFB_SDK.user.id);
        Rensaren.Debugger.PushLog("FaceBookLogin API called.");
        // Callbacks and form fields are cleared because the same connection may have been used by
        // earlier requests and this login can run again.
        this.login_Facebook.ClearCallback();
        ((protectWeb.PWWebConnectBase) this.login_Facebook).Clear();
        ((protectWeb.PWWebConnectBase) this.login_Facebook).Init(Constants.URLs.API.login_facebook_url);
        this.login_Facebook.AddCallBack(new protectWeb.PWEventDelegate((MonoBehaviour) this, "LoginFacebookCallBack"));
        ((protectWeb.PWWebConnectBase) this.login_Facebook).AddForm("scene", "0", false);
        // Each id is sent only when known, so a fresh install with no ids sends just the social id
        // and user_data.
        if (UserData.UserID != 0U)
        {
            Rensaren.Debugger.PushLog("UserID : " + UserData.UserID.ToString());
            ((protectWeb.PWWebConnectBase) this.login_Facebook).AddForm("user_id", UserData.UserID.ToString());
        }
        if (UserData.TutorialID != 0L)
        {
            Rensaren.Debugger.PushLog("register : " + UserData.TutorialID.ToString());
            ((protectWeb.PWWebConnectBase) this.login_Facebook).AddForm("registration_id", UserData.TutorialID.ToString());
        }
        if (UserData.FaceBookID != 0L)
        {
            Rensaren.Debugger.PushLog("fbid : " + SNSFB_SDK.user.id);
            ((protectWeb.PWWebConnectBase) this.login_Facebook).AddForm("fbid", SNSFB_SDK.user.id);
        }
        LitJson.JsonData jsonData = new LitJson.JsonData();
        int appType = 0;
        // Unlike GetPostJson, app_type goes out as the string "0" here while tutorial_num stays a
        // number.
        jsonData["app_type"] = (LitJson.JsonData) appType.ToString();
        jsonData["app_version"] = (LitJson.JsonData) VersionCheckManager.now_version.ToString();
        jsonData["tutorial_num"] = (LitJson.JsonData) UserData.TutorialNum;
        jsonData["tutorial_text"] = (LitJson.JsonData) UserData.TutorialText;
        ((protectWeb.PWWebConnectBase) this.login_Facebook).AddForm("user_data", jsonData.ToJson());
        jsonData.Clear();
        if (!string.IsNullOrEmpty(SaveUser.Token))
            ((protectWeb.PWWebConnectBase) this.login_Facebook).AddForm(nameof (token), SaveUser.Token);
        ((protectWeb.PWWebConnectBase) this.login_Facebook).Connect();
        while (!this.id_apiflag)
            yield return 0;
    }

    /// <summary>
    /// Started from PopButtonYes on the restore popup; asks the server to move the data with
    /// is_change 1 and sends only app type and version in user_data.
    /// </summary>
    private IEnumerator CoroutineFacebookAccountChange()
    {
        this.id_apiflag = false;
        Rensaren.Debugger.PushLog("FaceBookAccountChange API called.");
        ((protectWeb.PWWebConnectBase) this.login_Facebook_AccountChange).Init(Constants.URLs.API.login_facebook_account_change_url);
        this.login_Facebook_AccountChange.AddCallBack(new protectWeb.PWEventDelegate((MonoBehaviour) this, "FacebookAccountChangeCallBack"));
        ((protectWeb.PWWebConnectBase) this.login_Facebook_AccountChange).AddForm("scene", "0", false);
        ((protectWeb.PWWebConnectBase) this.login_Facebook_AccountChange).AddForm("is_change", "1", false);
        if (UserData.UserID != 0U)
        {
            ((protectWeb.PWWebConnectBase) this.login_Facebook_AccountChange).AddForm("user_id", UserData.UserID.ToString());
            Rensaren.Debugger.PushLog("user_id ::: " + UserData.UserID.ToString());
        }
        if (UserData.TutorialID != 0L)
            ((protectWeb.PWWebConnectBase) this.login_Facebook_AccountChange).AddForm("registration_id", UserData.TutorialID.ToString());
        if (UserData.FaceBookID != 0L)
            ((protectWeb.PWWebConnectBase) this.login_Facebook_AccountChange).AddForm("fbid", SNSFB_SDK.user.id);
        LitJson.JsonData jsonData = new LitJson.JsonData();
        int appType = 0;
        jsonData["app_type"] = (LitJson.JsonData) appType.ToString();
        jsonData["app_version"] = (LitJson.JsonData) VersionCheckManager.now_version.ToString();
        ((protectWeb.PWWebConnectBase) this.login_Facebook_AccountChange).AddForm("user_data", jsonData.ToJson());
        jsonData.Clear();
        if (!string.IsNullOrEmpty(SaveUser.Token))
            ((protectWeb.PWWebConnectBase) this.login_Facebook_AccountChange).AddForm(nameof (token), SaveUser.Token);
        ((protectWeb.PWWebConnectBase) this.login_Facebook_AccountChange).Connect();
        while (!this.id_apiflag)
            yield return 0;
    }

    /// <summary>
    /// On success copies the user_status record into fields and UserData and saves;
    /// set_JsonReader_flag and id_apiflag are raised on every path, error or not.
    /// </summary>
    public void GetUserStatusCallback(bool result, object obj)
    {
        UnityEngine.Debug.Log("GetUserStatusCallback");
        if (result)
        {
            using (WWW aWWW = obj as WWW)
            {
                if (string.IsNullOrEmpty(aWWW.error))
                {
                    Dictionary<string, object> dictionary1 = LitJsonMapper.ToDictionary(aWWW.text);
                    this.userStatusGet_error_code = int.Parse(dictionary1.GetSafeValue<object>("error_code").ToString());
                    this.userStatusGet_error_text = dictionary1.GetSafeValue<object>("error_text").ToString();
                    UnityEngine.Debug.Log(aWWW.text);
                    if (this.userStatusGet_error_code != 0)
                        ErrorCodeCheck.instance.DrawPopUp(this.userStatusGet_error_code, ref this.userStatusGetApi);
                    else
                    {
                        // Only the first record of the user_status list is used.
                        Dictionary<string, object> dictionary2 = (dictionary1.GetSafeValue<object>("user_status") as List<Dictionary<string, object>>)[0];
                        this.areaID = int.Parse(dictionary2.GetSafeValue<object>("area_id").ToString());
                        this.use_deck = int.Parse(dictionary2.GetSafeValue<object>("use_deck").ToString());
                        this.deck1 = dictionary2.GetSafeValue<object>("deck1").ToString();
                        this.deck2 = dictionary2.GetSafeValue<object>("deck2").ToString();
                        this.deck3 = dictionary2.GetSafeValue<object>("deck3").ToString();
                        this.deck4 = dictionary2.GetSafeValue<object>("deck4").ToString();
                        this.deck5 = dictionary2.GetSafeValue<object>("deck5").ToString();
                        this.leader_monster = dictionary2.GetSafeValue<object>("leader_monster").ToString();
                        this.monster_list_picture_books = dictionary2.GetSafeValue<object>("monster_list_picture_books").ToString();
                        this.monster_list_have = dictionary2.GetSafeValue<object>("monster_list_have").ToString();
                        // The copied keys are removed so SetUserDataWithDictonary receives only
                        // the remaining values; the removed ones are applied later in
                        // SettingFromDownLoadTable.
                        dictionary2.Remove("area_id");
                        dictionary2.Remove("use_deck");
                        dictionary2.Remove("deck1");
                        dictionary2.Remove("deck2");
                        dictionary2.Remove("deck3");
                        dictionary2.Remove("deck4");
                        dictionary2.Remove("deck5");
                        dictionary2.Remove("leader_monster");
                        dictionary2.Remove("monster_list_picture_books");
                        dictionary2.Remove("monster_list_have");
                        UserData.SetUserDataWithDictonary(dictionary2, true);
                        UserData.LockUserDataInitialize = true;
                        // LockUserDataInitialize is raised before saving, so the loaded values
                        // count as initialized.
                        SaveUser.Single.SaveOnly();
                    }
                }
                else
                    ErrorCodeCheck.instance.DrawPopUp(-1, ref this.userStatusGetApi);
            }
        }
        else
            ErrorCodeCheck.instance.DrawPopUp(-1, ref this.userStatusGetApi);
        this.set_JsonReader_flag = true;
        this.id_apiflag = true;
    }

    /// <summary>
    /// Applies either the full user_status record, when is_end_tutorial is 1, or the
    /// user_registration record for a tutorial still in progress.
    /// </summary>
    public void GetRegisterationStatusCallback(bool result, object obj)
    {
        if (result)
        {
            Rensaren.Debugger.PushLog("GetRegisterationStatusCallback");
            using (WWW aWWW = obj as WWW)
            {
                if (string.IsNullOrEmpty(aWWW.error))
                {
                    Dictionary<string, object> dictionary = LitJsonMapper.ToDictionary(aWWW.text);
                    this.userRegistrationGet_error_code = int.Parse(dictionary.GetSafeValue<object>("error_code").ToString());
                    this.userRegistrationGet_error_text = dictionary.GetSafeValue<object>("error_text").ToString();
                    if (this.userRegistrationGet_error_code != 0)
                        ErrorCodeCheck.instance.DrawPopUp(this.userRegistrationGet_error_code, ref this.userRegistrationGetApi);
                    else
                    {
                        // A finished tutorial returns the same user_status layout as
                        // GetUserStatusCallback and is unpacked the same way.
                        if (int.Parse(dictionary.GetSafeValue<object>("is_end_tutorial").ToString()) == 1)
                        {
                            Dictionary<string, object> dictionary1 = (dictionary.GetSafeValue<object>("user_status") as List<Dictionary<string, object>>)[0];
                            this.areaID = int.Parse(dictionary1.GetSafeValue<object>("area_id").ToString());
                            this.use_deck = int.Parse(dictionary1.GetSafeValue<object>("use_deck").ToString());
                            this.deck1 = dictionary1.GetSafeValue<object>("deck1").ToString();
                            this.deck2 = dictionary1.GetSafeValue<object>("deck2").ToString();
                            this.deck3 = dictionary1.GetSafeValue<object>("deck3").ToString();
                            this.deck4 = dictionary1.GetSafeValue<object>("deck4").ToString();
                            this.deck5 = dictionary1.GetSafeValue<object>("deck5").ToString();
                            this.leader_monster = dictionary1.GetSafeValue<object>("leader_monster").ToString();
                            this.monster_list_picture_books = dictionary1.GetSafeValue<object>("monster_list_picture_books").ToString();
                            this.monster_list_have = dictionary1.GetSafeValue<object>("monster_list_have").ToString();
                            dictionary1.Remove("area_id");
                            dictionary1.Remove("use_deck");
                            dictionary1.Remove("deck1");
                            dictionary1.Remove("deck2");
                            dictionary1.Remove("deck3");
                            dictionary1.Remove("deck4");
                            dictionary1.Remove("deck5");
                            dictionary1.Remove("leader_monster");
                            dictionary1.Remove("monster_list_picture_books");
                            dictionary1.Remove("monster_list_have");
                            UserData.SetUserDataWithDictonary(dictionary1, true);
                        }
                        else
                        {
                            Dictionary<string, object> dictionary1 = (dictionary.GetSafeValue<object>("user_registration") as List<Dictionary<string, object>>)[0];
                            UserData.SetUserDataWithDictonary(dictionary1, true);
                        }
                        SaveUser.Single.SaveOnly();
                        UserData.LockUserDataInitialize = true;
                    }
                    // Raised after any parsed response, including one with a nonzero error_code,
                    // but not after a transport error.
                    this.set_JsonReader_flag = true;
                }
                else
                    ErrorCodeCheck.instance.DrawPopUp(this.error_code, ref this.userRegistrationGetApi);
            }
        }
        else
        {
            this.errorcode_request = -1;
            this.CallErrorPopup();
        }
        this.id_apiflag = true;
    }

    /// <summary>
    /// Stores the new tutorial id, step and text from the response; on success it also clears
    /// isRegisterTutorial and asks Update for the next state.
    /// </summary>
    public void RegisterTutorialCallback(bool result, object obj)
    {
        UnityEngine.Debug.Log("RegisterTutorialCallBack");
        if (result)
        {
            LitJson.JsonReader jsonReader = new LitJson.JsonReader((obj as WWW).text);
            while (jsonReader.Read())
            {
                string key = jsonReader.Value == null ? string.Empty : jsonReader.Value.ToString();
                if (key.Equals("error_code"))
                {
                    jsonReader.Read();
                    this.error_code = int.Parse(jsonReader.Value.ToString());
                }
                if (key.Equals("error_text"))
                {
                    jsonReader.Read();
                    // A non-empty error_text ends the walk, so keys after it are not read.
                    if (!string.IsNullOrEmpty(jsonReader.Value.ToString()))
                    {
                        this.error_text = jsonReader.Value.ToString();
                        UnityEngine.Debug.Log(this.error_text);
                        break;
                    }
                }
                if (key.Equals("id"))
                {
                    jsonReader.Read();
                    // Persisted at once so the next launch finds a positive tutorial id and takes
                    // the registration status path.
                    UserData.TutorialID = long.Parse(jsonReader.Value.ToString());
                    SaveUser.TutorialId = UserData.TutorialID.ToString();
                }
                if (key.Equals("tutorial_num"))
                {
                    jsonReader.Read();
                    UserData.TutorialNum = long.Parse(jsonReader.Value.ToString());
                }
                if (key.Equals("tutorial_text"))
                {
                    jsonReader.Read();
                    UserData.TutorialText = jsonReader.Value.ToString();
                }
            }
            if (this.error_code != 0)
            {
                this.errorcode_request = -2;
                ErrorCodeCheck.instance.DrawPopUp(this.error_code, ref this.registerTutorialApi);
            }
            else
            {
                this.set_JsonReader_flag = true;
                this.isRegisterTutorial = false;
                UnityEngine.Debug.Log(this.set_JsonReader_flag);
            }
        }
        else
        {
            this.errorcode_request = -1;
            ErrorCodeCheck.instance.DrawPopUp(-1, ref this.registerTutorialApi);
        }
        this.id_apiflag = true;
        UnityEngine.Debug.Log(this.id_apiflag);
        // id_apiflag was just set, so only set_JsonReader_flag decides; for example a response
        // with error_code 0 leads to setTutorialflag and, on the next frame, USER_AGREEMENT for a
        // first game.
        if (!this.id_apiflag || !this.set_JsonReader_flag)
            return;
        this.setTutorialflag = true;
    }

    /// <summary>
    /// After a social login, either asks whether to restore linked data, when is_change is 1, or
    /// stores the token and tutorial info and continues as if Start were pressed.
    /// </summary>
    public void LoginFacebookCallBack(bool result, object obj)
    {
        bool versionChanged = false;
        Rensaren.Debugger.PushLog("LoginFacebookCallBack :: result = " + result);
        if (result)
        {
            using (WWW aWWW = obj as WWW)
            {
                if (string.IsNullOrEmpty(aWWW.error))
                {
                    Dictionary<string, object> dictionary = LitJsonMapper.ToDictionary(aWWW.text);
                    int loginErrorCode = int.Parse(dictionary.GetSafeValue<object>("error_code").ToString());
                    string loginErrorText = dictionary.GetSafeValue<object>("error_text").ToString();
                    if (loginErrorCode != 0)
                        ErrorCodeCheck.instance.DrawPopUp(loginErrorCode, ref this.login_Facebook);
                    else
                    {
                        if (int.Parse(dictionary.GetSafeValue<object>("is_change").ToString()) == 1)
                            this.isAccountChange = true;
                        else
                        {
                            this.isAccountChange = false;
                            int isEndTutorial = int.Parse(dictionary.GetSafeValue<object>("is_end_tutorial").ToString());
                            // The token is replaced only on the no-change path; the account change
                            // callback sets it later otherwise.
                            SaveUser.Token = dictionary.GetSafeValue<object>("token").ToString();
                            if (isEndTutorial == 0)
                            {
                                Rensaren.Debugger.PushLog("user_registration");
                                List<Dictionary<string, object>> safeValue = dictionary.GetSafeValue<object>("user_registration") as List<Dictionary<string, object>>;
                                Rensaren.Debugger.PushLog("id");
                                UserData.TutorialID = long.Parse(safeValue[0].GetSafeValue<object>("id").ToString());
                                SaveUser.TutorialId = UserData.TutorialID.ToString();
                                Rensaren.Debugger.PushLog("サーバから来たVer情報をintへ変換しローカルバージョンと比較 : " + safeValue[0].GetSafeValue<object>("app_version").ToString());
                                // Joins the first three dot-separated parts as digits, so "1.2.3"
                                // becomes 123; both versions need at least three parts.
                                string[] serverVerParts = safeValue[0].GetSafeValue<object>("app_version").ToString().Split('.');
                                int serverVer = int.Parse(serverVerParts[0] + serverVerParts[1] + serverVerParts[2]);
                                string[] localVerParts = VersionCheckManager.now_version.Split('.');
                                // A version mismatch clears the local tutorial step and text and
                                // sets versionChanged. That flag is what triggers the tutorial
                                // update request further down.
                                if (serverVer != int.Parse(localVerParts[0] + localVerParts[1] + localVerParts[2]))
                                {
                                    UserData.TutorialNum = 0L;
                                    UserData.TutorialText = string.Empty;
                                    versionChanged = true;
                                }
                                Rensaren.Debugger.PushLog("app_type : " + safeValue[0].GetSafeValue<object>("app_type").ToString());
                                string appTypeText = safeValue[0].GetSafeValue<object>("app_type").ToString();
                                // An empty app_type from the server counts as 0.
                                if (string.IsNullOrEmpty(appTypeText))
                                    appTypeText = 0.ToString();
                                int serverAppType = int.Parse(appTypeText);
                                int appType = 0;
                                // The expected app type is fixed at 0, the same value every
                                // request here sends as "app_type". Any other stored type resets
                                // the local tutorial progress, but unlike the version check it
                                // does not set versionChanged.
                                if (appType != serverAppType)
                                {
                                    Rensaren.Debugger.PushLog("not type : " + appType);
                                    UserData.TutorialNum = 0L;
                                    UserData.TutorialText = string.Empty;
                                }
                            }
                        }
                        Rensaren.Debugger.PushLog("チュートリアルのリセット" + versionChanged);
                        // Started without waiting, so the tutorial update runs alongside what
                        // follows and also sets id_apiflag when it returns.
                        if (versionChanged)
                            this.StartCoroutine(this.TutorialUpdateApi());
                        Rensaren.Debugger.PushLog("チュートリアルのリセット");
                        if (!this.isAccountChange)
                        {
                            Rensaren.Debugger.PushLog("!isAccountChange");
                            // decideFlg recomputes the id flags and buttons from the saved ids
                            // before BtnStart runs, so isRegisterTutorial reflects this login's
                            // results.
                            this.decideFlg();
                            this.DiscButtonMessage("BtnStart");
                            SaveUser.FacebookID = SNSFB_SDK.user.id;
                            SaveUser.Single.SaveOnly();
                        }
                        else
                        {
                            Rensaren.Debugger.PushLog("データ復元確認PopUp");
                            // The restore question is asked only when no other popup is open;
                            // PopButtonYes or PopButtonNo handle its answer.
                            if (this.popup == null)
                                this.popup = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 17, facebook_data_restore);
                        }
                    }
                }
                else
                    ErrorCodeCheck.instance.DrawPopUp(-1, ref this.login_Facebook);
            }
        }
        else
            ErrorCodeCheck.instance.DrawPopUp(-1, ref this.login_Facebook);
        this.id_apiflag = true;
    }

    /// <summary>
    /// Applies the data the server moved to this social account, then marks the agreement accepted
    /// and saves the link, so the next Update choice skips the agreement screen.
    /// </summary>
    public void FacebookAccountChangeCallBack(bool result, object obj)
    {
        Rensaren.Debugger.PushLog("FacebookAccountChangeCallback");
        if (result)
        {
            using (WWW aWWW = obj as WWW)
            {
                if (string.IsNullOrEmpty(aWWW.error))
                {
                    Dictionary<string, object> dictionary = LitJsonMapper.ToDictionary(aWWW.text);
                    this.facebook_account_cange_error_code = int.Parse(dictionary.GetSafeValue<object>("error_code").ToString());
                    this.facebook_account_cange_error_text = dictionary.GetSafeValue<object>("error_text").ToString();
                    if (this.facebook_account_cange_error_code != 0)
                    {
                        ErrorCodeCheck.instance.DrawPopUp(this.facebook_account_cange_error_code, ref this.login_Facebook_AccountChange);
                        UnityEngine.Debug.Log("error_code : " + this.facebook_account_cange_error_code);
                    }
                    else
                    {
                        int isEndTutorial = int.Parse(dictionary.GetSafeValue<object>("is_end_tutorial").ToString());
                        object safeValue = dictionary.GetSafeValue<object>(nameof (token));
                        // The token is optional in this response; an absent one keeps the saved
                        // token.
                        if (safeValue != null)
                            SaveUser.Token = safeValue.ToString();
                        else
                            UnityEngine.Debug.Log("Token is null");
                        UnityEngine.Debug.Log("is_end_tutorial : " + isEndTutorial);
                        // A tutorial still in progress gets its registration record; a finished
                        // one gets the user_status record unpacked like the other status
                        // callbacks.
                        if (isEndTutorial == 0)
                        {
                            Dictionary<string, object> dictionary1 = (dictionary.GetSafeValue<object>("user_registration") as List<Dictionary<string, object>>)[0];
                            if (dictionary1 != null && dictionary1.Count > 0)
                            {
                                UserData.SetUserDataWithDictonary(dictionary1, true);
                                UserData.RecoverStamina();
                            }
                        }
                        else
                        {
                            Dictionary<string, object> dictionary1 = (dictionary.GetSafeValue<object>("user_status") as List<Dictionary<string, object>>)[0];
                            if (dictionary1 != null && dictionary1.Count > 0)
                            {
                                Rensaren.Debugger.PushLog("=====title fbdata restore=====");
                                this.areaID = int.Parse(dictionary1.GetSafeValue<object>("area_id").ToString());
                                this.use_deck = int.Parse(dictionary1.GetSafeValue<object>("use_deck").ToString());
                                this.deck1 = dictionary1.GetSafeValue<object>("deck1").ToString();
                                this.deck2 = dictionary1.GetSafeValue<object>("deck2").ToString();
                                this.deck3 = dictionary1.GetSafeValue<object>("deck3").ToString();
                                this.deck4 = dictionary1.GetSafeValue<object>("deck4").ToString();
                                this.deck5 = dictionary1.GetSafeValue<object>("deck5").ToString();
                                this.leader_monster = dictionary1.GetSafeValue<object>("leader_monster").ToString();
                                this.monster_list_picture_books = dictionary1.GetSafeValue<object>("monster_list_picture_books").ToString();
                                this.monster_list_have = dictionary1.GetSafeValue<object>("monster_list_have").ToString();
                                dictionary1.Remove("area_id");
                                dictionary1.Remove("use_deck");
                                dictionary1.Remove("deck1");
                                dictionary1.Remove("deck2");
                                dictionary1.Remove("deck3");
                                dictionary1.Remove("deck4");
                                dictionary1.Remove("deck5");
                                dictionary1.Remove("leader_monster");
                                dictionary1.Remove("monster_list_picture_books");
                                dictionary1.Remove("monster_list_have");
                                UserData.SetUserDataWithDictonary(dictionary1, true);
                                UserData.RecoverStamina();
                                // Setting SaveUser.TutorialId to empty means later id checks treat
                                // the tutorial id as absent, since it no longer parses to a
                                // positive number.
                                UserData.TutorialNum = 100L;
                                UserData.TutorialText = string.Empty;
                                SaveUser.TutorialId = string.Empty;
                            }
                        }
                        this.isFirstGame = false;
                        SaveUser.IsUserAgreement = true;
                        UserData.LockUserDataInitialize = true;
                        SaveUser.FacebookID = SNSFB_SDK.user.id;
                        SaveUser.Single.SaveOnly();
                    }
                }
                else
                    ErrorCodeCheck.instance.DrawPopUp(-1, ref this.login_Facebook_AccountChange);
            }
        }
        else
            ErrorCodeCheck.instance.DrawPopUp(-1, ref this.login_Facebook_AccountChange);
        this.id_apiflag = true;
    }

    /// <summary>
    /// Sends the local tutorial step and text, which a version mismatch in LoginFacebookCallBack
    /// has just reset to 0 and empty; here tutorial_num goes out as a string.
    /// </summary>
    private IEnumerator TutorialUpdateApi()
    {
        this.id_apiflag = false;
        ((protectWeb.PWWebConnectBase) this.tutorialUpdateApi).Init(Constants.URLs.API.user_registration_update_url);
        this.tutorialUpdateApi.AddCallBack(new protectWeb.PWEventDelegate((MonoBehaviour) this, "TutorialUpdateApiCallBack"));
        ((protectWeb.PWWebConnectBase) this.tutorialUpdateApi).AddForm("registration_id", UserData.TutorialID.ToString());
        LitJson.JsonData jsonData = new LitJson.JsonData();
        int appType = 0;
        jsonData["app_type"] = (LitJson.JsonData) appType.ToString();
        jsonData["app_version"] = (LitJson.JsonData) VersionCheckManager.now_version;
        jsonData["tutorial_num"] = (LitJson.JsonData) UserData.TutorialNum.ToString();
        jsonData["tutorial_text"] = (LitJson.JsonData) UserData.TutorialText;
        ((protectWeb.PWWebConnectBase) this.tutorialUpdateApi).AddForm("user_data", jsonData.ToJson());
        if (!string.IsNullOrEmpty(SaveUser.Token))
            ((protectWeb.PWWebConnectBase) this.tutorialUpdateApi).AddForm(nameof (token), SaveUser.Token);
        ((protectWeb.PWWebConnectBase) this.tutorialUpdateApi).Connect();
        while (!this.id_apiflag)
            yield return 0;
    }

    /// <summary>
    /// Updates the tutorial id, step and text only when the values parse or are non-empty, so a
    /// partial response keeps the rest of the local values.
    /// </summary>
    public void TutorialUpdateApiCallBack(bool result, object obj)
    {
        Rensaren.Debugger.PushLog("Tutorial Update Api callback calling.");
        if (result)
        {
            LitJson.JsonReader jsonReader = new LitJson.JsonReader((obj as WWW).text);
            while (jsonReader.Read())
            {
                string key = jsonReader.Value == null ? string.Empty : jsonReader.Value.ToString();
                if (key.Equals("error_code"))
                {
                    jsonReader.Read();
                    this.error_code = int.Parse(jsonReader.Value.ToString());
                }
                if (key.Equals("error_text"))
                {
                    jsonReader.Read();
                    this.error_text = jsonReader.Value.ToString();
                }
                if (key.Equals("id"))
                {
                    jsonReader.Read();
                    string s = jsonReader.Value.ToString();
                    long result1 = 0;
                    if (long.TryParse(s, out result1))
                    {
                        UserData.TutorialID = result1;
                        SaveUser.TutorialId = jsonReader.Value.ToString();
                    }
                }
                if (key.Equals("tutorial_num"))
                {
                    jsonReader.Read();
                    string s = jsonReader.Value.ToString();
                    long result2 = 0;
                    if (long.TryParse(s, out result2))
                        UserData.TutorialNum = result2;
                }
                if (key.Equals("tutorial_text"))
                {
                    jsonReader.Read();
                    if (!string.IsNullOrEmpty(jsonReader.Value.ToString()))
                        UserData.TutorialText = jsonReader.Value.ToString();
                }
            }
            // Either a nonzero code or any non-empty error text counts as a failure and shows the
            // tutorial_reaset_error popup.
            if (this.error_code != 0 || !string.IsNullOrEmpty(this.error_text))
            {
                Rensaren.Debugger.PushLog("TutorialUpdateError :: " + this.error_text);
                this.CallErrorPopup(tutorial_reaset_error);
            }
            else
            {
                Rensaren.Debugger.PushLog("TutorialUpdateError :: " + this.error_text);
                this.isFinishTutorialUpdate = true;
            }
        }
        else if (this.popup == null)
            this.CallErrorPopup(tutorial_reaset_error);
        this.id_apiflag = true;
    }

    /// <summary>
    /// Only the two named ids open a popup; any other id, including the default 0, returns without
    /// one.
    /// </summary>
    public void CallErrorPopup(int id = 0)
    {
        if (id == horo_getlast_error)
        {
            this.popup = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 11, id);
        }
        else
        {
            if (id != tutorial_reaset_error)
                return;
            this.popup = PopUPManager.Single.CreateWindow(this.gameObject, this.gameObject, 11, id);
        }
    }

    /// <summary>
    /// Repeats Init's id checks without making requests, then sets the Start label and the login
    /// and restore buttons from the social session.
    /// </summary>
    public void decideFlg()
    {
        Rensaren.Debugger.PushLog("Title Manager Decide.");
        this.isFirstGame = !SaveUser.IsUserAgreement;
        this.errorcode_request = 0;
        UnityEngine.Debug.Log("TutorialId : " + SaveUser.TutorialId + " UserId : " + SaveUser.UserId);
        bool isOK = false;
        long parsedTutorialId = 0;
        long.TryParse(SaveUser.TutorialId, out parsedTutorialId);
        if (0 < parsedTutorialId)
        {
            long tutorialId = 0;
            isOK = long.TryParse(SaveUser.TutorialId, out tutorialId);
            if (isOK)
                UserData.TutorialID = tutorialId;
            else
                UserData.TutorialID = 0L;
            this.isFlagtuId = true;
        }
        else
            this.isFlagtuId = false;
        long parsedUserId = 0;
        long.TryParse(SaveUser.UserId, out parsedUserId);
        if (0 < parsedUserId)
            this.isFlagusId = true;
        else
            this.isFlagusId = false;
        UnityEngine.Debug.Log("Title Manager switching");
        if (this.isFlagusId)
            this.isGetUserStatus = true;
        else
        {
            this.isGetUserStatus = false;
            if (this.isFlagtuId)
                this.isGetRegisterStatus = true;
            else
                this.isGetRegisterStatus = false;
        }
        // This only ever raises isRegisterTutorial; it is cleared in RegisterTutorialCallback.
        if (!this.isGetUserStatus && !this.isGetRegisterStatus)
            this.isRegisterTutorial = true;
        // With a live session Start reads as start and login and restore are hidden; without one
        // it reads as login and both buttons show.
        if (Rensaren.Singleton<SNSFacebookManager>.Instance.isSessionValid)
        {
            UnityEngine.Debug.Log("Facebook Manager is SessionValid. " + Rensaren.Singleton<SNSFacebookManager>.Instance.isSessionValid);
            this.labelStart.text = Localization.Localize("Button_start");
            this.objFaceBookLoginBtn.SetActive(false);
            this.objRestore.SetActive(false);
        }
        else
        {
            UnityEngine.Debug.Log("Facebook Manager is SessionValid. " + Rensaren.Singleton<SNSFacebookManager>.Instance.isSessionValid);
            this.labelStart.text = Localization.Localize("Button_login");
            this.objFaceBookLoginBtn.SetActive(true);
            this.objRestore.SetActive(true);
        }
    }

    /// <summary>
    /// Pushes the values kept from the status responses into UserData once tables and bundles are
    /// loaded; empty strings and area 0 are skipped.
    /// </summary>
    private void SettingFromDownLoadTable()
    {
        TableGenerator.single.GenerateTable<TableEventStage>();
        if (this.areaID != 0)
            UserData.SetProgressingAreaIDAndConversion(this.areaID);
        if (UserData.myParty == null)
            UserData.myParty = new PartyUnits();
        if (!string.IsNullOrEmpty(this.monster_list_have))
            UserData.ReRegistationMonsterBoxFromAPI(this.monster_list_have);
        // Maps deck numbers 1 to 5 onto indexes 0 to 4, so use_deck 3 gives index 2; any other
        // value, such as 0, gives index 1.
        if (this.use_deck >= 1 && this.use_deck <= 5)
            UserData.myParty.deckIndex = this.use_deck - 1;
        else
            UserData.myParty.deckIndex = 1;
        // Each deck string fills the party slot matching its number, deck1 going to slot 0.
        if (!string.IsNullOrEmpty(this.deck1))
            UserData.ReRegistationPartyMemberFromAPI(this.deck1, 0);
        if (!string.IsNullOrEmpty(this.deck2))
            UserData.ReRegistationPartyMemberFromAPI(this.deck2, 1);
        if (!string.IsNullOrEmpty(this.deck3))
            UserData.ReRegistationPartyMemberFromAPI(this.deck3, 2);
        if (!string.IsNullOrEmpty(this.deck4))
            UserData.ReRegistationPartyMemberFromAPI(this.deck4, 3);
        if (!string.IsNullOrEmpty(this.deck5))
            UserData.ReRegistationPartyMemberFromAPI(this.deck5, 4);
        if (!string.IsNullOrEmpty(this.leader_monster))
            UserData.ReRegistationLeaderFromAPI(this.leader_monster);
        if (string.IsNullOrEmpty(this.monster_list_picture_books))
            return;
        // Only the first row of the converted list is used, and it replaces the picture book list
        // completely.
        int[] numArray = UserData.ConvertIntArrayList(this.monster_list_picture_books)[0];
        UserData.myPictureBookList.Clear();
        for (int index = 0; index < numArray.Length; ++index)
            UserData.myPictureBookList.Add(numArray[index]);
    }

    /// <summary>
    /// Returns the enum's position: START is 0 and NONE, declared after MAX, is 7.
    /// </summary>
    public int GetState() => (int) this.state;

    /// <summary>
    /// MAX sits before NONE, so NONE falls outside the counted states.
    /// </summary>
    private enum ST
    {
        START,
        USER_AGREEMENT,
        DATA_CHECK,
        DATA_DOWNLOAD,
        FACEBOOK_LOGIN,
        DATA_RESTORE,
        MAX,
        NONE,
    }

    /// <summary>
    /// The first word tells which confirmation was answered, YES from BtnAgree and NO from
    /// BtnDisagree; the second tells whether the user chose yes or no.
    /// </summary>
    private enum AGREEMENT_POPUP_ID
    {
        NONE,
        YES_YES,
        YES_NO,
        NO_YES,
        NO_NO,
    }
}
