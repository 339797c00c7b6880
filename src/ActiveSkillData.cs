/// <summary>
/// Holds one active skill's values: ID, description, level and its cap, use part, the charge-turn
/// counters and effect turns. Each of the eight properties keeps a stored field plus a companion
/// value; the setter hands both to AntiCheatConvert and the getter passes both back. The
/// constructor builds calcData and then applies SetDefault. SetCopyActiveSkillData pulls every
/// property from another instance and copies calcData into this one's own object.
/// InvokeRemnantTurnCharge refills the remaining-turn counter from its max less a level bonus, and
/// InvokeRemnantTurnProgress counts it down.
/// </summary>
public class ActiveSkillData
{
    private int _SkillID;
    private int convert_SkillID;
    /// <summary>
    /// Always go through this property. The setter passes _SkillID by ref together with
    /// convert_SkillID, so writing _SkillID directly would leave the pair out of step. The same
    /// rule holds for every property below.
    /// </summary>
    public int SkillID
    {
        get { return AntiCheatConvert.ConvertIntDecryption(_SkillID, convert_SkillID); }
        set
        {
            _SkillID = value;
            AntiCheatConvert.ConvertIntEncryption(ref _SkillID, out convert_SkillID);
        }
    }
    private string _Description;
    /// <summary>
    /// The string property's companion is a byte, while each int property's companion is an int.
    /// </summary>
    private byte convert_Description;
    public string Description
    {
        get { return AntiCheatConvert.ConvertStringDecryption(_Description, convert_Description); }
        set
        {
            _Description = value;
            AntiCheatConvert.ConvertStringEncryption(ref _Description, out convert_Description);
        }
    }
    private int _Level;
    private int convert_Level;
    public int Level
    {
        get { return AntiCheatConvert.ConvertIntDecryption(_Level, convert_Level); }
        set
        {
            _Level = value;
            AntiCheatConvert.ConvertIntEncryption(ref _Level, out convert_Level);
        }
    }
    private int _LevelMax;
    private int convert_LevelMax;
    public int LevelMax
    {
        get { return AntiCheatConvert.ConvertIntDecryption(_LevelMax, convert_LevelMax); }
        set
        {
            _LevelMax = value;
            AntiCheatConvert.ConvertIntEncryption(ref _LevelMax, out convert_LevelMax);
        }
    }
    private int _UsePart;
    private int convert_UsePart;
    public int UsePart
    {
        get { return AntiCheatConvert.ConvertIntDecryption(_UsePart, convert_UsePart); }
        set
        {
            _UsePart = value;
            AntiCheatConvert.ConvertIntEncryption(ref _UsePart, out convert_UsePart);
        }
    }

    private int _m_InvokeRemnantTurnMax;
    private int convert_m_InvokeRemnantTurnMax;
    public int m_InvokeRemnantTurnMax
    {
        get { return AntiCheatConvert.ConvertIntDecryption(_m_InvokeRemnantTurnMax, convert_m_InvokeRemnantTurnMax); }
        set
        {
            _m_InvokeRemnantTurnMax = value;
            AntiCheatConvert.ConvertIntEncryption(ref _m_InvokeRemnantTurnMax, out convert_m_InvokeRemnantTurnMax);
        }
    }

    private int _m_InvokeRemnantTurn;
    private int convert_m_InvokeRemnantTurn;
    public int m_InvokeRemnantTurn
    {
        get { return AntiCheatConvert.ConvertIntDecryption(_m_InvokeRemnantTurn, convert_m_InvokeRemnantTurn); }
        set
        {
            _m_InvokeRemnantTurn = value;
            AntiCheatConvert.ConvertIntEncryption(ref _m_InvokeRemnantTurn, out convert_m_InvokeRemnantTurn);
        }
    }

    private int _EfficacyTurn;
    private int convert_EfficacyTurn;
    public int EfficacyTurn
    {
        get { return AntiCheatConvert.ConvertIntDecryption(_EfficacyTurn, convert_EfficacyTurn); }
        set
        {
            // The setter stores the passed value, so EfficacyTurn reads back as what was
            // assigned.
            _EfficacyTurn = value;
            AntiCheatConvert.ConvertIntEncryption(ref _EfficacyTurn, out convert_EfficacyTurn);
        }
    }

    /// <summary>
    /// Created once in the constructor, so it is never null afterwards; the private setter keeps
    /// callers from swapping it out.
    /// </summary>
    public CalcSkillData calcData { get; private set; }

    /// <summary>
    /// calcData must exist before any SetCopyActiveSkillData call, because that method copies into
    /// it rather than replacing it.
    /// </summary>
    public ActiveSkillData()
    {
        calcData = new CalcSkillData();
        SetDefault();
    }

    /// <summary>
    /// -1 marks no skill, no use part and an uncharged counter; level and cap both start at 1.
    /// calcData is left as it is.
    /// </summary>
    public void SetDefault()
    {
        SkillID = -1;
        Description = "-";
        Level = 1;
        LevelMax = 1;
        UsePart = -1;
        m_InvokeRemnantTurnMax = -1;
        m_InvokeRemnantTurn = -1;
        EfficacyTurn = 0;
    }

    /// <summary>
    /// newSkillData must be non-null. Every value is read through its getter and written through
    /// this instance's setter, so each companion is rebuilt here. calcData is copied into the
    /// existing object, so the two instances never share it.
    /// </summary>
    public void SetCopyActiveSkillData(ActiveSkillData newSkillData)
    {
        SkillID = newSkillData.SkillID;
        Description = newSkillData.Description;
        Level = newSkillData.Level;
        LevelMax = newSkillData.LevelMax;
        UsePart = newSkillData.UsePart;
        m_InvokeRemnantTurnMax = newSkillData.m_InvokeRemnantTurnMax;
        m_InvokeRemnantTurn = newSkillData.m_InvokeRemnantTurn;
        EfficacyTurn = newSkillData.EfficacyTurn;
        calcData.SetCopyCalcSkillData(newSkillData.calcData);
    }

    //親　発動ターン経過
    public void InvokeRemnantTurnProgress()
    {
        // Stops at 0, so this method never drives the counter negative. The -1 default is also
        // left alone.
        if (m_InvokeRemnantTurn > 0)
        {
            m_InvokeRemnantTurn--;
        }
    }

    //親　発動ターンチャージ
    public void InvokeRemnantTurnCharge()
    {
        // Each level above 1 takes one turn off the charge. Max 5 at level 3 gives 5 - (3 - 1) =
        // 3. With the defaults (max -1, level 1) the result is -1, and a level above max + 1 also
        // gives a negative count.
        m_InvokeRemnantTurn = m_InvokeRemnantTurnMax - (Level - 1);
    }
}
