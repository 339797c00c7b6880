/*
 * Drives the bottom party menu, which is used in both field and battle, as CommonData.IsBattle
 * shows. Init lays out the HP and SP gauges, the five character icons and the skill window. It
 * gives each object a position in design coordinates, passes it through
 * PositionData.ConversionPosition, and sets every sprite depth by hand. Each Update advances a
 * single timed player effect (HP heal, SP heal or HP damage) and pulses the ready marker on icons
 * whose active skill has no turns left. The Start*Effect methods change CommonData at once, while
 * the drawn gauges catch up partway through the animation. OpeningSkillWindow,
 * JudgeCloseSkillWindow and InvokeActiveSkill hit-test TouchPositionX/Y against unconverted design
 * rectangles and share CommonData.OpenSkillWindow, which is -1 while no window is open.
 */
using UnityEngine;
using FieldAndBattle;
using Constants;

public class PartyMenuManager : MonoBehaviour
{

    /// <summary>
    /// Values of PlayerEffectType; NONE (-1) is the idle value that each effect handler restores
    /// when its timeline ends.
    /// </summary>
    private const int PLAYER_EFFECT_TYPE_NONE = -1;
    private const int PLAYER_EFFECT_TYPE_HP_HEAL = 0;
    private const int PLAYER_EFFECT_TYPE_SP_HEAL = 1;
    private const int PLAYER_EFFECT_TYPE_HP_DAMAGE = 2;

    /// <summary>
    /// HP heal timeline in frames of PlayerEffectTime, which reads 1 on the first Update after a
    /// start. The gauge glow runs from frame 1 to frame 14, the gauge is redrawn at frame 15, the
    /// number fades out from frame 5 and hides at frame 30, and the effect resets on frame 31.
    /// </summary>
    private const int HP_HEAL_END = 30;
    private const int HP_GAUGE_LIGHT_START = 1;
    private const int HP_GAUGE_LIGHT_END = 15;
    private const int HP_GAUGE_SOUND = 15;
    private const int HP_REFRECT_DISP = 15;
    private const int HP_VALUE_DISP_START = 1;
    private const int HP_VALUE_DISP_FADEOUT_START = 5;
    private const int HP_VALUE_DISP_END = 30;

    /// <summary>
    /// SP heal timeline, shaped like the HP one: the display is refreshed at frame 15, the number
    /// fades from frame 5 to frame 30, and the effect resets on frame 31.
    /// </summary>
    private const int SP_HEAL_END = 30;
    private const int SP_REFRECT_DISP = 15;
    private const int SP_VALUE_DISP_START = 1;
    private const int SP_VALUE_DISP_FADEOUT_START = 5;
    private const int SP_VALUE_DISP_END = 30;

    /// <summary>
    /// Damage timeline: the menu shakes and the damage overlay pulses through frame 15, HP is
    /// redrawn on frame 1 so the loss shows at once, and the number stays opaque until frame 20 and
    /// is gone by frame 30.
    /// </summary>
    private const int DAMAGE_END = 30;
    private const int DAMAGE_SHAKE_START = 0;
    private const int DAMAGE_SHAKE_END = 15;
    private const int DAMAGE_REFRECT_DISP = 1;
    private const int DAMAGE_DISP_START = 1;
    private const int DAMAGE_DISP_FADEOUT_START = 20;
    private const int DAMAGE_DISP_END = 30;

    /// <summary>
    /// Horizontal step between digit sprites of the floating number; damage digits are spaced wider
    /// than heal digits.
    /// </summary>
    private const float DAMAGE_NUMBERS_MARGIN = 28.0f;
    private const float HEAL_NUMBERS_MARGIN = 24.0f;

    /// <summary>
    /// Prefab that StartSPHealEffect instantiates; it is public and is never assigned in this
    /// class.
    /// </summary>
    public GameObject SPHealParticle;

    /// <summary>
    /// The SP heal particle currently spawned, kept so that a new SP heal can destroy it first.
    /// </summary>
    private GameObject ParticleObject;
    CommonData m_CommonData;
    PositionData m_PositionData;

    private GameObject SkillWindowObject;

    /// <summary>
    /// Arrays indexed by the five party slots; the slot index also selects the icon position, the
    /// hit box and the depth offset.
    /// </summary>
    private GameObject[] CharaIcon = new GameObject[5];
    private UILabel NormalSkillTitleLabel_0;
    private UILabel NormalSkillTitleLabel_1;
    private UILabel ActiveSkillTitleLabel;
    private UILabel LeaderSkillTitleLabel;

    private UILabel NormalSkillDetailLabel_0;
    private UILabel NormalSkillDetailLabel_1;
    private UILabel ActiveSkillDetailLabel;
    private UILabel LeaderSkillDetailLabel;

    /// <summary>
    /// Ten element icons created in Init for the skill window. Indexes 0-4 form the row for normal
    /// skill 0 and 5-9 the row for normal skill 1.
    /// </summary>
    UISprite[] SkillElementIcon = new UISprite[10];
    GameObject[] SkillElementIconObject = new GameObject[10];

    private GameObject[] CharaGlay = new GameObject[5];
    private UISprite[] CharaCanInvokeSkillSprite = new UISprite[5];

    private UISprite HPGaugeSprite;
    private UISprite HPGaugeLightSprite;
    private UISprite SPGaugeSprite;
    /// <summary>
    /// Gray overlays shown over the menu while a skill window is open.
    /// </summary>
    private GameObject BaseGlay;
    private GameObject UnderGlay;

    private UISprite ActiveSkillSprite;
    private UILabel ActiveSkillLabel;
    private UISprite FadeDamageSprite;

    private UILabel DispHPValue;
    private UILabel DispSPNow;
    private UILabel DispSPMax;

    /// <summary>
    /// Last stamina drawn by UpdateSP. It starts at 20, the fixed SP maximum, so the first UpdateSP
    /// draws nothing when stamina is already full.
    /// </summary>
    private int BeforeStamina = 20;
    /// <summary>
    /// HP value currently drawn. It can lag behind CommonData.PlayerHP until an effect reaches its
    /// refresh frame.
    /// </summary>
    private int DispHP;
    private int DispHPMax;
    private AllObjectScript m_AllObject;

    /// <summary>
    /// 1 when the open window's active skill can be used now; OpeningSkillWindow sets it and
    /// InvokeActiveSkill checks it.
    /// </summary>
    private int CanSkillInvoke;
    /// <summary>
    /// Slot that last pressed the usable skill button, or -1; InvokeActiveSkill clears it on every
    /// call.
    /// </summary>
    private int ActiveSkillUseMember = -1;
    private int ActiveSkillUseIndex;
    /// <summary>
    /// Phase of the ready-marker pulse, stepping by 4 through 0..176.
    /// </summary>
    private int InvokeEffectTime;

    /// <summary>
    /// Frame counter of the running player effect: -1 means idle, and 0 means just started, so the
    /// first Update shows frame 1.
    /// </summary>
    private int PlayerEffectTime = -1;
    private int PlayerEffectType = PLAYER_EFFECT_TYPE_NONE;
    /// <summary>
    /// Amount healed or dealt; it is also the number drawn by the digit sprites.
    /// </summary>
    private int PlayerEffectValue;

    /// <summary>
    /// Seven digit sprites, least significant first, so at most seven digits can be drawn.
    /// </summary>
    private UISprite[] PlayerEffectValueSprite = new UISprite[7];
    private GameObject PlayerEffectValueObjects;
    /// <summary>
    /// Resting position of the digit group, computed by SetPlayerEffectValueNumbers; the effect
    /// handlers animate the group relative to it.
    /// </summary>
    private float PlayerEffectValueDefaultX;
    private float PlayerEffectValueDefaultY;

    /// <summary>
    /// Root of the menu; the damage shake moves it.
    /// </summary>
    private GameObject PartyMenuObjects;


    /// <summary>
    /// Init looks scene objects up by name and fills the fields that the public methods below
    /// dereference, such as m_CommonData and the sprites, so those objects must exist when Start
    /// runs.
    /// </summary>
    void Start()
    {
        Init();
    }

    /// <summary>
    /// The effect runs first, then the ready pulse; both run every frame, whether or not the skill
    /// window is open.
    /// </summary>
    void Update()
    {
        PlayerEffect();
        CanInvokeEffect();
    }

