/*
 * Loads flat key/value tables written in a small JSON subset into a DataTable, and writes them
 * back out. DataTable keeps its data in a Hashtable, and its load and decode calls clear it first.
 * It then hands the text to JsonTxtDecoder, which checks the outer brackets, walks each {...}
 * record character by character and calls AddTableData for every pair, storing numbers as float
 * and everything else as string. The typed getters look keys up with a record number appended,
 * matching the numbers the decoder adds when loading from a resource. GAME_SCREEN_SIZE holds fixed
 * screen dimensions as float constants with int views.
 */
using UnityEngine;
using System.Collections;
using System;
using LitJson;
using System.Collections.Generic;
using System.Text;

namespace Rensaren
{
    /// <summary>
    /// ゲーム画面サイズ
    /// カメラが正しく動いていないと正しく表示されない
    /// ゲーム画面作成用
    /// </summary>
    public struct GAME_SCREEN_SIZE
    {
        /// <summary>
        /// 幅
        /// </summary>
        public const float WIDTH = 480f;
        /// <summary>
        /// 高さ
        /// </summary>
        public const float HEIGHT = 800f;

        
        /// <summary>
        /// Cast of the float constant, giving 480 here and 800 for the height.
        /// </summary>
        public static int WIDTH_INT
        {
            get { return (int)GAME_SCREEN_SIZE.WIDTH; }
        }

        public static int HEIGHT_INT
        {
            get { return (int)GAME_SCREEN_SIZE.HEIGHT; }
        }
        

    }

    

    /// <summary>
    /// テーブルマネージャー
    /// テーブルのデータを読み込む時に使用
    /// </summary>
    public class DataTable
    {
        /// <summary>
        /// ハッシュテーブルのデータ
        /// </summary>
        public Hashtable hashtable { get; private set; }

        public DataTable()
        {
           
        }

        /// <summary>
        /// テーブルデータの読み込み
        /// テーブルデータが大きい場合、処理時間が長くなることがあります
        /// </summary>
        /// <param name="pass">ファイルパス</param>
        public bool LoadTable(string pass)
        {
			// Clearing first means a failed load leaves no old rows, and hashtable stays null
			// until the decoder adds the first pair.
			DestroyData ();	//	一度データを消して
			return JsonTxtDecoder.LoadDecode(pass, this);
        }


        /// <summary>
        /// 文字列からデータ作る
        /// </summary>
        /// <param name="json">文字列</param>
        /// <returns>作成成功ならtrue</returns>
        public bool DecodeTable(string json)
        {
			DestroyData ();	//	一度データを消して
			return JsonTxtDecoder.Decode(json.ToCharArray(), this);
        }

        /// <summary>
        /// 文字列からデータ作る
        /// </summary>
        /// <param name="json">charの文字列</param>
        /// <returns>作成成功ならtrue</returns>
        public bool DecodeTable(char[] json)
        {
			DestroyData ();	//	一度データを消して
            return JsonTxtDecoder.Decode(json, this);
        }

        /// <summary>
        /// 現在のテーブルデータをJSON形式の文字列に変換
        /// DB送信時などに使用
        /// </summary>
        /// <returns>JSON形式の文字列</returns>
        public string ConvertJSON()
        {
            return JsonTxtDecoder.ConvertJSON(this);
        }

        /// <summary>
        /// hashtableのキー検査
        /// </summary>
        /// <param name="key">キー</param>
        /// <returns>あればtrue,なければfalse</returns>
        protected bool HashCheck(string key)
        {
            // Null before any data is added and again after DestroyData, so lookups report failure
            // instead of throwing.
            if (hashtable == null)
            {
                return false;
            }
            else
            {
                if (hashtable.ContainsKey(key) == false)
                {
                    return false;
                }
            }

            //    ここに来るならOK
            return true;
        }

        /// <summary>
        /// 浮動小数で値を返す
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="keyID">枝番</param>
        /// <param name="isClear">成功ならtrue,失敗ならfalse</param>
        /// <returns>浮動小数</returns>
        public virtual float GetFloatValue(string key, int keyID, ref bool isClear)
        {
            //	枝番と合わせて検査キーに
            key += keyID;

            //    テーブルに存在するか
            if (HashCheck(key) == false)
            {
                // The key checked is the name with the record number appended, so "hp" with keyID
                // 2 looks up "hp2". A missing key gives -1 with isClear false.
                isClear = false;
                return -1f;
            }

            object val = hashtable[key];
            // Only float values pass. The decoder stores numbers as float and other values as
            // string, so a string entry also returns -1 with isClear false.
            if ((val is float) == false)
            {
                isClear = false;
                return -1f;
            }

            isClear = true;
            return (float)val;
        }

