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
        TextAsset file = Resources.Load<TextAsset>("Localization");
        if (file)
        {
            foreach (string raw in file.text.Split('\n'))
            {
                string line = raw.Trim();
                int split = line.IndexOf('=');
                if (line.Length == 0 || line.StartsWith('#') || split <= 0)
                {
                    continue;
                }
                strings[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }
        else
        {
            // Keys then show as they are
            Debug.LogError("[Localizator]: Resources/Localization not found");
        }
        isInited = true;
    }

    public static string GetString(string key)
    {
        string value;
        if (key != null && strings.TryGetValue(key, out value))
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
