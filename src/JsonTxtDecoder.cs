/*
 * Parses a compact JSON-like text, an array of flat objects, into a DataTable. _LoadTxt fetches
 * the text from Resources or the asset bundle manager, and it must start with [ and end with ].
 * _InputDatas then walks it record by record, while _SetData, _GetKey, _GetFloatValue and
 * _GetArrayValue all advance one shared index. With key IDs on, each key gets its record number
 * appended, so records can share field names. A failure during the walk clears the whole table.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class JsonTxtDecoder
{
    // Tokenに利用する作業用変数
    private struct TOKEN
    {
        /// <summary>
        /// These are the classes returned by _CheckToken. NULL covers every other character,
        /// including spaces and newlines, which the structural checks reject.
        /// </summary>
        public const int NULL = 0;
        public const int DATA_OPEN = 1;         // {
        public const int DATA_CLOSE = 2;        // }
        public const int FILE_OPEN = 3;         // [
        public const int FILE_CLOSE = 4;        // ]
        public const int COLON = 5;             // :
        public const int COMMA = 6;             // ,
        public const int STRINGMARKER = 7;      // "
        public const int NUMBER = 8;            // 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, -
        public const int END = 10;              //最後
    }

    // テキストからデータを解析して取得
    // return bool - trueデータ取得成功 falsデータ取得失敗
    // データを上書き無しで格納
    public static bool Decode(char[] json, DataTable inTable)
    {
        // Without key IDs, every key must be unique across the whole text, or AddTableData throws
        // on the repeat.
        return LoadDecode(json, inTable, false);
    }
    static bool LoadDecode(char[] json, DataTable inTable, bool bUseKeyID)
    {
        // 1行目にファイル読み込みスタートから始まっているかチェック
        int index = 0;
        // The ref overload steps past the [, so parsing starts at the first record.
        if (_CheckToken(json, ref index) != TOKEN.FILE_OPEN)
        {
            Debug.LogError("TableLoadError!! - Not file open");
            return false;
        }

        // 最後の行がファイル読み込みストップになっているかチェック
        if (_CheckToken(json, json.Length - 1) != TOKEN.FILE_CLOSE)
        {
            // The very last character must be ], so a trailing newline or space fails the load.
            Debug.LogError("TableLoadError!! - Not file Close");
            return false;
        }

        // データを解析して取得
        if (!_InputDatas(json, ref index, inTable, bUseKeyID))
        {
            // Clears everything, including entries from earlier loads into this table.
            inTable.DestroyData();
            Debug.LogError("TableLoadError!! - Can't Loading");
            return false;
        }

        // 取得完了
        return true;
    }

	static public bool LoadDecodeBandle(string reference, DataTable inTable)
	{
		return LoadDecode(reference, inTable, true, true);
	}

    // テキストからデータを解析して取得
    // return bool - trueデータ取得成功 falsデータ取得失敗
    // データを上書き無しで格納
    // inTable - データを格納するDataTable
    static public bool LoadDecode(string txtfilepass, DataTable inTable)
    {
        return LoadDecode(txtfilepass, inTable, true);
    }
    // Hash取得
    static public Hashtable GetHash(string txtfilepass, DataTable inTable)
    {
        Hashtable hash = null;
        if (inTable == null)
        {
            Debug.LogError("TableLoadError!! - inTable is null");
            return hash;
        }

        bool bclear = false;
        // Always reads from the asset bundle and hands the text to JsonDecoder rather than this
        // parser. inTable is only checked for null, and the result is null unless that decode
        // gives a Hashtable.
        hash = JsonDecoder.JsonDecode(_LoadTxt(txtfilepass, ref bclear, true)) as Hashtable;
        if (hash == null)
        {
            Debug.LogError("TableLoadError!! - DataTable has not Hash");
            return hash;
        }
        return hash;
    }

    // テキストからデータを解析して取得
    // return bool - trueデータ取得成功 falsデータ取得失敗
    // データを上書き無しで格納
    // txtfilepass - テキストファイル指定
    static public bool LoadDecode(string txtfilepass, DataTable inTable, bool isUseKeyID, bool isbandle = false)
    {
        if (inTable == null)
        {
            Debug.LogError("TableLoadError!! - inTable is null");
            return false;
        }

        bool bclear = false;
        // _LoadTxt returns an empty string on a miss, and bclear carries the failure.
        char[] json =  _LoadTxt(txtfilepass, ref bclear, isbandle).ToCharArray();
        if (!bclear)
        {
            Debug.LogWarning("TableLoadError!! - textdata not loading");
            return false;
        }
        return LoadDecode(json, inTable, isUseKeyID);
    }

    // 動的に生成した指定IDのテーブルを取得
    public static Hashtable GetTableFromID(string _id, Hashtable hash)
    {
        if (hash == null)
        {
            return null;
        }

        Hashtable table = null;
        if (hash.Contains(_id))
        {
            table = (Hashtable)hash[_id];
            return table;
        }

        return null;
    }

    // テキスト内容を取得
    static private string _LoadTxt(string pass, ref bool isClear, bool isBandle)
    {
        TextAsset txtasset = isBandle ? (TextAsset)AssetBundleBase<AssetBundleManager>.Instance.GetObject(pass) : (TextAsset)Resources.Load(pass);
        if (txtasset == null)
        {
            isClear = false;
            return string.Empty;
        }

        isClear = true;
        return txtasset.text;
    }

    //トークン チェック無し
    static private int _CheckToken(char[] json, int index)
    {
        if (index >= json.Length)
        {
            return TOKEN.END;
        }

        switch (json[index])
        {
        case '[':
            return TOKEN.FILE_OPEN;
        case ']':
            return TOKEN.FILE_CLOSE;
        case '{':
            return TOKEN.DATA_OPEN;
        case '}':
            return TOKEN.DATA_CLOSE;
        case ',':
            return TOKEN.COMMA;
        case '"':
            return TOKEN.STRINGMARKER;
        case ':':
            return TOKEN.COLON;
        case '-':
        case '0':
        case '1':
        case '2':
        case '3':
        case '4':
        case '5':
        case '6':
        case '7':
        case '8':
        case '9':
            return TOKEN.NUMBER;
        default:
            return TOKEN.NULL;
        }
    }
    //トークン　チェック
    static private int _CheckToken(char[] json, ref int index)
    {
        int temp = _CheckToken(json, index);
        index++;
        return temp;
    }



    // json解析
    static bool _InputDatas(char[] json, ref int index, DataTable data, bool bUseKeyID)
    {
        // Record counter from zero; with key IDs, the first record's Title becomes Title0.
        int keyID = 0;
        // ロード終了まで処理を続ける
        while (_CheckToken(json, index) != TOKEN.FILE_CLOSE)
        {
            // データの始まりチェック
            if (_CheckToken(json, ref index) != TOKEN.DATA_OPEN)
                return false;

            // キーの始まりチェック
            if (_CheckToken(json, ref index) != TOKEN.STRINGMARKER)
                return false;

            // 一つのデータを取得
            if (!_SetData(json, ref index, data, keyID, bUseKeyID))
                return false;

            // データのコンマチェック
            if (_CheckToken(json, ref index) != TOKEN.COMMA)
                return false;

            // Every record, the last included, must be followed by a comma before the closing ],
            // as in [{"A":1},{"A":2},]. No whitespace is skipped between tokens.
            keyID++;
        }

        return true;
    }
    // ペアデータを記録
    static bool _SetData(char[] json, ref int index, DataTable data, int keyID, bool bUseKeyID)
    {
        // キー名の取得
        string key = _GetKey(json, ref index);
        // An empty key, or one that runs to the end of the text, fails the record.
        if (key == string.Empty)
        {
            return false;
        }

        if (bUseKeyID)
        {
            key += keyID;
        }

        if (_CheckToken(json, ref index) != TOKEN.COLON)
        {
            return false;
        }

        // 値を取得
        string String_Value = string.Empty;
        float Float_Value = 0;
        float[] floatArray = null;
        string[] stringArray = null;
        // Peeks at the value's first character: a quote means text, a digit or minus means a
        // number, and [ means an array. Anything else fails, including true, false or a nested
        // object.
        switch (_CheckToken(json, index))
        {
        // 文字列
        case TOKEN.STRINGMARKER:
            index++;
            String_Value = _GetStringValue(json, ref index);
            break;
        // 数値
        case TOKEN.NUMBER:
            Float_Value = _GetFloatValue(json, ref index);
            break;
        // 配列
        case TOKEN.FILE_OPEN:
            index++;
            _GetArrayValue(json, ref index, ref floatArray, ref stringArray);
            break;
        default:
            // トークンが間違っているのでデータの取得に失敗
            return false;
        }

        // An empty text value comes back as Error, so it fails the record, as does a literal Error
        // value.
        if (String_Value == "Error")
        {
            return false;
        }

        // At most one result is filled, and a number is the fallback branch, so a numeric 0 is
        // stored as float 0 rather than dropped.
        if (String_Value != string.Empty)
        {
            data.AddTableData(key, String_Value);
        }
        else if (floatArray != null)
        {
            data.AddTableData(key, floatArray);
        }
        else if (stringArray != null)
        {
            data.AddTableData(key, stringArray);
        }
        else
        {
            data.AddTableData(key, Float_Value);
        }

        switch (_CheckToken(json, index))
        {
        // まだデータが続くトークン
        case TOKEN.COMMA:
            index++;
            // A quoted key after the comma continues the same record by recursion with the same
            // keyID, so recursion depth grows with the number of fields per record.
            if (_CheckToken(json, index) == TOKEN.STRINGMARKER)
            {
                index++;
                if (!_SetData(json, ref index, data, keyID, bUseKeyID))
                {
                    return false;
                }
            }
            break;
        // データが終わるトークン
        case TOKEN.DATA_CLOSE:
            // _InputDatas then expects the comma that follows the record.
            index++;
            break;
        default:
            return false;
        }

        return true;
    }

    // 文字列配列の取得
    static string _GetKey(char[] json, ref int index)
    {
        string key = string.Empty;

        // Copies characters up to the next quote with no escape handling, so keys and strings
        // cannot contain a quote.
        while (_CheckToken(json, index) != TOKEN.STRINGMARKER)
        {
            // ファイル終了
            if (index >= json.Length)
            {
                return string.Empty;
            }

            key += json[index];
            index++;
        }

        // 最後のトークンを取り除く
        index++;
        return key;
    }
    // 文字列の取得
    static string _GetStringValue(char[] json, ref int index)
    {
        string str = _GetKey(json, ref index);
        if (str == string.Empty)
        {
            str = "Error";
        }
        return str;
    }
    // 数値の取得
    static float _GetFloatValue(char[] json, ref int index)
    {
        string value = string.Empty;

        bool isGetFinish = true;

        while (isGetFinish)
        {
            // Digits and minus signs are kept, a dot is kept only when a digit follows, and any
            // other character is skipped. Reading stops when the next character is }, a comma or
            // ], with index left on it. So 12.5} gives 12.5 with index on the }, and 3.} gives 3.
            if (_CheckToken(json, index) == TOKEN.NUMBER)
            {
                value += json[index];
                index++;
            }
            else if (json[index] == '.')
            {
                if (_CheckToken(json, index + 1) == TOKEN.NUMBER)
                {
                    value += json[index];
                }
                index++;
            }
            else
            {
                // 数値が使われない場合の文字は消す
                index++;
            }

            // 数値取得完了
            if (_CheckToken(json, index) == TOKEN.DATA_CLOSE ||
                _CheckToken(json, index) == TOKEN.COMMA ||
                _CheckToken(json, index) == TOKEN.FILE_CLOSE)
                isGetFinish = false;
        }

        if (value == string.Empty)
            return 0;

        // Invariant culture keeps the dot as the decimal separator on any device locale.
        return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
    }
    // 配列の取得
    static void _GetArrayValue(char[] json, ref int index, ref float[] fValue, ref string[] sValue)
    {
        // 文字列の場合
        if (_CheckToken(json, index) == TOKEN.STRINGMARKER)
        {
            // Each pass skips an optional comma and the opening quote, then reads to the closing
            // quote, so ["a","b"] yields a then b and stops on the ].
            List<string> str = new List<string>();
            do
            {
                if (_CheckToken(json, index) == TOKEN.COMMA)
                    index++;
                index++;
                str.Add(_GetStringValue(json, ref index));
            }
            while (_CheckToken(json, index) != TOKEN.FILE_CLOSE);
            sValue = str.ToArray();
        }
        else
        {
            List<float> fary = new List<float>();
            do
            {
                // Each call leaves index on a comma or ]. The next call skips that comma as an
                // unused character, so [1,2] reads 1 then 2.
                fary.Add(_GetFloatValue(json, ref index));
            }
            while (_CheckToken(json, index) != TOKEN.FILE_CLOSE);
            fValue = fary.ToArray();
        }

        // Steps past the ] so _SetData sees the following comma or }.
        index++;
    }
}