        /// <summary>
        /// 整数値で値を返す
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="keyID">枝番</param>
        /// <param name="isClear">成功ならtrue,失敗ならfalse</param>
        /// <returns>整数値</returns>
        public virtual int GetIntValue(string key, int keyID, ref bool isClear)
        {
            // Floors the float, so 2.7 gives 2 and -1.5 gives -2. On failure, the -1 from
            // GetFloatValue floors to -1 and isClear stays false.
            float a = GetFloatValue(key, keyID, ref isClear);
            return Mathf.FloorToInt(a);
        }

        /// <summary>
        /// 文字列で値を返す
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="keyID">枝番</param>
        /// <param name="isClear">成功ならtrue,失敗ならfalse</param>
        /// <returns>文字列</returns>
        public virtual string GetStringValue(string key, int keyID, ref bool isClear)
        {
            //	枝番と合わせて検査キーに
            key += keyID;

            //    テーブルに存在するか
            if (HashCheck(key) == false)
            {
                isClear = false;
                return string.Empty;
            }

            isClear = true;
            // Any stored value is turned into text, so a float entry of 10 comes back as "10" and
            // still counts as success.
            return string.Empty + hashtable[key];
        }

        /// <summary>
        /// ブール値で値を返す (本来は擬似的な値段が０ならfalse、それ以外はtrue)
        /// 使用しているテーブルの構成状、整数値で代用
        /// 1ならtrue,0ならfalse
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="keyID">枝番</param>
        /// <param name="isClear">成功ならtrue,失敗ならfalse</param>
        /// <returns>ブール値</returns>
        public virtual bool GetBoolValue(string key, int keyID, ref bool isClear)
        {
            // Only values that floor to 1 or more give true, so 1 and 2.5 are true. 0.9 floors to
            // 0 and a failed lookup returns -1, and both give false.
            int value = GetIntValue(key, keyID, ref isClear);

            return value > 0 ? true : false;
        }

        /// <summary>
        /// テーブルデータ追加
        /// </summary>
        /// <param name="key">キー</param>
        /// <param name="val">バリュー</param>
        public void AddTableData(object key, object val)
        {
            if (hashtable == null)
            {
                // Created on the first add, so a new or cleared table has no Hashtable until then.
                hashtable = new Hashtable();
            }

            // Hashtable.Add throws ArgumentException if the key is already present.
            hashtable.Add(key, val);
        }

        /// <summary>
        /// テーブルを削る
        /// </summary>
        public void DestroyData()
        {
            if (hashtable == null)
            {
                return;
            }

            hashtable.Clear();
            // Set to null after clearing, so HashCheck treats the table as empty.
            hashtable = null;
        }

    }

    /// <summary>
    /// テキスト化してあるJsonのデコードおよびエンコード用
    /// </summary>
    public class JsonTxtDecoder
    {
        /// <summary>
        /// Token codes returned by _CheckToken. Each one matches a single character, and END marks
        /// an index past the end of the array.
        /// </summary>
        struct TOKEN
        {
            public const int
                NULL = 0,
                DATA_OPEN = 1,
                DATA_CLOSE = 2,
                FILE_OPEN = 3,
                FILE_CLOSE = 4,
                COLON = 5,
                COMMA = 6,
                STRINGMARKER = 7,
                NUMBER = 8,
                END = 10;
        }
        /// <summary>
        /// テーブルデータをJSON形式に変換
        /// </summary>
        /// <param name="table">変換するテーブル</param>
        /// <returns>変換されたものはstring形式</returns>
        public static string ConvertJSON(DataTable table)
        {
            // Writes all entries as one record in the layout the decoder reads, such as
            // [{"hp0":10,"name0":"a"},], including the trailing comma the decoder requires. Floats
            // and ints are left unquoted and everything else is quoted. Entry order follows
            // Hashtable enumeration, and keys keep any record number added on load.
            StringBuilder Addkeystr = new StringBuilder();
            StringBuilder AddValstr = new StringBuilder();
            StringBuilder ResultString = new StringBuilder();

            string strmark = "\"";

            ResultString.Append("[{");

            int cnt = 1;
            foreach (string key in table.hashtable.Keys)
            {
                Addkeystr.Remove(0, Addkeystr.Length);
                AddValstr.Remove(0, AddValstr.Length);

                Addkeystr.Append(strmark);
                Addkeystr.Append(key);
                Addkeystr.Append(strmark);

                if ((table.hashtable[key] is float) == true
                 || (table.hashtable[key] is int) == true)
                {
                    AddValstr.Append(table.hashtable[key].ToString());
                }
                else
                {
                    AddValstr.Append(strmark);
                    AddValstr.Append(table.hashtable[key]);
                    AddValstr.Append(strmark);
                }

                ResultString.Append(Addkeystr.ToString());
                ResultString.Append(":");
                ResultString.Append(AddValstr.ToString());
                // cnt counts the entries written so far, so the comma goes after every entry
                // except the last.
                if (cnt < table.hashtable.Keys.Count)
                {
                    ResultString.Append(",");
                }
                cnt++;
            }

            ResultString.Append("},]");

            return ResultString.ToString();
        }


