/*
 * Runs the result sequence after an area clear as a step machine held in ClearStep, advanced one
 * step per MainLoop call from outside. Start locates scene objects, then positions, layers and
 * hides the result, level-up and stage-clear widgets. The first steps snapshot level and exp,
 * apply rewards through the common data object and post the clear, or a registration update, to
 * the server; ConnectEnd saves the returned status and opens the results. Later steps animate the
 * exp gauge level by level, show a level-up window, hand off to the drop-enemy view, optionally
 * show a stage-clear window, and finish when MainLoop returns 1.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using protectWeb;

/// <summary>
/// Expects scene objects named DropEnemyViewManager, _PositionData, _CommonData, _LoadedData and
/// the ClearResultObjects hierarchy to exist and be active when Start runs, because each is located
/// by GameObject.Find.
/// </summary>
public class ClearManager : MonoBehaviour
{
    /// <summary>
    /// Added in Awake and reused for every request this screen makes, including the resend in
    /// PopButtonYes, which relies on the request still being prepared in it.
    /// </summary>
    private PWWebConnect connect;   // 通信処理用

    private FieldAndBattle.PositionData m_PositionData;
    private FieldAndBattle.CommonData m_CommonData;
    private LoadedData m_LoadedData;

    /// <summary>
    /// Step values for ClearStep that MainLoop dispatches on. CLEAR_POST_DB_WAIT and
    /// CLEAR_POST_DB_FAIL have no case there, so MainLoop does nothing in them until ConnectEnd or
    /// PopButtonYes changes the step.
    /// </summary>
    private const int CLEAR_STEP_SET_DEFAULT = 0;
    private const int CLEAR_POST_DB_START = 1;
    private const int CLEAR_POST_DB_WAIT = 2;
    private const int CLEAR_POST_DB_FAIL = 3;
    private const int CLEAR_STEP_DISP_GETITEM = 10;
    private const int CLEAR_STEP_DISP_LEVELUP = 11;
    private const int CLEAR_STEP_DISP_ENEMY_OPEN_WAIT = 20;
    private const int CLEAR_STEP_DISP_ENEMY = 21;
    private const int CLEAR_STEP_DISP_STAGECLEAR = 30;
    private const int CLEAR_STEP_DISP_END = 40;
    /// <summary>
    /// Starts at CLEAR_STEP_SET_DEFAULT in Init and is set back to it in DispEnd, so the sequence
    /// can run again.
    /// </summary>
    private int ClearStep;

    private GameObject ClearResultObjects;
    private GameObject GetItemObjects;
    private UILabel GetMoneyLabel;
    private UILabel GetExpLabel;
    private UILabel AreaNameLabel;
    private UILabel QuestNameLabel;
    private UILabel SumExpLabel;
    private UILabel NextExpLabel;
    private UILabel WindowDetailLabel;
    private UILabel ViewLevelLabel;

    /// <summary>
    /// Filled by JsonDecode with the token that follows an "error_text" key; PopButtonYes resends
    /// the last request whenever it holds anything other than "0".
    /// </summary>
    private String error_code = String.Empty;

    // 今回のクリアで友好度ポイントを加算済みか
    private bool friendPointAdded = false;

    // ポップアップ用変数
    private PopUPWindow popup = null;
    private GameObject PopUpPanel;
    
    private GameObject LevelUpWindowObject;
    private UISprite LevelUpBaseSprite;

    private GameObject LevelUpEffectLabel;
    private UITweener[] LevelUpEffectTween;

    private GameObject StageClearObject;
    private UISprite StageClearBaseSprite;

    private UISprite ResultWindowBaseSprite;
    private UISprite ExpGaugeSprite;

    /// <summary>
    /// A nonzero value blocks JudgeTouchButton; DispDropEnemy overwrites it with the result of
    /// TouchDropEnemyView on every call that does not press OK.
    /// </summary>
    private int LockOKButton = 0;

    private DropEnemyViewManager m_DropEnemyViewManager;

    // レベルとEXPの数値を保持する変数
    private int NowLevel;        // 現在のレベル
    /// <summary>
    /// AfterLevel and AfterExp are the targets read once rewards are applied; the gauge animation
    /// moves NowLevel and NowExp toward them, and the item step only accepts OK when both pairs
    /// match.
    /// </summary>
    private int AfterLevel;      // クリアしてからのレベル
    /// <summary>
    /// Fixed in SetDefault and compared with AfterLevel to decide whether the level-up window
    /// opens.
    /// </summary>
    private int BeforeLevel;     // テキスト更新前のレベル
    private int NowExp;          // 現在のEXP
    private int AfterExp;        // クリアしてからのEXP
    /// <summary>
    /// Read from the level table for NowLevel; a zero value stops UpdateExpText from advancing the
    /// level on its own.
    /// </summary>
    private int NowLevelExpMax;  // 現在のレベルからの次のレベルに必要なEXP
    /// <summary>
    /// Gauge width in pixels: 14 when empty up to GaugeSizeMax (443), the 14 being a fixed base
    /// added to a 429-pixel stretch.
    /// </summary>
    private int GaugeSize;
    private int GaugeSizeMax;
    /// <summary>
    /// Countdown in animation ticks: while positive the gauge pauses, and reaching zero advances a
    /// filled level.
    /// </summary>
    private int ExpTextUpdateWaitTime;
    /// <summary>
    /// Counts down between gauge sound effects; zero, its initial value, plays the sound and
    /// reloads it to 10.
    /// </summary>
    private int ExpGaugeSeWaitTime;

    void Awake()
    {
        // Awake runs before Start on the same object, so the connection component exists before
        // Init or any step uses it.
        connect = this.gameObject.AddComponent<PWWebConnect>();
    }
    
    // Use this for initialization
    void Start()
    {
        // Init must run first because it finds and stores the labels written below.
        Init();
        // このシーンの出撃情報からクエストに関連するパラメータを取得と画面描画
        AreaNameLabel.text = m_LoadedData.areaInfo.StageName;
        QuestNameLabel.text = m_LoadedData.areaInfo.Name;
    }

    private void Init()
    {
        // 参照の取得用
        m_DropEnemyViewManager = GameObject.Find("DropEnemyViewManager").GetComponent<DropEnemyViewManager>();

        // Position data converts layout coordinates and supplies the touch state and position;
        // common data holds the rewards; loaded data holds the area info.
        m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
        m_CommonData = GameObject.Find("_CommonData").GetComponent<FieldAndBattle.CommonData>();
        m_LoadedData = GameObject.Find("_LoadedData").GetComponent<LoadedData>();

        // クリアステップのデフォルト
        ClearStep = CLEAR_STEP_SET_DEFAULT;

        // 各種エフェクトの座標指定
        GenerateEffectObject();

    }

    private void GenerateEffectObject()
    {
        // GameObject.Find only returns active objects, so every lookup here and in the two window
        // builders runs before the roots are deactivated at the end of this method.
        ClearResultObjects = GameObject.Find("ClearResultObjects");
        GetItemObjects = GameObject.Find("ClearResultObjects/GetItemObjects");
        PopUpPanel = GameObject.Find("PopUpPanelObject");
        
        // Back
        GameObject ClearResultBack = GameObject.Find("ClearResultObjects/ClearResultBack");
        UISprite Back = ClearResultBack.GetComponent<UISprite>();
        // NGUI draws higher depth on top: result widgets use 7004 to 7504, while the level-up and
        // stage-clear windows use 7999 to 8500 so they cover the result screen.
        Back.depth = 7004;
        
        // クリアパネル
        GameObject ResultWindowBase = GameObject.Find("ClearResultObjects/ResultWindowBase");
        ResultWindowBaseSprite = ResultWindowBase.GetComponent<UISprite>();
        ResultWindowBaseSprite.depth = 7005;
        // Positions are given in a fixed layout space and converted in place by ConversionPosition
        // before being applied; the same pattern repeats for each widget below.
        float x_Offset = 0;
        float ResultWindowY = 78f;
        m_PositionData.ConversionPosition(ref x_Offset, ref ResultWindowY);
        ResultWindowBase.transform.localPosition = new Vector3(x_Offset, ResultWindowY, 0.0f);
        
        // OKボタン
        GameObject OKButton = GameObject.Find("ClearResultObjects/OKButton");
        UISprite OKButtonSprite = OKButton.GetComponent<UISprite>();
        OKButtonSprite.depth = 7006;

        float OKButtonY = 498f;
        float OKButtonX = 240f;
        
        m_PositionData.ConversionPosition(ref OKButtonX, ref OKButtonY);
        OKButton.transform.localPosition = new Vector3(OKButtonX, OKButtonY, 0.0f);

        //OKボタンの文字入力
        UILabel buttonLabel = OKButton.transform.FindChild("Label").GetComponent<UILabel>();
        buttonLabel.depth = 7500;
        buttonLabel.color = Constants.ColorDefine.SKILLWINDOW_TEXT_COLOR;
        buttonLabel.text = Localization.Localize("Btn_Ok");

        // 獲得金額表示
        GameObject GetMoneyLabelObject = GameObject.Find("ClearResultObjects/GetItemObjects/GetMoneyLabel");
        GetMoneyLabel = GetMoneyLabelObject.GetComponent<UILabel>();
        GetMoneyLabel.depth = 7502;
        float GetMoneyX = 360f;
        float GetMoneyY = 302f;
        m_PositionData.ConversionPosition(ref GetMoneyX, ref GetMoneyY);
        GetMoneyLabelObject.transform.localPosition = new Vector3(GetMoneyX, GetMoneyY, 0.0f);

        // 獲得経験値表示
        GameObject GetExpLabelObject = GameObject.Find("ClearResultObjects/GetItemObjects/GetExpLabel");
        GetExpLabel = GetExpLabelObject.GetComponent<UILabel>();
        GetExpLabel.depth = 7501;
        float GetExpX = 360f;
        float GetExpY = 346f;
        m_PositionData.ConversionPosition(ref GetExpX, ref GetExpY);
        GetExpLabelObject.transform.localPosition = new Vector3(GetExpX, GetExpY, 0.0f);

        // エリア名表示
        GameObject AreaNameLabelObject = GameObject.Find("ClearResultObjects/AreaNameLabel");
        AreaNameLabel = AreaNameLabelObject.GetComponent<UILabel>();
        AreaNameLabel.color = Constants.ColorDefine.SKILLWINDOW_TEXT_COLOR;
        AreaNameLabel.depth = 7503;
        float AreaNameX = 170f;
        float AreaNameY = 208f;
        m_PositionData.ConversionPosition(ref AreaNameX, ref AreaNameY);
        AreaNameLabelObject.transform.localPosition = new Vector3(AreaNameX, AreaNameY, 0.0f);

        // クエスト名表示
        GameObject QuestNameLabelObject = GameObject.Find("ClearResultObjects/QuestNameLabel");
        QuestNameLabel = QuestNameLabelObject.GetComponent<UILabel>();
        QuestNameLabel.color = Constants.ColorDefine.SKILLWINDOW_TEXT_COLOR;
        QuestNameLabel.depth = 7504;
        float QuestNameX = 170f;
        float QuestNameY = 238f;
        m_PositionData.ConversionPosition(ref QuestNameX, ref QuestNameY);
        QuestNameLabelObject.transform.localPosition = new Vector3(QuestNameX, QuestNameY, 0.0f);

        GameObject NextExpLabelObject = GameObject.Find("ClearResultObjects/GetItemObjects/NextExpLabel");
        NextExpLabel = NextExpLabelObject.GetComponent<UILabel>();
        NextExpLabel.depth = 7504;
        float NecessaryX = 444f;
        float NecessaryY = 444f;
        m_PositionData.ConversionPosition(ref NecessaryX, ref NecessaryY);
        NextExpLabelObject.transform.localPosition = new Vector3(NecessaryX, NecessaryY, 0.0f);

        GameObject SumExpLabelObject = GameObject.Find("ClearResultObjects/GetItemObjects/SumExpLabel");
        SumExpLabel = SumExpLabelObject.GetComponent<UILabel>();
        SumExpLabel.depth = 7504;
        float SumExpX = 444f;
        float SumExpY = 398f;
        m_PositionData.ConversionPosition(ref SumExpX, ref SumExpY);
        SumExpLabelObject.transform.localPosition = new Vector3(SumExpX, SumExpY, 0.0f);

        // 経験値ゲージ表示
        GameObject ExpGaugeSpriteObject = GameObject.Find("ClearResultObjects/GetItemObjects/ExpGaugeSprite");
        ExpGaugeSprite = ExpGaugeSpriteObject.GetComponent<UISprite>();
        ExpGaugeSprite.depth = 7007;
        float ExpGaugeX = 20f;
        float ExpGaugeY = 413f;
        m_PositionData.ConversionPosition(ref ExpGaugeX, ref ExpGaugeY);
        ExpGaugeSpriteObject.transform.localPosition = new Vector3(ExpGaugeX, ExpGaugeY, 0.0f);

        // レベル表示テキスト
        GameObject ViewLevelLabelObject = GameObject.Find("ClearResultObjects/GetItemObjects/ViewLevelLabel");
        ViewLevelLabel = ViewLevelLabelObject.GetComponent<UILabel>();
        ViewLevelLabel.depth = 7008;
        float ViewLevelX = 15.0f;
        float ViewLevelY = 450.0f;
        m_PositionData.ConversionPosition(ref ViewLevelX, ref ViewLevelY);
        ViewLevelLabelObject.transform.localPosition = new Vector3(ViewLevelX, ViewLevelY, 0.0f);

        // レベルアップ演出の表示
        LevelUpEffectLabel = GameObject.Find("ClearResultObjects/GetItemObjects/EffectLevelUp");
        // All tweens under the effect are cached so EffectLevelUp can rewind and replay them
        // together.
        LevelUpEffectTween = LevelUpEffectLabel.GetComponentsInChildren<UITweener>();
        LevelUpEffectLabel.GetComponentInChildren<UIWidget>().depth = 7009;

        // Stays hidden until EffectLevelUp activates it.
        LevelUpEffectLabel.SetActive(false);
        float LevelUpEffectX = 240f;
        float LevelUpEffectY = 420f;
        m_PositionData.ConversionPosition(ref LevelUpEffectX, ref LevelUpEffectY);
        LevelUpEffectLabel.transform.localPosition = new Vector3(LevelUpEffectX, LevelUpEffectY, 0.0f);

        // レベルアップウィンドウの生成
        GenerateLevelUpWindow();
        // ステージクリアウィンドウの生成
        GenerateStageClearWindow();

        // Deactivated last because every lookup above needs it active; ConnectEnd shows it again
        // after a successful post.
        ClearResultObjects.SetActive(false);
        GetItemObjects.SetActive(true);
    }

    private void GenerateLevelUpWindow()
    {
        // Its children are found before the window is hidden at the end of this method, since
        // hidden objects cannot be found by name.
        LevelUpWindowObject = GameObject.Find("ClearResultObjects/LevelUpObjects");

        // Back
        GameObject LevelUpBack = GameObject.Find("ClearResultObjects/LevelUpObjects/LevelUpBack");
        UISprite Back = LevelUpBack.GetComponent<UISprite>();
        Back.depth = 7999;

        // レベルアップウィンドウ
        GameObject LevelUpBaseSpriteObject = GameObject.Find("ClearResultObjects/LevelUpObjects/BaseSprite");
        LevelUpBaseSprite = LevelUpBaseSpriteObject.GetComponent<UISprite>();
        LevelUpBaseSprite.depth = 8000;
        float LevelUpBaseX = 0f;
        float LevelUpBaseY = 320f;
        m_PositionData.ConversionPosition(ref LevelUpBaseX, ref LevelUpBaseY);
        LevelUpBaseSpriteObject.transform.localPosition = new Vector3(LevelUpBaseX, LevelUpBaseY, 0.0f);

        // OKボタン
        GameObject LevelUpButtonObject = GameObject.Find("ClearResultObjects/LevelUpObjects/LevelUpButtonSprite");
        UISprite LevelUpButtonSprite = LevelUpButtonObject.GetComponent<UISprite>();
        LevelUpButtonSprite.depth = 8001;
        float LevelUpButtonX = 147f;
        float LevelUpButtonY = 362f;
        m_PositionData.ConversionPosition(ref LevelUpButtonX, ref LevelUpButtonY);
        LevelUpButtonObject.transform.localPosition = new Vector3(LevelUpButtonX, LevelUpButtonY, 0.0f);

        // OKボタンの文字を表示
        GameObject LevelUpLabelObject = GameObject.Find("ClearResultObjects/LevelUpObjects/LevelUpButtonSprite/Label");
        UILabel LevelUpLabel = LevelUpLabelObject.GetComponent<UILabel>();
        LevelUpLabel.depth = 8500;
        LevelUpLabel.text = Localization.Localize("Btn_Ok");
        float LevelUpLabelX = 92.5f;
        float LevelUpLabelY = 24f;
        m_PositionData.ConversionPosition(ref LevelUpLabelX, ref LevelUpLabelY);
        LevelUpLabelObject.transform.localPosition = new Vector3(LevelUpLabelX, LevelUpLabelY, 0.0f);

        // レベルアップによる変化点の説明文
        GameObject WindowDetailLabelObject = GameObject.Find("ClearResultObjects/LevelUpObjects/WindowDetailLabel");
        // Kept in a field because SetDefault fills it with the stat gains of this clear.
        WindowDetailLabel = WindowDetailLabelObject.GetComponent<UILabel>();
        WindowDetailLabel.depth = 8500;
        float WindowDetailX = 240f;
        float WindowDetailY = 280f;
        m_PositionData.ConversionPosition(ref WindowDetailX, ref WindowDetailY);
        WindowDetailLabelObject.transform.localPosition = new Vector3(WindowDetailX, WindowDetailY, 0.0f);

        // Shown by UpdateExpText once the gauge settles on a new level.
        LevelUpWindowObject.SetActive(false);
    }

    private void GenerateStageClearWindow()
    {
        // Built the same way as the level-up window; shown only when DispDropEnemy sees a stage
        // clear.
        StageClearObject = GameObject.Find("ClearResultObjects/StageClearObject");

        // 背景画像
        GameObject StageClearBaseSpriteObject = GameObject.Find("ClearResultObjects/StageClearObject/BaseSprite");
        StageClearBaseSprite = StageClearBaseSpriteObject.GetComponent<UISprite>();
        StageClearBaseSprite.depth = 8000;
        float StageClearBaseX = 0f;
        float StageClearBaseY = 80f;
        m_PositionData.ConversionPosition(ref StageClearBaseX, ref StageClearBaseY);
        StageClearBaseSpriteObject.transform.localPosition = new Vector3(StageClearBaseX, StageClearBaseY, 0.0f);

        // OKボタンを描画しています
        GameObject StageClearButtonObject = GameObject.Find("ClearResultObjects/StageClearObject/StageClearButtonSprite");
        UISprite StageClearSprite = StageClearButtonObject.GetComponent<UISprite>();
        StageClearSprite.depth = 8001;
        float StageClearButtonX = 147f;
        float StageClearButtonY = 432f;
        m_PositionData.ConversionPosition(ref StageClearButtonX, ref StageClearButtonY);
        StageClearButtonObject.transform.localPosition = new Vector3(StageClearButtonX, StageClearButtonY, 0.0f);

        // 文字を描画領域に合わせてます
        GameObject StageClearLabelObject = GameObject.Find("ClearResultObjects/StageClearObject/StageClearButtonSprite/Label");
        UILabel StageClearButtonLabel = StageClearLabelObject.GetComponent<UILabel>();
        
        StageClearButtonLabel.depth = 8500;
        StageClearButtonLabel.text = Localization.Localize("Btn_Ok");
        float StageClearLabelX = 93f;
        float StageClearLabelY = 24f;
        m_PositionData.ConversionPosition(ref StageClearLabelX, ref StageClearLabelY);
        StageClearLabelObject.transform.localPosition = new Vector3(StageClearLabelX, StageClearLabelY, 0.0f);


        // ウィンドウタイトルを描画領域に合わせてます
        GameObject WindowTitleLabelObject = GameObject.Find("ClearResultObjects/StageClearObject/WindowTitleLabel");
        UILabel WindowTitleLabel = WindowTitleLabelObject.GetComponent<UILabel>();
        WindowTitleLabel.depth = 8500;
        WindowTitleLabel.text = Localization.Localize("StageClear_Title");
        float WindowTitleLabelX = 240f;
        float WindowTitleLabelY = 130f;
        m_PositionData.ConversionPosition(ref WindowTitleLabelX, ref WindowTitleLabelY);
        WindowTitleLabelObject.transform.localPosition = new Vector3(WindowTitleLabelX, WindowTitleLabelY, 0.0f);

        // ウィンドウ説明文を描画領域に合わせてます
        GameObject WindowDetailLabelObject = GameObject.Find("ClearResultObjects/StageClearObject/WindowDetailLabel");
        // This local shadows the field of the same name; the field stays bound to the level-up
        // window's label.
        UILabel WindowDetailLabel = WindowDetailLabelObject.GetComponent<UILabel>();
        WindowDetailLabel.depth = 8500;
        WindowDetailLabel.text = Localization.Localize("StageClear_Detail");
        float WindowDetailLabelX = 240f;
        float WindowDetailLabelY = 230f;
        m_PositionData.ConversionPosition(ref WindowDetailLabelX, ref WindowDetailLabelY);
        WindowDetailLabelObject.transform.localPosition = new Vector3(WindowDetailLabelX, WindowDetailLabelY, 0.0f);

        // Stays hidden until DispDropEnemy takes the stage-clear branch.
        StageClearObject.SetActive(false);
    }
    
    /// <summary>
    /// Advances the step machine by one call: each handler either waits for input or moves
    /// ClearStep. Returns 1 only on the call that runs DispEnd, otherwise 0. A typical order is 0,
    /// 1, then after the callback 10, 11, 10, 20, 21, 30, 40, with 11 only when the level changed
    /// and 30 only on a stage clear.
    /// </summary>
    public int MainLoop()
    {
        switch (ClearStep)
        {
            case CLEAR_STEP_SET_DEFAULT:
                SetDefault();
                break;
            case CLEAR_POST_DB_START:
                PostDBStart();
                break;
            case CLEAR_STEP_DISP_LEVELUP:
                DispLevelUp();
                break;
            case CLEAR_STEP_DISP_GETITEM:
                DispGetItem();
                break;
            case CLEAR_STEP_DISP_ENEMY_OPEN_WAIT:
                DispDropEnemyOpenWait();
                break;
            case CLEAR_STEP_DISP_ENEMY:
                DispDropEnemy();
                break;
            case CLEAR_STEP_DISP_STAGECLEAR:
                DispStageClear();
                break;
            case CLEAR_STEP_DISP_END:
                DispEnd();
                return 1;
        }
        return 0;
    }

    /// <summary>
    /// Reads level, exp, cost, max stamina and max friends, calls SetGetItems, then reads them
    /// again; every difference shown comes from that call, so it must stay between the two
    /// snapshots. Runs once per clear because it moves straight to the post step.
    /// </summary>
    private void SetDefault()
    {
        // クリア時に画面描画するための変数をセーブデータから取得する
        GetItemObjects.SetActive(true);

        NowLevel = UserData.Level;
        NowExp = UserData.Exp;
        BeforeLevel = UserData.Level;

        int Cost_BeforeGetitem = UserData.Cost;
        int Stamina_BeforeGetitem = UserData.MaxStamina;
        int Friend_BeforeGetitem = UserData.MaxFriend;

        m_CommonData.SetGetItems();
        AfterLevel = UserData.Level;
        AfterExp = UserData.Exp;

        int Cost_AfterGetitem = UserData.Cost;
        int Stamina_AfterGetitem = UserData.MaxStamina;
        int Friend_AfterGetitem = UserData.MaxFriend;

        // Only positive deltas are shown. Example: cost 10 to 12, stamina unchanged, friends 20 to
        // 21 gives two lines, the cost message with $1 replaced by 2 and the friend message with
        // $1 replaced by 1.
        int AddCost = Cost_AfterGetitem - Cost_BeforeGetitem;
        int AddStamina = Stamina_AfterGetitem - Stamina_BeforeGetitem;
        int AddFriend = Friend_AfterGetitem - Friend_BeforeGetitem;

        // 変化のあったパラメータを画面描画
        string buff = String.Empty;
        if (AddCost > 0)
        {
            // A newline goes only between entries, so the text never starts with an empty line.
            if (!String.IsNullOrEmpty(buff))
            {
                buff += "\n";
            }

            string CostBaseMessage = Localization.Localize("MenuStateRE_LvUpCost");
            buff += CostBaseMessage.Replace("$1", AddCost.ToString());
        }
        
        if (AddStamina > 0)
        {
            if (!String.IsNullOrEmpty(buff))
            {
                buff += "\n";
            }

            string StaminaBaseMessage = Localization.Localize("MenuStateRE_LvUpStamina");

            buff += StaminaBaseMessage.Replace("$1", AddStamina.ToString());
        }

        if (AddFriend > 0)
        {
            if (!String.IsNullOrEmpty(buff))
            {
                buff += "\n";
            }

            string FriendBaseMessage = Localization.Localize("MenuStateRE_LvUpFriend");

            buff += FriendBaseMessage.Replace("$1", AddFriend.ToString());
        }

        WindowDetailLabel.text = buff;

        // 経験値ゲージのサイズを初期化するとともに、レベル、経験値の描画更新を行う
        GaugeSizeMax = 443;
        // The gauge starts paused for 30 ticks; UpdateNextExp needs NowLevel and NowExp set above,
        // and it also sets GaugeSize from NowExp.
        ExpTextUpdateWaitTime = 30;
        UpdateNextExp();
        UpdateExpText();
        
        // Only the displayed exp is scaled by a percentage: 100 normally, 130 for rank IDs 2 to 5,
        // with integer division. Example: a GetExp of 55 shows 55*130/100 = 71.
        int rank_add_money = 100;

        if (2 <= SOLNERENDivination.user_rankID && SOLNERENDivination.user_rankID <= 5)
        {
            // SOLNERENDivinationのuser_rankIDを参照し，2～5だったら
            // 獲得経験値の表示を30%UP
            rank_add_money = 130;
        }

        // クリアポストパラメータのステップに飛ばす
        friendPointAdded = false;
        ClearStep = CLEAR_POST_DB_START;

        GetMoneyLabel.text = "" + m_CommonData.GetMoney;

        GetExpLabel.text = "" + (m_LoadedData.areaInfo.GetExp * rank_add_money / 100);

        ViewLevelLabel.text = "RANK " + NowLevel;
    }

    /// <summary>
    /// Chooses the request by stage selection: -1 sends a registration update with tutorial
    /// progress, otherwise the stage-clear or area-clear endpoint receives mission, status, rank
    /// and record data. Both register ConnectEnd and add the token only when one is saved. The step
    /// moves to waiting in every case, and a later return to this step rebuilds and resends
    /// everything.
    /// </summary>
    private void PostDBStart()
    {
        // ステージ選択が-1のときはユーザー登録情報の更新を行う
        if (UserData.GetStageSelect() == -1)
        {
            connect.Init(Constants.URLs.API.user_registration_update_url, false, false);
            connect.AddCallBack(new PWEventDelegate(this, "ConnectEnd"));

            Debug.Log("SaveUser.TutorialId : " + UserData.TutorialID);
            connect.AddForm("registration_id", UserData.TutorialID.ToString(), true);

            string userData = GetUserDataJson();
            connect.AddForm("user_data", userData, true);

            if (!string.IsNullOrEmpty(SaveUser.Token))
            {
                connect.AddForm("token", SaveUser.Token, true);
            }

            connect.Connect();
        }
        else
        {
            // The same flag also decides in DispDropEnemy whether the stage-clear window opens.
            if (UserData.isStageClear)
            {
                // ステージクリアのほうのAPIを呼ぶ
                connect.Init(Constants.URLs.API.mission_clear_stage_url, false, false);
            }
            else
            {
                // 通常のエリアクリアのほうのAPIを呼ぶ
                connect.Init(Constants.URLs.API.mission_clear_area_url, false, false);
            }

            connect.AddCallBack(new PWEventDelegate(this, "ConnectEnd"));
            connect.AddForm("user_id", UserData.UserID.ToString(), true); // ユーザーID

            // The builders read UserData after SetDefault applied the rewards, so the server
            // receives the post-clear level, exp and lists.
            string missionData = GetPostMissionDataJson();
            connect.AddForm("mission_data", missionData, true);

            string userStatus = GetPostUserStatusDataJson();
            connect.AddForm("update_user_status", userStatus, true);

            if (!string.IsNullOrEmpty(SaveUser.Token))
            {
                connect.AddForm("token", SaveUser.Token, true);
            }

            string horoscopeData = GetPostHoroscopeDataJson();
            connect.AddForm("horoscope_data", horoscopeData, true);

            string missionRecordData = GetPostMissionRecordDataJson();
            connect.AddForm("mission_record_data", missionRecordData, true);

            connect.Connect();
        }

        ClearStep = CLEAR_POST_DB_WAIT;
    }

    /// <summary>
    /// Friend points for this clear are 20 when the helper flag is 1, otherwise 10. The local total
    /// is scaled by rank (130 percent for rank IDs 2 to 5, 120 for 6 to 9, else 100) with integer
    /// division, while the JSON reports the unscaled amount. Example: flag 1 and rank 7 adds
    /// 20*120/100 = 24 to UserData.FriendPoint and sends 20.
    /// </summary>
    private string GetPostMissionDataJson()
    {
        int helper_userID = 0;     // フレンドのユーザーID
        int helper_keepOP = 0;     // ヘルパーから友好度もらえるか
        int getFriendPoint = 0;    // 今回のステージで獲得した友好度ポイント

        UserData.GetToTakeFriend(ref helper_userID, ref helper_keepOP);

        int helperMonsterID = 0;   // ヘルパーのモンスターID
        int sendStarNumber = 0;    // ヘルパーモンスターの星の数
        string fromUser = null;

        UserData.GetToTakeFriendData(ref helperMonsterID, ref sendStarNumber, ref fromUser);

        if (helper_keepOP == 1)
        {   // ヘルパーから友好度がもらえる場合
            getFriendPoint += 20;
        }
        else
        {   // それ以外
            getFriendPoint += 10;
        }

        // ランクに応じた友好度の倍率
        int rank_add_percent = 100;

        if (2 <= SOLNERENDivination.user_rankID && SOLNERENDivination.user_rankID <= 5)
        {
            // SOLNERENDivinationのuser_rankIDを参照し，2～5だったら
            // * 1.3
            rank_add_percent = 130;
        }
        else if (6 <= SOLNERENDivination.user_rankID && SOLNERENDivination.user_rankID <= 9)
        {
            // SOLNERENDivinationのuser_rankIDを参照し，6～9だったら
            // * 1.2
            rank_add_percent = 120;
        }

        // Limits the local addition to the first build per clear, since a resend through
        // CLEAR_POST_DB_START calls this method again; SetDefault resets the flag.
        if (!friendPointAdded)
        {
            UserData.FriendPoint += getFriendPoint * rank_add_percent / 100;
            friendPointAdded = true;
        }

        // The area ID is resolved through AreaData from the selected stage and area index; the
        // JSON is built by string concatenation, so key order and quoting are fixed here.
        AreaData areadata = new AreaData(UserData.GetStageSelect());

        string mission_data = "{";
        mission_data += "\"stage_id\":" + UserData.GetStageSelect() + ",";
        mission_data += "\"stage_name\":\"" + m_LoadedData.areaInfo.StageName + "\",";
        mission_data += "\"area_id\":" + areadata.GetAreaID(UserData.GetAreaSelect()) + ",";
        mission_data += "\"area_name\":\"" + m_LoadedData.areaInfo.Name + "\",";
        mission_data += "\"get_money\":" + m_CommonData.GetMoney + ",";
        // The unit list goes out as one quoted string.
        mission_data += "\"monster_id_list\":\"" + m_CommonData.GetUnitToString() + "\",";
        mission_data += "\"continue_num\":" + m_CommonData.ContinueNum + ",";
        mission_data += "\"helper_user_id\":" + helper_userID + ",";
        mission_data += "\"helper_monster_id\":" + helperMonsterID + ",";
        mission_data += "\"get_friend_points\":" + getFriendPoint;
        mission_data += "}";

        Debug.Log(mission_data);

        return mission_data;
    }

    /// <summary>
    /// Player status after the rewards; the two monster lists are serialized by UserData helpers
    /// and sent as quoted strings.
    /// </summary>
    private string GetPostUserStatusDataJson()
    {
        string user_status = "{";
        user_status += "\"lv\":" + UserData.Level + ",";
        user_status += "\"exp\":" + UserData.Exp + ",";
        user_status += "\"max_stamina\":" + UserData.MaxStamina + ",";
        user_status += "\"monster_list_picture_books\":\"" + UserData.CreatePictureBookString() + "\",";
        user_status += "\"monster_list_have\":\"" + UserData.CreateCharacterListString(UserData.GetPostDBMonsterList()) + "\",";
        user_status += "\"max_friends\":" + UserData.MaxFriend + ",";
        user_status += "\"area_id\":" + UserData.GetConversionProgressingAreaID();
        user_status += "}";

        Debug.Log(user_status);

        return user_status;
    }

    /// <summary>
    /// Sends exp with and without the event rate from GetAddExp, plus the raw friend points and
    /// rank percentage recomputed exactly as in GetPostMissionDataJson, without touching
    /// UserData.FriendPoint. Example: flag 0 and rank 4 sends 10 and 130.
    /// </summary>
    private string GetPostHoroscopeDataJson()
    {
        // ランクによる獲得量の変化を送るためのパラメータ群
        int noEventGetExp;
        int onEventGetExp;
        int eventRate;

        m_CommonData.GetAddExp(out noEventGetExp, out onEventGetExp, out eventRate);

        int helper_userID = 0;     // フレンドのユーザーID
        int helper_keepOP = 0;     // ヘルパーから友好度もらえるか
        int getFriendPoint = 0;    // 今回のステージで獲得した友好度ポイント

        UserData.GetToTakeFriend(ref helper_userID, ref helper_keepOP);

        if (helper_keepOP == 1)
        {   // ヘルパーから友好度がもらえる場合
            getFriendPoint += 20;
        }
        else
        {   // それ以外
            getFriendPoint += 10;
        }

        // ランクに応じた友好度の倍率
        int rank_add_percent = 100;

        if (2 <= SOLNERENDivination.user_rankID && SOLNERENDivination.user_rankID <= 5)
        {
            // SOLNERENDivinationのuser_rankIDを参照し，2～5だったら
            // * 1.3
            rank_add_percent = 130;
        }
        else if (6 <= SOLNERENDivination.user_rankID && SOLNERENDivination.user_rankID <= 9)
        {
            // SOLNERENDivinationのuser_rankIDを参照し，6～9だったら
            // * 1.2
            rank_add_percent = 120;
        }

        string horoscope_data = "{";
        horoscope_data += "\"rank\":" + SOLNERENDivination.user_rankID + ",";
        horoscope_data += "\"get_exp\":" + onEventGetExp + ",";
        horoscope_data += "\"get_exp_raw\":" + noEventGetExp + ",";
        horoscope_data += "\"get_exp_rate\":" + eventRate + ",";
        horoscope_data += "\"get_friend_points_raw\":" + getFriendPoint + ",";
        horoscope_data += "\"get_friend_points_rate\":" + rank_add_percent;
        horoscope_data += "}";

        return horoscope_data;
    }

    /// <summary>
    /// Record strings for arguments 0 and 1, sent as normal_record and event_record.
    /// </summary>
    private string GetPostMissionRecordDataJson()
    {
        string mission_record_data = "{";
        mission_record_data += "\"normal_record\":\"" + UserData.GetAreaRecordString(0) + "\",";
        mission_record_data += "\"event_record\":\"" + UserData.GetAreaRecordString(1) + "\"";
        mission_record_data += "}";

        return mission_record_data;
    }

    /// <summary>
    /// Used only for the registration update when stage selection is -1; app_type is fixed at 0 and
    /// the version comes from VersionCheckManager.
    /// </summary>
    private string GetUserDataJson()
    {
        int app_type = 0;
        string app_version = VersionCheckManager.now_version.ToString(); // アプリのバージョンを持ってくる

        string user_data = "{";
        user_data += "\"app_type\":" + app_type + ",";
        user_data += "\"app_version\":\"" + app_version + "\",";
        user_data += "\"tutorial_num\":" + UserData.TutorialNum + ",";
        user_data += "\"tutorial_text\":\"" + UserData.TutorialText + "\"";
        user_data += "}";

        Debug.Log(user_data);

        return user_data;
    }

    /// <summary>
    /// Callback for every request posted from PostDBStart or resent by PopButtonYes. When
    /// ConnectEndCheck passes outside the battle tutorial, the body is parsed: a nonzero error_code
    /// opens the error popup and returns with the step still waiting, otherwise the first
    /// user_status entry replaces local user data. Then the save is written and the results screen
    /// opens. During the battle tutorial the body is not read, but the save and screen change still
    /// happen.
    /// </summary>
    private void ConnectEnd(bool result, object notice)
    {
        bool buff = ConnectEndCheck(result, notice, JsonDecode);

        if (buff)
        {
            //***バトルチュートリアル中は、処理させない***
            if (!Tutorial.instance.IsCurrentTutorial("t_Battle"))
            {
                // The using block disposes the WWW once its text has been read.
                using (WWW wwwData = notice as WWW)    // 受け取ったデータの型を変換して
                {
                    if (wwwData != null)
                    {
                        Dictionary<string, object> hash = LitJsonMapper.ToDictionary(wwwData.text);
                        string error_str = hash.GetSafeValue("error_code").ToString();

                        //エラーコードがあるかどうか?(エラーコードは0)
                        if (error_str != "0")
                        {
                            //エラー表示
                            int error_int = 0;
                            bool buff_bool = int.TryParse(error_str, out error_int);
                            if (buff_bool)
                            {
                                ErrorCodeCheck.instance.DrawPopUp(error_int, ref connect, false, false, true);
                            }

                            return;
                        }

                        // Only the first element of user_status is applied.
                        List<Dictionary<string, object>> status = hash["user_status"] as List<Dictionary<string, object>>;  // Listで取得する場合
                        UserData.SetUserDataWithDictonary(status[0], false);
                    }
                }
            }
            // Saved after the server status is applied, so the stored data matches it.
            SaveUser.Single.Save();

            // Moving to the item step starts the gauge animation on the next MainLoop call.
            ClearStep = CLEAR_STEP_DISP_GETITEM;

            ClearResultObjects.SetActive(true);

            FieldAndBattle.SoundPlayer.PlayFieldAndBattleBGM();

            Debug.Log("ClearPostDB  Sucess");

        }

        // 失敗
        else
        {
            // The step stays on CLEAR_POST_DB_FAIL, which MainLoop ignores, until the popup's
            // button calls PopButtonYes.
            ClearStep = CLEAR_POST_DB_FAIL;

            WWW www = notice as WWW;    // 受け取ったデータの型を変換して

            int error_int = 0;

            // ErrorCodeを取得できるかをチェック
            if (www != null)
            {
                Dictionary<string, object> hash = LitJsonMapper.ToDictionary(www.text);
                // The code is parsed only when the notice is a WWW and the code is not "0";
                // otherwise error_int stays 0.
                string error_str = Convert.ToString(hash.GetSafeValue("error_code"));

                if (error_str != "0")
                {
                    bool buff_bool = int.TryParse(error_str, out error_int);
                }
            }

            // Both branches open the same popup; only 99006 appends the code to its text.
            if (error_int == 99006)
            {
                popup = PopUPManager.Single.CreateWindow(PopUpPanel, this.gameObject, CLEAR_STEP_DISP_LEVELUP, 0);

                popup.Text += "\n error_code : " + error_int;
            }
            else
            {
                popup = PopUPManager.Single.CreateWindow(PopUpPanel, this.gameObject, CLEAR_STEP_DISP_LEVELUP, 0);
            }
        }
    }

    /// <summary>
    /// The level table rows start at 0, so level 1 reads row 0; GaugeSize is then recomputed from
    /// NowExp against the new maximum.
    /// </summary>
    private void UpdateNextExp()    // 次のレベルまでに必要なEXPを算出する
    {
        bool rh = false;
        NowLevelExpMax = TableUserLevel.single.GetIntValue("NextLevelExp", NowLevel - 1, ref rh);    // Tableは0スタートなので-1している
        SetSizeCriterionExp();  // 経験値ゲージのサイズを計算する
    }

    /// <summary>
    /// Turns NowExp over NowLevelExpMax into a gauge width: the fraction is reduced by its greatest
    /// common divisor, then multiplied by 429 (443 - 14) and offset by the 14-pixel base. Example:
    /// max 200 and exp 50 share divisor 50, giving 1/4, so GaugeSize = 429*1/4 + 14 = 121.
    /// </summary>
    private void SetSizeCriterionExp()  // 経験値ゲージのサイズを計算する
    {
        int GaugeSizeUpYoryo = GaugeSizeMax - 14;   // 経験値ゲージの伸びる幅
        int EucSmall;

        EucSmall = CalcEucledean(NowLevelExpMax, NowExp);   // 現在の経験値と必要な経験値のユークリッド互除法を行う
        
        // ゼロ除算を回避する
        if (EucSmall <= 0)
        {
            // Keeps the divisions below from dividing by zero whatever CalcEucledean returns.
            EucSmall = 1;
        }
        
        int CraiterionExpNow  = NowExp / EucSmall;          // ゲージに適応するために、現在の経験値をminiにする
        int CraiterionExpMax = NowLevelExpMax / EucSmall;   // ゲージに適応するために、必要な経験値をminiにする

        // A maximum of 0 keeps the gauge at its 14-pixel base.
        if (CraiterionExpMax == 0)
        {
            GaugeSize = 14;
        }
        else
        {
            GaugeSize = GaugeSizeUpYoryo * CraiterionExpNow / CraiterionExpMax + 14; // ユーザー側の経験値、必要になる経験値をそれぞれ整数化して経験値ゲージのサイズを算定する
        }
    }
    
    /// <summary>
    /// Waits for a touch in state 3 inside x 147 to 333 and y 362 to 410, the layout rectangle
    /// where GenerateLevelUpWindow places its button. Closing returns to the item step, where the
    /// values already match, so only the OK button is awaited there.
    /// </summary>
    private void DispLevelUp()
    {
        if (m_PositionData.TouchState == 3)
        {
            float leftX = 147f;
            float rightX = 333f;
            float upY = 362f;
            float downY = 410f;

            if (leftX < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < rightX && upY < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < downY)
            {
                LevelUpWindowObject.SetActive(false);
                ClearStep = CLEAR_STEP_DISP_GETITEM;
            }
        }
    }

    /// <summary>
    /// While the displayed level or exp still differs from the target, each call advances the
    /// animation; once both match, OK hides the item panel, swaps the window sprite and sets the
    /// drop-enemy view to mode 2.
    /// </summary>
    private void DispGetItem()
    {
        if (NowLevel != AfterLevel || NowExp != AfterExp) {
            UpdateExpText();
        } else if (JudgeTouchButton()==1)
        {
            ClearStep = CLEAR_STEP_DISP_ENEMY_OPEN_WAIT;
            
            m_DropEnemyViewManager.ChangeMode(2);
            
            GetItemObjects.SetActive(false);

            ResultWindowBaseSprite.spriteName = "Result_window02";
        }
    }

    /// <summary>
    /// Shows the next level number and rewinds every cached tween before replaying it; NowLevel
    /// itself is not changed here.
    /// </summary>
    private void EffectLevelUp()
    {
        FieldAndBattle.SoundPlayer.PlayLevelUpSE();

        ViewLevelLabel.text = "RANK " + (NowLevel + 1);
        LevelUpEffectLabel.SetActive(true);
        
        for (int i = 0; i < LevelUpEffectTween.Length; i++)
        {
            LevelUpEffectTween[i].tweenFactor = 0.0f;
            LevelUpEffectTween[i].PlayForward();
        }
    }

    /// <summary>
    /// One animation tick. While ExpTextUpdateWaitTime is positive the gauge pauses, and when it
    /// reaches zero with a filled level still pending, the level advances and exp resets to 0.
    /// Otherwise a touch skips straight to the targets, and without one the gauge grows 6 pixels
    /// and NowExp is derived back from its width. The labels and gauge sprite are refreshed
    /// afterwards.
    /// </summary>
    private void UpdateExpText()
    {
        if (ExpTextUpdateWaitTime > 0)
        {
            ExpTextUpdateWaitTime--;

            if (ExpTextUpdateWaitTime == 0 && NowLevelExpMax > 0)
            {
                // Advances only when the previous level is full; the NowLevelExpMax > 0 check
                // above keeps a zero table value from counting as full.
                if (NowLevel != AfterLevel && NowExp >= NowLevelExpMax)
                {
                    NowLevel++;
                    NowExp = 0;
                    UpdateNextExp();
                }
            }
        }
        else
        {
            if (m_PositionData.TouchState == 3)
            {
                if (NowLevel != AfterLevel)
                {
                    // レベルアップ表示の演出
                    EffectLevelUp();
                }
                // The skip jumps to the targets; UpdateNextExp reloads the table value and gauge
                // size for the final level.
                NowLevel = AfterLevel;
                NowExp = AfterExp;
                UpdateNextExp();
                ViewLevelLabel.text = "RANK " + NowLevel;
                
            } else {

                // The sound plays on the first growing tick and then every 10 ticks.
                if (ExpGaugeSeWaitTime == 0)
                {
                    FieldAndBattle.SoundPlayer.PlayExpGaugeUpSE();
                    ExpGaugeSeWaitTime = 10;
                }
                ExpGaugeSeWaitTime--;

                // Growth is 6 pixels per tick, and exp is read back from the width. Example:
                // NowLevelExpMax 200 and GaugeSize 121 growing to 127 gives Num 113 over Den 429,
                // so NowExp = 200*113/429 = 52.
                GaugeSize += 6;
                int Den = GaugeSizeMax - 14;    // ゲージの伸びる幅 443 - 14 = 429
                int Num = GaugeSize - 14;       // 現在ゲージが伸びている幅

                // 最大公約数を取る
                int BaisoNum = CalcEucledean(Den, Num);

                // その最大公約数で割る
                int FixNum = Num / BaisoNum;
                int FixDen = Den / BaisoNum;
                
                // ゲージの幅から現在の経験値を算出する
                NowExp = NowLevelExpMax * FixNum / FixDen;
                // At the final level, exp is clamped to the target and the width recomputed from
                // the real value, so the gauge stops there.
                if (NowLevel == AfterLevel && NowExp >= AfterExp)
                {
                    // 最終的な経験値に到達した
                    NowExp = AfterExp;

                    SetSizeCriterionExp();
                }
                else if (NowLevel != AfterLevel && NowExp >= NowLevelExpMax)
                {
                    // つぎのレベルに経験値たまる + レベルが上がる
                    NowExp = NowLevelExpMax;

                    ExpTextUpdateWaitTime = 30;

                    EffectLevelUp();

                    ExpGaugeSeWaitTime = 0;
                    GaugeSize = GaugeSizeMax - 14;
                }
            }

        }

        // Opens the level-up window once the animation settles on the targets, but only if the
        // level changed since SetDefault; DispGetItem stops calling this method once the values
        // match, so the window opens once.
        if (NowLevel == AfterLevel && NowExp == AfterExp && BeforeLevel != AfterLevel)
        {
            LevelUpWindowObject.SetActive(true);
            ClearStep = CLEAR_STEP_DISP_LEVELUP;
        }
        
        SumExpLabel.text = "" + NowExp;
        NextExpLabel.text = "" + (NowLevelExpMax - NowExp);

        // Sprite width is 14 at zero exp, 443 when exp equals the level maximum, otherwise 14 plus
        // 429 times GaugeSize/GaugeSizeMax reduced by their divisor. Example: GaugeSize 121 gives
        // 14 + 429*121/443 = 14 + 117 = 131.
        int ExpGaugeXSize = 429;

        if (NowExp == 0)
        {
            ExpGaugeSprite.width = 14;
        }
        else if (NowExp != NowLevelExpMax)
        {
            // 最大公約数を取る
            int BaisoNum = CalcEucledean(GaugeSizeMax, GaugeSize);
            int FixNum = GaugeSize / BaisoNum;
            int FixDen = GaugeSizeMax / BaisoNum;
            
            ExpGaugeSprite.width = 14 + ExpGaugeXSize * FixNum / FixDen;
        }
        else
        {
            ExpGaugeSprite.width = 443;
        }
    }
    
    /// <summary>
    /// Greatest common divisor by Euclid's algorithm; every return path gives at least 1. Examples:
    /// (12, 8) steps to (8, 4), then (4, 0), and returns 4; (7, 0) returns 7; (0, 0) returns 1.
    /// </summary>
    private int CalcEucledean(int first, int second)
    {
        int x, y;
        
        if (first > second)
        {
            x = first;

            y = second;
        }
        else if (first != second)
        {
            // first < second
            x = second;

            y = first;
        }
        else
        {
            // 二つの値が等しい場合

            if (first <= 0)
            {
                // first == 0 == second
                return 1;
            }
            else
            {
                return first;
            }
        }

        while (true)
        {
            if (y == 0)
            {
                if (x <= 0)
                {
                    x = 1;
                }
                return x;
            }

            // These four statements replace (x, y) with (y, x mod y) without a temporary: after x
            // %= y and x += y, x holds r + y, so y becomes r and x becomes the old y.
            x %= y;
            x += y;

            y = x - y;
            x -= y;
        }

    }

    /// <summary>
    /// Each call rotates the drop icons through the view manager; a touch while it reports 0 ends
    /// the rotation early, and a report of 1 moves on without a touch.
    /// </summary>
    private void DispDropEnemyOpenWait()
    {
        int AllObjectReturn = m_DropEnemyViewManager.RotationAllObject();
        if (AllObjectReturn == 0 && m_PositionData.TouchState == 3)
        {
            m_DropEnemyViewManager.EndIconRotation();
            ClearStep = CLEAR_STEP_DISP_ENEMY;
        }

        if (AllObjectReturn == 1)
        {
            ClearStep = CLEAR_STEP_DISP_ENEMY;
        }
    }

    /// <summary>
    /// OK sets the drop view to mode 0 and goes to the stage-clear window or straight to the end.
    /// Any other call lets the view handle touches and stores its result in LockOKButton, which
    /// gates the next OK check.
    /// </summary>
    private void DispDropEnemy()
    {
        if (JudgeTouchButton() == 1)
        {
            // ドロップエネミービューマネージャに引っ込んでもらう
            m_DropEnemyViewManager.ChangeMode(0);

            if (UserData.isStageClear)
            {
                // ステージクリア時の処理
                StageClearObject.SetActive(true);
                ClearStep = CLEAR_STEP_DISP_STAGECLEAR;

            }
            else
            {
                ClearStep = CLEAR_STEP_DISP_END;
            }

        }
        else {
            LockOKButton = m_DropEnemyViewManager.TouchDropEnemyView();
        }
    }

    /// <summary>
    /// Same touch check as DispLevelUp, using the rectangle x 147 to 333, y 432 to 480, where
    /// GenerateStageClearWindow places its button.
    /// </summary>
    private void DispStageClear()
    {
        if (m_PositionData.TouchState == 3)
        {
            float leftX = 147f;
            float rightX = 333f;
            float upY = 432f;
            float downY = 480f;

            if (leftX < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < rightX && upY < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < downY)
            {
                StageClearObject.SetActive(false);
                ClearStep = CLEAR_STEP_DISP_END;
            }
        }
    }

    /// <summary>
    /// Restores the initial visibility and step, so a further MainLoop call would begin a new clear
    /// from SetDefault; MainLoop returns 1 on the call that runs this.
    /// </summary>
    private void DispEnd()
    {
        ClearResultObjects.SetActive(false);
        GetItemObjects.SetActive(true);

        ClearStep = CLEAR_STEP_SET_DEFAULT;
    }

    /// <summary>
    /// Returns 1 with the confirm sound only for a touch in state 3 strictly inside x 147.5 to
    /// 332.5 and y 498 to 546 in layout coordinates, and only while LockOKButton is 0.
    /// </summary>
    private int JudgeTouchButton()
    {
        if (LockOKButton == 0 && m_PositionData.TouchState == 3)
        {
            // OKボタンの有効範囲
            float leftX = 147.5f;
            float rightX = 332.5f;
            float upY = 498f;
            float downY = 546f;

            if (leftX < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < rightX && upY < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < downY)
            {
                FieldAndBattle.SoundPlayer.PlayButtonYesSE();
                return 1;
            }
        }

        return 0;
    }

    /// <summary>
    /// Reacts to the popup's yes: an error_code other than "0" is reset to "0" and the request
    /// still prepared in connect is sent again, while "0" returns the step to CLEAR_POST_DB_START
    /// so the request is rebuilt. The popup is destroyed in both cases.
    /// </summary>
    public void PopButtonYes(string str)
    {
        if (error_code != "0")
        {
            error_code = "0";
            connect.Connect();
        }
        else
        {
            ClearStep = CLEAR_POST_DB_START;
        }

        popup = popup.DestroyPopUP();
    }

    /// <summary>
    /// Passes only when the call succeeded, the notice is a WWW with no transport error, and
    /// JsonDecode finds no error text; each failure logs a distinct message.
    /// </summary>
    private bool ConnectEndCheck(bool result, object notice, Func<string, bool> jsonDecodeAction)
    {
        if (result == false || notice == null)
        {
            Debug.Log("ConnectEnd error(1)");
            return false;
        }

        WWW wwwData = notice as WWW;
        if (wwwData != null)
        {
            Debug.Log(wwwData.text);

            if (string.IsNullOrEmpty(wwwData.error))
            {
                if (! JsonDecode(wwwData.text))
                {

                    // Every listed code and the default return false, so the result is the same
                    // for any error value.
                    switch(error_code)
                    {
                        case "43000":
                        case "43001":
                        case "43002":
                        case "43003":
                        case "43004":
                        case "43005":
                        case "43006":
                            return false;

                        default:
                            return false;
                    }

                }
            }
            else
            {
                Debug.Log("ConnectEnd error(2)");
                return false;
            }
        }
        else
        {
            Debug.Log("ConnectEnd error(3)");
            return false;
        }
        return true;
    }

    /// <summary>
    /// Scans the tokens for an "error_text" key and stores the token after it in error_code; a
    /// non-empty value means failure, while an empty value or no such key means success.
    /// </summary>
    private bool JsonDecode(string json)
    {
        Debug.Log("ClearManager's API Return : " + json);
        LitJson.JsonReader reader = new LitJson.JsonReader(json);
        while (reader.Read())
        {
            string key = reader.Value != null ? reader.Value.ToString() : string.Empty;
            if (key.Equals("error_text"))
            {
                reader.Read();
                
                error_code = reader.Value.ToString();

                if (!string.IsNullOrEmpty(reader.Value.ToString()))
                {
                    return false;
                }

                return true;
            }
        }
        return true;
    }
}