    /// <summary>
    /// Advances the running effect by one frame and dispatches to its handler; while
    /// PlayerEffectTime is -1 nothing happens.
    /// </summary>
    void PlayerEffect()
    {
        if (PlayerEffectTime >= 0)
        {
            // Incrementing before the dispatch means a handler sees frame 1 on the first Update
            // after a Start*Effect call set the time to 0.
            PlayerEffectTime++;
            Debug.Log("PlayerEffectType" + PlayerEffectType);
            switch (PlayerEffectType)
            {
                case PLAYER_EFFECT_TYPE_HP_HEAL:
                    HealHPEffect();
                    break;
                case PLAYER_EFFECT_TYPE_SP_HEAL:
                    HealSPEffect();
                    break;
                case PLAYER_EFFECT_TYPE_HP_DAMAGE:
                    DamageHPEffect();
                    break;
            }
        }
    }

    /// <summary>
    /// Animates an HP heal: a glow on the HP gauge, a number that rises and fades, and a gauge
    /// redraw at frame 15.
    /// </summary>
    void HealHPEffect()
    {
        // After frame 30 the effect goes back to idle, clears PlayerEffectWaitFlag in CommonData,
        // and hides the glow and the number.
        if (PlayerEffectTime > HP_HEAL_END)
        {
            PlayerEffectTime = -1;
            PlayerEffectValue = 0;
			PlayerEffectType = PLAYER_EFFECT_TYPE_NONE;
            m_CommonData.PlayerEffectWaitFlag = 0;

            HPGaugeLightSprite.gameObject.SetActive(false);
			PlayerEffectValueObjects.SetActive(false);
        }

        if (PlayerEffectTime < HP_GAUGE_LIGHT_END)
        {

            // Half a sine wave over frames 1 to 14. Frame 1 gives 0, frame 8 gives sin(pi/2) = 1
            // and frame 14 gives sin(13pi/14), about 0.22, so the glow brightens and dims once.
            float Theta = 180.0f * (PlayerEffectTime - 1) / (HP_GAUGE_LIGHT_END - 1) / 180.0f * Mathf.PI;

            float para = Mathf.Sin(Theta);

            HPGaugeLightSprite.alpha = para;
        }
        else
        {
            HPGaugeLightSprite.alpha = 0.0f;
        }

        if (PlayerEffectTime == HP_VALUE_DISP_START)
        {
            PlayerEffectValueObjects.SetActive(true);
        }
        if (PlayerEffectTime == HP_VALUE_DISP_END)
        {
            PlayerEffectValueObjects.SetActive(false);
        }

        // A quarter sine wave from frame 1 to frame 30 lifts the number by 10 units. At frame 1 it
        // sits 10 below the resting Y, at frame 30 it reaches it, and it moves fastest at the
        // start.
        float Theta3 = 90.0f * (PlayerEffectTime - 1) / (HP_VALUE_DISP_END - 1) / 180.0f * Mathf.PI;
        float para3 = Mathf.Sin(Theta3);

        PlayerEffectValueObjects.transform.localPosition = new Vector3(PlayerEffectValueDefaultX, PlayerEffectValueDefaultY - 10.0f + para3 * 10, 0);

        // Cosine fade anchored at frame 5: frame 5 gives alpha 1 and frame 30 gives 0. Frames
        // before 5 give a small negative angle, so alpha there is just under 1 (about 0.97 at
        // frame 1).
        float Theta2 = 90.0f * (PlayerEffectTime - HP_VALUE_DISP_FADEOUT_START) / (HP_VALUE_DISP_END - HP_VALUE_DISP_FADEOUT_START) / 180.0f * Mathf.PI;
        float para2 = Mathf.Cos(Theta2);

        for(int i=0;i<7;i++)
        {
            PlayerEffectValueSprite[i].alpha = para2;
        }

        // The gauge and the text catch up with CommonData only here, midway through, even though
        // the HP change was applied when the effect started.
        if (PlayerEffectTime == HP_REFRECT_DISP)
        {
            UpdateHP();
        }

    }
    /// <summary>
    /// Animates an SP heal the same way as the HP heal, without the gauge glow; the SP display is
    /// refreshed at frame 15.
    /// </summary>
    void HealSPEffect()
    {
        if (PlayerEffectTime > SP_HEAL_END)
        {
            PlayerEffectTime = -1;
            PlayerEffectValue = 0;
			PlayerEffectType = PLAYER_EFFECT_TYPE_NONE;
            m_CommonData.PlayerEffectWaitFlag = 0;

            PlayerEffectValueObjects.SetActive(false);
        }

        if (PlayerEffectTime == SP_VALUE_DISP_START)
        {
            PlayerEffectValueObjects.SetActive(true);
        }
        if (PlayerEffectTime == SP_VALUE_DISP_END)
        {
            PlayerEffectValueObjects.SetActive(false);
        }

        // Same rise as the HP number: 10 units upward over frames 1 to 30.
        float Theta = 90.0f * (PlayerEffectTime - 1) / (SP_VALUE_DISP_END - 1) / 180.0f * Mathf.PI;
        float para = Mathf.Sin(Theta);

        PlayerEffectValueObjects.transform.localPosition = new Vector3(PlayerEffectValueDefaultX, PlayerEffectValueDefaultY - 10.0f + para * 10, 0);

        // Alpha falls by cosine from 1 at frame 5 to 0 at frame 30.
        float Theta2 = 90.0f * (PlayerEffectTime - SP_VALUE_DISP_FADEOUT_START) / (SP_VALUE_DISP_END - SP_VALUE_DISP_FADEOUT_START) / 180.0f * Mathf.PI;
        float para2 = Mathf.Cos(Theta2);

        for(int i=0;i<7;i++)
        {
            PlayerEffectValueSprite[i].alpha = para2;
        }
        
        // UpdateSP redraws only when stamina differs from the last drawn value.
        if (PlayerEffectTime == SP_REFRECT_DISP)
        {
            UpdateSP();
        }

    }

    /// <summary>
    /// Animates damage. It shakes the menu and pulses the damage overlay up to frame 15, redraws HP
    /// at frame 1, and floats the damage number, which keeps full alpha until frame 20.
    /// </summary>
    void DamageHPEffect()
    {
        if (PlayerEffectTime > DAMAGE_END)
        {
            PlayerEffectTime = -1;
            PlayerEffectValue = 0;
            PlayerEffectType = PLAYER_EFFECT_TYPE_NONE;
            m_CommonData.PlayerEffectWaitFlag = 0;

            FadeDamageSprite.gameObject.SetActive(false);
            PlayerEffectValueObjects.SetActive(false);
        }

        // The shake branch covers frames 0-15. After that, every frame resets AllObject through
        // SetDefault and puts the menu root back at the origin.
        if (DAMAGE_SHAKE_START <= PlayerEffectTime && PlayerEffectTime <= DAMAGE_SHAKE_END)
        {
            ShakePartyMenuObjects(PlayerEffectTime, DAMAGE_SHAKE_START, DAMAGE_SHAKE_END);
        }else
        {
            m_AllObject.SetDefault();
            PartyMenuObjects.transform.localPosition = Vector3.zero;
        }

        float para = 0.0f;

        if (DAMAGE_SHAKE_START <= PlayerEffectTime && PlayerEffectTime <= DAMAGE_SHAKE_END)
        {
            // Half a sine wave over frames 0-15, scaled by 0.5: about 0.10 at frame 1, about 0.5
            // at frames 7-8 and 0 again at frame 15, so the overlay never passes half opacity.
            float Theta = 180.0f * (PlayerEffectTime) / (DAMAGE_SHAKE_END) / 180.0f * Mathf.PI;
            para = Mathf.Sin(Theta) * 0.5f;
        }

        // Outside the shake frames the overlay alpha is forced to 0.
        FadeDamageSprite.alpha = para;


        if (PlayerEffectTime == DAMAGE_DISP_START)
        {
            PlayerEffectValueObjects.SetActive(true);
        }
        if (PlayerEffectTime == DAMAGE_DISP_END)
        {
            PlayerEffectValueObjects.SetActive(false);
        }

        float Theta3 = 90.0f * (PlayerEffectTime - 1) / (DAMAGE_DISP_END - 1) / 180.0f * Mathf.PI;
        float para3 = Mathf.Sin(Theta3);

        PlayerEffectValueObjects.transform.localPosition = new Vector3(PlayerEffectValueDefaultX, PlayerEffectValueDefaultY - 10.0f + para3 * 10, 0);

        float alpha = 1.0f;

        // Unlike the heals, the damage number stays opaque and fades only from frame 20: frame 25
        // gives cos(pi/4), about 0.71, and frame 30 gives 0.
        if (PlayerEffectTime >= DAMAGE_DISP_FADEOUT_START)
        {
            float Theta2 = 90.0f * (PlayerEffectTime - DAMAGE_DISP_FADEOUT_START) / (DAMAGE_DISP_END - DAMAGE_DISP_FADEOUT_START) / 180.0f * Mathf.PI;
            alpha = Mathf.Cos(Theta2);
        }

        for(int i=0;i<7;i++)
        {
            PlayerEffectValueSprite[i].alpha = alpha;
        }

        // HP is redrawn on the first frame, so the loss shows before the shake ends.
        if (PlayerEffectTime == DAMAGE_REFRECT_DISP)
        {
            UpdateHP();
        }
    }

