/*
 * Keeps each element in a scrambled form next to a per-slot key, so the plain value is not held in
 * the array. The generic base holds the two parallel arrays and Length. Each subclass constructor
 * sizes both arrays to the same length. Each subclass indexer handles writes by storing the value
 * and then passing that slot to the matching AntiCheatConvert encryption, which rewrites it in
 * place and fills the key at the same index. Reads pass both slots to the matching decryption.
 * ToString(bool) lists either the stored scrambled forms or the decoded values.
 */
using UnityEngine;
using System;
using System.Text;

/// <summary>
/// 不当なメモリの書き換えを防ぐ配列
/// </summary>
/// <typeparam name="ValueType"></typeparam>
/// <typeparam name="KeyType"></typeparam>
public class AntiCheatArray<ValueType, KeyType>
{
    /// <summary>
    /// 値保持配列
    /// </summary>
    protected ValueType[] array;

    /// <summary>
    /// 変換キー配列
    /// </summary>
    protected KeyType[] convert_array;
    
    /// <summary>
    /// 配列の長さ
    /// </summary>
    public int Length { get; protected set; }

    /// <summary>
    /// Leaves array and convert_array null and Length at 0, because allocation happens in the
    /// subclass constructors.
    /// </summary>
    public AntiCheatArray()
    {
    }

    /// <summary>
    /// 値保持配列インデクサ
    /// </summary>
    public virtual ValueType this[int i]
    {
        // The base getter returns the stored element without decoding, and the setter discards the
        // value. Each subclass below replaces both accessors.
        get
        {
            return array[i];
        }
        
        set
        {
        }
    }
    
    /// <summary>
    /// AntiCheatArrayの中身を文字列で表示する
    /// </summary>
    /// <param name="isConvert">変換に用いた値を表示するかどうか</param>
    /// <returns></returns>
    public virtual string ToString(bool isConvert)
    {
        // Every subclass below overrides this to build the element list.
        return "AntiCheatArray is base class";
    }
}

/// <summary>
/// 不当なメモリの書き換えを防ぐint配列クラス
/// </summary>
public class AntiCheatArrayInt : AntiCheatArray<int, int>
{
    /// <summary>
    /// Both arrays get the same length, so any index valid for one is valid for the other. A
    /// negative length makes the array creation throw.
    /// </summary>
    public AntiCheatArrayInt(int length)
    {
        array = new int[length];
        convert_array = new int[length];
        Length = length;
    }

    public override int this[int i]
    {
        get
        {
            // Decoding subtracts the key from the stored value. For example, stored 1012 with key
            // 1000 reads back as 12.
            return AntiCheatConvert.ConvertIntDecryption(array[i], convert_array[i]);
        }

        set
        {
            // The raw value has to be written first, because the encryption works in place through
            // a ref to this element and writes the key through out into the same index.
            array[i] = value;
            AntiCheatConvert.ConvertIntEncryption(ref array[i], out convert_array[i]);
        }
    }

    public override string ToString(bool isConvert)
    {
        // When isConvert is true, the stored scrambled forms are appended; otherwise each element
        // is decoded through the indexer. Every entry, including the last, is followed by ", ",
        // and Length 0 gives an empty string.
        StringBuilder convertArrayString = new StringBuilder();

        if(isConvert)
        {
            for(int i = 0;i<Length;i++)
            {
                convertArrayString.Append(array[i]);
                convertArrayString.Append(',');
                convertArrayString.Append(' ');
            }
        }
        else
        {
            for(int i = 0;i<Length;i++)
            {
                // Goes through the overridden indexer, so each element is decrypted with its own
                // key here.
                convertArrayString.Append(this[i]);
                convertArrayString.Append(',');
                convertArrayString.Append(' ');
            }
        }

        return convertArrayString.ToString();
    }
}

/// <summary>
/// 不当なメモリの書き換えを防ぐfloat配列クラス
/// </summary>
public class AntiCheatArrayFloat : AntiCheatArray<float, int>
{
    public AntiCheatArrayFloat(int length)
    {
        array = new float[length];
        convert_array = new int[length];
        Length = length;
    }

