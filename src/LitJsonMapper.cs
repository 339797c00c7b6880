/*
 * Wraps LitJson's JsonMapper for object conversion, and also walks raw JSON with a JsonReader to
 * build nested dictionaries. ToDictionary reads the top-level members and hands each nested object
 * to JsonList and each array to JsonListArray. Those two call each other recursively and return
 * lists of dictionaries, so every nested value is stored as a List<Dictionary<string, object>> and
 * scalars are stored as the reader's value. GetDictonaryData then picks one dictionary out of such
 * a list by key and index.
 */
using LitJson;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 他アドオンの影響を受ける部分は出来る限りここに記述
/// </summary>
public class LitJsonMapper
{
    /// <summary>
    /// Runs once before the class is first used, so ToObject and ToJson always see these
    /// registrations. Floats are written out as doubles, and JSON doubles and ints are converted
    /// when the target field is float or long.
    /// </summary>
    static LitJsonMapper()
    {
        JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
        JsonMapper.RegisterImporter<double, float>((input) => { return Convert.ToSingle(input); });
        JsonMapper.RegisterImporter<int, long>((input) => { return Convert.ToInt64(input); });
    }

    public static T ToObject<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }

    public static string ToJson(object obj)
    {
        return JsonMapper.ToJson(obj);
    }

    static int cnt = 0;

    internal static void RefData(ref JsonReader reder, string key, Action act)
    {
        if (reder.Value.ToString() == key)
        {
            act();
        }
    }

    /// <summary>
    /// Example: {"a":1,"b":{"c":2},"d":[{"e":3},{"e":4}]} gives a=1, b as a list holding one
    /// dictionary {c=2}, and d as a list of two dictionaries, each with key e. Dictionary.Add
    /// throws if a key appears twice at the same level.
    /// </summary>
    public static Dictionary<string, object> ToDictionary(string json)
    {
        Dictionary<string, object> root = new Dictionary<string, object>();
        JsonReader reader = new JsonReader(json);
        while (reader.Read())
        {
            // The property name has to be taken now, because the next Read moves the reader on to
            // its value.
            string key = reader.Value == null ? string.Empty : reader.Value.ToString();
            JsonToken t = reader.Token;
            if (t == JsonToken.PropertyName)
            {
                reader.Read();
                t = reader.Token;
                if (t == JsonToken.ObjectStart)
                {
                    // JsonList consumes everything up to and including the matching object end, so
                    // this loop resumes at the next top-level member.
                    List<Dictionary<string, object>> val = JsonList(ref reader);
                    root.Add(key, val);
                }
                else if (t == JsonToken.ArrayStart)
                {
                    List<Dictionary<string, object>> val = JsonListArray(ref reader);
                    root.Add(key, val);
                }
                else
                {
                    root.Add(key, reader.Value);
                }
            }
        }
        return root;
    }

    /// <summary>
    /// Reads the members of one object, starting after its start token, into a single dictionary.
    /// That dictionary is added to the returned list when the object end is reached, and the same
    /// token stops the loop, so the list normally holds exactly one entry.
    /// </summary>
    private static List<Dictionary<string, object>> JsonList(ref JsonReader reader)
    {
        cnt++;
        List<Dictionary<string, object>> ret = new List<Dictionary<string, object>>();

        Dictionary<string, object> tmp = new Dictionary<string, object>();
        JsonToken t;
        while (reader.Read())
        {
            string key = reader.Value == null ? string.Empty : reader.Value.ToString();
            t = reader.Token;
            if (t == JsonToken.ObjectStart)
            {
                tmp = new Dictionary<string, object>();
            }
            else if (t == JsonToken.ArrayStart)
            {
                tmp = new Dictionary<string, object>();
            }
            else if (t == JsonToken.PropertyName)
            {
                reader.Read();
                t = reader.Token;
                Debug.Log("token : " + t);
                if (reader.Token == JsonToken.ObjectStart)
                {
                    cnt++;
                    List<Dictionary<string, object>> val = JsonList(ref reader);
                    tmp.Add(key, val);
                }
                else if (reader.Token == JsonToken.ArrayStart)
                {
                    List<Dictionary<string, object>> val = JsonListArray(ref reader);
                    tmp.Add(key, val);
                }
                else
                {
                    tmp.Add(key, reader.Value);
                }
            }
            else if (t == JsonToken.ArrayEnd)
            {
                ret.Add(tmp);
            }
            else if (t == JsonToken.ObjectEnd)
            {
                ret.Add(tmp);
                cnt--;
                break;
            }
        }
        return ret;
    }

    /// <summary>
    /// Reads array elements after the start token. Each object element gets a fresh dictionary,
    /// which is added to the list on its end token, and the array end stops the loop. Elements that
    /// are plain values are never property names, so they add nothing.
    /// </summary>
    private static List<Dictionary<string, object>> JsonListArray(ref JsonReader reader)
    {
        cnt++;
        List<Dictionary<string, object>> ret = new List<Dictionary<string, object>>();
        Dictionary<string, object> tmp = new Dictionary<string, object>();
        while (reader.Read())
        {
            string key = reader.Value == null ? string.Empty : reader.Value.ToString();
            JsonToken t = reader.Token;
            if (t == JsonToken.ObjectStart)
            {
                tmp = new Dictionary<string, object>();
            }
            else if (t == JsonToken.ArrayStart)
            {
                tmp = new Dictionary<string, object>();
            }
            else if (t == JsonToken.PropertyName)
            {
                reader.Read();
                t = reader.Token;
                if (reader.Token == JsonToken.ObjectStart)
                {
                    cnt++;
                    List<Dictionary<string, object>> val = JsonList(ref reader);
                    tmp.Add(key, val);
                }
                else if (reader.Token == JsonToken.ArrayStart)
                {
                    List<Dictionary<string, object>> val = JsonListArray(ref reader);
                    tmp.Add(key, val);
                }
                else
                {
                    tmp.Add(key, reader.Value);
                }
            }
            else if (t == JsonToken.ArrayEnd)
            {
                cnt--;
                break;
            }
            else if (t == JsonToken.ObjectEnd)
            {
                ret.Add(tmp);
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the dictionary at position number in the list stored under key. It returns null when
    /// the lookup yields null, when the value is not a list of dictionaries, or when number is past
    /// the end. For a list of two, number 1 gives the second dictionary and number 2 gives null.
    /// </summary>
    public static Dictionary<string, object> GetDictonaryData(Dictionary<string, object> root, string key, int number = 0)
    {
        // keyが無い場合
        object tmp = root.GetSafeValue(key);
        if (tmp == null)
        {
            return null;
        }

        List<Dictionary<string, object>> getList = tmp as List<Dictionary<string, object>>;
        if (getList == null || getList.Count == 0 || getList.Count <= number)
            { return null; }

        return getList[number];
    }
}
