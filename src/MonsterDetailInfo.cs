/*
 * Runs a monster detail panel. Awake caches labels, sprites and arrows from fixed child paths,
 * SetMonsterParam fills them from a CharacterParameter and builds a second parameter for the
 * evolved form, and DiscButtonMessage routes button names to toggling the favorite, swapping
 * between base and evolved views, ending a tutorial, or closing. Each swap resets
 * MonsterSpriteMoveTime so MonsterSpriteMove replays a grow-and-bounce on the body sprite.
 * LateUpdate shows the left and right arrows from the scroll window's position across two cell
 * widths, and ButtonArrow snaps the scroll to one of three stops. Closing hands the object back to
 * MonsterDetailInfoManager, which parks and hides it.
 */
using UnityEngine;
using System;
using FieldAndBattle;

public class MonsterDetailInfo : MonoBehaviour {

    /// <summary>
    /// Object told ClosedMonsterDetailInfo when the panel closes; set through SetUPData and may
    /// stay null.
    /// </summary>
    private GameObject msgTarget;

    /// <summary>
    /// Shared header found by name on enable; while the panel is shown it holds the panel title,
    /// and the text it had before is kept in m_strHead and put back on disable or close.
    /// </summary>
    private GameObject m_objHead;
    private UILabel m_labelHead;
    private string m_strHead;

    //-----------------------------------------------------------------------
    enum ST {
        /// <summary>
        /// Indexes into labelStatus; MAX sizes the array, so a new entry must go before MAX and get
        /// its label assigned in Awake.
        /// </summary>
        ID,
        NAME,
        LV,
        TYPE,
        RACE,
        HP,
        ATK,
        COST,

        LEADER_SKILL_NAME,
        LEADER_SKILL_STR,
        ACTIVE_SKILL_NAME,
        ACTIVE_SKILL_STR,
        NORMAL_SKILL_NAME_1,
        NORMAL_SKILL_STR_1,
        NORMAL_SKILL_NAME_2,
        NORMAL_SKILL_STR_2,

        MAX,
    };
    /// <summary>
    /// While these two differ, Update repositions the grid every frame; OnEnable makes them differ
    /// after OnDisable has cleared both.
    /// </summary>
    bool pre_reposition = false;
    bool reposition = false;
    UILabel[] labelStatus;
    GameObject objIcon;
    GameObject objFavorite;
    FacebookPostingButton facebookButton;
    GameObject objFooter;
    bool footerActive = false;

	//Frefabが２個以上あると、文字が消えてしまう処理対応。
	private bool isUpdate = true;