        /// <summary>
        /// JSON形式の文字列からテーブル作成
        /// </summary>
        /// <param name="json">文字列</param>
        /// <param name="inTable">格納先のテーブル</param>
        /// <returns>成功ならtrue,失敗ならfalse</returns>
        public static bool Decode(char[] json, DataTable inTable)
        {
            // Decoding from a string does not append record numbers. With more than one record, a
            // repeated key reaches Hashtable.Add a second time and throws.
            return LoadDecode(json, inTable, false);
        }
        

        /// <summary>
        /// JSON形式の文字列からテーブル作成
        /// 検査キーの後に数字(キーID)でデータ格納するもの専用
        /// </summary>
        /// <param name="json">文字列</param>
        /// <param name="inTable">格納先のテーブル</param>
        /// <returns>成功ならtrue,失敗ならfalse</returns>
        private static bool LoadDecode(char[] json, DataTable inTable, bool bUseKeyID)
        {
            int c = 0;
            // The ref overload checks position 0 and leaves c at 1, the first character of the
            // first record. Empty input returns END here and fails.
            if (_CheckToken(json, ref c) != TOKEN.FILE_OPEN)
            {
                Debug.LogError("TableLoadError!! - Not file open");
                return false;
            }

            // The very last character must be ']', so trailing whitespace or a newline after it
            // fails the load.
            if (_CheckToken(json, (json.Length - 1)) != TOKEN.FILE_CLOSE)
            {
                Debug.LogError("TableLoadError!! - Not file Close");
                return false;
            }


            //	Loadロードエラー
            if (_InputDatas(json, ref c, inTable, bUseKeyID) == false)
            {
                // Drops the pairs already added before the failing record, so no partial table
                // remains.
                inTable.DestroyData();
                Debug.LogError("TableLoadError!! - Can't Loading");
                return false;
            }

            return true;
        }

        /// <summary>
        /// テーブルを作成する
        /// </summary>
        /// <param name="txtfilepass">テキスト化したJsonファイルのパス</param>
        /// <param name="inTable">格納先テーブル</param>
        /// <returns>成功時true,失敗時false</returns>
        public static bool LoadDecode(string txtfilepass, DataTable inTable)
        {
            //  格納先テーブルを用意しているか
            if (inTable == null)
            {
                Debug.LogError("TableLoadError!! - inTable is null");
                return false;
            }


            bool isClear = false;
            // ToCharArray runs before the success check, but a failed load returns empty text, so
            // this step does nothing harmful.
            string txtloadstr = _LoadTxt(txtfilepass, ref isClear);
            char[] json = txtloadstr.ToCharArray();

            //    ロード失敗
            if (isClear == false)
            {
                Debug.LogError("TableLoadError!! - textdata not loading");
                return false;
            }

            // Resource tables always get record numbers appended: the first record's keys end in
            // 0, the next record's in 1, and so on.
            return LoadDecode(json, inTable, true);
        }





        /// <summary>
        /// テキストデータロード
        /// </summary>
        /// <param name="pass">ロード先パス</param>
        /// <param name="isClear">成功ならtrue,失敗ならfalse</param>
        /// <returns>ロードしたテキストデータ</returns>
        private static string _LoadTxt(string pass, ref bool isClear)
        {
            string temp;
            // Resources.Load takes a path inside a Resources folder without the file extension,
            // and returns null when nothing is found there.
            TextAsset reData = (TextAsset)Resources.Load(pass);

            //    ロード失敗
            if (reData == null)
            {
                isClear = false;
                return string.Empty;
            }

            isClear = true;
            temp = reData.text;
            return temp;
        }

