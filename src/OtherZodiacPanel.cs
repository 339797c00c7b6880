/*
 * Runs a twelve-button horoscope panel. Init maps the player's stored constellation index to an
 * enum and checks SaveUser.IsDivination to choose between a reveal animation and the normal view;
 * when no divination has been recorded it also sends the horoscope_update request. Update calls
 * whichever handler SetUpdateAction last stored and advances a shared timer, which each handler
 * resets on its first frame through isFirst. The reveal runs Update_Wait, then Update_0, then
 * Update_1; ButtonUnLock or SkipEffect then installs Update_Normal. Callback parses the server's
 * JSON and either records the divination or shows an error popup.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using protectWeb;

public class OtherZodiacPanel : UISubController
{
    private PWWebConnect horoscope_update;
    private string error_text = string.Empty;
    private int error_code;

    /// <summary>
    /// In the normal view, index i shows rank i + 1. During the FortuneA/B tutorials it shows
    /// constellation enum i instead. myID (user_rankID - 1) indexes into this array.
    /// </summary>
    public ZodiacButton[] zodiacBtn = new ZodiacButton[12];
    public GameObject objTitleLogo;
    public GameObject objMainZodiac;
    public GameObject objBtnBack;
    public GameObject objSkipButton;

    private DivinationLibrary divLib;

    private bool _calledFromMenuHome = false;
    public bool calledFromMenuHome
    {
        set { _calledFromMenuHome = value; }
        get { return _calledFromMenuHome; }
    }

    /// <summary>
    /// Starts at NULL; Init and CallSelectWindow overwrite it and then pass it to
    /// SOLNERENDivination.SetBirthday.
    /// </summary>
    private SOLNERENDivination.CONSTELLATION keepID = SOLNERENDivination.CONSTELLATION.NULL;
    private bool title_flag = false;

    private bool isCallback = false;

    /// <summary>
    /// The first instance to run Awake claims this and loads the DivinationLibrary. Later instances
    /// skip that load, and OnDestroy clears the field only for the owner.
    /// </summary>
    private static OtherZodiacPanel single = null;
    public static OtherZodiacPanel Single
    {
        get
        {
            return single;
        }
    }

    /// <summary>
    /// Init sets this to 1 during t_FortuneA and to 0 otherwise. ZodiacButton.TapButton raises it
    /// to 2, and Update_Wait branches on its value.
    /// </summary>
    private int _tuto_flag = 0;
    public int tuto_Flag
    {
        set { _tuto_flag = value; }
        get { return _tuto_flag; }
    }
    private float timer = 0f;
    private int effectID = -1;
    private int myID = -1;

    /// <summary>
    /// True while the reveal animation is pending. Update_Normal and SkipEffect clear it.
    /// </summary>
    public static bool isEffectStart = false;

    void Awake()
    {
        // Only the first instance sets single and adds a DivinationLibrary. Every instance gets
        // its own PWWebConnect if none is assigned yet.
        Resources.UnloadUnusedAssets();
        if (single == null)
        {
            single = this;
            divLib = this.gameObject.AddComponent<DivinationLibrary>();
            divLib.Load();
        }
        if (horoscope_update == null)
        {
            this.gameObject.AddComponent<PWWebConnect>();
            horoscope_update = this.gameObject.GetComponent<PWWebConnect>();
        }
    }

    protected override void Setup()
    {
        // During the FortuneA/B tutorials, each button is labelled by casting its index to a
        // constellation and its effect is stopped. Otherwise it is labelled by rank i + 1. Setup
        // does not check t_FortuneC.
        for(int i = 0; i < zodiacBtn.Length; i++)
        {
            if(Tutorial.instance.IsCurrentTutorial("t_FortuneA") ||
                Tutorial.instance.IsCurrentTutorial("t_FortuneB"))
            {
                zodiacBtn[i].setButton((SOLNERENDivination.CONSTELLATION)i);
                zodiacBtn[i].StopEffect();
            }
            else
            {
                zodiacBtn[i].setButton(i + 1);
            }
        }
        objSkipButton.SetActive(false);
    }

    /// <summary>
    /// Hands the player's rank and constellation to the result controller before going back to
    /// MenuHome.
    /// </summary>
    private void TapBackButton()
    {
        HoroScopeResultController.setRank = SOLNERENDivination.user_rankID;
        HoroScopeResultController.consID = SOLNERENDivination.user_enumID;

        UIController.Instance.CallMenu("MenuHome", 0, false, false, true, false);
    }

    /// <summary>
    /// Sends the same horoscope_update request as HoroscopeUpdateAPI, but without that method's
    /// IsDivination and tutorial-finished check.
    /// </summary>
    private void PopButtonYes()
    {
        Debug.Log("horoscope_update api init.");
        Debug.Log("user_id" + UserData.UserID);
        Debug.Log("rank" + SOLNERENDivination.user_rankID);

        horoscope_update.Init(Constants.URLs.API.horoscope_update_url, false, false);
        horoscope_update.AddCallBack(new PWEventDelegate(this, "Callback"));
        horoscope_update.AddForm("user_id", UserData.UserID.ToString());
        // The token field is sent only when a non-empty token is saved.
        if (!string.IsNullOrEmpty(SaveUser.Token))
        {
            horoscope_update.AddForm("token", SaveUser.Token);
        }
        horoscope_update.AddForm("rank", SOLNERENDivination.user_rankID.ToString(), false);
        horoscope_update.Connect();
    }

    protected override bool isTutorial
    {
        get
        {
            return Tutorial.instance.IsCurrentTutorial("t_FortuneA") || 
                    Tutorial.instance.IsCurrentTutorial("t_FortuneB") || 
                    Tutorial.instance.IsCurrentTutorial("t_FortuneC");
        }
    }

    public bool isTutorialFlag
    {
        get { return isTutorial; }
    }

    private void SetColors(bool isAllWhite)
    {
        for (int i = 0; i < zodiacBtn.Length; i++)
        {
            if (isAllWhite)
            {
                zodiacBtn[i].SetMyColor(false);
            }
            else
            {
                zodiacBtn[i].SetMyColor(i == myID);
            }
        }
    }

    #region UI仕様
    /// <summary>
    /// Valid only once Init has set myID within 0..11. With user_rankID 0, myID is -1 and this
    /// indexing throws.
    /// </summary>
    public GameObject my_zodiac
    {
        get
        {
            return zodiacBtn[myID].gameObject;
        }
    }
    #endregion

    public override void Init()
    {
        UIController.Instance.objHeaderFooter.SetActive(false);
        Debug.Log("Player Constellation is " + UserData.PlayerConstellation);
        // Maps stored index 0..11 to ARIES..PISCES in order, so 4 gives LEO. Any other value gives
        // NULL.
        switch (UserData.PlayerConstellation)
        {
            case 0:
                keepID = SOLNERENDivination.CONSTELLATION.ARIES;
                break;
            case 1:
                keepID = SOLNERENDivination.CONSTELLATION.TAURUS;
                break;
            case 2:
                keepID = SOLNERENDivination.CONSTELLATION.GEMINI;
                break;
            case 3:
                keepID = SOLNERENDivination.CONSTELLATION.CANCER;
                break;
            case 4:
                keepID = SOLNERENDivination.CONSTELLATION.LEO;
                break;
            case 5:
                keepID = SOLNERENDivination.CONSTELLATION.VIRGO;
                break;
            case 6:
                keepID = SOLNERENDivination.CONSTELLATION.LIBRA;
                break;
            case 7:
                keepID = SOLNERENDivination.CONSTELLATION.SCORPIO;
                break;
            case 8:
                keepID = SOLNERENDivination.CONSTELLATION.SAGITTARIUS;
                break;
            case 9:
                keepID = SOLNERENDivination.CONSTELLATION.CAPRICORN;
                break;
            case 10:
                keepID = SOLNERENDivination.CONSTELLATION.AQUARIUS;
                break;
            case 11:
                keepID = SOLNERENDivination.CONSTELLATION.PISCES;
                break;
            default:
                keepID = SOLNERENDivination.CONSTELLATION.NULL;
                break;
        }
        SOLNERENDivination.SetBirthday(keepID);

        Debug.Log(SaveUser.IsDivination);

        if (Tutorial.instance.IsCurrentTutorial("t_FortuneA"))
        {
            _tuto_flag = 1;
        }
        else
        {
            _tuto_flag = 0;
        }

        // If a divination is already recorded, the reveal is skipped. Otherwise the reveal is
        // flagged and the update request is sent; that request itself still requires all tutorials
        // to be finished.
        if (SaveUser.IsDivination)
        {
            isEffectStart = false;
        }
        else
        {
            isEffectStart = true;
            HoroscopeUpdateAPI();
        }

        StopAllZodButtonEffect();
        // Ranks count from 1 and the array from 0, so rank 1 is index 0.
        myID = SOLNERENDivination.user_rankID - 1;

        objTitleLogo.SetActive(true);

        // During the reveal every button stays white. Otherwise only the player's own rank index
        // is highlighted.
        SetColors(isEffectStart);
        foreach (ZodiacButton i in zodiacBtn)
        {
            i.GetComponent<UIButton>().isEnabled = true;
            i.PlayEffectAppeal();
        }

        if (isEffectStart)
        {
            objMainZodiac.SetActive(false);
            objTitleLogo.SetActive(true);
            // With twelve buttons this is 10. Update_0 counts down from 10 to 1, and Update_1 then
            // handles indices 0 and 11.
            effectID = zodiacBtn.Length - 2;
            SetUpdateAction(Update_Wait);
            // Update_Wait will not move on until a TitleTouch message sets this true.
            title_flag = false;
        }
        else
        {
            objTitleLogo.SetActive(false);
            objMainZodiac.SetActive(true);
            SetUpdateAction(Update_Normal);
            SetAllZodButtonAlpha(1f);
            SetAllZodButtonScale(1f);
            title_flag = true;
        }
        Debug.Log("_tuto_flag" + tuto_Flag);
        Debug.Log("title_flag " + title_flag);

        // The back button appears only when the panel was opened from the home menu and every
        // tutorial is finished.
        if (calledFromMenuHome && Tutorial.instance.IsEndTutorialAll())
        {
            objBtnBack.SetActive(true);
        }
        else
        {
            objBtnBack.SetActive(false);
        }
    }

    private void HoroscopeUpdateAPI()
    {
        if (!SaveUser.IsDivination && Tutorial.instance.IsEndTutorialAll())
        {
            Debug.Log("horoscope_update api init.");
            Debug.Log("user_id" + UserData.UserID);
            Debug.Log("rank" + SOLNERENDivination.user_rankID);

            horoscope_update.Init(Constants.URLs.API.horoscope_update_url, false, false);
            horoscope_update.AddCallBack(new PWEventDelegate(this, "Callback"));
            horoscope_update.AddForm("user_id", UserData.UserID.ToString());
            if (!string.IsNullOrEmpty(SaveUser.Token))
            {
                horoscope_update.AddForm("token", SaveUser.Token);
            }
            horoscope_update.AddForm("rank", SOLNERENDivination.user_rankID.ToString(), false);
            horoscope_update.Connect();
        }
    }

    private Action update;

    /// <summary>
    /// All three branches call the stored handler, if there is one, and then add this frame's delta
    /// to timer. So a new handler sees timer at 0 on its first frame. The first two branches also
    /// log the handler's method name.
    /// </summary>
    private void Update()
    {
        if (isCallback)
        {
            Debug.Log(update.Method.Name);
            if (update != null)
            {
                update();
            }
            timer += Time.deltaTime;
        }
        else if (!Tutorial.instance.IsEndTutorialAll())
        {
            Debug.Log(update.Method.Name);
            if (update != null)
            {
                update();
            }
            timer += Time.deltaTime;
        }
        else
        {
            if (update != null)
            {
                update();
            }
            timer += Time.deltaTime;
        }
    }

    private bool isFirst = false;
    private const float WAIT_TIME = 0.5f;
    /// <summary>
    /// On its first frame this hides every button. It then waits until at least 0.5 s have passed
    /// and the title has been tapped.
    /// </summary>
    private void Update_Wait()
    {
        if (isFirst)
        {
            Debug.Log("Update_Wait");
            SetAllZodButtonAlpha(0f);
            SetAllZodButtonScale(0f);
            timer = 0f;
            isFirst = false;
        }

        //表示〜待機時間
        if (timer >= WAIT_TIME && title_flag)
        {
            // With flag 1, all buttons are shown and stamped at once. The handler is not switched,
            // so this repeats every frame until a tap changes the flag.
            if (_tuto_flag == 1)
            {
                objMainZodiac.SetActive(true);
                for (int i = 0; i < zodiacBtn.Length; i++)
                {
                    zodiacBtn[i].alpha = 1f;
                    zodiacBtn[i].scale = 1f;
                    zodiacBtn[i].PlayEffectStamp();
                }
                objTitleLogo.SetActive(false);
            }
            else if (_tuto_flag == 2)
            {
                // With flag 2, the buttons are relabelled by rank before the staggered reveal
                // starts in Update_0.
                for (int i = 0; i < zodiacBtn.Length; i++)
                {
                    zodiacBtn[i].setButton(i + 1);
                    zodiacBtn[i].alpha = 4;
                    zodiacBtn[i].scale = 0f;
                }
                objMainZodiac.SetActive(true);
                objTitleLogo.SetActive(false);
                SetUpdateAction(Update_0);
            }
            else
            {
                objMainZodiac.SetActive(true);
                objTitleLogo.SetActive(false);
                SetUpdateAction(Update_0);
            }
        }
    }

    private const float FADE_TIME_STEP0 = 0.5f;
    /// <summary>
    /// On its first frame this shows the skip button and turns off every collider, so no button can
    /// be tapped mid-animation. Each button then scales from 4 to 1 and fades in over 0.5 s. Ten
    /// buttons at 0.5 s each take about 5 s.
    /// </summary>
    private void Update_0()
    {
        if (isFirst)
        {
            Debug.Log("Update_0");
            objSkipButton.SetActive(true);
            timer = 0f;
            isFirst = false;
            foreach (ZodiacButton i in zodiacBtn)
            {
                i.GetComponent<BoxCollider>().enabled = false;
            }
        }

        // timer / 0.5 can pass 1 in the frame that crosses the limit, so the exact end values are
        // set below.
        float t = MathEX.Inter2nd_eaceOut(timer / FADE_TIME_STEP0);
        zodiacBtn[effectID].scale = Mathf.Lerp(4f, 1f, t);
        zodiacBtn[effectID].alpha = Mathf.Lerp(0f, 1f, t);

        if (timer >= FADE_TIME_STEP0)
        {
            zodiacBtn[effectID].alpha = 1f;
            zodiacBtn[effectID].scale = 1f;
            zodiacBtn[effectID].PlayEffectStamp();

            // Index 1 is the last one counted down. Indices 0 and 11 are left for Update_1.
            if (effectID == 1)
            {
                SetUpdateAction(Update_1);
            }
            else
            {
                effectID--;
                timer = 0f;
            }
        }
    }

    private const float FADE_TIME_STEP1 = 1.0f;
    /// <summary>
    /// Fades in the first and last buttons together over 1 s.
    /// </summary>
    private void Update_1()
    {
        if (isFirst)
        {
            Debug.Log("Update_1");
            timer = 0f;
            isFirst = false;
        }
        
        int id_0 = 0;
        int id_1 = zodiacBtn.Length - 1;
        float t = MathEX.Inter2nd_eaceOut(timer / FADE_TIME_STEP1);
        zodiacBtn[id_0].alpha = Mathf.Lerp(0f, 1f, t);
        zodiacBtn[id_0].scale = Mathf.Lerp(4f, 1f, t);

        zodiacBtn[id_1].alpha = Mathf.Lerp(0f, 1f, t);
        zodiacBtn[id_1].scale = Mathf.Lerp(4f, 1f, t);

        // Once 1 s has passed, this ends the t_FortuneA tutorial if it is current and restores the
        // highlight colours. The handler stays installed, so this repeats each frame until
        // SetUpdateAction is called again.
        if (timer >= FADE_TIME_STEP1)
        {
            if ( Tutorial.instance.IsCurrentTutorial("t_FortuneA") )
            {
                Tutorial.instance.TutorialEnd(null);
            }
            SetColors(false);
        }
    }

    //ポップアップが閉じる前に呼び出しされます
    private void ClosePopUp()
    {
        Debug.Log("Close Pop Up");

        // Does nothing outside the t_FortuneC tutorial.
        if (Tutorial.instance.IsCurrentTutorial("t_FortuneC"))
        {
            ButtonUnLock();
            objSkipButton.SetActive(false);
        }
    }

    //ボタンを元に戻す
    private void ButtonUnLock()
    {
        Debug.Log(Tutorial.instance.currentTutorial);
        // In t_FortuneC, only the player's own rank gets its collider back; every other button is
        // disabled and its star overlay hidden. Otherwise all colliders return and only the own
        // rank's overlay is hidden.
        if (Tutorial.instance.currentTutorial == "t_FortuneC")
        {
            foreach (ZodiacButton i in zodiacBtn)
            {
                if (i.rank == SOLNERENDivination.user_rankID)
                {
                    i.GetComponent<BoxCollider>().enabled = true;
                }
                else
                {
                    i.GetComponent<UIButton>().isEnabled = false;
                    i.zodiacAdd.enabled = false;
                }
            }
        }
        else
        {
            foreach (ZodiacButton i in zodiacBtn)
            {
                if (i.rank == SOLNERENDivination.user_rankID)
                {
                    i.zodiacAdd.enabled = false;
                }
                i.GetComponent<BoxCollider>().enabled = true;
            }
        }

        // The two end buttons are forced to their final look, in case Update_1 had not finished
        // its fade.
        int id_0 = 0;
        int id_1 = zodiacBtn.Length - 1;
        zodiacBtn[id_0].alpha = 1f;
        zodiacBtn[id_0].scale = 1f;
        zodiacBtn[id_0].PlayEffectStamp();

        zodiacBtn[id_1].alpha = 1f;
        zodiacBtn[id_1].scale = 1f;
        zodiacBtn[id_1].PlayEffectStamp();

        if (!isTutorialFlag)
        {
            objBtnBack.SetActive(true);
        }
        SetUpdateAction(Update_Normal);
    }

    // 平常時
    private void Update_Normal()
    {
        if (isFirst)
        {
            SetAllZodButtonAlpha(1f);
            SetAllZodButtonScale(1f);
            timer = 0f;
            isFirst = false;
            isEffectStart = false;
            Debug.Log("Update_Normal_first frame");
            for (int i = 0; i < zodiacBtn.Length; i++)
            {
                if (i == myID)
                {
                    zodiacBtn[myID].PlayEffectAppeal();
                }
                else
                {
                    zodiacBtn[i].StopEffect();
                }
            }
            // In a tutorial, only the button matching the player's rank remains enabled.
            if (isTutorial)
            {
                foreach (ZodiacButton i in zodiacBtn)
                {
                    if (i.rank == SOLNERENDivination.user_rankID)
                    {
                        i.GetComponent<UIButton>().isEnabled = true;
                    }
                    else
                    {
                        i.GetComponent<UIButton>().isEnabled = false;
                        i.StopEffectAppeal();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resetting timer and isFirst here is what makes each handler's first-frame block run exactly
    /// once.
    /// </summary>
    private void SetUpdateAction(Action func)
    {
        update = func;
        timer = 0f;
        isFirst = true;
    }

    /// <summary>
    /// Null slots are skipped, as they are in the two helpers below.
    /// </summary>
    private void SetAllZodButtonAlpha(float alpha)
    {
        for (int i = 0; i < zodiacBtn.Length; i++)
        {
            if (zodiacBtn[i] != null)
            {
                zodiacBtn[i].alpha = alpha;
            }
        }
    }

    private void SetAllZodButtonScale(float scale)
    {
        for (int i = 0; i < zodiacBtn.Length; i++)
        {
            if (zodiacBtn[i] != null)
            {
                zodiacBtn[i].scale = scale;
            }
        }
    }

    private void StopAllZodButtonEffect()
    {
        for (int i = 0; i < zodiacBtn.Length; i++)
        {
            if (zodiacBtn[i] != null)
            {
                zodiacBtn[i].StopEffect();
            }
        }
    }

    public void SkipEffect()
    {
        // Ignored during the fortune tutorials. Otherwise it goes straight to the result panel for
        // the player's own rank.
        if (!isTutorial)
        {
            Rensaren.Debugger.PushLog("skip effect");
            HoroScopeResultController.setRank = SOLNERENDivination.user_rankID;
            SetUpdateAction(Update_Normal);
            isEffectStart = false;
            objBtnBack.SetActive(true);
            UIController.Instance.CallMenu("HoroscopeResultPanel", 0, false, false, true, false);
        }
    }

    public void CallSelectWindow(SOLNERENDivination.CONSTELLATION target)
    {
        keepID = target;
        SOLNERENDivination.SetBirthday(keepID);
    }

    /// <summary>
    /// Handles string messages from the disc buttons. BackButton also restores the header and
    /// footer that Init hid.
    /// </summary>
    public void DiscButtonMessage(string str)
    {
        if ("BackButton" == str)
        {
            UIController.Instance.CallMenu("MenuHome", 0, true, false, true, false);
            UIController.Instance.objHeaderFooter.SetActive(true);
            title_flag = false;
        }
        else if ("TitleTouch" == str)
        {
            Rensaren.Debugger.PushLog("title flg is true.");
            title_flag = true;
        }
        else if (str.Equals("SkipCollider"))
        {
            // Skipping is refused while any tutorial is active, not only the fortune ones.
            if (!Tutorial.instance.isTutorial)
            {
                SkipEffect();
            }
        }
    }

    public void OnDestroy()
    {
        if (single == this)
        {
            single = null;
        }
    }

    /// <summary>
    /// When result is false, the popup shows the error_code left from an earlier response, which is
    /// 0 if none has arrived. Disposing the WWW through using happens on every path, including the
    /// early return.
    /// </summary>
    public void Callback(bool result, object obj)
    {
        Debug.Log("horoscope_update API callback was called.");

        if (result)
        {
            using (WWW www = obj as WWW)
            {
                if (string.IsNullOrEmpty(www.error))
                {
                    Dictionary<string, object> jsonDict = LitJsonMapper.ToDictionary(www.text);

                    // int.Parse throws if error_code is not an integer string.
                    error_code = int.Parse(jsonDict.GetSafeValue("error_code").ToString());
                    error_text = jsonDict.GetSafeValue("error_text").ToString();

                    if (error_code != 0)
                    {
                        ErrorCodeCheck.instance.DrawPopUp(error_code, ref horoscope_update, false, false, true);
                        return;
                    }
                    else
                    {
                        // A zero error_code records the divination, so the next Init skips the
                        // reveal and request. It also sets isCallback.
                        SaveUser.IsDivination = true;
                        isCallback = true;
                    }
                }
                else
                {
                    ErrorCodeCheck.instance.DrawPopUp(-1, ref horoscope_update, false, false, true);
                }
            }
        }
        else
        {
            ErrorCodeCheck.instance.DrawPopUp(error_code, ref horoscope_update, false, false, true);
        }
    }
}