    /// <summary>
    /// Parameter for the base view; favorite toggles are written through to it.
    /// </summary>
    CharacterParameter monsterParam;
    /// <summary>
    /// Every lookup uses a hard-coded hierarchy path, so renaming or moving a child in the prefab
    /// makes the matching line throw. Both arrows start hidden and OnEnable, Start and LateUpdate
    /// decide when they appear.
    /// </summary>
    void Awake() {

        labelStatus = new UILabel[(int)ST.MAX];

        transform.FindChild("AnchorCenter/DetailBackground").GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
        objIcon = transform.FindChild("AnchorCenter/MonsterIcon").gameObject;
        objFavorite = transform.FindChild("AnchorTop/SpFavorite").gameObject;
        objFavorite.GetComponent<UIButtonArgDelivery>().targetObject = gameObject;
        spriteFavorite = objFavorite.GetComponent<UISprite>();
        facebookButton = gameObject.GetComponentInChildren<FacebookPostingButton>();

        objWindow = transform.FindChild("AnchorBottom/MonsterDetailWindow").gameObject;
		objWindowGrid = objWindow.transform.FindChild("MonsterDetailWindowGrid").gameObject;
		uiGrid = objWindowGrid.GetComponent<UIGrid>();

        GameObject obj;


        obj = objWindowGrid.transform.FindChild("1_Status").gameObject;
        objRare = obj.transform.FindChild("Rare").gameObject;
		spriteType = obj.transform.FindChild( "Type/SpType" ).GetComponent<UISprite>();
        labelStatus[(int)ST.ID] = obj.transform.FindChild("Id/LabelId").GetComponent<UILabel>();
        labelStatus[(int)ST.NAME] = obj.transform.FindChild("Name/LabelName").GetComponent<UILabel>();
        labelStatus[(int)ST.LV] = obj.transform.FindChild("Lv/LabelLv").GetComponent<UILabel>();
        labelStatus[(int)ST.TYPE] = obj.transform.FindChild("TypeLabel/LabeType").GetComponent<UILabel>();
        labelStatus[(int)ST.RACE] = obj.transform.FindChild("Race/LabeRace").GetComponent<UILabel>();
        labelStatus[(int)ST.HP] = obj.transform.FindChild("Hp/LabelHp").GetComponent<UILabel>();
		labelStatus[(int)ST.COST] = obj.transform.FindChild( "Cost/LabelCost" ).GetComponent<UILabel>();
		labelStatus[(int)ST.ATK] = obj.transform.FindChild( "Atk/LabelAtk" ).GetComponent<UILabel>();


        obj = objWindowGrid.transform.FindChild("2_SkillLeaderActive").gameObject;

        labelStatus[(int)ST.LEADER_SKILL_NAME] = obj.transform.FindChild("LeaderSkillInfo/LabelName").GetComponent<UILabel>();
        labelStatus[(int)ST.LEADER_SKILL_STR] = obj.transform.FindChild("LeaderSkillInfo/LabelStr").GetComponent<UILabel>();
        labelStatus[(int)ST.ACTIVE_SKILL_NAME] = obj.transform.FindChild("ActiveSkillInfo/LabelName").GetComponent<UILabel>();
        labelStatus[(int)ST.ACTIVE_SKILL_STR] = obj.transform.FindChild("ActiveSkillInfo/LabelStr").GetComponent<UILabel>();

        obj = objWindowGrid.transform.FindChild("3_SkillNormal").gameObject;

        objSkillNormal_Detail_0 = obj.transform.FindChild("SkillType1").gameObject;
        objSkillNormal_Detail_1 = obj.transform.FindChild("SkillType2").gameObject;

        labelStatus[(int)ST.NORMAL_SKILL_NAME_1] = obj.transform.FindChild("SkillInfo1/LabelName").GetComponent<UILabel>();
        labelStatus[(int)ST.NORMAL_SKILL_STR_1] = obj.transform.FindChild("SkillInfo1/LabelStr").GetComponent<UILabel>();
        labelStatus[(int)ST.NORMAL_SKILL_NAME_2] = obj.transform.FindChild("SkillInfo2/LabelName").GetComponent<UILabel>();
        labelStatus[(int)ST.NORMAL_SKILL_STR_2] = obj.transform.FindChild("SkillInfo2/LabelStr").GetComponent<UILabel>();

  
		objArrowLeft = transform.FindChild("AnchorBottom/SpArrowLeft").gameObject;
        tweenLeft = objArrowLeft.GetComponentInChildren<TweenPosition>();
        objArrowLeft.SetActive(false);
		objArrowRight = transform.FindChild( "AnchorBottom/SpArrowRight" ).gameObject;
        tweenRight = objArrowRight.GetComponentInChildren<TweenPosition>();
        objArrowRight.SetActive(false);

        // Starting the timer at its cap keeps MonsterSpriteMove idle until an evolve toggle sets
        // it to zero.
        MonsterSpriteMoveTime = MONSTER_SPRITE_MOVE_TIME_MAX;
        DispMode = DISPMODE_BEFORE;
        CharacterSprite = objIcon.transform.GetComponentInChildren<UISprite>();
        // Base position kept once; SetMonsterParamDetail offsets y from this and not from the
        // current position, so repeated swaps don't drift upward.
        CharacterPosition = CharacterSprite.transform.localPosition;

        // Evolve toggle; SetMonsterParam hides it when the evolved parameter has monsterID -1.
        EvolViewButton = transform.FindChild("AnchorBottom/BtnEvol").gameObject;
    }


   
    private const int DISPMODE_BEFORE = 0;
    private const int DISPMODE_AFTER = 1;
    private const float MONSTER_SPRITE_APPER_END = 0.2f;	//モンスターイラストの出現完了時間　モーションに入る
    private const float MONSTER_SPRITE_MOVE_TIME_MAX = 0.5f;	//モンスターイラストのモーション完了時間
    /// <summary>
    /// Length of the bounce added to the scale; it outlasts the 0.2 appear phase and ends before
    /// the 0.5 cap.
    /// </summary>
    private const float MONSTER_SPRITE_WAVE_1ST = 0.3f;
    float MonsterSpriteMoveTime;
    int DispMode;
    /// <summary>
    /// Swaps in the panel title, returns the scroll window to its start, sets the arrows at once
    /// and resets the view timing before the first frame is drawn.
    /// </summary>
    void OnEnable()
    {
		isUpdate = true;

        m_objHead = GameObject.Find("HeadName");
        if (m_objHead != null) {
            m_labelHead = m_objHead.transform.FindChild("LabelHead").GetComponent<UILabel>();
            // Saved so OnDisable and DestroyDetailInfo can restore the header.
            m_strHead = m_labelHead.text;
            m_labelHead.text = Localization.Localize("MonsterDetailInfo_Title");
        }
            
    	UIScrollView scroll = objWindow.GetComponent<UIScrollView > ();
    	scroll.ResetPosition ();
    	
    	//Arrow表示処理(Enabled時表示不具合を防ぐ為)
    	float cellWidth = uiGrid.cellWidth;
    	// Window x runs from 0 at the first stop to about minus two cell widths at the last. The
    	// left arrow shows once x is past 1% of a cell, the right one while x is short of 1.99
    	// cells; with cellWidth 600 and x -300 both show.
    	if( objWindow.transform.localPosition.x < -cellWidth * 0.01f ){
    		objArrowLeft.SetActive( true );
    	}else{
    		objArrowLeft.SetActive( false );
    	}
    	
    	if( objWindow.transform.localPosition.x > -cellWidth * 1.99f ){
    		objArrowRight.SetActive( true );
    	}else{
    		objArrowRight.SetActive( false );
    	}

        // The true argument includes inactive children, so every anchor is turned on again each
        // time the panel is shown.
        UIAnchor[] anchor = gameObject.GetComponentsInChildren<UIAnchor >(true);
        for(int i = 0; i < anchor.Length; i++) {

			anchor[i].enabled = true;
        }
        DispMode = DISPMODE_BEFORE;
        MonsterSpriteMoveTime = MONSTER_SPRITE_MOVE_TIME_MAX;

        
        Debug.Log( "detailInfo on enabled" );

        // After OnDisable both are false, so this leaves pre_reposition false and reposition true.
        pre_reposition = reposition;
        reposition = true;
    }