        /// <summary>
        /// テキストを分解したデータを確認してトークンで返す
        /// </summary>
        /// <param name="json">データ</param>
        /// <param name="index">現在地</param>
        /// <returns>トークン</returns>
        private static int _CheckToken(char[] json, int index)
        {
            if (index >= json.Length)
            {
                return TOKEN.END;
            }

            // Only structural characters, digits and '-' get a token. '.', letters and whitespace
            // all give NULL, so no spaces are accepted between tokens.
            switch (json[index])
            {
                case '[': return TOKEN.FILE_OPEN;
                case ']': return TOKEN.FILE_CLOSE;
                case '{': return TOKEN.DATA_OPEN;
                case '}': return TOKEN.DATA_CLOSE;
                case ',': return TOKEN.COMMA;
                case '"': return TOKEN.STRINGMARKER;
                case ':': return TOKEN.COLON;
                case '0': case '1': case '2': case '3': case '4':
                case '5': case '6': case '7': case '8': case '9':
                case '-': return TOKEN.NUMBER;
                default: return TOKEN.NULL;
            }
        }

        /// <summary>
        /// テキストを分解したデータを確認してトークンで返す+現在地をイン
        /// </summary>
        /// <param name="json">データ</param>
        /// <param name="index">現在地</param>
        /// <returns>トークン</returns>
        private static int _CheckToken(char[] json, ref int index)
        {
            int ans = _CheckToken(json, index);

            // Advances one position whatever the token is, including END.
            index++;

            return ans;
        }

        /// <summary>
        /// データ群をスタート位置を変えながら格納開始
        /// </summary>
        /// <param name="json">データ</param>
        /// <param name="index">現在地</param>
        /// <param name="data">格納先</param>
        /// <returns>成功ならtrue,失敗ならfalse</returns>
        private static bool _InputDatas(char[] json, ref int index, DataTable data, bool bUseKeyID)
        {
            int keyID = 0;

            // Each pass reads one record of the form {"key":value,...} followed by a comma. For
            // example, [{"a":1},{"a":2},] takes two passes, with keyID 0 and then 1, and the loop
            // ends when the current character is ']'. Running off the end returns END, which fails
            // the '{' check below.
            while (_CheckToken(json, index) != TOKEN.FILE_CLOSE)
            {
                //	{がある
                if (_CheckToken(json, ref index) != TOKEN.DATA_OPEN)
                {
                    return false;
                }

                //	"があるか
                if (_CheckToken(json, ref index) != TOKEN.STRINGMARKER)
                {
                    return false;
                }

                //	１セットのデータ格納
                if (_SetData(json, ref index, data, keyID, bUseKeyID) == false)
                {
                    return false;
                }

                //	,があるか
                if (_CheckToken(json, ref index) != TOKEN.COMMA)
                {
                    // Every record, including the last, must be followed by a comma before the
                    // next '{' or the closing ']'.
                    return false;
                }


                //	次枝番へ
                keyID++;
            }


            //	ここまで正常に来たら成功	
            return true;

        }

