/*
 * Lets the player pick one of three tutorial starting partners, showing all three icons plus the
 * selected one's body sprite, stats and name. The selection lives in selPartner, which the three
 * tap handlers change through ChangePartner, redrawing sprites and labels together. Confirming
 * opens a yes/no popup. Yes ends the menu and, during the t_PartnerSelect tutorial step, ends the
 * tutorial with a callback that saves the chosen position and builds the first party.
 */
using UnityEngine;

public class MenuPartnerSelectManager : UISubController
{
    private const int PARTNERCOUNT = 3;
    private enum PARTNER
    {
        LEFT,
        CENTER,
        RIGHT
    };
    /// <summary>
    /// Starts as LEFT, the enum's zero value, until a tap changes it. Its int value indexes
    /// partnerData, partnerIcon and spSelButton.
    /// </summary>
    private PARTNER selPartner;

    public UISprite partnerBody;
    public UISprite[] partnerIcon;
    public UISprite[] spSelButton;
    public UILabel labelName;
    public UILabel labelType;
    public UILabel labelHP;
    public UILabel labelAtk;
    public UILabel labelRace;
    public Transform checkMark;

    private CharacterParameter[] partnerData;
    private PopUPWindow popupwindow;

    protected override void Awake()
    {
        base.Awake();

        // Allocated here, so Init has to run after Awake.
        partnerData = new CharacterParameter[PARTNERCOUNT];
    }

    public override void Init()
    {
        base.Init();

        Footer.Single.gameObject.SetActive(false);

        // パートナーをセット
        partnerData[(int)PARTNER.LEFT] = new CharacterParameter(TableTutorialSetting.GetPartnerID((int)PARTNER.LEFT), 1);
        partnerData[(int)PARTNER.CENTER] = new CharacterParameter(TableTutorialSetting.GetPartnerID((int)PARTNER.CENTER), 1);
        partnerData[(int)PARTNER.RIGHT] = new CharacterParameter(TableTutorialSetting.GetPartnerID((int)PARTNER.RIGHT), 1);

        for (int i = 0; i < PARTNERCOUNT; i++)
        {
            MonsterSprite.ChangeBodySprite(ref partnerIcon[i], partnerData[i], Vector2.one * 0.6f);
        }
        // セットを反映
        ConditionBodySprite();
        ConditionParameter();
    }

    // ボタンのスプライト変更
    private void ConditionBodySprite()
    {
        // The body sprite uses the 1-based position; for example, CENTER (1) gives monster_tu02.
        // The selected button gets button_tu02 and the other two get button_tu03.
        partnerBody.spriteName = "monster_tu" + ((int)selPartner + 1).ToString("D2");
        for (int i = 0; i < PARTNERCOUNT; i++)
        {
            spSelButton[i].spriteName = ((int)selPartner == i ? "button_tu02" : "button_tu03");
        }

        // The check mark moves under the selected button's parent but keeps its local offset, so
        // it sits in the same spot relative to each button.
        Vector3 pos = checkMark.transform.localPosition;
        checkMark.parent = spSelButton[(int)selPartner].transform.parent;
        checkMark.localPosition = pos;
    }

    // パラメーターの表示
    private void ConditionParameter()
    {
        labelHP.text = partnerData[(int)selPartner].lv1HP.ToString();
        labelAtk.text = partnerData[(int)selPartner].lv1Atk.ToString();
        labelRace.text = MonsterDetailInfo.GetRaceString(partnerData[(int)selPartner].race);
        labelType.text = MonsterDetailInfo.GetElementString(partnerData[(int)selPartner].element);
        labelName.text = partnerData[(int)selPartner].name;
    }

    public void TapButtonL()
    {
        // Tapping the partner that is already selected does nothing, so no redraw happens.
        if (selPartner == PARTNER.LEFT)
            return;

        ChangePartner(PARTNER.LEFT);
    }
    public void TapButtonC()
    {
        if (selPartner == PARTNER.CENTER)
            return;

        ChangePartner(PARTNER.CENTER);
    }
    public void TapButtonR()
    {
        if (selPartner == PARTNER.RIGHT)
            return;

        ChangePartner(PARTNER.RIGHT);
    }

    /// <summary>
    /// パートナーセレクト
    /// </summary>
    /// <param name="select"></param>
    private void ChangePartner(PARTNER select)
    {
        selPartner = select;

        ConditionBodySprite();
        ConditionParameter();
    }

    /// <summary>
    /// 本当にコレで良いか聞く
    /// </summary>
    public void TapButtonOK()
    {
        // Only one confirmation popup may exist at a time; the Yes and No handlers reset this
        // field.
        if (popupwindow != null)
            return;

        string title = Localization.Localize("MenuTutorial_PartnerSelect_PopupTitle");
        // The message key ends with the position index; for example, RIGHT uses
        // MenuTutorial_PartnerSelect_Popup2. Both strings take the partner name as format argument
        // 0.
        string message = Localization.Localize("MenuTutorial_PartnerSelect_Popup" + (int)selPartner);

        title = string.Format(title, partnerData[(int)selPartner].name);
        message = string.Format(message, partnerData[(int)selPartner].name);

        string yes = Localization.Localize("Btn_Yes");
        string no = Localization.Localize("Btn_No");

        popupwindow = PopUPManager.Single.CreateWindow(base.gameObject, base.gameObject, 0, PopUPInitialize.KindsPopUP.YesNoPopUp, title, message, yes, no, 0, 0);
    }
    public void PopButtonYes(string str)
    {
        popupwindow = popupwindow.DestroyPopUP();
        UIController.Instance.EndMenu(0);

        // The party is created only when the current tutorial step is t_PartnerSelect; TutorialEnd
        // receives the parameterless CreateFirstParty as its callback.
        if (Tutorial.instance.IsCurrentTutorial("t_PartnerSelect"))
        {
            Tutorial.instance.TutorialEnd(CreateFirstParty);
        }
    }
    public void PopButtonNo(string str)
    {
        popupwindow = popupwindow.DestroyPopUP();
    }

    /// <summary>
    /// 選択したパートナーでチュートリアルを終了しパーティを用意する
    /// </summary>
    private void CreateFirstParty()
    {
        SavePartnerID(selPartner);
    }

    /// <summary>
    /// パートナーでの開始
    /// </summary>
    /// <param name="partnerID"></param>
    public static void CreateFirstParty(int partnerID)
    {
        // Casts the int straight to PARTNER, so 0, 1 and 2 mean left, center and right.
        SavePartnerID((PARTNER)partnerID);
    }

    /// <summary>
    /// データをセーブしパーティを用意する
    /// </summary>
    /// <param name="partner"></param>
    private static void SavePartnerID(PARTNER partner)
    {
        int partnerID = (int)partner;
        // What is saved is the position index 0–2, not the partner's character ID from
        // TableTutorialSetting.
        UserData.selectPartnerElement = partnerID;
        UserData.CreateFirstParty();
    }

}