    private void onDragFinished2() {
        Debug.Log( "Test" );
    }

    void OnDisable()
    {
        // m_labelHead is only set when the header was found, so the same null check guards it.
        if (m_objHead != null) {
            m_labelHead.text = m_strHead;
        }
        if (AtlasData.Single != null)
        {
            // Asks AtlasData to unload all enemy atlases when its singleton exists.
            AtlasData.Single.UnLoadAllEnemy();
        }

        pre_reposition = false;
        reposition = false;
    }

    UISprite spriteFavorite;
    /// <summary>
    /// Writes the flag to monsterParam first and then picks one star sprite for set and another for
    /// cleared; does nothing until a parameter is set.
    /// </summary>
    void SetFavorite(bool flg) {
        if (monsterParam == null) return;
        monsterParam.SetFavorite(flg);
        if (flg)
            SpriteHelper.ChangeSprite(ref spriteFavorite, "okini_02");
        else
            SpriteHelper.ChangeSprite(ref spriteFavorite, "okini_03");
    }

    public void ShowFavorite(bool flg) {
    }

    GameObject objRare;
    UISprite spriteType;
    UISprite CharacterSprite;
    GameObject objArrowLeft;
    GameObject objArrowRight;
    TweenPosition tweenLeft;
    TweenPosition tweenRight;
    GameObject objWindow;
    GameObject objWindowGrid;
	UIGrid uiGrid;
	