    /// <summary>
    /// Pulses the ready marker on the icons of characters whose first active skill is ready.
    /// InvokeEffectTime steps by 4 modulo 180, so the sine goes from 0 to 1 and back over 45 frames
    /// and never turns negative.
    /// </summary>
    void CanInvokeEffect()
    {
        InvokeEffectTime += 4;
        InvokeEffectTime %= 180;

        float Theta = (float)(InvokeEffectTime) / 180.0f * Mathf.PI;
        float para = Mathf.Sin(Theta);

        for (var Index = 0; Index < 5; Index++)
        {
            // Slots whose first ActiveSkillID is -1 are skipped, so their marker keeps the hidden
            // state that CharaIconSet gave it.
            if (m_CommonData.PartyCharacter[Index].ActiveSkillID[0] != -1)
            {
                // Zero or fewer remaining turns counts as ready, the same test
                // JudgeCanInvokeActiveSkill applies.
                if (m_CommonData.PartyCharacter[Index].PossessActiveSkill[0].m_InvokeRemnantTurn <= 0)
                {
                    CharaCanInvokeSkillSprite[Index].gameObject.SetActive(true);
                    CharaCanInvokeSkillSprite[Index].alpha = para;
                }
                else
                {
                    CharaCanInvokeSkillSprite[Index].gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Finds and places every menu object. Each position is written in design coordinates and
    /// converted by PositionData before use, and the depths set here fix the stacking order of
    /// icons, gauges, numbers and the window.
    /// </summary>
    void Init()
    {
        PartyMenuObjects = GameObject.Find("PartyMenuObjects");
        m_AllObject = (GameObject.Find("AllObject")).GetComponent<AllObjectScript>();


        InvokeEffectTime = 0;
        PlayerEffectTime = -1;

        // CommonData and PositionData are fetched before any layout because every later step reads
        // them; OpenSkillWindow starts at -1, meaning no window is open.
        m_CommonData = GameObject.Find("_CommonData").GetComponent<CommonData>();
        m_PositionData = GameObject.Find("_PositionData").GetComponent<PositionData>();
        m_CommonData.OpenSkillWindow = -1;

        //Depthを手動で変更


        // 下部メニュー窓
        GameObject BaseSprite = GameObject.Find("PartyMenuBaseSprite");
        // Each gray overlay takes the same position as its base sprite at a higher depth, and
        // starts hidden.
        BaseGlay = GameObject.Find("PartyMenuObjects/BaseGlaySprite");
        BaseGlay.SetActive(false);

        float BasePositionX, BasePositionY;
        BasePositionX = 0.0f;
        BasePositionY = 564;
        m_PositionData.ConversionPosition(ref BasePositionX, ref BasePositionY);
        BaseSprite.transform.localPosition = new Vector3(BasePositionX, BasePositionY, 0);
        BaseGlay.transform.localPosition = new Vector3(BasePositionX, BasePositionY, 0);

        // The base at 6010 sits under the HP gauge (6011) and its glow (6012).
        BaseSprite.GetComponent<UISprite>().depth = 6010;
        BaseGlay.GetComponent<UISprite>().depth = 6018;

        // 下部下地窓
        GameObject UnderSprite = GameObject.Find("PartyMenuUnderSprite");
        UnderGlay = GameObject.Find("PartyMenuObjects/PartyMenuUnderGlaySprite");
        UnderGlay.SetActive(false);

        float UnderPositionX, UnderPositionY;
        UnderPositionX = 240;
        UnderPositionY = 678;
        m_PositionData.ConversionPosition(ref UnderPositionX, ref UnderPositionY);
        UnderSprite.transform.localPosition = new Vector3(UnderPositionX, UnderPositionY, 0);
        UnderGlay.transform.localPosition = new Vector3(UnderPositionX, UnderPositionY, 0);

        UnderSprite.GetComponent<UISprite>().depth = 6036;
        UnderGlay.GetComponent<UISprite>().depth = 6037;

        //キャラアイコン
        for (int Index = 0; Index < 5; Index++)
        {
            // Each slot takes its position, depths, character sprite, frame color and element mark
            // from CommonData.PartyCharacter.
            CharaIconSet(Index);
        }


        //＊＊＊ ここから現在HP ＊＊＊

        //現在HPゲージスプライト
        GameObject HPGaugeObject = GameObject.Find("HPGaugeSprite");

        float HPGaugeSpritePositionX, HPGaugeSpritePositionY;
        HPGaugeSpritePositionX = 25.0f;
        HPGaugeSpritePositionY = 580.0f;
        m_PositionData.ConversionPosition(ref HPGaugeSpritePositionX, ref HPGaugeSpritePositionY);
        HPGaugeObject.transform.localPosition = new Vector3(HPGaugeSpritePositionX, HPGaugeSpritePositionY, 0);

        HPGaugeSprite = HPGaugeObject.GetComponent<UISprite>();
        HPGaugeSprite.depth = 6011;

        //HPゲージ替わりの値用テキスト
        DispHP = m_CommonData.PlayerHP;
        // The HP display starts in step with CommonData; effects later let it lag.
        DispHPMax = m_CommonData.PlayerHPMax;

        Transform HPValue = HPGaugeObject.transform.FindChild("HPValue");
        DispHPValue = (HPValue.gameObject).GetComponent<UILabel>();
        DispHPValue.depth = 6013;

        SetDispHPValue();
        HPGaugeSet(1.0f);

        //＊＊＊ 発光用ゲージ ＊＊＊

        //HPゲージ発光スプライト
        GameObject HPGaugeLightObject = GameObject.Find("HPGaugeLightSprite");

        float HPGaugeLightSpritePositionX, HPGaugeLightSpritePositionY;
        HPGaugeLightSpritePositionX = 25.0f;
        HPGaugeLightSpritePositionY = 580.0f;
        m_PositionData.ConversionPosition(ref HPGaugeLightSpritePositionX, ref HPGaugeLightSpritePositionY);
        HPGaugeLightObject.transform.localPosition = new Vector3(HPGaugeLightSpritePositionX, HPGaugeLightSpritePositionY, 0);

        HPGaugeLightSprite = HPGaugeLightObject.GetComponent<UISprite>();
        HPGaugeLightSprite.depth = 6012;

        // The glow stays hidden until StartHPHealEffect turns it on.
        HPGaugeLightSprite.gameObject.SetActive(false);


        //＊＊＊ ここから現在SP ＊＊＊

        //現在SP背景
        GameObject SPBackGround = GameObject.Find("SPGaugeBaseSprite");
        UISprite SPGaugeBaseSprite = SPBackGround.GetComponent<UISprite>();

        float SPGaugeBasePositionX, SPGaugeBasePositionY;
        SPGaugeBasePositionX = 16.0f;
        SPGaugeBasePositionY = 632;
        m_PositionData.ConversionPosition(ref SPGaugeBasePositionX, ref SPGaugeBasePositionY);
        SPGaugeBaseSprite.transform.localPosition = new Vector3(SPGaugeBasePositionX, SPGaugeBasePositionY, 0);

        SPGaugeBaseSprite.depth = 6014;

        //現在SPゲージスプライト
        GameObject SPGaugeObject = GameObject.Find("SPGaugeSprite");
        SPGaugeSprite = SPGaugeObject.GetComponent<UISprite>();

        float SPGaugePositionX, SPGaugePositionY;
        SPGaugePositionX = 22.0f;
        SPGaugePositionY = 638;
        m_PositionData.ConversionPosition(ref SPGaugePositionX, ref SPGaugePositionY);
        SPGaugeSprite.transform.localPosition = new Vector3(SPGaugePositionX, SPGaugePositionY, 0);

        SPGaugeSprite.depth = 6015;

        // The SP gauge starts full; UpdateSP below redraws it only when stamina is not 20, so at
        // exactly 20 the SP labels keep the text they had in the scene.
        SPGaugeSet(1.0f);

        //現在SP現在値

        float DispSPPositionX, DispSPPositionY;
        DispSPPositionX = 51.0f;
        DispSPPositionY = 675.0f;
        m_PositionData.ConversionPosition(ref DispSPPositionX, ref DispSPPositionY);

        float DispSPMaxPositionX, DispSPMaxPositionY;
        DispSPMaxPositionX = 72.0f;
        DispSPMaxPositionY = 691.0f;
        m_PositionData.ConversionPosition(ref DispSPMaxPositionX, ref DispSPMaxPositionY);


        GameObject DispSPNowObject = GameObject.Find("SPNow");
        GameObject DispSPMaxObject = GameObject.Find("SPMax");

        DispSPNowObject.transform.localPosition = new Vector3(DispSPPositionX, DispSPPositionY, 0);
        DispSPMaxObject.transform.localPosition = new Vector3(DispSPMaxPositionX, DispSPMaxPositionY, 0);

        DispSPNow = DispSPNowObject.GetComponent<UILabel>();
        DispSPMax = DispSPMaxObject.GetComponent<UILabel>();

        DispSPNow.depth = 6017;
        DispSPMax.depth = 6016;



        UpdateSP();

        //スキルウィンドウ

        SkillWindowObject = GameObject.Find("SkillWindow");

        // Skill window layout. The window labels, the active skill button and the damage overlay
        // sprite are assigned only inside this block.
        if (SkillWindowObject != null)
        {
            SkillWindowObject.transform.localPosition = Vector3.zero;

            UISprite SkillWindowSprite = GameObject.Find("SkillWindow/SkillWindowSprite").GetComponent<UISprite>();

            float SkillWindowSpritePositionX, SkillWindowSpritePositionY;
            SkillWindowSpritePositionX = 0.0f;
            SkillWindowSpritePositionY = 30.0f;
            m_PositionData.ConversionPosition(ref SkillWindowSpritePositionX, ref SkillWindowSpritePositionY);
            GameObject.Find("SkillWindow/SkillWindowSprite").transform.localPosition = new Vector3(SkillWindowSpritePositionX, SkillWindowSpritePositionY, 0);

            SkillWindowSprite.depth = 5001;

            UISprite CloseWindowButtonSprite = GameObject.Find("SkillWindow/CloseWindowButton").GetComponent<UISprite>();

            float CloseWindowButtonSpritePositionX, CloseWindowButtonSpritePositionY;
            CloseWindowButtonSpritePositionX = 426;
            CloseWindowButtonSpritePositionY = -24;

            m_PositionData.ConversionPosition(ref CloseWindowButtonSpritePositionX, ref CloseWindowButtonSpritePositionY);

            GameObject.Find("SkillWindow/CloseWindowButton").transform.localPosition = new Vector3(CloseWindowButtonSpritePositionX, CloseWindowButtonSpritePositionY, 0);


            CloseWindowButtonSprite.depth = 5001;

            // The ten element icons are cloned from a prefab and parented to the window.
            GameObject SkillElementOriginalObject = Resources.Load("Prefab/FieldAndBattle/EffectObject/SkillElementSprite") as GameObject;

            for (int i = 0; i < SkillElementIcon.Length; i++)
            {
                SkillElementIconObject[i] = Instantiate(SkillElementOriginalObject) as GameObject;
                SkillElementIconObject[i].transform.parent = SkillWindowObject.transform;
                SkillElementIconObject[i].name = "SkillElementSprite" + i;

                SkillElementIconObject[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

                // Two rows of five, 22 apart across and 96 apart down: i = 0 sits at (358, 192), i
                // = 4 at (446, 192) and i = 5 at (358, 288). The rows line up with the titles of
                // normal skill 0 (Y 201) and normal skill 1 (Y 298).
                float SkillElementSpritePositionX = 358.0f + 22.0f * (i % 5);
                float SkillElementSpritePositionY = 192.0f + 96.0f * (i / 5);

                m_PositionData.ConversionPosition(ref SkillElementSpritePositionX, ref SkillElementSpritePositionY);

                SkillElementIconObject[i].transform.localPosition = new Vector3(SkillElementSpritePositionX, SkillElementSpritePositionY, 0);

                SkillElementIcon[i] = SkillElementIconObject[i].GetComponent<UISprite>();
                SkillElementIcon[i].depth = 5002;
            }

            //ActiveSkillTitle
            GameObject ActiveSkillTitleObject = GameObject.Find("SkillWindow/ActiveSkillLabel");
            ActiveSkillTitleLabel = ActiveSkillTitleObject.GetComponent<UILabel>();

            // Every window label uses SKILLWINDOW_TEXT_COLOR and depth 5501, above the window
            // sprite (5001) and the element icons (5002).
            ActiveSkillTitleLabel.color = ColorDefine.SKILLWINDOW_TEXT_COLOR;

            ActiveSkillTitleLabel.depth = 5501;

            float ActiveSkillTitlePositionX, ActiveSkillTitlePositionY;
            ActiveSkillTitlePositionX = 171;
            ActiveSkillTitlePositionY = 419;

            m_PositionData.ConversionPosition(ref ActiveSkillTitlePositionX, ref ActiveSkillTitlePositionY);

            ActiveSkillTitleObject.transform.localPosition = new Vector3(ActiveSkillTitlePositionX, ActiveSkillTitlePositionY, 0);

            //ActiveSkillDetail
            GameObject ActiveSkillDetailObject = GameObject.Find("SkillWindow/ActiveSkillDetailLabel");
            ActiveSkillDetailLabel = ActiveSkillDetailObject.GetComponent<UILabel>();

            ActiveSkillDetailLabel.color = ColorDefine.SKILLWINDOW_TEXT_COLOR;

            ActiveSkillDetailLabel.depth = 5501;

            float ActiveSkillDetailPositionX, ActiveSkillDetailPositionY;
            ActiveSkillDetailPositionX = 20.0f;
            ActiveSkillDetailPositionY = 464.0f;

            m_PositionData.ConversionPosition(ref ActiveSkillDetailPositionX, ref ActiveSkillDetailPositionY);

            ActiveSkillDetailObject.transform.localPosition = new Vector3(ActiveSkillDetailPositionX, ActiveSkillDetailPositionY, 0);


            //NormalSkillTitle_0
            GameObject NormalSkillTitleObject_0 = GameObject.Find("SkillWindow/NormalSkillLabel_0");
            NormalSkillTitleLabel_0 = NormalSkillTitleObject_0.GetComponent<UILabel>();

            NormalSkillTitleLabel_0.color = ColorDefine.SKILLWINDOW_TEXT_COLOR;

            NormalSkillTitleLabel_0.depth = 5501;

            float NormalSkillTitlePositionX_0, NormalSkillTitlePositionY_0;
            NormalSkillTitlePositionX_0 = 171;
            NormalSkillTitlePositionY_0 = 201;

            m_PositionData.ConversionPosition(ref NormalSkillTitlePositionX_0, ref NormalSkillTitlePositionY_0);

            NormalSkillTitleObject_0.transform.localPosition = new Vector3(NormalSkillTitlePositionX_0, NormalSkillTitlePositionY_0, 0);

            //NormalSkillDetail_0
            GameObject NormalSkillDetailObject_0 = GameObject.Find("SkillWindow/NormalSkillDetailLabel_0");
            NormalSkillDetailLabel_0 = NormalSkillDetailObject_0.GetComponent<UILabel>();

            NormalSkillDetailLabel_0.color = ColorDefine.SKILLWINDOW_TEXT_COLOR;

            NormalSkillDetailLabel_0.depth = 5501;

            float NormalSkillDetailPositionX_0, NormalSkillDetailPositionY_0;
            NormalSkillDetailPositionX_0 = 20.0f;
            NormalSkillDetailPositionY_0 = 248.0f;

            m_PositionData.ConversionPosition(ref NormalSkillDetailPositionX_0, ref NormalSkillDetailPositionY_0);

            NormalSkillDetailObject_0.transform.localPosition = new Vector3(NormalSkillDetailPositionX_0, NormalSkillDetailPositionY_0, 0);


            //NormalSkillTitle_1
            GameObject NormalSkillTitleObject_1 = GameObject.Find("SkillWindow/NormalSkillLabel_1");
            NormalSkillTitleLabel_1 = NormalSkillTitleObject_1.GetComponent<UILabel>();

            NormalSkillTitleLabel_1.color = ColorDefine.SKILLWINDOW_TEXT_COLOR;

            NormalSkillTitleLabel_1.depth = 5501;

            float NormalSkillTitlePositionX_1, NormalSkillTitlePositionY_1;
            NormalSkillTitlePositionX_1 = 171;
            NormalSkillTitlePositionY_1 = 298;

            m_PositionData.ConversionPosition(ref NormalSkillTitlePositionX_1, ref NormalSkillTitlePositionY_1);

            NormalSkillTitleObject_1.transform.localPosition = new Vector3(NormalSkillTitlePositionX_1, NormalSkillTitlePositionY_1, 0);

            //NormalSkillDetail_1
            GameObject NormalSkillDetailObject_1 = GameObject.Find("SkillWindow/NormalSkillDetailLabel_1");
            NormalSkillDetailLabel_1 = NormalSkillDetailObject_1.GetComponent<UILabel>();

            NormalSkillDetailLabel_1.color = ColorDefine.SKILLWINDOW_TEXT_COLOR;

            NormalSkillDetailLabel_1.depth = 5501;

            float NormalSkillDetailPositionX_1, NormalSkillDetailPositionY_1;
            NormalSkillDetailPositionX_1 = 20.0f;
            NormalSkillDetailPositionY_1 = 345.0f;

            m_PositionData.ConversionPosition(ref NormalSkillDetailPositionX_1, ref NormalSkillDetailPositionY_1);

            NormalSkillDetailObject_1.transform.localPosition = new Vector3(NormalSkillDetailPositionX_1, NormalSkillDetailPositionY_1, 0);


            //LeaderSkillTitle
            GameObject LeaderSkillTitleObject = GameObject.Find("SkillWindow/LeaderSkillLabel");
            LeaderSkillTitleLabel = LeaderSkillTitleObject.GetComponent<UILabel>();

            LeaderSkillTitleLabel.color = ColorDefine.SKILLWINDOW_TEXT_COLOR;

            LeaderSkillTitleLabel.depth = 5501;

            float LeaderSkillTitlePositionX, LeaderSkillTitlePositionY;
            LeaderSkillTitlePositionX = 171;
            LeaderSkillTitlePositionY = 103;

            m_PositionData.ConversionPosition(ref LeaderSkillTitlePositionX, ref LeaderSkillTitlePositionY);

            LeaderSkillTitleObject.transform.localPosition = new Vector3(LeaderSkillTitlePositionX, LeaderSkillTitlePositionY, 0);

            //LeaderSkillDetail
            GameObject LeaderSkillDetailObject = GameObject.Find("SkillWindow/LeaderSkillDetailLabel");
            LeaderSkillDetailLabel = LeaderSkillDetailObject.GetComponent<UILabel>();

            LeaderSkillDetailLabel.color = ColorDefine.SKILLWINDOW_TEXT_COLOR;

            LeaderSkillDetailLabel.depth = 5501;

            float LeaderSkillDetailPositionX, LeaderSkillDetailPositionY;
            LeaderSkillDetailPositionX = 20.0f;
            LeaderSkillDetailPositionY = 150.0f;

            m_PositionData.ConversionPosition(ref LeaderSkillDetailPositionX, ref LeaderSkillDetailPositionY);

            LeaderSkillDetailObject.transform.localPosition = new Vector3(LeaderSkillDetailPositionX, LeaderSkillDetailPositionY, 0);



            //アクティブスキルボタン
            GameObject ActiveSkillButtonObject = GameObject.Find("ActiveSkillButtonSprite");
            float ActiveSkillPositionX, ActiveSkillPositionY;
            // The button's design rectangle starts at (147, 494); InvokeActiveSkill hit-tests the
            // same origin with a 186 by 48 size.
            ActiveSkillPositionX = 147;
            ActiveSkillPositionY = 494;

            m_PositionData.ConversionPosition(ref ActiveSkillPositionX, ref ActiveSkillPositionY);

            ActiveSkillButtonObject.transform.localPosition = new Vector3(ActiveSkillPositionX, ActiveSkillPositionY, 0);

            ActiveSkillSprite = ActiveSkillButtonObject.GetComponent<UISprite>();
            ActiveSkillSprite.depth = 5003;

            //アクティブスキル試用ボタン上テキスト
            GameObject ActiveSkillUseButtonObject = GameObject.Find("ActiveSkillButtonLabel");
            ActiveSkillLabel = ActiveSkillUseButtonObject.GetComponent<UILabel>();

            ActiveSkillLabel.color = ColorDefine.SKILLWINDOW_TEXT_COLOR;
            ActiveSkillLabel.depth = 5500;

            float ActiveSkillTextPositionX, ActiveSkillTextPositionY;
            ActiveSkillTextPositionX = 240;
            ActiveSkillTextPositionY = 518;

            m_PositionData.ConversionPosition(ref ActiveSkillTextPositionX, ref ActiveSkillTextPositionY);

            ActiveSkillUseButtonObject.transform.localPosition = new Vector3(ActiveSkillTextPositionX, ActiveSkillTextPositionY, 0);




            //スキルウィンドウFadeSprite

            GameObject FadeObject = SkillWindowObject.transform.FindChild("FadeSprite").gameObject;
            UISprite FadeSprite = FadeObject.GetComponent<UISprite>();
            FadeSprite.depth = 59;
            // Both the height and the Y offset come from PositionData, so the fade covers the
            // corrected screen.
            FadeSprite.height = m_PositionData.CorrectionedScreenHeight;

            //画面補正Yと高さ分画面が動いてしまうようだ
            float FadeObjectPositionX = 0.0f, FadeObjectPositionY = 0 - m_PositionData.DirrectionCorrectionHeight;
            m_PositionData.ConversionPosition(ref FadeObjectPositionX, ref FadeObjectPositionY);
            FadeObject.transform.localPosition = new Vector3(FadeObjectPositionX, FadeObjectPositionY, 0);


            // The damage overlay sits at depth 9003, above the other sprites set here, and stays
            // hidden until StartDamageEffect.
            GameObject DamageFadeObject = GameObject.Find("DamageFade");
            FadeDamageSprite = DamageFadeObject.GetComponent<UISprite>();
            FadeDamageSprite.depth = 9003;
            DamageFadeObject.SetActive(false);
        }

        // The digit group has one sprite in the scene; six clones are added to make seven digits,
        // each one depth higher than the last.
        PlayerEffectValueObjects = GameObject.Find("EffectValueObjects");
        GameObject NumberObject = GameObject.Find("EffectValueObjects/EffectValueNum_0");
        PlayerEffectValueSprite[0] = NumberObject.GetComponent<UISprite>();
        PlayerEffectValueSprite[0].depth = 6039;

        for (int i = 1; i < 7; i++)
        {
            GameObject addNumber = Instantiate(NumberObject) as GameObject;
            addNumber.name = "EffectValueNum_" + i;
            addNumber.transform.parent = PlayerEffectValueObjects.transform;
            addNumber.transform.localScale = Vector3.one;
            addNumber.transform.localPosition = Vector3.zero;

            PlayerEffectValueSprite[i] = addNumber.GetComponent<UISprite>();
            PlayerEffectValueSprite[i].depth = 6039 + i;

        }

        // The digit group starts hidden; each effect handler shows it at its display-start frame.
        PlayerEffectValueObjects.SetActive(false);

        // The skill window starts hidden; OpeningSkillWindow shows it.
        SkillWindowObject.SetActive(false);
    }

    // 現在HP値テキスト更新
    public void SetDispHPValue()
    {
        // The text reads current/max and the gauge fill is their ratio, computed in floats: 45/60
        // gives 0.75.
        DispHPValue.text = string.Empty + DispHP + "/" + DispHPMax;
        HPGaugeSet((float)DispHP / (float)DispHPMax);
    }

    // 現在SP値テキスト更新
    public void SetDispSPValue()
    {
        // The SP maximum is fixed at 20 here: stamina 15 shows 15 and / 20, with a fill of 0.75.
        DispSPNow.text = string.Empty + m_CommonData.PlayerStamina;
        DispSPMax.text = "/ " + 20;

        SPGaugeSet((float)m_CommonData.PlayerStamina / 20.0f);
    }

    public void UpdateHP()
    {
        // DispHPMax is refreshed on every call, but the text and the gauge are redrawn only when
        // HP has changed.
        int newHP = m_CommonData.PlayerHP;
        DispHPMax = m_CommonData.PlayerHPMax;

        if (DispHP != newHP)
        {
            DispHP = newHP;
            SetDispHPValue();
        }
    }

    public void UpdateSP()
    {
        if (BeforeStamina != m_CommonData.PlayerStamina)
        {
            BeforeStamina = m_CommonData.PlayerStamina;
            SetDispSPValue();
        }
    }

    /// <summary>
    /// Fill ratio of the HP gauge; callers pass current divided by max.
    /// </summary>
    public void HPGaugeSet(float newValue)
    {
        HPGaugeSprite.fillAmount = newValue;
    }

    public void SPGaugeSet(float newValue)
    {
        SPGaugeSprite.fillAmount = newValue;
    }

    public void CharaIconSet(int Index)
    {
        // タスク情報から表示するキャラクターを取得
        int Element = m_CommonData.PartyCharacter[Index].Element;
        int CharaID = m_CommonData.PartyCharacter[Index].CharacterID;

        // 座標調整
        float SelfPositionX = 0.0f, SelfPositionY = 0.0f;
        // The position comes from GetCharaIconPosition in design coordinates and is then converted
        // for the screen; the touch hit tests use the unconverted values.
        GetCharaIconPosition(Index, ref SelfPositionX, ref SelfPositionY);
        m_PositionData.ConversionPosition(ref SelfPositionX, ref SelfPositionY);

        // 親のオブジェクトをシーン画面上から見つける
        CharaIcon[Index] = GameObject.Find("CharaIcon" + Index);

        //グレーアウト
        CharaGlay[Index] = GameObject.Find("CharaIcon" + Index + "/GlaySprite");
        // Gray overlay depths 6030-6034 put it above every other sprite of any icon.
        CharaGlay[Index].GetComponent<UISprite>().depth = 6030 + Index;

        // Transform情報を参照し、参照元の座標をTOPと指定し、座標分を修正させる
        CharaIcon[Index].transform.localPosition = new Vector3(SelfPositionX, SelfPositionY, 0);
        CharaIcon[Index].transform.localScale = new Vector3(1, 1, 1);


        //Can Invoke スプライト

        CharaCanInvokeSkillSprite[Index] = GameObject.Find("CharaIcon" + Index + "/CanInvokeSprite").GetComponent<UISprite>();
        // Ready markers at depths 6022-6026 start hidden; CanInvokeEffect shows them.
        CharaCanInvokeSkillSprite[Index].depth = 6022 + Index;
        CharaCanInvokeSkillSprite[Index].gameObject.SetActive(false);

        // 背景スプライトは、固定なのでそのまま

        // キャラスプライト

        UISprite CharaIconSprite = CharaIcon[Index].transform.FindChild("CharaSprite").gameObject.GetComponent<UISprite>();
        string iconName = m_CommonData.PartyCharacter[Index].BattleIconName;
        // The atlas is picked from the icon name through AtlasData before the sprite name is set,
        // so the name is resolved in that atlas.
        CharaIconSprite.atlas = AtlasData.Single.GetBattleIconAtlas(iconName);
        CharaIconSprite.spriteName = iconName;

        // 背景スプライト
        CharaIconDepthSet(Index, "IconBackGroundSprite", 6000);

        // キャラスプライト
        CharaIconDepthSet(Index, "CharaSprite", 6005);

        // 縁スプライト
        CharaIconDepthSet(Index, "IconFrameSprite", 6016);

        // 属性スプライト
        CharaIconDepthSet(Index, "ElementMarkSprite", 6021);

        // A CharacterID of -1 marks an empty slot and hides the character sprite; an Element of -1
        // hides the mark and uses the empty frame color.
        CharaSpriteSet(Index, CharaID);
        FrameColorSet(Index, Element);
        ElementMarkSet(Index, Element);

        CharaGlay[Index].SetActive(false);

    }

    /// <summary>
    /// Flag 1 shows the base and under gray overlays and grays every icon except the one whose
    /// window is open; any other value clears all the gray.
    /// </summary>
    void ChangePartyMenuGlayOut(int flag)
    {
        for (var Index = 0; Index < 5; Index++)
        {
            if (flag == 1)
            {
                BaseGlay.SetActive(true);
                UnderGlay.SetActive(true);

                if (Index != m_CommonData.OpenSkillWindow)
                {
                    CharaGlay[Index].SetActive(true);
                }
                else
                {
                    CharaGlay[Index].SetActive(false);
                }

            }
            else
            {
                BaseGlay.SetActive(false);
                UnderGlay.SetActive(false);
                CharaGlay[Index].SetActive(false);
            }
        }
    }

    /// <summary>
    /// The final depth is the layer's base plus GetDepthOrderly. Slot 0's frame gets 6016 + 4 =
    /// 6020 and slot 4's gets 6016, so lower slot indexes draw over higher ones.
    /// </summary>
    void CharaIconDepthSet(int Index, string ChildName, int Criterion)
    {
        int DepthOrderly = GetDepthOrderly(Index);
        GameObject obj = CharaIcon[Index].transform.FindChild(ChildName).gameObject;
        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.depth = Criterion + DepthOrderly;
    }

    void CharaSpriteSet(int Index, int CharaID)
    {
        GameObject obj = CharaIcon[Index].transform.FindChild("CharaSprite").gameObject;

        // -1 means the slot has no character.
        if (CharaID == -1)
        {
            obj.SetActive(false);
        }
        else
        {
            obj.SetActive(true);
        }
    }

    void FrameColorSet(int Index, int Element)
    {
        GameObject Obj = CharaIcon[Index].transform.FindChild("IconFrameSprite").gameObject;
        UISprite Sprite = Obj.GetComponent<UISprite>();


        // Elements 0-5 and -1 have frame colors; any other value leaves the color unchanged.
        switch (Element)
        {
            case -1:
                Sprite.color = ColorDefine.CHARA_FRAME_COLOR_EMPTY;
                break;
            case 0:
                Sprite.color = ColorDefine.CHARA_FRAME_COLOR_FIRE;
                break;
            case 1:
                Sprite.color = ColorDefine.CHARA_FRAME_COLOR_WATER;
                break;
            case 2:
                Sprite.color = ColorDefine.CHARA_FRAME_COLOR_WIND;
                break;
            case 3:
                Sprite.color = ColorDefine.CHARA_FRAME_COLOR_LIGHT;
                break;
            case 4:
                Sprite.color = ColorDefine.CHARA_FRAME_COLOR_DARK;
                break;
            case 5:
                Sprite.color = ColorDefine.CHARA_FRAME_COLOR_VOID;
                break;
        }
    }

    void ElementMarkSet(int Index, int Element)
    {
        GameObject Obj = CharaIcon[Index].transform.FindChild("ElementMarkSprite").gameObject;
        UISprite Sprite = Obj.GetComponent<UISprite>();

        if (Element == -1)
        {
            Obj.SetActive(false);
        }
        else
        {
            // The sprite name is ElementMark_ followed by the element number, such as
            // ElementMark_2.
            string SpriteName = "ElementMark_" + Element;
            Sprite.spriteName = SpriteName;
        }
    }

    /// <summary>
    /// Offsets run in reverse: slot 0 gets 4 down to slot 4 getting 0, and an index out of range
    /// also gets 0.
    /// </summary>
    int GetDepthOrderly(int Index)
    {
        if (Index == 0)
        {
            return 4;
        }
        else if (Index == 1)
        {
            return 3;
        }
        else if (Index == 2)
        {
            return 2;
        }
        else if (Index == 3)
        {
            return 1;
        }
        else if (Index == 4)
        {
            return 0;
        }

        return 0;
    }

    /// <summary>
    /// Corner of each slot's hit box in design coordinates; an index outside 0-4 leaves the ref
    /// values unchanged.
    /// </summary>
    public void GetCharaIconPosition(int Index, ref float selfPositionX, ref float selfPositionY)
    {
        switch (Index)
        {
            case 0:
                selfPositionX = 386;
                selfPositionY = 558;
                break;

            case 1:
                selfPositionX = 318;
                selfPositionY = 565;
                break;

            case 2:
                selfPositionX = 237;
                selfPositionY = 578;
                break;

            case 3:
                selfPositionX = 156;
                selfPositionY = 600;
                break;

            case 4:
                selfPositionX = 81;
                selfPositionY = 614;
                break;
        }
    }

    /// <summary>
    /// Hit box size per slot. An index outside 0-4 returns (0, 0), a box that no touch can fall
    /// inside.
    /// </summary>
    public Vector2 GetCharaIconSize(int Index)
    {
        Vector2 SelfSize = new Vector2(0, 0);

        switch (Index)
        {
            case 0:
                SelfSize = new Vector2(94, 162);
                break;

            case 1:
                SelfSize = new Vector2(88, 150);
                break;

            case 2:
                SelfSize = new Vector2(89, 141);
                break;

            case 3:
                SelfSize = new Vector2(85, 119);
                break;

            case 4:
                SelfSize = new Vector2(80, 106);
                break;
        }

        return SelfSize;
    }

    /// <summary>
    /// Tests the touch against each occupied slot's box, skipping the slot whose window is already
    /// open. The first match opens that slot's window, fills in its contents, grays the rest of the
    /// menu and returns 1; if no box is hit it returns 0.
    /// </summary>
    public int OpeningSkillWindow()
    {
        for (int Index = 0; Index < 5; Index++)
        {
            if (m_CommonData.PartyCharacter[Index].CharacterID != -1)
            {
                if (m_CommonData.OpenSkillWindow != Index)
                {

                    float TimePosX = 0.0f, TimePosY = 0.0f;
                    GetCharaIconPosition(Index, ref TimePosX, ref TimePosY);

                    float xx = GetCharaIconSize(Index).x;
                    float yy = GetCharaIconSize(Index).y;

                    // The bounds are strict, so a touch exactly on an edge misses. Slot 2's box
                    // spans x 237-326 and y 578-719, edges excluded, so a touch at (240, 600)
                    // opens it.
                    if (TimePosX < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < TimePosX + xx &&
                        TimePosY < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < TimePosY + yy)
                    {
                        m_CommonData.OpenSkillWindow = Index;
                        SkillWindowObject.SetActive(true);

                        // CanSkillInvoke is decided once here and stays in use by
                        // InvokeActiveSkill until the next window opens.
                        if (JudgeCanInvokeActiveSkill() == 1)
                        {
                            ActiveSkillSprite.color = ColorDefine.WHITE;
                            CanSkillInvoke = 1;

                        }
                        else
                        {
                            ActiveSkillSprite.color = ColorDefine.GLAY;
                            CanSkillInvoke = 0;
                        }

                        // The button text depends on the remaining turns: a negative count shows
                        // the empty title, a positive count is placed between the start and end
                        // strings (3 turns gives start, 3, end), and zero shows the invoke title.
                        if (GetSelfOpenCharaActiveSkillData(0).m_InvokeRemnantTurn < 0)
                        {
                            ActiveSkillLabel.text = Localization.Localize("SkillButton_Title_Empty");
                        }
                        else if (GetSelfOpenCharaActiveSkillData(0).m_InvokeRemnantTurn > 0)
                        {
                            ActiveSkillLabel.text = Localization.Localize("SkillButton_Title_Start");
                            ActiveSkillLabel.text += GetSelfOpenCharaActiveSkillData(0).m_InvokeRemnantTurn;
                            ActiveSkillLabel.text += Localization.Localize("SkillButton_Title_End");
                        }
                        else
                        {
                            ActiveSkillLabel.text = Localization.Localize("SkillButton_Title_Invoke");
                        }

                        // Both methods read the open character, so OpenSkillWindow has to be set
                        // before they run, as it was above.
                        SetElementIcon();
                        SetSkillText();

                        ChangePartyMenuGlayOut(1);

                        //扉を開ける音
                        SoundPlayer.PlaySkillWindowOpenSE();

                        return 1;
                    }
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns 1 only when the skill may be used in the current mode, a window is open, the skill
    /// exists (SkillID is not -1) and no turns remain.
    /// </summary>
    int JudgeCanInvokeActiveSkill()
    {
        if (JudgeActiveSkillUsePart() == 1)
        {
            if (m_CommonData.OpenSkillWindow != -1)
            {
                // Works on a copy made by SetCopyActiveSkillData.
                ActiveSkillData CopySkillData = new ActiveSkillData();
                CopySkillData.SetCopyActiveSkillData(GetSelfOpenCharaActiveSkillData(0));
                if (CopySkillData.SkillID != -1)
                {
                    if (CopySkillData.m_InvokeRemnantTurn <= 0)
                    {
                        return 1;
                    }
                }
            }
        }
        return 0;
    }

    /// <summary>
    /// UsePart 0 allows use anywhere, 1 only when IsBattle is 0 and 2 only when IsBattle is 1; any
    /// other value, or a SkillID of -1, gives 0.
    /// </summary>
    int JudgeActiveSkillUsePart()
    {
        ActiveSkillData CopySkillData = new ActiveSkillData();
        CopySkillData.SetCopyActiveSkillData(GetSelfOpenCharaActiveSkillData(0));

        if (CopySkillData.SkillID != -1)
        {
            switch (CopySkillData.UsePart)
            {
                case 0:
                    return 1;
                case 1:
                    if (m_CommonData.IsBattle == 0)
                    {
                        return 1;
                    }
                    break;
                case 2:
                    if (m_CommonData.IsBattle == 1)
                    {
                        return 1;
                    }
                    break;
            }
        }

        return 0;
    }

    /// <summary>
    /// Returns the open character's active skill at index, or freshly defaulted skill data when no
    /// window is open.
    /// </summary>
    ActiveSkillData GetSelfOpenCharaActiveSkillData(int index)
    {
        ActiveSkillData activeSkillData = new ActiveSkillData();
        activeSkillData.SetDefault();
        int charaIndex = m_CommonData.OpenSkillWindow;

        if (m_CommonData.OpenSkillWindow != -1)
        {
            return
                m_CommonData.PartyCharacter[charaIndex].PossessActiveSkill[index];
        }

        return activeSkillData;

    }

    /// <summary>
    /// Fills the element icons for the two normal skills. Row Index uses slots 5*Index through
    /// 5*Index+4, filled in element order with one Panel_ icon per needed unit, and the rest are
    /// hidden. With needs of two of element 0 and one of element 3, slots 0 and 1 show Panel_0,
    /// slot 2 shows Panel_3 and slots 3-4 are hidden.
    /// </summary>
    void SetElementIcon()
    {

        int Cnt = 0;

        for (int Index = 0; Index < 2; Index++)
        {
            Cnt = 5 * Index;

            for (int ElementNumber = 0; ElementNumber < 7; ElementNumber++)
            {
                // Assumes that each skill needs at most five elements in total, the size of its
                // row.
                int ElementMax = m_CommonData.PartyCharacter[m_CommonData.OpenSkillWindow].PossessNormalSkill[Index].NeedElement[ElementNumber];

                for (int ElementCount = 0; ElementCount < ElementMax; ElementCount++)
                {
                    SkillElementIconObject[Cnt].SetActive(true);
                    SkillElementIcon[Cnt].spriteName = "Panel_" + ElementNumber;

                    Cnt++;
                }

            }

            // Hides the rest of the row, starting from Cnt, which is already past the filled
            // icons.
            for (int j = 5 * (Index + 1); Cnt < j; Cnt++)
            {
                SkillElementIconObject[Cnt].SetActive(false);
            }

        }
    }

    /// <summary>
    /// Copies the names and descriptions of the open character's active skill, two normal skills
    /// and first leader skill into the window labels; OpenSkillWindow must be a valid slot.
    /// </summary>
    void SetSkillText()
    {
        ActiveSkillTitleLabel.text = m_CommonData.PartyCharacter[m_CommonData.OpenSkillWindow].GetPossessActiveSkill(0).calcData.Name;
        ActiveSkillDetailLabel.text = m_CommonData.PartyCharacter[m_CommonData.OpenSkillWindow].GetPossessActiveSkill(0).Description;

        NormalSkillTitleLabel_0.text = m_CommonData.PartyCharacter[m_CommonData.OpenSkillWindow].GetPossessNormalSkill(0).calcData.Name;
        NormalSkillDetailLabel_0.text = m_CommonData.PartyCharacter[m_CommonData.OpenSkillWindow].GetPossessNormalSkill(0).Description;

        NormalSkillTitleLabel_1.text = m_CommonData.PartyCharacter[m_CommonData.OpenSkillWindow].GetPossessNormalSkill(1).calcData.Name;
        NormalSkillDetailLabel_1.text = m_CommonData.PartyCharacter[m_CommonData.OpenSkillWindow].GetPossessNormalSkill(1).Description;


        LeaderSkillTitleLabel.text = m_CommonData.PartyCharacter[m_CommonData.OpenSkillWindow].PossessLeaderSkill[0].Name;
        LeaderSkillDetailLabel.text = m_CommonData.PartyCharacter[m_CommonData.OpenSkillWindow].PossessLeaderSkill[0].Description;
    }

    /// <summary>
    /// Closes the window when the touch hits the open slot's icon box or the close button's box,
    /// plays the close sound and returns 1; any other touch returns 0. OpenSkillWindow is used as a
    /// slot index, so a window must be open when this is called.
    /// </summary>
    public int JudgeCloseSkillWindow()
    {

        float TimePosX = 0.0f, TimePosY = 0.0f;
        GetCharaIconPosition(m_CommonData.OpenSkillWindow, ref TimePosX, ref TimePosY);

        float xx = GetCharaIconSize(m_CommonData.OpenSkillWindow).x;
        float yy = GetCharaIconSize(m_CommonData.OpenSkillWindow).y;

        if (TimePosX < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < TimePosX + xx &&
            TimePosY < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < TimePosY + yy)
        {
            CloseSkillWindow();

            //扉を閉める
            SoundPlayer.PlaySkillWindowCloseSE();

            return 1;
        }
        else if (426 < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < 480 &&
                 -24 < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < 30)
        {
            // The close box spans x 426-480 and y -24 to 30 in design coordinates, starting where
            // Init places the close button.
            CloseSkillWindow();

            //扉を閉める
            SoundPlayer.PlaySkillWindowCloseSE();

            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returns to the no-window state: OpenSkillWindow is -1, the window is hidden and all gray is
    /// cleared. Unlike JudgeCloseSkillWindow, it plays no sound.
    /// </summary>
    public void CloseSkillWindow()
    {
        m_CommonData.OpenSkillWindow = -1;
        SkillWindowObject.SetActive(false);
        ChangePartyMenuGlayOut(0);
    }

    /// <summary>
    /// Advances the turn countdown of the first active skill of each occupied slot; the inner loop
    /// runs exactly once, for SkillIndex 0.
    /// </summary>
    public void AllCharaInvokeRemnantTurnProgress()
    {
        for (var Index = 0; Index < 5; Index++)
        {
            if (m_CommonData.PartyCharacter[Index].CharacterID != -1)
            {
                for (int SkillIndex = 0; SkillIndex < 0 + 1; SkillIndex++)
                {
                    m_CommonData.PartyCharacter[Index].PossessActiveSkill[SkillIndex].InvokeRemnantTurnProgress();
                }
            }
        }

    }

    /// <summary>
    /// If the skill is usable and the touch falls inside the button box (x 147-333, y 494-542),
    /// records the open slot and skill index 0 and returns 1. Every call first resets the member to
    /// -1, and callers read the result through GetActiveSkillUseMember and GetActiveSkillUseIndex.
    /// </summary>
    public int InvokeActiveSkill()
    {
        ActiveSkillUseMember = -1;
        if (CanSkillInvoke == 1)
        {
            if (147 < m_PositionData.TouchPositionX && m_PositionData.TouchPositionX < 147 + 186 &&
                494 < m_PositionData.TouchPositionY && m_PositionData.TouchPositionY < 494 + 48)
            {
                ActiveSkillUseMember = m_CommonData.OpenSkillWindow;
                ActiveSkillUseIndex = 0;
                return 1;
            }
        }
        return 0;
    }

    public int GetCanSkillInvoke()
    {
        return CanSkillInvoke;
    }

    public int GetActiveSkillUseMember()
    {
        return ActiveSkillUseMember;
    }

    public int GetActiveSkillUseIndex()
    {
        return ActiveSkillUseIndex;
    }

    /// <summary>
    /// Rewinds the counter so the next Update shows frame 1 and hides any HP glow left from an
    /// earlier effect; a new effect started this way takes over from one already running.
    /// </summary>
    public void SetPlayerEffectDefault()
    {
        PlayerEffectTime = 0;
        HPGaugeLightSprite.gameObject.SetActive(false);
    }

    /// <summary>
    /// Applies the heal to CommonData at once; the gauge shows it at frame 15.
    /// </summary>
    public void StartHPHealEffect(int newValue)
    {

        SetPlayerEffectDefault();
        PlayerEffectType = PLAYER_EFFECT_TYPE_HP_HEAL;
        PlayerEffectValue = newValue;
        // The digits are built after the type is set because SetPlayerEffectValueNumbers picks
        // sprite names and the anchor by type.
        SetPlayerEffectValueNumbers();

        HPGaugeLightSprite.gameObject.SetActive(true);
        m_CommonData.HealPlayerHP(PlayerEffectValue);
    }

    public void StartSPHealEffect(int newValue)
    {
        SetPlayerEffectDefault();

        // Only one SP particle exists at a time: a running one is destroyed before the new one is
        // spawned at the SP number's position, (51, 675).
        if (ParticleObject != null)
        {
            Destroy(ParticleObject);
            ParticleObject = null;
        }

        ParticleObject = Instantiate(SPHealParticle) as GameObject;
        ParticleObject.transform.parent = PartyMenuObjects.transform;

        float changeParticlePosX = 51.0f, changeParticlePosY = 675.0f;
        m_PositionData.ConversionPosition(ref changeParticlePosX, ref changeParticlePosY);
        ParticleObject.transform.localPosition = new Vector3(changeParticlePosX, changeParticlePosY, 0);

        PlayerEffectType = PLAYER_EFFECT_TYPE_SP_HEAL;
        PlayerEffectValue = newValue;
        SetPlayerEffectValueNumbers();

        m_CommonData.HealPlayerSP(PlayerEffectValue);
    }

    public void StartDamageEffect(int newValue)
    {

        SetPlayerEffectDefault();

        PlayerEffectType = PLAYER_EFFECT_TYPE_HP_DAMAGE;

        PlayerEffectTime = 0;

        PlayerEffectValue = newValue;

        // The overlay starts visible at alpha 0, and DamageHPEffect drives it from there.
        FadeDamageSprite.gameObject.SetActive(true);
        FadeDamageSprite.alpha = 0.0f;

        SetPlayerEffectValueNumbers();

        // HP drops in CommonData now; DamageHPEffect redraws it on frame 1.
        m_CommonData.DamagePlayerHP(PlayerEffectValue);
    }

    /// <summary>
    /// Caps the damage so HP stays at 1 or more. With HP 10, damage 25 becomes 9, and damage 10
    /// also becomes 9 because the check is &lt;= 0; smaller damage passes unchanged.
    /// </summary>
    public void StartSurviveDamageEffect(int newValue)
    {
        if (m_CommonData.PlayerHP - newValue <= 0)
        {
            newValue = m_CommonData.PlayerHP - 1;
        }

        StartDamageEffect(newValue);

    }

    /// <summary>
    /// Builds the floating number. Sprite i shows the i-th digit from the right, each one a margin
    /// further left, and the group is then shifted right by half its total step so it sits around
    /// the anchor chosen for the type.
    /// </summary>
    private void SetPlayerEffectValueNumbers()
    {
        int number = PlayerEffectValue;
        string NumberPicture = string.Empty;

        float PictureMargin = 0;
        float NumberPosX = 0;
        float NumberPosY = 0;

        float Pos_X = 0;
        float Pos_Y = 0;

        switch (PlayerEffectType)
        {
            case PLAYER_EFFECT_TYPE_HP_HEAL:
                NumberPicture = "hp_number_";
                PictureMargin = HEAL_NUMBERS_MARGIN;

                Pos_X = 133.0f;
                Pos_Y = 580.0f;

                break;
            case PLAYER_EFFECT_TYPE_SP_HEAL:
                NumberPicture = "sp_number_";
                PictureMargin = HEAL_NUMBERS_MARGIN;

                Pos_X = 51.0f;
                Pos_Y = 675.0f;
                break;
            case PLAYER_EFFECT_TYPE_HP_DAMAGE:
                NumberPicture = "damage_";
                PictureMargin = DAMAGE_NUMBERS_MARGIN;

                Pos_X = 133.0f;
                Pos_Y = 580.0f;
                break;
        }

        for (int i = 0; i < 7; i++)
        {

            // Leading zeros are hidden, but sprite 0 always shows, so 0 draws as a single 0 and
            // values above 9999999 show only their lowest seven digits.
            if (number > 0 || i == 0)
            {
                // For 123 with margin 24, sprites 0, 1 and 2 show 3, 2 and 1 at x 0, -24 and -48,
                // and NumberPosX ends at -72.
                int Dig = (number) % 10;

                PlayerEffectValueSprite[i].gameObject.SetActive(true);
                PlayerEffectValueSprite[i].spriteName = NumberPicture + Dig;

                PlayerEffectValueSprite[i].gameObject.transform.localPosition = new Vector3(NumberPosX, 0, 0);

                NumberPosX -= PictureMargin;
            }
            else
            {
                PlayerEffectValueSprite[i].gameObject.SetActive(false);
            }

            PlayerEffectValueSprite[i].alpha = 1.0f;

            number /= 10;
        }

        //表示位置を揃える
        m_PositionData.ConversionPosition(ref Pos_X, ref Pos_Y);
        // Continuing the 123 example, -(-72 / 2) adds 36 to the converted anchor X.
        PlayerEffectValueDefaultX = Pos_X + (NumberPosX / 2.0f ) * -1.0f;
        PlayerEffectValueDefaultY = Pos_Y;

        PlayerEffectValueObjects.transform.localPosition = new Vector3(PlayerEffectValueDefaultX, PlayerEffectValueDefaultY, 0);
        // Left hidden; each effect handler shows it on its display-start frame.
        PlayerEffectValueObjects.SetActive(false);
    }

    /// <summary>
    /// Moves the menu root by a random offset, X in 0.2-8 and Y in 1-10, negated on odd frames so
    /// the menu jitters from side to side.
    /// </summary>
    void ShakePartyMenuObjects(int ShakeTime, int StartTime, int EndTime)
    {
        float RandomX = UnityEngine.Random.Range(0.2f, 8.0f);
        float RandomY = UnityEngine.Random.Range(1.0f, 10.0f);

        float X, Y;
        X = RandomX;
        Y = RandomY;

        if (ShakeTime % 2 == 1)
        {
            X = X * -1.0f;
            Y = Y * -1.0f;
        }

        PartyMenuObjects.transform.localPosition = new Vector3(0.0f + X, 0.0f + Y, 0);
    }
}
