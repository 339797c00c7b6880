/*
 * Stores one table of values in a Hashtable and reads them back by a field name joined with a
 * record number, so Title with ID 2 is looked up as Title2. The loaders shown fill it through
 * JsonTxtDecoder, which calls AddTableData. Getters report a miss through a ref flag or a null
 * result instead of throwing.
 */
using UnityEngine;
using System.Collections;

public class DataTable : MonoBehaviour
{
    // 呪文表Hash
    protected Hashtable hashtable;
    // Hashのゲッター
    public Hashtable getHash { get { return hashtable; } }

    ////////////////////////
    // アクセス関数
    // ここから

    // プログラマ用関数
    // ここから

	///キーの数を取得
	public int GetDataCount( string basekey )
	{
		// Counts numbered keys from zero and stops at the first gap: with Title0 and Title1
		// present and Title2 missing it returns 2, even if Title5 exists.
		int cnt = 0;
		while( HashCheck( ( basekey + cnt ) ) )
		{
			cnt ++;
		}
		return cnt;
	}


    /// Hashの有無を判定
    /// <param name='key'>キー</param>
	protected bool HashCheck(string key)
	{
		if (hashtable == null)
        {
			return false;
		}

		if (!hashtable.ContainsKey(key))
		{
			return false;
		}

		return true;
	}


	/// <summary>
	/// フロート値を取得する仮想関数
	/// </summary>
	/// <returns>取得した値</returns>
	/// <param name="key">キー名</param>
	/// <param name="keyID">キーについている数値</param>
	/// <param name="isClear">値が取得できているか</param>
	public virtual float GetFloatValue(string key, int keyID, ref bool isClear)
	{
		// The ID is appended as decimal text, so PosX with 3 becomes PosX3.
		key += keyID;
		if (!HashCheck(key))
		{
			isClear = false;
			return -1;
		}

		object temp = hashtable[key];
		// The decoder stores numbers as boxed floats, so a value of any other type counts as a
		// miss.
		if (!(temp is float))
		{
			isClear = false;
			return -1;
		}

		isClear = true;
		return (float)temp;
	}

	/// <summary>
	/// INT値を取得する仮想関数
	/// </summary>
	/// <returns>取得した値</returns>
	/// <param name="key">キー名</param>
	/// <param name="keyID">キーについている数値</param>
	/// <param name="isClear">値が取得できているか</param>
	public virtual int GetIntValue(string key, int keyID, ref bool isClear)
	{
		var val = GetFloatValue(key, keyID, ref isClear);
		// Floors the value, so 2.7 gives 2 and -0.5 gives -1. A miss also gives -1, so only
		// isClear tells them apart.
		return Mathf.FloorToInt(val);
	}

	/// <summary>
	/// String値を取得する仮想関数
	/// </summary>
	/// <returns>取得した値</returns>
	/// <param name="key">キー名</param>
	/// <param name="keyID">キーについている数値</param>
	/// <param name="isClear">値が取得できているか</param>
	public virtual string GetStringValue(string key, int keyID, ref bool isClear)
	{
		key += keyID;
		if (!HashCheck(key))
		{
			isClear = false;
			return string.Empty;
		}

		isClear = true;
		// Concatenation turns any stored value into text, so a float 3 comes back as 3.
		return (string.Empty + hashtable[key]);
	}

	/// <summary>
	/// Bool値を取得する仮想関数
	/// </summary>
	/// <returns>取得した値</returns>
	/// <param name="key">キー名</param>
	/// <param name="keyID">キーについている数値</param>
	/// <param name="isClear">値が取得できているか</param>
	public virtual bool GetBoolValue(string key, int keyID, ref bool isClear)
	{
		// True only when the floor is above zero; a miss yields -1 and so false.
		return (GetIntValue(key, keyID, ref isClear) > 0) ? true : false;
	}

	/// <summary>
	/// Strign配列を取得する仮想関数
	/// </summary>
	/// <returns>取得した値</returns>
	/// <param name="key">キー名</param>
	/// <param name="keyID">キーについている数値</param>
    public virtual string[] GetStringArray(string key, int keyID)
    {
        key += keyID;
        if (!HashCheck(key))
        {
            return null;
        }

        if (hashtable[key] is string[])
        {
            return (string[])hashtable[key];
        }

        return null;
    }

	/// <summary>
	/// float配列を取得する仮想関数
	/// </summary>
	/// <returns>取得した値</returns>
	/// <param name="key">キー名</param>
	/// <param name="keyID">キーについている数値</param>
    public virtual float[] GetFloatArray(string key, int keyID)
    {
        key += keyID;
        if (!HashCheck(key))
        {
            return null;
        }

        if (hashtable[key] is float[])
        {
            return (float[])hashtable[key];
        }

        return null;
    }

	/// <summary>
	/// int配列を取得する仮想関数
	/// </summary>
	/// <returns>取得した値</returns>
	/// <param name="key">キー名</param>
	/// <param name="keyID">キーについている数値</param>
    public virtual int[] GetIntArray(string key, int keyID)
    {
        key += keyID;
        if (!HashCheck(key))
        {
            return null;
        }

        // Integer arrays are stored as float arrays and converted on each read. Mathf.RoundToInt
        // sends halves to the even neighbour, so 2.5 becomes 2 and 3.5 becomes 4.
        if (hashtable[key] is float[])
        {
            float[] temp = (float[])hashtable[key];
            int[] ary = new int[temp.Length];
            for (int i = 0; i < temp.Length; ++i)
            {
                ary[i] = Mathf.RoundToInt(temp[i]);
            }

            return ary;
        }

        return null;
    }

    ////////////////////////
    // データ内の管理用関数
    // ここから

    // データをHashに参照
    public void AddTableData(object key, object val)
    {
        if (hashtable == null)
        {
            hashtable = new Hashtable();
        }

        // Hashtable.Add throws on a key that is already present, so each key can be added only
        // once until DestroyData clears the table.
        hashtable.Add(key, val);
    }

    // Hashデータの削除
    public void DestroyData()
    {
        if (hashtable == null)
        {
            return;
        }

        hashtable.Clear();
    }
}