    GameObject objSkillNormal_Detail_0;
    GameObject objSkillNormal_Detail_1;
    Vector3 CharacterPosition;

    GameObject EvolViewButton;
    /// <summary>
    /// Needs Awake to have run, since it uses the cached objects. Builds the evolved parameter from
    /// param.evID and shows the evolve button only when that ID resolves to a monster.
    /// </summary>
    public void SetMonsterParam(ref CharacterParameter param, bool isFacebookButton = false)
    {
        monsterParam = param;
        monsterParamAfterEvol = new CharacterParameter(param.evID, 1);
        
        if (monsterParamAfterEvol == null || monsterParamAfterEvol.monsterID == -1)
        {
            EvolViewButton.SetActive(false);
        }
        else
        {
            EvolViewButton.SetActive(true);
        }

        // Always opens on the base form at normal color, so the evolve button is reset to its
        // before-evolving label and sprite to match.
        SetMonsterParamDetail( ref monsterParam, false );

        UILabel EvolButtonLabel = transform.FindChild("AnchorBottom/BtnEvol/Label").GetComponent<UILabel>();
        EvolButtonLabel.text = Localization.Localize("Btn_MonsDetail_Evol_After");
        UISprite EvolButtonSprite = transform.FindChild("AnchorBottom/BtnEvol/Background").GetComponent<UISprite>();
        EvolButtonSprite.spriteName = "button_21";




		string CurrentStateID = UIController.Instance.CurrentStringID;
		
		// In the picture book, stage and friend menus the star can't be tapped and its disabled
		// color is clear; elsewhere its collider is switched back on, because this one instance is
		// reused across screens.
		if ( CurrentStateID == "MenuMonsterPictureBook" || CurrentStateID == "MenuStage" || CurrentStateID == "MenuFriend" ) {
            objFavorite.GetComponent<UIButtonArgDelivery>().button.disabledColor = Color.clear;
            objFavorite.collider.enabled = false;
        }else{
        	objFavorite.collider.enabled = true;
        }

        // Refreshes the star sprite, writing the same value back to monsterParam.
        SetFavorite(monsterParam.favorite);

        // The share button shows only when requested and rank is 3 or more; every other case hides
        // it so a previous monster's button doesn't linger.
        if (isFacebookButton && monsterParam != null)
        {
            if (monsterParam.rank >= 3)
            {
                facebookButton.InitSetting(monsterParam);
                facebookButton.gameObject.SetActive(true);
            }
            else
            {
                facebookButton.gameObject.SetActive(false);
            }
        }
        else
        {
            facebookButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Evolved form built by SetMonsterParam; DiscButtonMessage checks its monsterID before
    /// swapping to it.
    /// </summary>
    CharacterParameter monsterParamAfterEvol;

    /// <summary>
    /// Shows the evolved form greyed out, restarts the sprite animation and relabels the button for
    /// going back; DiscButtonMessage keeps DispMode in step.
    /// </summary>
    void SetMonsterParamAfterEvol()
    {
        SetMonsterParamDetail( ref monsterParamAfterEvol, true );
        MonsterSpriteMoveTime = 0.0f;
        UILabel EvolButtonLabel = transform.FindChild("AnchorBottom/BtnEvol/Label").GetComponent<UILabel>();
        EvolButtonLabel.text = Localization.Localize("Btn_MonsDetail_Evol_Before");
        UISprite EvolButtonSprite = transform.FindChild("AnchorBottom/BtnEvol/Background").GetComponent<UISprite>();
        EvolButtonSprite.spriteName = "button_18";
    }
    /// <summary>
    /// Mirror of SetMonsterParamAfterEvol for the base form at normal color.
    /// </summary>
    void SetMonsterParamBeforeEvol()
    {
        SetMonsterParamDetail(ref monsterParam, false);
        MonsterSpriteMoveTime = 0.0f;
        UILabel EvolButtonLabel = transform.FindChild("AnchorBottom/BtnEvol/Label").GetComponent<UILabel>();
        EvolButtonLabel.text = Localization.Localize("Btn_MonsDetail_Evol_After");
        UISprite EvolButtonSprite = transform.FindChild("AnchorBottom/BtnEvol/Background").GetComponent<UISprite>();
        EvolButtonSprite.spriteName = "button_21";
    }

    /// <summary>
    /// Shared by both views: sets the body sprite and its tint, then fills every status and skill
    /// label from param.
    /// </summary>
    void SetMonsterParamDetail( ref CharacterParameter param, bool GlayOutFlag)
    {
        MonsterSprite.ChangeBodySprite( ref CharacterSprite, param, new Vector2( 1, 1 ) );
        
        if (GlayOutFlag)
        {
            CharacterSprite.color = Constants.ColorDefine.DETAIL_EVOL_GLAY;
        }
        else
        {
            CharacterSprite.color = Constants.ColorDefine.WHITE;
        }


        // Sprites whose name contains enemy_L_ sit 53 units above the base position, all others
        // 31.
        if (param.spriteName.IndexOf("enemy_L_") >= 0)
        {
            CharacterSprite.transform.localPosition = new Vector3(CharacterPosition.x, CharacterPosition.y + 53.0f, CharacterPosition.z);
        }else
        {
            CharacterSprite.transform.localPosition = new Vector3(CharacterPosition.x, CharacterPosition.y + 31.0f, CharacterPosition.z);
        }

        // Zero-pads to four digits, so 7 shows as 0007.
        labelStatus[(int)ST.ID].text = String.Format("{0:D4}", param.monsterID);
        labelStatus[(int)ST.NAME].text = param.name;

        // Each child of Rare is named with a number, and those numbered up to rank+1 show, so rank
        // 2 shows children named 3 or less. A child whose name isn't a number makes Int32.Parse
        // throw.
        foreach (Transform t in objRare.transform)
        {
            if (Int32.Parse(t.name) <= param.rank + 1)
            {
                t.gameObject.SetActive(true);
            }
            else
            {
                t.gameObject.SetActive(false);
            }
        }


        // Icon name is the prefix followed by the element number.
        string spriteName = "iconzokusei_m_" + param.element;
		SpriteHelper.ChangeSprite( ref spriteType, spriteName );

        labelStatus[(int)ST.LV].text = param.level.ToString() + "/" + param.levelMax.ToString();
        labelStatus[(int)ST.TYPE].text = GetElementString(param.element);
        labelStatus[(int)ST.RACE].text = GetRaceString(param.race);
        labelStatus[(int)ST.HP].text = param.hitpoint.ToString();
		labelStatus[(int)ST.COST].text = param.cost.ToString();
		labelStatus[(int)ST.ATK].text = param.atkpoint.ToString();
        
        labelStatus[(int)ST.LEADER_SKILL_NAME].text = param.skillLeader.Name;
        labelStatus[(int)ST.LEADER_SKILL_STR].text = param.skillLeader.Description;
		labelStatus[(int)ST.ACTIVE_SKILL_NAME].text = param.skillActive.calcData.Name;
		labelStatus[(int)ST.ACTIVE_SKILL_STR].text = param.skillActive.Description;

        labelStatus[(int)ST.NORMAL_SKILL_NAME_1].text = param.skillNormal_0.calcData.Name;
        labelStatus[(int)ST.NORMAL_SKILL_STR_1].text = param.skillNormal_0.Description;
        ChangeSkillElementIcon(objSkillNormal_Detail_0, param.skillNormal_0);

        labelStatus[(int)ST.NORMAL_SKILL_NAME_2].text = param.skillNormal_1.calcData.Name;
        labelStatus[(int)ST.NORMAL_SKILL_STR_2].text = param.skillNormal_1.Description;
        ChangeSkillElementIcon(objSkillNormal_Detail_1, param.skillNormal_1);
    }

    /// <summary>
    /// Fills slots SpType1 to SpType5 with one icon per required element unit. NeedElement holds a
    /// count for each of seven element indices; the inner loop walks forward from the last index
    /// used, each slot spends one count, and once the counts run out SkipNumber stays set and every
    /// later slot is hidden. Example: counts {0,2,0,0,1,0,0} give icons 1, 1, 4 and hide slots 4
    /// and 5. Counts past five are not shown.
    /// </summary>
    void ChangeSkillElementIcon(GameObject SkillNormalDetail, NormalSkillData skillData)
    {
        int[] NeedElement = new int[7];
        int ElementNumber = 0;
        bool SkipNumber = false;

        for (int i = 0; i < 7; i++)
        {
            // Works on a local copy so the decrements below leave skillData's counts unchanged.
            NeedElement[i] = skillData.NeedElement[i];
        }
        for (int i = 0; i < 5; i++)
        {
            if (SkillNormalDetail == null)
            {
                Debug.Log("SkillNormalDetail is null");
            }
            var type = SkillNormalDetail.transform.FindChild("SpType" + (i+1)).gameObject;
            UISprite	SpriteType   = type.GetComponent<UISprite>();

            for (int num = ElementNumber; num < 7; num++)
            {
                if (NeedElement[num] > 0)
                {
                    break;
                }
                else if(num == 6)
                {
                    SkipNumber = true;
                    break;
                }
                else
                {
                    ElementNumber++;
                }
            }
            if (SkipNumber)
            {
                type.SetActive(false);
            }else
            {
                type.SetActive(true);
                SpriteType.spriteName = "iconzokusei_s_" + ElementNumber;
                NeedElement[ElementNumber]--;
            }
        }
    }

    /// <summary>
    /// Maps a race constant to its localized name; an unknown ID returns a text with that ID
    /// instead of throwing.
    /// </summary>
    public static string GetRaceString(int RaceID) {
        switch (RaceID) {
            case Constants.CommonDefine.RACE_BIRD: return Localization.Localize("Status_RaceBird");
            case Constants.CommonDefine.RACE_BEAST: return Localization.Localize("Status_RaceBeast");
            case Constants.CommonDefine.RACE_DRAGON: return Localization.Localize("Status_RaceDragon");
            case Constants.CommonDefine.RACE_FURRY: return Localization.Localize("Status_RaceFurry");
            case Constants.CommonDefine.RACE_GODDESS: return Localization.Localize("Status_RaceGoddess");
            case Constants.CommonDefine.RACE_HEAVENBEAST: return Localization.Localize("Status_RaceHeavenbeast");
            case Constants.CommonDefine.RACE_RABIDFANG: return Localization.Localize("Status_RaceRabidfang");
            case Constants.CommonDefine.RACE_STRENGTHEN: return Localization.Localize("Status_RaceStrengthen");
            case Constants.CommonDefine.RACE_SALE: return Localization.Localize("Status_RaceSale");
            default:
                return "Missing ID is " + RaceID;
        }
    }
    /// <summary>
    /// Element numbers 0 to 5 map to localized names; any other value returns a fixed fallback
    /// text.
    /// </summary>
    public static string GetElementString( int ElementID ) {
        switch (ElementID) {
            case 0: return Localization.Localize("Status_AttriFire");
            case 1: return Localization.Localize("Status_AttriWater");
            case 2: return Localization.Localize("Status_AttriWind");
            case 3: return Localization.Localize("Status_AttriLight");
            case 4: return Localization.Localize("Status_AttriDarkness");
            case 5: return Localization.Localize("Status_AttriVoid");
            default: return "Element missing";
        }
    }




    /// <summary>
    /// Called by MonsterDetailInfoManager.CreateWindow on every open, replacing the previous
    /// target.
    /// </summary>
    public void SetUPData(GameObject msgTarget) {
        this.msgTarget = msgTarget;
    }
    /// <summary>
    /// Receives the pressed button's name. Favorite and evolve are handled first; any other name
    /// ends the detail tutorial if one of the two is running, and otherwise closes the panel.
    /// </summary>
    void DiscButtonMessage(string str) {
        if (str.Equals("SpFavorite")) {
            bool flg = !monsterParam.favorite;
            SetFavorite(flg);
        } else if (str.Equals("BtnEvol"))
        {
            // Ignored when there is no evolved form; DispMode flips before the view changes so the
            // next press goes the other way.
            if (monsterParamAfterEvol != null && monsterParamAfterEvol.monsterID != -1)
            {
                if (DispMode == DISPMODE_BEFORE)
                {
                    DispMode = DISPMODE_AFTER;
                    SetMonsterParamAfterEvol();
                }
                else
                {
                    DispMode = DISPMODE_BEFORE;
                    SetMonsterParamBeforeEvol();
                }
            }
            
        }
        else if (Tutorial.instance.IsCurrentTutorial("t_EvolutionDetail"))
        {
            Tutorial.instance.TutorialEnd(null);
        }
        else if (Tutorial.instance.IsCurrentTutorial("t_GatyaDetail"))
        {
            Tutorial.instance.TutorialEnd(null);
        }
        else {
            DestroyDetailInfo();
		}
        
    }
    /// <summary>
    /// Restores the header, notifies msgTarget without requiring a receiver, then lets the manager
    /// reparent and hide the object; nothing is destroyed. Always returns null.
    /// </summary>
    public MonsterDetailInfo DestroyDetailInfo() {
        if (m_objHead != null) {
            m_labelHead.text = m_strHead;
        }
        if (msgTarget != null) {
            msgTarget.SendMessage("ClosedMonsterDetailInfo", SendMessageOptions.DontRequireReceiver);
        }

        MonsterDetailInfoManager.Single.CloseWindow();
        return null;
    }
    /// <summary>
    /// Divides the clip offset by two cell widths so x runs 0 to 1, then snaps to 0, 0.5 or 1.
    /// Right goes to the middle from below 0.4 and to the end from 0.4 or more; left mirrors this
    /// around 0.6. Example: cellWidth 600 and clip x 600 give 0.5, so right snaps to 1 and left to
    /// 0.
    /// </summary>
    void ButtonArrow(string obj) {
        
        UIScrollView scroll = objWindow.GetComponent<UIScrollView > ();

        Vector2 ClipOffset = scroll.panel.clipOffset;
        ClipOffset.x /= uiGrid.cellWidth * 2;       //最大移動幅で割る
        ClipOffset.y /= uiGrid.cellHeight;          //最大移動高さで割る

		if( obj.Equals( "SpArrowRight" ) ){
        	
        	if( ClipOffset.x >= 0.4f ){
        		scroll.SetDragAmount( 1f, ClipOffset.y, false );
        	}else if( ClipOffset.x < 0.4f ){
        		scroll.SetDragAmount( 0.5f, ClipOffset.y, false );
        	}
	            
		 }else if( obj.Equals( "SpArrowLeft" ) ){

        	if( ClipOffset.x <= 0.6f ){
        		scroll.SetDragAmount( 0f, ClipOffset.y, false );
        	}else if( ClipOffset.x > 0.6f ){
        		scroll.SetDragAmount( 0.5f, ClipOffset.y, false );
        	}

        }
    }
    /// <summary>
    /// Runs once after Awake and the first OnEnable; repeats the arrow check and lays out the grid
    /// straight away.
    /// </summary>
    void Start() {
    	//Arrow表示処理(Enabled時表示不具合を防ぐ為)
    	float cellWidth = uiGrid.cellWidth;
    	if( objWindow.transform.localPosition.x < -cellWidth * 0.01f ){
    		objArrowLeft.SetActive( true );
    	}else{
    		objArrowLeft.SetActive( false );
    	}
    	
    	if( objWindow.transform.localPosition.x > -cellWidth * 1.99f ){
    		objArrowRight.SetActive( true );
    	}else{
    		objArrowRight.SetActive( false );
    	}

        DispMode = DISPMODE_BEFORE;
        MonsterSpriteMoveTime = MONSTER_SPRITE_MOVE_TIME_MAX;

		//Reposition
		uiGrid.repositionNow = true;
		uiGrid.Reposition();
    }
    //=======================================================================

    void Update() {

		//Frefabが２個以上あると、文字が消えてしまう処理対応。
		//１回だけ実行
		if( isUpdate ){
			//00:再アクティブ
			gameObject.SetActive( false );
			// Toggling the whole object runs OnDisable then OnEnable, which put back and re-swap
			// the header, unload enemy atlases and re-arm the reposition flags.
			gameObject.SetActive( true );
			
			
			//01:Window再アクティブ
	    	objWindowGrid.SetActive( false );
			// Toggling only the grid turns its children off and on again as well.
			objWindowGrid.SetActive( true );
			
			//フラグをOFFにする。
			isUpdate = false;
		}
		
        MonsterSpriteMove();

        // True from each enable until disable, so the grid is repositioned every frame the panel
        // is shown.
        if (pre_reposition != reposition) {
            uiGrid.repositionNow = true;
            uiGrid.Reposition();
        }
    }
    
    /// <summary>
    /// Keeps arrow visibility in step with the window each frame. An arrow that becomes visible
    /// copies the other arrow's tween factor and plays in the direction that arrow was moving,
    /// judged against last frame's factor, so both bob in phase.
    /// </summary>
    void LateUpdate() {

    	float cellWidth = uiGrid.cellWidth;
    	
    	if( objWindow.transform.localPosition.x < -cellWidth * 0.01f ){
    		if( objArrowLeft.activeSelf == false ){
	    		objArrowLeft.SetActive( true );
	    		tweenLeft.tweenFactor = tweenRight.tweenFactor;
	    		
	    		if( tweenRight.tweenFactor > prevFactorR ){
	    			tweenLeft.PlayForward();
	    		}else{
		    		tweenLeft.PlayReverse();
	    		}
			}
    	}else{
    		objArrowLeft.SetActive( false );
    	}

    	if( objWindow.transform.localPosition.x > -cellWidth * 1.99f ){
    		if( objArrowRight.activeSelf == false ){
	    		objArrowRight.SetActive( true );
	    		tweenRight.tweenFactor = tweenLeft.tweenFactor;
	    		if( tweenLeft.tweenFactor > prevFactorL ){
	    			tweenRight.PlayForward();
	    		}else{
		    		tweenRight.PlayReverse();
	    		}
			}
    	}else{
    		objArrowRight.SetActive( false );
    	}

		// Stored after both checks so the next frame can tell which way each tween is moving.
		prevFactorL = tweenLeft.tweenFactor;
		prevFactorR = tweenRight.tweenFactor;
    }

    float prevFactorL = 0.0f;
    float prevFactorR = 0.0f;
    
    /// <summary>
    /// Advances a 0.5 s timer after each evolve toggle. Scale rises along a quarter sine from 0 to
    /// 1 over 0.2 s, then stays 1, plus a half-sine bump that peaks at 0.8 at 0.15 s and ends at
    /// 0.3 s. Example: at 0.1 s scale is sin 45° + 0.8·sin 60°, about 0.71 + 0.69 = 1.40.
    /// </summary>
    void MonsterSpriteMove()
    {
        if (MonsterSpriteMoveTime < MONSTER_SPRITE_MOVE_TIME_MAX)
        {
            // Time is added before scaling, so the first frame already has a nonzero scale.
            MonsterSpriteMoveTime += Time.deltaTime;
            float scale = 1.0f;
            float wave1 = 0.0f;
            if (MonsterSpriteMoveTime < MONSTER_SPRITE_APPER_END)
            {
                scale = Mathf.Sin((MonsterSpriteMoveTime / MONSTER_SPRITE_APPER_END) * (90.0f) / 180.0f * Mathf.PI);
            }
            if (MonsterSpriteMoveTime < MONSTER_SPRITE_WAVE_1ST)
            {
                wave1 = Mathf.Sin((MonsterSpriteMoveTime / MONSTER_SPRITE_WAVE_1ST) * (180.0f) / 180.0f * Mathf.PI) * (0.8f);
            }
            scale += wave1;
            CharacterSprite.transform.localScale = new Vector3(scale, scale, 1.0f);
        }
    }





}
