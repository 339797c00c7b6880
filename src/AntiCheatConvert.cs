/*
 * Holds static routines that reversibly scramble int, float, string and DateTime values, drawing a
 * fresh key on each call. Every Encryption method rewrites its ref argument and outputs the key,
 * and the paired Decryption takes the scrambled value plus that key and returns the original. Ints
 * and DateTimes are shifted by an added random amount. Floats and strings have their raw bits
 * XORed with the key and then inverted. The key has to be kept alongside the value, because
 * decoding with any other key gives a different result.
 */
using UnityEngine;
using System;
using System.Text;
using System.Runtime.InteropServices;

/// <summary>
/// 値の変換を行い、これを見るだけの人に判別が難しくするクラス
/// </summary>
public class AntiCheatConvert
{
    public AntiCheatConvert()
    { }

    #region DateTime変換

    /// <summary>
    /// 暗号化された日時から決められた数値を減算します。
    /// </summary>
    /// <param name="randTime">暗号化された日時</param>
    /// <param name="convert_value">暗号変換用数値</param>
    /// <returns>復号後の日時</returns>
    public static DateTime ConvertDateTimeDecryption(DateTime randTime, TimeSpan convert_value)
    {
        //決められた数値を減算してもとの日付に戻す。
        DateTime date = randTime - convert_value;
        
        return date;
    }

    /// <summary>変換保存用の数値(秒)を発行し、日時に加算する。</summary>
    public static void ConvertDateTimeEncryption(ref DateTime time, out TimeSpan convert_value)
    {
        // The key is a number of seconds taken from UserData.RandomInt. The addition throws
        // ArgumentOutOfRangeException if the shifted date falls outside DateTime's range.
        convert_value = TimeSpan.FromSeconds(UserData.RandomInt());
        time = time + convert_value;
    }
    #endregion

    #region String変換(キー固定で複合は上手くいかない)

    /// <summary>
    /// 文字列をUnicodeのバイト値変換を行い、XOR暗号後にNOT演算を行う	
    /// 複合は3つ以上だと元に戻らない
    /// </summary>
    /// <param name="str">変換対象文字列</param>
    /// <param name="convert_keyValue">変換保存用キー</param>
    public static void ConvertStringEncryption(ref string str, out byte convert_keyValue)
    {
        if(string.IsNullOrEmpty(str))
        {
            convert_keyValue = (byte)0;
            return;
        }

        // The int overload of Random.Range excludes its upper bound, so the +1 makes the key range
        // 0 to 255 inclusive.
        convert_keyValue = (byte)UnityEngine.Random.Range((int)0, (int)byte.MaxValue + 1);

        // Views the UTF-16 characters as raw bytes, two per character, and scrambles each byte.
        // For example, byte 0x41 with key 0x0F becomes 0x4E after the XOR and 0xB1 after the NOT.
        byte[] cipherTextBytes = MemoryMarshal.AsBytes(str.AsSpan()).ToArray();
        for(int i = 0;i < cipherTextBytes.Length;i++)
        {
            cipherTextBytes[i] ^= convert_keyValue;

            //NOT演算
            cipherTextBytes[i] = (byte)~cipherTextBytes[i];
        }

        // Rebuilds the characters from the scrambled bytes two at a time. The result may contain
        // unpaired surrogates, which the string stores unchanged.
        str = new string(MemoryMarshal.Cast<byte, char>(cipherTextBytes));
    }
	

    /// <summary>
    /// XOR暗号後にNOT演算で暗号化したbyte配列をUnicodeの文字列に変換する。
    /// </summary>
    /// <param name="str">変換対象</param>
    /// <param name="convert_key">変換キー</param>
    /// <returns>変換後文字列</returns>
    public static string ConvertStringDecryption(string str, byte convert_key)
    {
        if(string.IsNullOrEmpty(str))
        {
            return string.Empty;
        }

        byte[] cipherTextBytes = MemoryMarshal.AsBytes(str.AsSpan()).ToArray();
        for(int i = 0;i < cipherTextBytes.Length;i++)
        {
            //NOT演算
            cipherTextBytes[i] = (byte)~cipherTextBytes[i];

            // NOT and XOR commute, so undoing them in either order restores each byte. For
            // example, 0xB1 becomes 0x4E after the NOT and then 0x41 after the XOR with 0x0F.
            cipherTextBytes[i] ^= convert_key;
        }

        string retStr = new string(MemoryMarshal.Cast<byte, char>(cipherTextBytes));

        return retStr;
    }
    #endregion

    #region Float変換

    /// <summary>
    /// Both fields start at offset 0, so writing value and then reading iValue gives the float's
    /// raw IEEE 754 bit pattern without any numeric conversion.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    struct FloatToInt
    {
        [FieldOffset(0)]
        public float value;

        [FieldOffset(0)]
        public int iValue;
    }

    /// <summary>
    /// 値をintに変換し、XOR暗号後にNOT演算を行う
    /// </summary>
    /// <param name="value">変換対象値</param>
    /// <param name="convert_keyValue">変換保存用キー</param>
    public static void ConvertFloatEncryption(ref float value, out int convert_keyValue)
    {
        FloatToInt ftoi = new FloatToInt();
        ftoi.value = value;

        // Random.Range with int arguments excludes the maximum, so the key is never int.MaxValue.
        convert_keyValue = (int)UnityEngine.Random.Range(int.MinValue, int.MaxValue);
        ftoi.iValue ^= convert_keyValue;
        ftoi.iValue = ~ftoi.iValue;

        value = ftoi.value;
    }

    /// <summary>
    /// XOR暗号後にNOT演算で暗号化した値をfloatに戻す。
    /// </summary>
    /// <param name="value">変換対象</param>
    /// <param name="convert_key">変換キー</param>
    /// <returns>変換後の値</returns>
    public static float ConvertFloatDecryption(float value, int convert_key)
    {
        FloatToInt ftoi = new FloatToInt();
        ftoi.value = value;

        // Reverses the encryption on the same overlapped bits, so the returned float has exactly
        // the original bit pattern when the key matches.
        ftoi.iValue = ~ftoi.iValue;
        ftoi.iValue ^= convert_key;

        return ftoi.value;
    }
    
    /// <summary>
    /// Returns the 32 bits of the float, most significant first, by testing the top bit and
    /// shifting left each round. For example, 1.0f gives "00111111100000000000000000000000".
    /// </summary>
    public static string GetFloatBit(float value)
    {
        FloatToInt ftoi = new FloatToInt();
        ftoi.value = value;
        
        StringBuilder sb = new StringBuilder();
        
        for(int i = 0;i<32;i++)
        {
            if((ftoi.iValue & 0x80000000) == 0x80000000)
            {
                sb.Append("1");
            }
            else
            {
                sb.Append("0");
            }
            ftoi.iValue <<= 1;
        }
        
        return sb.ToString();
    }
    #endregion

    #region Int変換

    /// <summary>
    /// 変換保存用キーを発行し、暗号化する。
    /// </summary>
    /// <param name="value">変換対象値</param>
    /// <param name="convert_keyValue">変換保存用キー</param>
    public static void ConvertIntEncryption(ref int value, out int convert_keyValue)
    {
        convert_keyValue = UserData.RandomInt();
        // In C#'s default unchecked context, integer addition wraps on overflow and the
        // subtraction in decryption wraps back, so the round trip holds for any value and key.
        value = value + convert_keyValue;
    }

    public static int ConvertIntDecryption(int value, int convert_key)
    {
        return value - convert_key;
    }
    
	#endregion
}
