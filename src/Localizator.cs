/*
 * Loads key=value texts once ForceInit has run and answers lookups, falling back to the key
 * itself, so before loading, or for an unknown key, the key is what shows.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts of Resources/Localization.txt: one key=value a line, # starts a comment line.
/// </summary>
public static class Localizator
{
    static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

    public static bool isInited { get; private set; }

    public static void ForceInit()
    {
        strings.Clear();
        foreach (string raw in Resources.Load<TextAsset>("Localization").text.Split('\n'))
        {
            string line = raw.Trim();
            int split = line.IndexOf('=');
            if (line.StartsWith('#') || split <= 0)
            {
                continue;
            }
            // The line splits at its first '=', so "a=b=c" gives key a and value b=c; a line with
            // no '=' or an empty key is skipped, and a later duplicate key overwrites an earlier
            // one.
            strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
        }
        isInited = true;
    }

    public static string GetString(string key)
    {
        string value;
        if (strings.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }

    public static string Localize(string text)
    {
        return GetString(text);
    }
}
