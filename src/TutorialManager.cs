/*
 * Runs a scripted tutorial on top of a field manager and a battle manager. Awake creates the
 * tutorial field manager, the tutorial battle manager and the tutorial UI prefab, and links them
 * to this component. Each frame, Update calls Main, which can rig the 5×5 grid so that the mass
 * the player touches becomes the type the current step needs, and which shows the message for the
 * current progress code. Update then runs the field loop unless it is paused. The progress code is
 * stored in the field manager and advanced by ProgressingTutorialProgress, which is triggered by
 * closing a message window, by a rigged mass finishing its open effect, or by outside callers.
 * While a message shows, StopField and the manager's stop-battle flag decide which loop keeps
 * running.
 */
using System;
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public TutorialManager()
    {
    }

    private void Awake()
    {
        // Skill use stays locked until progress step 1503 sets this; outside code reads it through
        // GetPermissionActiveSkillUse.
        this.PermissionActiveSkillUse = false;
        GameObject goRoomManager = null;
        TutorialBattleManager battleManager = null;
        // Both m_PositionData and positionData, which is set again further down, come from the
        // object found by the name _PositionData; the layout methods below use either one.
        this.m_PositionData = GameObject.Find("_PositionData").GetComponent<FieldAndBattle.PositionData>();
        // The tutorial battle manager is created from a Resources prefab and kept only in a local;
        // no field of this class holds it after the wiring below.
        goRoomManager = (UnityEngine.Object.Instantiate(Resources.Load("Prefab/FieldAndBattle/TutorialBattleManager") as GameObject) as GameObject);
        goRoomManager.transform.parent = GameObject.Find("Managers").transform;
        // Renaming replaces the "(Clone)" suffix Unity gives instantiated objects, so the object
        // carries its plain name in the hierarchy.
        goRoomManager.name = "TutorialBattleManager";
        battleManager = goRoomManager.GetComponent<TutorialBattleManager>();
        GameObject goFieldManager = (UnityEngine.Object.Instantiate(Resources.Load("Prefab/FieldAndBattle/TutorialFieldManager") as GameObject) as GameObject);
        goFieldManager.transform.parent = GameObject.Find("Managers").transform;
        goFieldManager.name = "TutorialFieldManager";
        this.fieldManager = goFieldManager.GetComponent<TutorialFieldManager>();
        // Both managers receive a reference back to this component, and the battle manager also
        // receives the field manager, all before any Update runs.
        this.fieldManager.SetTutorialManager(this);
        battleManager.SetTutorialFieldManager(this.fieldManager);
        battleManager.SetTutorialManager(this);
        GameObject goData = GameObject.Find("_PositionData");
        this.positionData = goData.GetComponent<FieldAndBattle.PositionData>();
        // The UI prefab is parented under AllObject and reset to zero position and unit scale, so
        // the child offsets set below are relative to that parent.
        GameObject goTutorial = (UnityEngine.Object.Instantiate(Resources.Load("Prefab/FieldAndBattle/TutorialObjects") as GameObject) as GameObject);
        this.TutorialObjects = goTutorial;
        this.TutorialObjects.transform.parent = GameObject.Find("AllObject").transform;
        // The name must be exactly TutorialObjects before the GameObject.Find paths below can
        // resolve, because they all start with it.
        this.TutorialObjects.name = "TutorialObjects";
        this.TutorialObjects.transform.localPosition = Vector3.zero;
        this.TutorialObjects.transform.localScale = Vector3.one;
        // GameObject.Find only returns active objects, so each child is looked up while the tree
        // is still active and deactivated only afterwards; the whole tree is switched off last.
        this.TutorialHand = GameObject.Find("TutorialObjects/TutorialHand");
        UISprite spriteTutorialHand = GameObject.Find("TutorialObjects/TutorialHand/HandSprite").GetComponent<UISprite>();
        // Depths order the widgets: the hand at 9004 sits above every other sprite here (8001 to
        // 8007) and above the labels (8500 to 8503).
        spriteTutorialHand.depth = 9004;
        this.TutorialHand.SetActive(false);
        this.TutorialArrowsObjects = GameObject.Find("TutorialObjects/HandCardPlaceArrows");
        // The arrow row is anchored at layout point (0, 381) and passed through
        // ConversionPosition, like every hard-coded layout point in this class.
        float xPos = 0f;
        float yPos = 381f;
        this.m_PositionData.ConversionPosition(ref xPos, ref yPos);
        this.TutorialArrowsObjects.transform.localPosition = new Vector3(xPos, yPos, 0f);
        // Places the five hand-card arrows 94 apart, starting at x = 5 + 43 = 48. Index 0 goes to
        // 48 and index 4 goes to 5 + 376 + 43 = 424. Depths run from 8003 to 8007, so later arrows
        // draw on top.
        int index = 0;
        while (index < 5)
        {
            GameObject arrowObj = GameObject.Find("TutorialObjects/HandCardPlaceArrows/ArrowsMoveObject/Arrow" + index);
            UISprite arrowSprite = arrowObj.GetComponent<UISprite>();
            float xOffset = 5f + 94f * ((float) index) + 43f;
            arrowObj.transform.localPosition = new Vector3(xOffset, 0f, 0f);
            arrowSprite.depth = 8003 + index;
            index++;
        }
        this.TutorialArrowsObjects.SetActive(false);
        // The tap pointer starts at the same anchor as the arrows; TapObjectPositionSet moves it
        // for each step that shows it.
        this.TutorialTapObjects = GameObject.Find("TutorialObjects/TapObject");
        float xPos1 = 0f;
        float yPos1 = 381f;
        this.m_PositionData.ConversionPosition(ref xPos1, ref yPos1);
        this.TutorialTapObjects.transform.localPosition = new Vector3(xPos1, yPos1, 0f);
        GameObject obj2 = GameObject.Find("TutorialObjects/TapObject/TapMoveObject/ArrowSprite");
        UISprite sprite = obj2.GetComponent<UISprite>();
        sprite.depth = 8002;
        GameObject obj3 = GameObject.Find("TutorialObjects/TapObject/TapMoveObject/TapSprite");
        UISprite tapSprite = obj3.GetComponent<UISprite>();
        tapSprite.depth = 8003;
        this.TutorialTapObjects.SetActive(false);
        // These two calls must come before TutorialObjects is deactivated, because their
        // GameObject.Find calls need the children to be active.
        this.SettingNormalWindowObject();
        this.SettingSmallWindowObject();
        this.TutorialObjects.SetActive(false);
    }

    /// <summary>
    /// Moves the tap pointer to a layout point after converting it with ConversionPosition; z is 0
    /// because of the two-argument Vector3 constructor.
    /// </summary>
    private void TapObjectPositionSet(float x, float y)
    {
        float xPos = x;
        float yPos = y;
        this.m_PositionData.ConversionPosition(ref xPos, ref yPos);
        this.TutorialTapObjects.transform.localPosition = new Vector3(xPos, yPos);
    }

    /// <summary>
    /// Lays out the large message window: the container sits at layout (240, 300) and its children
    /// are offset from it. The title and text labels are stored for TutorialMessageLocalizeSet, and
    /// the OK label is localized once here. The window stays hidden until WindowOpen.
    /// </summary>
    private void SettingNormalWindowObject()
    {
        this.TutorialWindowObjects = GameObject.Find("TutorialObjects/TutorialWindowObjects");
        float x = 240f;
        float y = 300f;
        this.positionData.ConversionPosition(ref x, ref y);
        this.TutorialWindowObjects.transform.localPosition = new Vector3(x, y, 0f);
        GameObject windowSpriteObj = GameObject.Find("TutorialObjects/TutorialWindowObjects/TutorialWindowSprite");
        float xPos = -240f;
        float yPos = -220f;
        this.positionData.ConversionPosition(ref xPos, ref yPos);
        windowSpriteObj.transform.localPosition = new Vector3(xPos, yPos, 0f);
        UISprite windowSprite = windowSpriteObj.GetComponent<UISprite>();
        windowSprite.depth = 8001;
        GameObject titleLabelObj = GameObject.Find("TutorialObjects/TutorialWindowObjects/TutorialTitleLabel");
        float x2 = 0f;
        float y2 = -180f;
        this.positionData.ConversionPosition(ref x2, ref y2);
        titleLabelObj.transform.localPosition = new Vector3(x2, y2, 0f);
        this.TutorialWindowTitle = titleLabelObj.GetComponent<UILabel>();
        this.TutorialWindowTitle.depth = 8503;
        GameObject textLabelObj = GameObject.Find("TutorialObjects/TutorialWindowObjects/TutorialTextLabel");
        float x3 = 0f;
        float y3 = -120f;
        this.positionData.ConversionPosition(ref x3, ref y3);
        textLabelObj.transform.localPosition = new Vector3(x3, y3, 0f);
        this.TutorialWindowText = textLabelObj.GetComponent<UILabel>();
        this.TutorialWindowText.depth = 8500;
        // These numbers match TouchOKButton's hit box: 240 − 92.5 = 147.5 and 300 + 132 = 432,
        // then 147.5 + 2×92.5 = 332.5 and 432 + 2×24 = 480. Changing one set without the other
        // moves them apart.
        GameObject buttonSpriteObj = GameObject.Find("TutorialObjects/TutorialWindowObjects/TutorilButtonSprite");
        float xPos1 = -92.5f;
        float yPos1 = 132f;
        this.positionData.ConversionPosition(ref xPos1, ref yPos1);
        buttonSpriteObj.transform.localPosition = new Vector3(xPos1, yPos1, 0f);
        UISprite buttonSprite = buttonSpriteObj.GetComponent<UISprite>();
        buttonSprite.depth = 8003;
        GameObject buttonLabelObj = GameObject.Find("TutorialObjects/TutorialWindowObjects/TutorilButtonSprite/Label");
        float xPos2 = 92.5f;
        float yPos2 = 24f;
        this.positionData.ConversionPosition(ref xPos2, ref yPos2);
        buttonLabelObj.transform.localPosition = new Vector3(xPos2, yPos2, 0f);
        UILabel buttonLabel = buttonLabelObj.GetComponent<UILabel>();
        buttonLabel.depth = 8502;
        buttonLabel.text = Localization.Localize("Btn_Ok");
        this.TutorialWindowObjects.SetActive(false);
    }

    /// <summary>
    /// Lays out the one-line hint window at layout (240, 112.5); SmallWindowSetTop and
    /// SmallWindowSetUnder later move it to y 62.5 or y 325.5. It stays hidden until
    /// SmallWindowOpen.
    /// </summary>
    private void SettingSmallWindowObject()
    {
        this.SmallWindowObjects = GameObject.Find("TutorialObjects/TutorialSmallWindowObjects");
        float x = 240f;
        float y = 112.5f;
        this.positionData.ConversionPosition(ref x, ref y);
        this.SmallWindowObjects.transform.localPosition = new Vector3(x, y, 0f);
        GameObject baseSpriteObj = GameObject.Find("TutorialObjects/TutorialSmallWindowObjects/BaseSprite");
        float xPos = -212f;
        float yPos = -12.5f;
        this.positionData.ConversionPosition(ref xPos, ref yPos);
        baseSpriteObj.transform.localPosition = new Vector3(xPos, yPos, 0f);
        UISprite baseSprite = baseSpriteObj.GetComponent<UISprite>();
        baseSprite.depth = 8002;
        GameObject textLabelObj = GameObject.Find("TutorialObjects/TutorialSmallWindowObjects/BaseSprite/Label");
        this.SmallWindowText = textLabelObj.GetComponent<UILabel>();
        this.SmallWindowText.depth = 8501;
        this.SmallWindowObjects.SetActive(false);
    }

    /// <summary>
    /// The order each frame matters: first the touch filter for step 2000, then the wait after a
    /// rig, then Main (rigging and messages), then the field loop, then arming the wait for a rig
    /// made this frame, and last clearing the step-2000 block.
    /// </summary>
    private void Update()
    {
        // At step 2000 the player must touch the enemy mass rigged at step 30. A touch in state 3
        // anywhere else, including outside the grid (which leaves -1), sets StopField so MainLoop
        // is skipped this frame. The check at the end of Update clears StopField again while the
        // code is still 2000.
        if (this.fieldManager.GetTutorialProgress() == 2000)
        {
            int state = 0;
            float xPos = 0f;
            float yPos = 0f;
            this.m_PositionData.GetTouchStateNotStateUpdate(ref state, ref xPos, ref yPos);
            if (state == 3)
            {
                int selfSelectMassX = -1;
                int selfSelectMassY = -1;
                this.GetSelectMass(ref selfSelectMassX, ref selfSelectMassY);
                if ((selfSelectMassX != this.OpeningMassEnemyX) || (selfSelectMassY != this.OpeningMassEnemyY))
                {
                    this.StopField = true;
                    this.m_PositionData.SettingTouchPosition();
                }
            }
        }
        // After a rig, this waits until the field manager has cleared WaitOpen and the rigged
        // mass's EffectTime has run out, then counts down WAIT_TIME_MAX (30) more frames before
        // advancing.
        if ((((this.WaitOpeningMassEnd == 1) && (this.fieldManager.WaitOpen == 0)) && ((this.SelectedMassX != -1) && (this.SelectedMassY != -1))) && (this.fieldManager.GetMassObjectScript(this.SelectedMassX, this.SelectedMassY).EffectTime <= 0))
        {
            if (this.WaitTime <= 0)
            {
                Debug.Log("ProgressingTutorialProgress from HijackedMass");
                // Advancing from any of the six rig steps always lands on a message code: 20→1020,
                // 30→1040, 100→1300, 110→1310, 120→1320, 130→1330.
                this.ProgressingTutorialProgress();
                this.SelectedMassX = -1;
                this.SelectedMassY = -1;
                this.WaitOpeningMassEnd = 0;
                this.m_PositionData.TouchGuard = 0;
            }
            else
            {
                this.WaitTime--;
            }
        }
        // Main may set HijackedMass; MainLoop then runs in the same frame with the swapped masses
        // before the wait below is armed.
        this.Main();
        if (!this.StopField)
        {
            this.fieldManager.MainLoop();
        }
        // Sets WaitOpen on the field manager and TouchGuard to 1, and loads the 30-frame
        // countdown; the wait check above picks this up from the next frame on.
        if (this.HijackedMass)
        {
            this.HijackedMass = false;
            this.WaitOpeningMassEnd = 1;
            this.fieldManager.WaitOpen = 1;
            this.m_PositionData.TouchGuard = 1;
            this.WaitTime = WAIT_TIME_MAX;
        }
        // Undoes the one-frame block that the top of Update applies to a wrong touch at step 2000.
        if (this.fieldManager.GetTutorialProgress() == 2000)
        {
            this.StopField = false;
        }
    }

    /// <summary>
    /// Rigging is tried only when the field manager reports judge-wait step 1 and no earlier rig is
    /// still waiting; the message display runs every frame regardless.
    /// </summary>
    private void Main()
    {
        if ((this.fieldManager.GetJudgeWaitStep() == 1) && (this.WaitOpeningMassEnd == 0))
        {
            this.HijackingMass(this.fieldManager.GetTutorialProgress());
        }
        this.DispMessage(this.fieldManager.GetTutorialProgress());
    }

    /// <summary>
    /// Applies only to rig steps (20 ≤ progress &lt; 1000). It maps the step to the type the
    /// touched mass must become: 20→1, 30→4, 100→3, 110→2, 120→5, 130→6. Other codes map to 0 and
    /// do nothing.
    /// </summary>
    private void HijackingMass(int Progress)
    {
        if ((20 <= Progress) && (Progress < 1000))
        {
            int state = 0;
            float xPos = 0f;
            float yPos = 0f;
            this.m_PositionData.GetTouchStateNotStateUpdate(ref state, ref xPos, ref yPos);
            int afterMassType = 0;
            switch (Progress)
            {
                case 20:
                    afterMassType = 1;
                    break;

                case 30:
                    afterMassType = 4;
                    break;

                case 100:
                    afterMassType = 3;
                    break;

                case 110:
                    afterMassType = 2;
                    break;

                case 120:
                    afterMassType = 5;
                    break;

                case 130:
                    afterMassType = 6;
                    break;
            }
            // Acts only on a touch in state 3 that lands on a grid mass whose m_Opened is 2 and
            // m_LockCount is 0. A miss leaves the coordinates at -1, which fails the range check.
            if ((afterMassType != 0) && (state == 3))
            {
                int selfSelectMassX = -1;
                int selfSelectMassY = -1;
                this.GetSelectMass(ref selfSelectMassX, ref selfSelectMassY);
                if (((((0 <= selfSelectMassX) && (selfSelectMassX < 5)) && ((0 <= selfSelectMassY) && (selfSelectMassY < 5))) && (this.fieldManager.GetMass(selfSelectMassX, selfSelectMassY).m_Opened == 2)) && (this.fieldManager.GetMass(selfSelectMassX, selfSelectMassY).m_LockCount == 0))
                {
                    this.ChangeMassDetail(selfSelectMassX, selfSelectMassY, afterMassType);
                }
            }
        }
    }

    /// <summary>
    /// Maps the touch to a grid cell. Cells are 96 wide, columns start at x = 1 and rows at y =
    /// 100, compared with TouchPositionX/Y without ConversionPosition. For a touch at (150, 250),
    /// column 1 spans 97–193 and row 1 spans 196–292, giving (1, 1). The bounds are strict, so a
    /// touch exactly on an edge such as x = 97 matches no cell.
    /// </summary>
    private void GetSelectMass(ref int selfSelectMassX, ref int selfSelectMassY)
    {
        for (int x = 0; x < 5; x++)
        {
            for (int y = 0; y < 5; y++)
            {
                float massX = 1f + 96f * ((float) x);
                float massY = 100f + 96f * ((float) y);
                if ((((massX < this.m_PositionData.TouchPositionX) && (this.m_PositionData.TouchPositionX < (massX + 96f))) && (massY < this.m_PositionData.TouchPositionY)) && (this.m_PositionData.TouchPositionY < (massY + 96f)))
                {
                    selfSelectMassX = x;
                    selfSelectMassY = y;
                    // break leaves only the inner loop and the outer loop keeps scanning, but the
                    // cells do not overlap, so no later cell can match.
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Makes the touched mass become AfterType by swapping its contents with the first mass of that
    /// type whose m_Opened is 2, scanning x outer and y inner. A mass already of that type needs no
    /// swap. If no match exists, nothing is swapped and HijackDetail is not called, though
    /// SelectedMassX/Y have already been set.
    /// </summary>
    private void ChangeMassDetail(int SelectX, int SelectY, int AfterType)
    {
        this.SelectedMassX = SelectX;
        this.SelectedMassY = SelectY;
        if (this.fieldManager.GetMass(SelectX, SelectY).m_Type == AfterType)
        {
            this.HijackDetail(SelectX, SelectY, AfterType);
        }
        else
        {
            bool hijackComplete = false;
            // afterOldMass has to hold the other mass's data, because that mass is overwritten
            // before the touched one is rewritten.
            Mass selectOldMass = new Mass();
            Mass afterOldMass = new Mass();
            selectOldMass.SetCopyMass(this.fieldManager.GetMass(SelectX, SelectY));
            for (int i = 0; i < 5; i++)
            {
                for (int j = 0; j < 5; j++)
                {
                    if ((this.fieldManager.GetMass(i, j).m_Type == AfterType) && (this.fieldManager.GetMass(i, j).m_Opened == 2))
                    {
                        afterOldMass.SetCopyMass(this.fieldManager.GetMass(i, j));
                        // Each rewrite resets the mass with SetDefault, copies the other mass's
                        // data in, and pushes the result to the field through ReflectMassObject.
                        this.fieldManager.GetMass(i, j).SetDefault();
                        this.fieldManager.GetMass(i, j).SetCopyMass(selectOldMass);
                        this.ReflectMassObject(i, j);
                        hijackComplete = true;
                        break;
                    }
                }
                if (hijackComplete)
                {
                    break;
                }
            }
            if (hijackComplete)
            {
                this.fieldManager.GetMass(SelectX, SelectY).SetDefault();
                this.fieldManager.GetMass(SelectX, SelectY).SetCopyMass(afterOldMass);
                this.ReflectMassObject(SelectX, SelectY);
                this.HijackDetail(SelectX, SelectY, AfterType);
            }
        }
    }

    /// <summary>
    /// Type 4 is tracked by position: its cell becomes OpeningMassEnemyX/Y, used for the tap
    /// pointer at step 1040 and for the touch filter at step 2000. HijackedMass tells Update to arm
    /// the wait after the mass opens.
    /// </summary>
    private void HijackDetail(int SelectX, int SelectY, int Type)
    {
        if (Type == 4)
        {
            this.OpeningMassEnemyX = SelectX;
            this.OpeningMassEnemyY = SelectY;
        }
        this.HijackedMass = true;
    }

    /// <summary>
    /// Passes SetMassParam a separate Mass instance, filled by SetCopyMass from the field's own
    /// entry.
    /// </summary>
    private void ReflectMassObject(int selfSelectX, int selfSelectY)
    {
        Mass opendMass = new Mass();
        opendMass.SetCopyMass(this.fieldManager.GetMass(selfSelectX, selfSelectY));
        this.fieldManager.SetMassParam(selfSelectX, selfSelectY, opendMass);
    }

    /// <summary>
    /// For message codes, loads the localized title and text and picks a pause mode. Mode 1 sets
    /// StopField and clears the battle stop; mode 2 keeps the field running and sets the battle
    /// stop. Unlisted codes such as 2000 or 3000 change nothing. This can override the mode
    /// ProgressingTutorialProgress chose, e.g. 1500 is entered with mode 3 but gets mode 2 here,
    /// and 1900 goes from 2 to 1.
    /// </summary>
    private void SettingMessage(int Progress)
    {
        int debugDispMode = 0;
        switch (Progress)
        {
            case 1000:
                this.TutorialMessageLocalizeSet("Tutorial_QuestStart_");
                debugDispMode = 1;
                break;

            case 1010:
                this.TutorialMessageLocalizeSet("Tutorial_BossSearch_");
                debugDispMode = 1;
                break;

            case 1020:
                this.TutorialMessageLocalizeSet("Tutorial_GetCoin_");
                debugDispMode = 1;
                break;

            case 1030:
                this.TutorialMessageLocalizeSet("Tutorial_UseSP_");
                debugDispMode = 1;
                break;

            case 1040:
                this.TutorialMessageLocalizeSet("Tutorial_MassLock_");
                debugDispMode = 1;
                break;

            case 1100:
                this.TutorialMessageLocalizeSet("Tutorial_BattleStart_");
                debugDispMode = 2;
                break;

            case 1101:
                this.TutorialMessageLocalizeSet("Tutorial_Example_");
                debugDispMode = 2;
                break;

            case 1102:
                this.TutorialMessageLocalizeSet("Tutorial_AttackExplanation_");
                debugDispMode = 2;
                break;

            case 1103:
                this.TutorialMessageLocalizeSet("Tutorial_TryAttack_");
                debugDispMode = 2;
                break;

            case 1104:
                this.TutorialMessageLocalizeSet("Tutorial_SuccessAttack_");
                debugDispMode = 2;
                break;

            case 1105:
                this.TutorialMessageLocalizeSet("Tutorial_RevisionAttack_");
                debugDispMode = 2;
                break;

            case 1130:
                this.TutorialMessageLocalizeSet("Tutorial_BattleEnd_");
                debugDispMode = 1;
                break;

            case 1310:
                this.TutorialMessageLocalizeSet("Tutorial_HPHeal_");
                debugDispMode = 1;
                break;

            case 1300:
                this.TutorialMessageLocalizeSet("Tutorial_SPHeal_");
                debugDispMode = 1;
                break;

            case 1320:
                this.TutorialMessageLocalizeSet("Tutorial_Egg_");
                debugDispMode = 1;
                break;

            case 1330:
                this.TutorialMessageLocalizeSet("Tutorial_Key_");
                debugDispMode = 1;
                break;

            case 1340:
                this.TutorialMessageLocalizeSet("Tutorial_DoorTouch_");
                debugDispMode = 2;
                break;

            case 1500:
                this.TutorialMessageLocalizeSet("Tutorial_BossBttleStart_");
                debugDispMode = 2;
                break;

            case 1501:
                this.TutorialMessageLocalizeSet("Tutorial_BossBattleHeal_");
                debugDispMode = 2;
                break;

            case 1502:
                this.TutorialMessageLocalizeSet("Tutorial_BossBattleHealed_");
                debugDispMode = 2;
                break;

            case 1503:
                this.TutorialMessageLocalizeSet("Tutorial_BossBattleSkill_");
                debugDispMode = 2;
                break;

            case 1504:
                this.TutorialMessageLocalizeSet("Tutorial_BossBattleUsingSkill_");
                debugDispMode = 2;
                break;

            case 1505:
                this.TutorialMessageLocalizeSet("Tutorial_BossBattleUsedSkill_");
                debugDispMode = 2;
                break;

            case 1506:
                this.TutorialMessageLocalizeSet("Tutorial_BossBattleBoost_");
                debugDispMode = 2;
                break;

            case 1900:
                this.TutorialMessageLocalizeSet("Tutorial_QuestClear_");
                debugDispMode = 1;
                break;

            case 1901:
                this.TutorialMessageLocalizeSet("Tutorial_QuestResult_");
                debugDispMode = 1;
                break;
        }
        if (debugDispMode != 0)
        {
            // Showing any message switches on the whole UI tree; SetMessage stops this from
            // running again until the step changes.
            this.TutorialObjects.SetActive(true);
            this.SetMessage = true;
            if (debugDispMode == 1)
            {
                this.StopField = true;
                this.fieldManager.SetStopBattle(false);
            }
            else if (debugDispMode == 2)
            {
                this.StopField = false;
                this.fieldManager.SetStopBattle(true);
            }
        }
    }

    /// <summary>
    /// A step's message is loaded once, on the first frame the code is 1000 or more with SetMessage
    /// clear. Both window animations step every frame, and the OK button is only tested once the
    /// large window's countdown has reached 0 or below.
    /// </summary>
    private void DispMessage(int Progress)
    {
        if (!this.SetMessage && (Progress >= 1000))
        {
            this.SettingMessage(Progress);
        }
        this.WindowEffect();
        this.SmallWindowEffect();
        if (this.WindowEffectTime <= 0)
        {
            this.TouchOKButton();
        }
    }

    /// <summary>
    /// Treats a touch as OK only while something is paused and the code is between 1000 and 1999,
    /// and only for a state-3 touch inside 147.5–332.5 by 432–480. It starts the close animation,
    /// and the step advances when WindowEffect finishes it. WindowClose resets the countdown to 5,
    /// so further taps are ignored until the close ends.
    /// </summary>
    private void TouchOKButton()
    {
        if ((this.StopField || this.fieldManager.GetStopBattle()) && ((1000 <= this.fieldManager.GetTutorialProgress()) && (this.fieldManager.GetTutorialProgress() < 2000)))
        {
            this.m_PositionData.SettingTouchPosition();
            if (this.m_PositionData.TouchState == 3)
            {
                float buttonLeft = 147.5f;
                float buttonRight = 332.5f;
                float buttonTop = 432f;
                float buttonBottom = 480f;
                if ((((buttonLeft < this.m_PositionData.TouchPositionX) && (this.m_PositionData.TouchPositionX < buttonRight)) && (buttonTop < this.m_PositionData.TouchPositionY)) && (this.m_PositionData.TouchPositionY < buttonBottom))
                {
                    FieldAndBattle.SoundPlayer.PlayButtonYesSE();
                    this.WindowClose();
                }
            }
        }
    }

    /// <summary>
    /// Advances the tutorial one step from the current code and sets up the UI for the new one.
    /// Message codes (1000–1999) advance by OK and rig steps (20–130) after a rigged mass opens;
    /// codes of 2000 and up (and 3000) are advanced by neither path in this class. The final mode
    /// picks which loop runs (1: field stopped, 2: battle stopped, 3: both run), and clearing
    /// SetMessage makes DispMessage load the new text.
    /// </summary>
    public void ProgressingTutorialProgress()
    {
        int debugDispMode = 0;
        switch (this.fieldManager.GetTutorialProgress())
        {
            // Step 0 opens the first message and places the hint window at the top without opening
            // it.
            case 0:
                this.fieldManager.SetTutorialProgress(1000);
                debugDispMode = 1;
                Debug.Log("ProgressingTutorialProgress START_WAIT");
                this.WindowOpen();
                this.SmallWindowSetTop();
                break;

            case 1000:
                this.fieldManager.SetTutorialProgress(1010);
                debugDispMode = 1;
                this.WindowOpen();
                break;

            case 1010:
                // Rig steps show the small hint with the panel-open-wait text while the player
                // opens a mass.
                this.fieldManager.SetTutorialProgress(20);
                debugDispMode = 3;
                this.SmallWindowText.text = Localization.Localize("Tutorial_PanelOpenWait");
                this.SmallWindowOpen();
                this.SmallWindowSetTop();
                break;

            case 20:
                this.fieldManager.SetTutorialProgress(1020);
                debugDispMode = 1;
                this.WindowOpen();
                this.SmallWindowClose();
                break;

            case 1020:
                this.fieldManager.SetTutorialProgress(1030);
                debugDispMode = 1;
                this.WindowOpen();
                break;

            case 1030:
                this.fieldManager.SetTutorialProgress(30);
                debugDispMode = 3;
                this.SmallWindowText.text = Localization.Localize("Tutorial_PanelOpenWait");
                this.SmallWindowOpen();
                this.SmallWindowSetTop();
                break;

            case 30:
                this.fieldManager.SetTutorialProgress(1040);
                debugDispMode = 1;
                this.WindowOpen();
                this.SmallWindowClose();
                break;

            case 1040:
                // Points the tap pointer at the horizontal centre and top edge of the rigged enemy
                // cell; for cell (2, 3), x = 1 + 192 + 48 = 241 and y = 100 + 288 = 388.
                this.fieldManager.SetTutorialProgress(2000);
                debugDispMode = 3;
                this.SmallWindowText.text = Localization.Localize("Tutorial_TouchEnemy");
                this.TapObjectPositionSet((1f + (96f * this.OpeningMassEnemyX)) + 48f, 100f + (96f * this.OpeningMassEnemyY));
                this.TutorialTapObjects.SetActive(true);
                this.SmallWindowOpen();
                this.SmallWindowSetTop();
                break;

            case 2000:
                this.fieldManager.SetTutorialProgress(1100);
                debugDispMode = 2;
                this.WindowOpen();
                this.SmallWindowClose();
                this.TutorialTapObjects.SetActive(false);
                break;

            case 1100:
                this.fieldManager.SetTutorialProgress(1101);
                debugDispMode = 2;
                this.WindowOpen();
                break;

            case 1101:
                // Code 3000 shows no message here; leaving it hides TutorialHand.
                this.fieldManager.SetTutorialProgress(3000);
                debugDispMode = 3;
                break;

            case 3000:
                this.TutorialHand.SetActive(false);
                this.fieldManager.SetTutorialProgress(1102);
                debugDispMode = 2;
                this.WindowOpen();
                break;

            case 1102:
                this.fieldManager.SetTutorialProgress(1103);
                debugDispMode = 2;
                this.WindowOpen();
                break;

            case 1103:
                this.fieldManager.SetTutorialProgress(2010);
                debugDispMode = 3;
                {
                    // The hint depends on the first party character's element;
                    // TutorialElementStringGet gives an empty string for elements other than 0, 1
                    // and 2.
                    int element = this.fieldManager.GetCommonData().PartyCharacter[0].Element;
                    string append = this.TutorialElementStringGet(element);
                    this.SmallWindowText.text = append;
                }
                this.SmallWindowOpen();
                this.SmallWindowSetUnder();
                this.TutorialArrowsObjects.SetActive(true);
                break;

            case 2010:
                this.fieldManager.SetTutorialProgress(1104);
                debugDispMode = 2;
                this.WindowOpen();
                this.SmallWindowClose();
                this.TutorialArrowsObjects.SetActive(false);
                break;

            case 1104:
                this.fieldManager.SetTutorialProgress(1105);
                debugDispMode = 2;
                this.WindowOpen();
                break;

            case 1105:
                this.fieldManager.SetTutorialProgress(2090);
                debugDispMode = 3;
                this.SmallWindowText.text = Localization.Localize("Tutorial_Battle_PanelAdd");
                this.SmallWindowOpen();
                this.SmallWindowSetUnder();
                this.TutorialArrowsObjects.SetActive(true);
                break;

            case 2090:
                this.fieldManager.SetTutorialProgress(1130);
                debugDispMode = 1;
                this.WindowOpen();
                this.SmallWindowClose();
                this.TutorialArrowsObjects.SetActive(false);
                break;

            case 1130:
                this.fieldManager.SetTutorialProgress(100);
                debugDispMode = 3;
                this.SmallWindowText.text = Localization.Localize("Tutorial_PanelOpenWait");
                this.SmallWindowOpen();
                this.SmallWindowSetTop();
                break;

            case 100:
                this.fieldManager.SetTutorialProgress(1300);
                debugDispMode = 1;
                this.WindowOpen();
                this.SmallWindowClose();
                break;

            case 1300:
                this.fieldManager.SetTutorialProgress(110);
                debugDispMode = 3;
                this.SmallWindowText.text = Localization.Localize("Tutorial_PanelOpenWait");
                this.SmallWindowOpen();
                this.SmallWindowSetTop();
                break;

            case 110:
                this.fieldManager.SetTutorialProgress(1310);
                debugDispMode = 1;
                this.WindowOpen();
                this.SmallWindowClose();
                break;

            case 1310:
                this.fieldManager.SetTutorialProgress(120);
                debugDispMode = 3;
                this.SmallWindowText.text = Localization.Localize("Tutorial_PanelOpenWait");
                this.SmallWindowOpen();
                this.SmallWindowSetTop();
                break;

            case 120:
                this.fieldManager.SetTutorialProgress(1320);
                debugDispMode = 1;
                this.WindowOpen();
                this.SmallWindowClose();
                break;

            case 1320:
                this.fieldManager.SetTutorialProgress(130);
                debugDispMode = 3;
                this.SmallWindowText.text = Localization.Localize("Tutorial_PanelOpenWait");
                this.SmallWindowOpen();
                this.SmallWindowSetTop();
                break;

            case 130:
                this.fieldManager.SetTutorialProgress(1330);
                debugDispMode = 1;
                this.WindowOpen();
                this.SmallWindowClose();
                break;

            case 1330:
                this.fieldManager.SetTutorialProgress(2100);
                debugDispMode = 3;
                break;

            case 2100:
                this.fieldManager.SetTutorialProgress(2200);
                debugDispMode = 3;
                break;

            case 2200:
                this.fieldManager.SetTutorialProgress(1340);
                debugDispMode = 2;
                this.WindowOpen();
                break;

            case 1340:
                this.fieldManager.SetTutorialProgress(2201);
                debugDispMode = 3;
                break;

            case 2201:
                this.fieldManager.SetTutorialProgress(1500);
                debugDispMode = 3;
                this.WindowOpen();
                break;

            case 1500:
                this.fieldManager.SetTutorialProgress(2202);
                debugDispMode = 3;
                this.SmallWindowText.text = Localization.Localize("Tutorial_Battle_PanelChange");
                this.SmallWindowOpen();
                this.SmallWindowSetUnder();
                this.TutorialArrowsObjects.SetActive(true);
                break;

            case 2202:
                this.fieldManager.SetTutorialProgress(1501);
                debugDispMode = 2;
                this.WindowOpen();
                this.SmallWindowClose();
                this.TutorialArrowsObjects.SetActive(false);
                break;

            case 1501:
                this.fieldManager.SetTutorialProgress(2203);
                debugDispMode = 3;
                break;

            case 2203:
                this.fieldManager.SetTutorialProgress(1502);
                debugDispMode = 2;
                this.WindowOpen();
                break;

            case 1502:
                this.fieldManager.SetTutorialProgress(1503);
                // Before message 1503, sets m_InvokeRemnantTurn of the first party character's
                // first active skill to 0.
                this.fieldManager.GetCommonData().PartyCharacter[0].PossessActiveSkill[0].m_InvokeRemnantTurn = 0;
                debugDispMode = 2;
                this.WindowOpen();
                break;

            case 1503:
                // Skill use is unlocked here and never locked again in this class. The tap pointer
                // goes to layout (433, 558) now and to (240, 494) at the next step.
                this.PermissionActiveSkillUse = true;
                this.fieldManager.SetTutorialProgress(2204);
                debugDispMode = 3;
                this.TapObjectPositionSet(433f, 558f);
                this.TutorialTapObjects.SetActive(true);
                break;

            case 2204:
                this.fieldManager.SetTutorialProgress(2205);
                debugDispMode = 3;
                this.TapObjectPositionSet(240f, 494f);
                this.TutorialTapObjects.SetActive(true);
                break;

            case 2205:
                this.fieldManager.SetTutorialProgress(1504);
                debugDispMode = 2;
                this.WindowOpen();
                this.TutorialTapObjects.SetActive(false);
                break;

            case 1504:
                this.fieldManager.SetTutorialProgress(2206);
                debugDispMode = 3;
                break;

            case 2206:
                this.fieldManager.SetTutorialProgress(1505);
                debugDispMode = 2;
                this.WindowOpen();
                break;

            case 1505:
                this.fieldManager.SetTutorialProgress(1506);
                debugDispMode = 2;
                this.WindowOpen();
                break;

            case 1506:
                this.fieldManager.SetTutorialProgress(2210);
                debugDispMode = 3;
                break;

            case 2210:
                this.fieldManager.SetTutorialProgress(1900);
                debugDispMode = 2;
                this.WindowOpen();
                break;

            case 1900:
                this.fieldManager.SetTutorialProgress(1901);
                debugDispMode = 1;
                this.WindowOpen();
                break;

            case 1901:
                // Code 2212 has no case in this switch, so reaching it ends the sequence as far as
                // this method goes.
                this.fieldManager.SetTutorialProgress(2212);
                debugDispMode = 3;
                break;
        }
        if (debugDispMode != 0)
        {
            this.SetMessage = false;
            switch (debugDispMode)
            {
                case 1:
                    this.StopField = true;
                    this.fieldManager.SetStopBattle(false);
                    break;

                case 2:
                    this.StopField = false;
                    this.fieldManager.SetStopBattle(true);
                    break;

                case 3:
                    this.StopField = false;
                    this.fieldManager.SetStopBattle(false);
                    break;
            }
        }
    }

    /// <summary>
    /// The key prefix is followed by Title and Message; for example, Tutorial_Key_ gives
    /// Tutorial_Key_Title and Tutorial_Key_Message.
    /// </summary>
    private void TutorialMessageLocalizeSet(string baseKeyStr)
    {
        this.TutorialWindowTitle.text = Localization.Localize(baseKeyStr + "Title");
        this.TutorialWindowText.text = Localization.Localize(baseKeyStr + "Message");
    }

    /// <summary>
    /// Steps the large window's 5-frame scale animation: a countdown above 0 animates, 0 finishes
    /// once and then moves to -1 (idle). Opening (mode 0) scales by cos(t/5·π/2), so t = 4, 3, 2,
    /// 1, 0 gives about 0.31, 0.59, 0.81, 0.95, 1. Closing (mode 1) uses sin and shrinks from 0.95
    /// to 0. The field starts at 5, so a mode-0 run happens over the first frames.
    /// </summary>
    private void WindowEffect()
    {
        if (this.WindowEffectTime > 0)
        {
            this.WindowEffectTime--;
            if (this.WindowEffectMode == 1)
            {
                this.TutorialWindowObjects.transform.localScale = Vector3.one * Mathf.Sin((((float) this.WindowEffectTime) / 5f) * 0.5f * Mathf.PI);
            }
            else
            {
                this.TutorialWindowObjects.transform.localScale = Vector3.one * Mathf.Cos((((float) this.WindowEffectTime) / 5f) * 0.5f * Mathf.PI);
            }
        }
        else if (this.WindowEffectTime == 0)
        {
            this.WindowEffectTime = -1;
            if (this.WindowEffectMode == 1)
            {
                this.TutorialWindowObjects.SetActive(false);
                // If a close finishes while the code is 2212, both pauses are released before the
                // call below, which has no case for 2212.
                if (this.fieldManager.GetTutorialProgress() == 2212)
                {
                    this.StopField = false;
                    this.fieldManager.SetStopBattle(false);
                }
                // A finished close is what advances a message step after OK.
                this.ProgressingTutorialProgress();
            }
            else if (this.WindowEffectMode == 0)
            {
                this.TutorialWindowObjects.transform.localScale = Vector3.one;
            }
        }
    }

    /// <summary>
    /// Restarts the countdown in mode 0 and activates the window; the text is filled in by
    /// SettingMessage on the next DispMessage.
    /// </summary>
    private void WindowOpen()
    {
        this.WindowEffectMode = 0;
        this.WindowEffectTime = 5;
        this.TutorialWindowObjects.SetActive(true);
    }

    /// <summary>
    /// Only sets the close mode and the countdown; the window stays active until WindowEffect hides
    /// it five frames later.
    /// </summary>
    private void WindowClose()
    {
        this.WindowEffectMode = 1;
        this.WindowEffectTime = 5;
    }

    /// <summary>
    /// Runs the same 5-frame cos/sin scale animation as WindowEffect for the hint window, except
    /// that a finished close only hides the window and does not advance the tutorial.
    /// </summary>
    private void SmallWindowEffect()
    {
        if (this.SmallWindowEffectTime > 0)
        {
            this.SmallWindowEffectTime--;
            if (this.SmallWindowEffectMode == 1)
            {
                this.SmallWindowObjects.transform.localScale = Vector3.one * Mathf.Sin((((float) this.SmallWindowEffectTime) / 5f) * 0.5f * Mathf.PI);
            }
            else
            {
                this.SmallWindowObjects.transform.localScale = Vector3.one * Mathf.Cos((((float) this.SmallWindowEffectTime) / 5f) * 0.5f * Mathf.PI);
            }
        }
        else if (this.SmallWindowEffectTime == 0)
        {
            if (this.SmallWindowEffectMode == 1)
            {
                this.SmallWindowObjects.SetActive(false);
            }
            else if (this.SmallWindowEffectMode == 0)
            {
                this.SmallWindowObjects.transform.localScale = Vector3.one;
            }
            this.SmallWindowEffectTime = -1;
        }
    }

    private void SmallWindowOpen()
    {
        this.SmallWindowEffectMode = 0;
        this.SmallWindowEffectTime = 5;
        this.SmallWindowObjects.SetActive(true);
    }

    private void SmallWindowClose()
    {
        this.SmallWindowEffectMode = 1;
        this.SmallWindowEffectTime = 5;
    }

    /// <summary>
    /// Places the hint window low at layout (240, 325.5), where it is used together with the
    /// hand-card arrows; SmallWindowSetTop uses (240, 62.5).
    /// </summary>
    private void SmallWindowSetUnder()
    {
        float x = 240f;
        float y = 325.5f;
        this.m_PositionData.ConversionPosition(ref x, ref y);
        this.SmallWindowObjects.transform.localPosition = new Vector3(x, y, 0f);
    }

    private void SmallWindowSetTop()
    {
        float x = 240f;
        float y = 62.5f;
        this.m_PositionData.ConversionPosition(ref x, ref y);
        this.SmallWindowObjects.transform.localPosition = new Vector3(x, y, 0f);
    }

    /// <summary>
    /// Maps element 0, 1 or 2 to its localized hint; any other value returns string.Empty.
    /// </summary>
    private string TutorialElementStringGet(int Element)
    {
        string ret = string.Empty;
        switch (Element)
        {
            case 0:
                ret = Localization.Localize("Tutorial_ElementPanelAdd_Fire");
                break;

            case 1:
                ret = Localization.Localize("Tutorial_ElementPanelAdd_Water");
                break;

            case 2:
                ret = Localization.Localize("Tutorial_ElementPanelAdd_Wind");
                break;
        }
        return ret;
    }

    /// <summary>
    /// Becomes true at step 1503 and stays true within this class.
    /// </summary>
    public bool GetPermissionActiveSkillUse()
    {
        return this.PermissionActiveSkillUse;
    }

    public GameObject GetTutorialHand()
    {
        return this.TutorialHand;
    }

    /// <summary>
    /// Frame count of the window animations; the methods here write the literal 5 where this value
    /// applies.
    /// </summary>
    private const int WINDOW_EFFECT_TIME_MAX = 5;
    /// <summary>
    /// Frames to wait after a rigged mass's effect ends before advancing.
    /// </summary>
    private const int WAIT_TIME_MAX = 30;
    private TutorialFieldManager fieldManager;
    /// <summary>
    /// Countdown for the large window: above 0 means animating, 0 means finishing, -1 means idle.
    /// SmallWindowEffectTime works the same way for the hint window.
    /// </summary>
    private int WindowEffectTime = 5;
    private int SmallWindowEffectTime = 5;
    private bool PermissionActiveSkillUse;
    private FieldAndBattle.PositionData m_PositionData;
    private GameObject TutorialObjects;
    private GameObject TutorialWindowObjects;
    private UILabel TutorialWindowTitle;
    private UILabel TutorialWindowText;
    private GameObject TutorialArrowsObjects;
    private GameObject TutorialTapObjects;
    private GameObject SmallWindowObjects;
    private UILabel SmallWindowText;
    private GameObject TutorialHand;
    private FieldAndBattle.PositionData positionData;
    /// <summary>
    /// True once the current step's message is loaded; cleared on each step change that sets a
    /// mode.
    /// </summary>
    private bool SetMessage;
    /// <summary>
    /// When true, Update skips fieldManager.MainLoop.
    /// </summary>
    private bool StopField;
    /// <summary>
    /// Cell of the mass rigged to type 4; stays 0 until HijackDetail sets it.
    /// </summary>
    private int OpeningMassEnemyX;
    private int OpeningMassEnemyY;
    /// <summary>
    /// Set by HijackDetail inside Main and consumed later in the same Update.
    /// </summary>
    private bool HijackedMass;
    /// <summary>
    /// 0 while opening, 1 while closing; SmallWindowEffectMode works the same way for the hint
    /// window.
    /// </summary>
    private int WindowEffectMode;
    private int SmallWindowEffectMode;
    /// <summary>
    /// Cell of the last rigged mass, or -1 when there is none; Update waits on this mass's
    /// EffectTime.
    /// </summary>
    private int SelectedMassX = -1;
    private int SelectedMassY = -1;
    /// <summary>
    /// Set to 1 at the end of the Update that rigged a mass, and back to 0 when the wait ends;
    /// while it is 1, Main does no rigging.
    /// </summary>
    private int WaitOpeningMassEnd;
    private int WaitTime;
}
