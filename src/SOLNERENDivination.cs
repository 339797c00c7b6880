/*
 * Holds the player's zodiac sign and turns the rank that DivinationLibrary gives that sign into
 * bonus multipliers and a rank colour. The sign is static and set by the static SetBirthday, which
 * also stores its integer value in UserData.PlayerConstellation. Rank lookups pass the enum value
 * plus one, so ARIES is queried as 1. MathCorrectionToRanking must run after the sign is set to
 * refresh the bonus properties, and SetRankColor maps a rank to a display colour. The single
 * instance is created eagerly by the static initializer.
 */
using UnityEngine;
using System.Collections.Generic;

public class SOLNERENDivination {
    private SOLNERENDivination()
    {
        isDBLoad = false;
    }
    
    private static SOLNERENDivination instance = new SOLNERENDivination();
    public static SOLNERENDivination Instance
    {
        get
        {
            return instance;
        }
    }

    public static CONSTELLATION user_enumID { get; private set; }
    public static string user_cons_name { get { return DivinationLibrary.GetConfSpriteName(user_enumID); } }
    /// <summary>
    /// Uses the same 1-based lookup as MathCorrectionToRanking; for example, SCORPIO (7) is ranked
    /// as 8.
    /// </summary>
    public static int user_rankID { get { return DivinationLibrary.GetRank((int)user_enumID + 1); } }

    public float user_build_moneydown { get; private set; }
    public float user_evolution_moneydown { get; private set; }
    public float user_expup { get; private set; }
    public float user_area_expup { get; private set; }
    public float user_area_friendup { get; private set; }

    /// <summary>
    /// LoadDB_Param sets both load flags together, so they change in step.
    /// </summary>
    public bool isDBLoad { get; private set; }
    public bool isDBLoadA { get; private set; }

    
    public enum CONSTELLATION
    {
        ARIES = 0,      TAURUS = 1,       GEMINI = 2,    CANCER = 3,
        LEO = 4,        VIRGO = 5,        LIBRA = 6,     SCORPIO = 7,
        SAGITTARIUS = 8,CAPRICORN = 9,    AQUARIUS = 10, PISCES = 11,
        /// <summary>
        /// NULL sits after the twelve signs; GetConsEnumID never returns it.
        /// </summary>
        NULL = 12
    }

    public CONSTELLATION GetConsEnumID(string name)
    {
        switch(name)
        {
            case "Aries":
                return CONSTELLATION.ARIES;
            case "Taurus":
                return CONSTELLATION.TAURUS;
            case "Gemini":
                return CONSTELLATION.GEMINI;
            case "Cancer":
                return CONSTELLATION.CANCER;
            case "Leo":
                return CONSTELLATION.LEO;
            case "Virgo":
                return CONSTELLATION.VIRGO;
            case "Libra":
                return CONSTELLATION.LIBRA;
            case "Scorpio":
                return CONSTELLATION.SCORPIO;
            case "Sagittarius":
                return CONSTELLATION.SAGITTARIUS;
            // The expected spelling here is "Capricornus", not "Capricorn"; any unmatched name is
            // logged and falls back to ARIES.
            case "Capricornus":
                return CONSTELLATION.CAPRICORN;
            case "Aquarius":
                return CONSTELLATION.AQUARIUS;
            case "Pisces":
                return CONSTELLATION.PISCES;
            default:
                Debug.LogError("Dont much in name : " + name);
                return CONSTELLATION.ARIES;
        }    
    }

    public void LoadDB()
    {      
        LoadDB_Param();
    }
    public void LoadDB_Param()
    {      
        isDBLoadA = isDBLoad = true;
    }
    
    public void SetBirthday(int month, int day)
    {
        
    }

    public static void SetBirthday(CONSTELLATION consID)
    {
        user_enumID = consID;
        Debug.Log(consID);
        Debug.Log((int)consID);
        // Stored as the enum's integer, from 0 to 12.
        UserData.PlayerConstellation = (int)consID;
    }

    public void Clear()
    {
        // Recalculates the bonuses with the default argument.
        MathCorrectionToRanking(-1);
    }

    public void MathCorrectionToRanking(int jewelID = -1)
    {
        int user_rank = DivinationLibrary.GetRank((int)user_enumID + 1);

        // Out-of-range ranks are clamped to 1..12, so a returned 0 is treated as rank 1 and 15 as
        // rank 12.
        if (user_rank < 1)
            user_rank = 1;

        if (user_rank > 12)
            user_rank = 12;

        // Only rank 1 differs: it gets user_expup 2 where ranks 2 to 12 get 1. Both money-down
        // values are 2 and both area values are 0 at every rank.
        if (user_rank == 1)
        {
            user_build_moneydown = 2f;
            user_evolution_moneydown = 2f;
            user_expup = 2f;
            user_area_expup = 0f;
            user_area_friendup = 0f;
        }
        else if (user_rank >= 2 && user_rank <= 5)
        {
            user_build_moneydown = 2f;
            user_evolution_moneydown = 2f;
            user_expup = 1f;
            user_area_expup = 0f;
            user_area_friendup = 0f;
        }
        else if (user_rank >= 6 && user_rank <= 9)
        {
            user_build_moneydown = 2f;
            user_evolution_moneydown = 2f;
            user_expup = 1f;
            user_area_expup = 0f;
            user_area_friendup = 0f;
        }
        else if (user_rank >= 10 && user_rank <= 12)
        {
            user_build_moneydown = 2f;
            user_evolution_moneydown = 2f;
            user_expup = 1f;
            user_area_expup = 0f;
            user_area_friendup = 0f;
        }

        Debug.Log("Divination Rank - " + user_rank);
        Debug.Log("Divination Build Money - " + user_build_moneydown);
        Debug.Log("Divination Evolution Money - " + user_evolution_moneydown);
        Debug.Log("Divination Exp - " + user_expup);
        Debug.Log("Divination Area Expup - " + user_area_expup);
        Debug.Log("Divination Area Friendup - " + user_area_friendup);
    }
    public static Color SetRankColor(int rank)
    {
        // A rank outside 1..12 matches no case and returns this default colour, with all channels
        // zero.
        Color colorOfRank = new Color();

        switch (rank)
        {
            case 1:
                colorOfRank = RepeaceColor(255, 198, 36);//第一ランク　　ゴールド
                break;
            case 2:
                colorOfRank = RepeaceColor(101, 255, 240);//第二ランク　　プラチナ
                break;
            case 3:
                colorOfRank = RepeaceColor(255, 74, 36);//第三ランク　　スカーレット
                break;
            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
            case 9:
                colorOfRank = RepeaceColor(121, 255, 36);//第四～九ランク　　グリーン
                break;
            case 10:
            case 11:
            case 12:
                colorOfRank = RepeaceColor(113, 38, 255);//第十～十二ランク　　パープル
                break;
        }

        return colorOfRank;
    }

    private static Color RepeaceColor(float r, float g, float b)
    {
        Color buffer = new Color();

        // Converts 0-255 channel values to Unity's 0-1 range with full opacity; for example, (255,
        // 198, 36) becomes about (1.0, 0.776, 0.141, 1).
        buffer.r = r / 255;
        buffer.g = g / 255;
        buffer.b = b / 255;
        buffer.a = 1f;

        return buffer;
    }
}
