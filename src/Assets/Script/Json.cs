/*
 * Wraps LitJson. An instance parses one text and reads fields by key, accepting either a number or
 * a string form. The nested JsonMapper registers float/double and int/long conversions once before
 * its first use, so float fields can be written and read back. Inside this class, the name
 * JsonMapper resolves to the nested class, so toJson and toObject also go through those
 * registrations.
 */
using System;
using LitJson;
using UnityEngine;

public class Json
{
    public JsonData data;

    public Json(string jsontext)
    {
        data = LitJson.JsonMapper.ToObject(jsontext);
    }

    /// <summary>
    /// An int value comes back as its text, so 5 becomes "5". This lets getStr("code") work
    /// whichever form the server sends.
    /// </summary>
    public string getStr(string key)
    {
        if (data[key].IsInt) return string.Empty + data[key];
        return (string)data[key];
    }
    public int getInt(string key)
    {
        // A string value is parsed, so "12" becomes 12.
        if (data[key].IsString) return int.Parse((string)data[key]);
        return (int)data[key];
    }
    public float getFloat(string key)
    {
        // Tries double first, then int, then long, and narrows each to float.
        if (data[key].IsDouble) return (float)(double)data[key];
        if (data[key].IsInt) return (int)data[key];
        return (long)data[key];
    }


    /** 以下static版 */
    public static string toJson(UnityEngine.Object ob)
    {
        return JsonMapper.ToJson(ob);
    }
    public static T toObject<T>(string json)
    {
        return JsonMapper.ToObject<T>(json);
    }

    /** 以下float↔double等の表記方法を変える作業 */

    /**
     * カスタムしたJsonMapper
     */
    public class JsonMapper
    {
        /// <summary>
        /// Runs once, before the first call on this class. It makes floats be written as doubles,
        /// doubles be read into float fields, and ints be read into long fields.
        /// </summary>
        static JsonMapper()
        {
            LitJson.JsonMapper.RegisterExporter<float>((obj, writer) => writer.Write(Convert.ToDouble(obj)));
            LitJson.JsonMapper.RegisterImporter<double, float>(input => Convert.ToSingle(input));
            LitJson.JsonMapper.RegisterImporter<int, long>(input => Convert.ToInt64(input));
        }

        public static T ToObject<T>(string json)
        {
            return LitJson.JsonMapper.ToObject<T>(json);
        }
        public static string ToJson(object obj)
        {
            return LitJson.JsonMapper.ToJson(obj);
        }
    }
}
