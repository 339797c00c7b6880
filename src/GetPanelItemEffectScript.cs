/*
 * Shows a floating "+N" number for an HP, SP or coin pickup, moves it for 24 frames, then passes
 * the amount to the party or common menu manager and destroys itself. MassObjectScript creates it
 * and must call SetParam before the first Update, because SetParam records the start position and
 * builds the digit sprites. Type 0 means HP, 1 SP and 2 coins, and it picks both the sprite family
 * and which manager receives Value.
 */
using UnityEngine;
using FieldAndBattle;

public class GetPanelItemEffectScript : MonoBehaviour
{
    const int GET_PANEL_ITEM_DISP_VALUE_START = 0;
    const int GET_PANEL_ITEM_DISP_VALUE_END = 24;

    const int GET_PANEL_ITEM_GO_HOME_TIME_START = 24;
    const int GET_PANEL_ITEM_GO_HOME_TIME_END = 36;

    const int GET_PANEL_ITEM_DISP_FINAL_VALUE_END = 48;

    PositionData m_PositionData;
    PartyMenuManager m_PartyMenuManager;
    CommonMenuManager m_CommonMenuManager;

    /// <summary>
    /// Frames since spawn; Update reads it before incrementing, so the first frame sees 0.
    /// </summary>
    int TimeCount;
    /// <summary>
    /// Start position in PositionData's coordinate space, filled by ConversionPositionFromUnity in
    /// SetParam.
    /// </summary>
    float DispPosX;
    float DispPosY;

    int Type;
    int Value;

    GameObject ValueObjects;
    GameObject PlusObject;

    GameObject ParticleObject;
    ParticleSystem ParticleSystemScript;

    void Awake()
    {
        TimeCount = 0;
        m_PositionData = GameObject.Find("_PositionData").GetComponent<PositionData>();
        ValueObjects = transform.FindChild("ValueObjects").gameObject;
        // PlusSprite is both the template cloned for each digit and, after ValueObjectGenerate,
        // the "+" sign itself.
        PlusObject = transform.FindChild("ValueObjects/PlusSprite").gameObject;

        m_PartyMenuManager = GameObject.Find("PartyMenuManager").GetComponent<PartyMenuManager>();
        m_CommonMenuManager = GameObject.Find("CommonMenuManager").GetComponent<CommonMenuManager>();
    }

    public void SetParam(int newType, int newValue, GameObject newParticleObject)
    {
        Type = newType;
        Value = newValue;

        if (newParticleObject != null)
        {
            // Parented to this object so it follows the rise and is destroyed with it; it stays
            // hidden until the first Update.
            ParticleObject = Instantiate(newParticleObject) as GameObject;
            ParticleObject.transform.parent = this.transform;
            ParticleObject.transform.localPosition = new Vector3(0, 0, ParticleObject.transform.localPosition.z);

            ParticleSystemScript = ParticleObject.GetComponent<ParticleSystem>();
        }

        DispPosX = 0;
        DispPosY = 0;
        // Must run after the spawner has set localPosition, since this snapshot is the base the
        // rise is offset from.
        m_PositionData.ConversionPositionFromUnity(ref DispPosX, ref DispPosY, this.transform.localPosition);

        ValueObjectGenerate();

        if (ParticleObject != null)
            ParticleObject.SetActive(false);
    }

    void Update()
    {
        if (TimeCount < GET_PANEL_ITEM_GO_HOME_TIME_START)
        {
            // Eased offset of 0 to about 25 units, sin(90*t/24 degrees)*25: t=0 gives 0, t=12
            // about 17.7 and t=23 about 24.9, fast at first and slowing near the end.
            float Y = Mathf.Sin((90 * (TimeCount / 24f)) / 180 * Mathf.PI) * 25;
            float setX = DispPosX;
            float setY = DispPosY - Y;
            // The offset point is converted back to Unity local coordinates each frame instead of
            // being accumulated, so the motion cannot drift.
            m_PositionData.ConversionPosition(ref setX, ref setY);

            this.transform.localPosition = new Vector3(setX, setY, 0);
            if (ParticleObject != null)
            {
                ParticleObject.SetActive(true);
                ParticleSystemScript.playbackSpeed = 2f;
            }
        }
        else if (TimeCount == GET_PANEL_ITEM_GO_HOME_TIME_START)
        {
            // Runs once, on frame 24; the manager call carries the amount into the HP, SP or money
            // display before this object is destroyed.
            if (Type == 0)
            {
                m_PartyMenuManager.StartHPHealEffect(Value);
            }
            else if (Type == 1)
            {
                m_PartyMenuManager.StartSPHealEffect(Value);
            }
            else if (Type == 2)
            {
                m_CommonMenuManager.StartMoneyEffect(Value);
            }

            Type = -1;

            Destroy(gameObject);
        }

        TimeCount++;
    }

    void ValueObjectGenerate()
    {
        // Digits are emitted least significant first, each clone 24 units further left, so the
        // number reads left to right. Value 305 gives 5 at -24, 0 at -48, 3 at -72 and the "+" at
        // -96.
        int makeValue = Value;
        int ValueCounter = 1;
        string baseName = string.Empty;
        switch (Type)
        {
            case 0:
                baseName = "hp_number_";
                break;
            case 1:
                baseName = "sp_number_";
                break;
            case 2:
                baseName = "coin_number_";
                break;
        }
        for (int i = 0; i < 7; i++)
        {
            // The i == 0 clause guarantees one digit for Value 0, drawn as "0"; only the lowest
            // seven digits are ever drawn.
            if (makeValue > 0 || i == 0)
            {
                GameObject addObject = Instantiate(PlusObject) as GameObject;
                UISprite addUISprite = addObject.GetComponent<UISprite>();

                addUISprite.transform.parent = ValueObjects.transform;
                addUISprite.transform.localScale = Vector3.one;
                addUISprite.transform.localPosition = new Vector3(-24 * ValueCounter, 0, 0);
                addUISprite.spriteName = baseName + makeValue % 10;
                addUISprite.depth = 6039;
                ValueCounter++;
            }
            else
            {
                break;
            }

            makeValue /= 10;
        }
        // ValueCounter is now one past the last digit, so the sign sits just left of the highest
        // digit.
        PlusObject.transform.localPosition = new Vector3(-24 * ValueCounter, 0, 0);
        UISprite PlusUISprite = PlusObject.GetComponent<UISprite>();
        PlusUISprite.spriteName = baseName + "+";
        PlusUISprite.depth = 6039;

        // Shifts the group right by half its width to centre it: for 305, ValueCounter is 4,
        // sprites span -24 to -96, and the shift of 60 puts their midpoint at 0.
        ValueObjects.transform.localPosition = new Vector3(12 * (ValueCounter + 1), 0, 0);
    }
}