        /// <summary>
        /// １組データを格納するセット
        /// </summary>
        /// <param name="json">データ</param>
        /// <param name="index">現在地</param>
        /// <param name="data">格納先</param>
        /// <param name="keyID">キーID</param>
        /// <param name="bUseKeyID">キーIDを使用するかのフラグ</param>
        /// <returns>成功ならtrue,失敗ならfalse</returns>
        private static bool _SetData(char[] json, ref int index, DataTable data, int keyID, bool bUseKeyID)
        {
            // Entered with index just past a key's opening quote. _GetKey leaves index just past
            // the closing quote.
            string key = _GetKey(json, ref index);


            if (key == string.Empty)
            {
                // An empty key "" or a key with no closing quote fails the record.
                return false;
            }

            //	キーIDを使用している場合、
            if (bUseKeyID == true)
            {
                // For example, key "hp" in the third record becomes "hp2".
                key += keyID;
            }

            //    :が無いとデータが壊れてる
            if (_CheckToken(json, ref index) != TOKEN.COLON)
            {
                // The colon must follow the closing quote directly, with no spaces in between.
                return false;
            }

            //    値を文字にして入れる
            string string_result = string.Empty;

            //    値を浮動小数にして入れる
            float float_result = 0f;

            // A value must start with a quote, a digit or '-'. true, false, null, nested objects
            // and leading spaces all fail.
            switch (_CheckToken(json, index))
            {
                case TOKEN.STRINGMARKER:
                    {
                        // Skips the opening quote, so _GetStringValue starts at the first
                        // character of the text.
                        index++;
                        string_result = _GetStringValue(json, ref index);
                    }
                    break;
                case TOKEN.NUMBER:
                    {
                        float_result = _GetFloatValue(json, ref index);
                    }
                    break;

                default:
                    {
                        return false;
                    }
            }


            // _GetStringValue returns "Error" for an empty string value, so both "" and a literal
            // "Error" value fail the record.
            if (string_result == "Error")
            {
                return false;
            }

            //    ハッシュテーブルに追加
            if (string_result != string.Empty)
            {
                // A non-empty string_result means the value was quoted; otherwise the number is
                // stored as float. So "5" in quotes stays a string, while an unquoted 5 becomes
                // 5f.
                data.AddTableData(key, string_result);
            }
            else
            {
                data.AddTableData(key, float_result);
            }

            //    タグに応じて変化
            switch (_CheckToken(json, index))
            {


                // After a comma, a quote means another pair in the same record, handled by a
                // recursive call, so nesting depth grows with the number of pairs. Anything else
                // returns with index just after the comma, for the caller to check.
                case TOKEN.COMMA:
                    {
                        index++;

                        //    "があったら
                        if (_CheckToken(json, index) == TOKEN.STRINGMARKER)
                        {
                            index++;

                            //    中身が無かったらバグ
                            if (_SetData(json, ref index, data, keyID, bUseKeyID) == false)
                            {
                                return false;
                            }
                        }
                    }
                    break;
                case TOKEN.DATA_CLOSE:
                    {
                        // Consumes the '}', so _InputDatas next sees the comma that follows the
                        // record.
                        index++;
                    }
                    break;

                default:
                    {
                        return false;
                    }
            }

            //    データの設定完了
            return true;
        }

        /// <summary>
        /// ""内の文字を取得する
        /// </summary>
        /// <param name="json">データ</param>
        /// <param name="index">現在地</param>
        /// <returns>キー</returns>
        private static string _GetKey(char[] json, ref int index)
        {
            // Copies characters up to the next '"' with no escape handling, so a key or value
            // cannot contain a quote. Running off the end returns an empty string.
            string key = string.Empty;

            //    "まで、抜き出す
            while (_CheckToken(json, index) != TOKEN.STRINGMARKER)
            {
                if (index >= json.Length)
                    return string.Empty;

                key += json[index];
                index++;
            }

            //    終端を越えたら現在地を補正
            index++;
            return key;
        }

        /// <summary>
        /// 文字列用
        /// </summary>
        /// <param name="json">データ</param>
        /// <param name="index">現在地</param>
        /// <returns>文字列</returns>
        private static string _GetStringValue(char[] json, ref int index)
        {
            string temp = _GetKey(json, ref index);

            if (temp == string.Empty)
            {
                // Empty text becomes the marker "Error", which _SetData treats as a failure.
                temp = "Error";
            }

            return temp;
        }

        /// <summary>
        /// 浮動小数用
        /// </summary>
        /// <param name="json">データ</param>
        /// <param name="index">現在地</param>
        /// <returns>浮動小数</returns>
        private static float _GetFloatValue(char[] json, ref int index)
        {
            //    数字と少数を取得する
            string temp = string.Empty;

            // Collects digits and '-' signs, and keeps a '.' only when a digit follows it. Any
            // other character is skipped, and the loop stops when the current character is '}' or
            // ','. Examples: 1.5} gives 1.5, 2.} gives 2, and 1e5, gives 15.
            bool isLoop = true;


            while (isLoop == true)
            {
                if (_CheckToken(json, index) == TOKEN.NUMBER)
                {
                    temp += json[index];
                    index++;
                }
                else if (json[index] == '.')
                {
                    if (_CheckToken(json, (index + 1)) == TOKEN.NUMBER)
                    {
                        temp += json[index];
                    }
                    index++;
                }
                else
                {
                    index++;
                }



                if (_CheckToken(json, index) == TOKEN.DATA_CLOSE || _CheckToken(json, index) == TOKEN.COMMA)
                {
                    isLoop = false;
                }
            }

            //	値が無いなら０を返す
            if (temp == string.Empty)
            {
                return 0f;
            }
            else
            {
                // The invariant culture makes '.' always read as the decimal point, whatever the
                // device locale.
                return float.Parse(temp, System.Globalization.CultureInfo.InvariantCulture);
            }
        }





    }
}