    /// <summary>
    /// 値保持配列インデクサ
    /// </summary>
    public override float this[int i]
    {
        get
        {
            // The stored float holds scrambled bits, and only the int key at the same index turns
            // it back into the written value.
            return AntiCheatConvert.ConvertFloatDecryption(array[i], convert_array[i]);
        }

        set
        {
            // The value is written first, because the float encryption rewrites the slot's bits in
            // place through ref.
            array[i] = value;
            AntiCheatConvert.ConvertFloatEncryption(ref array[i], out convert_array[i]);
        }
    }
    
    public override string ToString(bool isConvert)
    {
        StringBuilder convertArrayString = new StringBuilder();

        if(isConvert)
        {
            for(int i = 0;i<Length;i++)
            {
                convertArrayString.Append(array[i]);
                convertArrayString.Append(',');
                convertArrayString.Append(' ');
            }
        }
        else
        {
            for(int i = 0;i<Length;i++)
            {
                convertArrayString.Append(this[i]);
                convertArrayString.Append(',');
                convertArrayString.Append(' ');
            }
        }

        return convertArrayString.ToString();
    }
}

/// <summary>
/// 不当なメモリの書き換えを防ぐstring配列クラス
/// </summary>
public class AntiCheatArrayString : AntiCheatArray<string, byte>
{
    public AntiCheatArrayString(int length)
    {
        // The byte key array pairs one key with each string slot.
        array = new string[length];
        convert_array = new byte[length];
        Length = length;
    }

    /// <summary>
    /// 値保持配列インデクサ
    /// </summary>
    public override string this[int i]
    {
        get
        {
            // A null or empty stored element reads back as string.Empty rather than null.
            return AntiCheatConvert.ConvertStringDecryption(array[i], convert_array[i]);
        }

        set
        {
            array[i] = value;
            // A null or empty value is left as it is and gets key 0; any other string is replaced
            // by its scrambled form.
            AntiCheatConvert.ConvertStringEncryption(ref array[i], out convert_array[i]);
        }
    }
    
    public override string ToString(bool isConvert)
    {
        StringBuilder convertArrayString = new StringBuilder();

        if(isConvert)
        {
            for(int i = 0;i<Length;i++)
            {
                // Stored strings are scrambled UTF-16 units, so this branch may append characters
                // that do not print readably.
                convertArrayString.Append(array[i]);
                convertArrayString.Append(',');
                convertArrayString.Append(' ');
            }
        }
        else
        {
            for(int i = 0;i<Length;i++)
            {
                convertArrayString.Append(this[i]);
                convertArrayString.Append(',');
                convertArrayString.Append(' ');
            }
        }

        return convertArrayString.ToString();
    }
}

/// <summary>
/// 不当なメモリの書き換えを防ぐDateTime配列クラス
/// </summary>
public class AntiCheatArrayDateTime : AntiCheatArray<DateTime, TimeSpan>
{
    public AntiCheatArrayDateTime(int length)
    {
        array = new DateTime[length];
        convert_array = new TimeSpan[length];
        Length = length;
    }

    /// <summary>
    /// 値保持配列インデクサ
    /// </summary>
    public override DateTime this[int i]
    {
        get
        {
            // Subtracting the stored TimeSpan key undoes the shift that was added when the element
            // was written.
            return AntiCheatConvert.ConvertDateTimeDecryption(array[i], convert_array[i]);
        }

        set
        {
            array[i] = value;
            // The value is written first, because the DateTime encryption shifts the slot in place
            // through ref.
            AntiCheatConvert.ConvertDateTimeEncryption(ref array[i], out convert_array[i]);
        }
    }
    
    public override String ToString(bool isConvert)
    {
        StringBuilder convertArrayString = new StringBuilder();

        if(isConvert)
        {
            for(int i = 0;i<Length;i++)
            {
                convertArrayString.Append(array[i]);
                convertArrayString.Append(',');
                convertArrayString.Append(' ');
            }
        }
        else
        {
            for(int i = 0;i<Length;i++)
            {
                convertArrayString.Append(this[i]);
                convertArrayString.Append(',');
                convertArrayString.Append(' ');
            }
        }

        return convertArrayString.ToString();
    }
}
