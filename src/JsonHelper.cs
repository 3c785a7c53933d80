using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// JSON arrays at top level, which JsonUtility does not read or write by itself.
/// </summary>
public static class JsonHelper
{
    [Serializable]
    private class Wrapper<T>
    {
        public T[] array;
    }

    /// <summary>
    /// Splits a flat JSON array into its elements. Elements may be unquoted, like the star keys
    /// StarInfo writes (["level",12,3] or ["dailyChallenge",2024-3-5,2]), so each element's text is
    /// taken as it stands: quotes are removed and the text converted to T, giving
    /// {"level","12","3"} for string.
    /// </summary>
    public static T[] getArrayFromJson<T>(string json)
    {
        List<T> list = new List<T>();
        string body = json.Trim();
        body = body.Substring(1, body.Length - 2);
        if (body.Trim().Length == 0)
        {
            return list.ToArray();
        }
        // Commas inside quoted strings do not end an element.
        bool inQuote = false;
        int itemStart = 0;
        for (int i = 0; i < body.Length; i++)
        {
            if (body[i] == '\\')
            {
                i++;
            }
            else if (body[i] == '"')
            {
                inQuote = !inQuote;
            }
            else if (body[i] == ',' && !inQuote)
            {
                list.Add(ToValue<T>(body.Substring(itemStart, i - itemStart)));
                itemStart = i + 1;
            }
        }
        list.Add(ToValue<T>(body.Substring(itemStart)));
        return list.ToArray();
    }

    private static T ToValue<T>(string text)
    {
        text = text.Trim();
        if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
        {
            text = text.Substring(1, text.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\");
        }
        return (T)Convert.ChangeType(text, typeof(T), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Writes the array with JsonUtility inside a wrapper and returns only the array part, e.g.
    /// [1,2,3]. Elements follow JsonUtility's rules, so [NonSerialized] fields are left out.
    /// </summary>
    public static string arrayToArrayJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.array = array;
        string json = JsonUtility.ToJson(wrapper);
        // json is {"array":[...]}: the array runs from after the first colon to before the last
        // brace.
        int start = json.IndexOf(':') + 1;
        return json.Substring(start, json.LastIndexOf('}') - start);
    }
}
