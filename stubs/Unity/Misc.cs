// Stand-in for the Unity engine: Screen, Cursor, Application, PlayerPrefs, Debug, Resources and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine;

public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer }

public static class Screen
{
    public static int width { get; private set; } = 1080;
    public static int height { get; private set; } = 1920;
    public static bool lockCursor { get; set; }

    /// <summary>
    /// The fullscreen argument is ignored; only the reported width and height change.
    /// </summary>
    public static void SetResolution(int width, int height, bool fullscreen)
    {
        Screen.width = width;
        Screen.height = height;
    }
}

public static class Cursor
{
    public static bool visible { get; set; } = true;
}

public static class Application
{
    public static bool isEditor => false;
    public static bool isPlaying => true;

    public static RuntimePlatform platform
    {
        get
        {
            if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
            return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : RuntimePlatform.LinuxPlayer;
        }
    }
}

public static class PlayerPrefs
{
    /// <summary>
    /// Prefs live in a tab-separated text file in the working directory and are written only by
    /// Save, whereas Unity also writes them to disk on quit.
    /// </summary>
    const string FileName = "PlayerPrefs.txt";
    static Dictionary<string, KeyValuePair<char, string>> prefs;

    static Dictionary<string, KeyValuePair<char, string>> Prefs
    {
        get
        {
            if (prefs != null) return prefs;
            prefs = new Dictionary<string, KeyValuePair<char, string>>();
            if (File.Exists(FileName))
            {
                // One pref a line: type (I, F or S), tab, key, tab, value; key and value URI-escaped.
                foreach (string line in File.ReadAllLines(FileName))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length == 3 && parts[0].Length == 1)
                        prefs[Uri.UnescapeDataString(parts[1])] = new KeyValuePair<char, string>(parts[0][0], Uri.UnescapeDataString(parts[2]));
                }
            }
            return prefs;
        }
    }

    static bool TryGet(string key, char type, out string value)
    {
        KeyValuePair<char, string> v;
        bool ok = Prefs.TryGetValue(key, out v) && v.Key == type;
        value = v.Value;
        return ok;
    }

    public static void SetInt(string key, int value) { Prefs[key] = new KeyValuePair<char, string>('I', value.ToString(CultureInfo.InvariantCulture)); }
    public static void SetFloat(string key, float value) { Prefs[key] = new KeyValuePair<char, string>('F', value.ToString("R", CultureInfo.InvariantCulture)); }
    public static void SetString(string key, string value) { Prefs[key] = new KeyValuePair<char, string>('S', value ?? ""); }

    public static int GetInt(string key, int defaultValue = 0)
    {
        string s;
        return TryGet(key, 'I', out s) ? int.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
    }

    public static float GetFloat(string key, float defaultValue = 0f)
    {
        string s;
        return TryGet(key, 'F', out s) ? float.Parse(s, CultureInfo.InvariantCulture) : defaultValue;
    }

    public static string GetString(string key, string defaultValue = "")
    {
        string s;
        return TryGet(key, 'S', out s) ? s : defaultValue;
    }

    public static bool HasKey(string key) => Prefs.ContainsKey(key);
    public static void DeleteKey(string key) { Prefs.Remove(key); }
    public static void DeleteAll() { Prefs.Clear(); }

    public static void Save()
    {
        List<string> lines = new List<string>();
        foreach (KeyValuePair<string, KeyValuePair<char, string>> p in Prefs)
            lines.Add(p.Value.Key + "\t" + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value.Value));
        File.WriteAllLines(FileName, lines);
    }
}

public static class Debug
{
    /// <summary>
    /// Always true here, whereas Unity gives true only in the editor and in development builds.
    /// </summary>
    public static bool isDebugBuild => true;

    public static void Log(object message, Object context = null) { Console.WriteLine("[log] " + Text(message)); }
    public static void LogWarning(object message, Object context = null) { Console.WriteLine("[warning] " + Text(message)); }
    public static void LogError(object message, Object context = null) { Console.WriteLine("[error] " + Text(message)); }

    // Nothing is drawn.
    public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f, bool depthTest = true) { }
    public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f, bool depthTest = true) { }

    static string Text(object message) => message == null ? "Null" : message.ToString();
}

public static class Resources
{
    /// <summary>
    /// Only TextAsset loads, from a .txt file under a Resources folder beside the executable; any
    /// other type gives null, unlike Unity, which loads any asset type.
    /// </summary>
    public static T Load<T>(string path) where T : Object
    {
        if (!typeof(T).IsAssignableFrom(typeof(TextAsset))) return null;
        string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
        if (!File.Exists(file)) return null;
        TextAsset asset = new TextAsset(File.ReadAllText(file));
        asset.name = Path.GetFileName(path);
        return asset as T;
    }
}

public class HeaderAttribute : Attribute
{
    public readonly string header;

    public HeaderAttribute(string header) { this.header = header; }
}

public class SerializeField : Attribute { }
public class HideInInspector : Attribute { }
public class ExecuteInEditMode : Attribute { }

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
public class RequireComponent : Attribute
{
    public Type m_Type0;

    public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
}

public class AddComponentMenu : Attribute
{
    public AddComponentMenu(string menuName) { }
}
