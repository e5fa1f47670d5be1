/*
 * Wraps Unity PlayerPrefs under fixed key names: every Save method writes one value and flushes it
 * at once with PlayerPrefs.Save, and the Load methods return 0 for a key never stored.
 * PlayerController saves progress through it on each subtask and mission completion and reads it
 * back in Start.
 */
using UnityEngine;

public class PlayerPrefsController : MonoBehaviour
{
    /// <summary>
    /// Set true by SaveScore; nothing here resets it.
    /// </summary>
    public static bool isSaveScore = false;
    /// <summary>
    /// These strings are the storage names, so renaming a key leaves earlier saved values
    /// unreadable under the new name.
    /// </summary>
    public static string KeyPrefsScore = "score";
    public static string KeyPrefsPacs = "pacplayer";
    public static string KeyPrefsPosPlayerX = "posplayerX";
    public static string KeyPrefsPosPlayerY = "posplayerY";
    public static string KeyPrefsPosPlayerZ = "posplayerZ";
    public static string KeyPrefsTimer = "timermission";
    public static string KeyPrefsDifficulty = "difficultymission";
    public static string KeyPrefsStamina = "staminaplayer";
    public static string KeyPrefsFuell = "fuellplayer";
    public static string KeyPrefsCountSubtasks = "countsubtask";
    public static string KeyPrefsCups = "cup_count";//количество набранных кубков в игре(количество выполненных миссий)
    public static string KeyPrefsMissions = "mission";
    public static string KeyPrefsPersona = "select_pers";//выбранный перс
    public static string KeyPrefsBuyMission = "buymission";
    public static string KeyPrefsSelectMissions = "menuSelectLevels";
    public static string KeyPrefsSelectMissions_free = "menuSelectLevels_free";
    public static string KeyPrefsMainMenu = "menu";
    //first launch
    public static string KeyPrefsFirstLaunch = "firstlaunch";
    private const int MAX_SCORE = 9999;

    public static void SaveFirstLaunch(string key_, int value_)
    {
        PlayerPrefs.SetInt(key_, value_);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Writes the score and raises isSaveScore.
    /// </summary>
    public static void SaveScore(string key_, int value_)
    {
        PlayerPrefs.SetInt(key_, value_);
        PlayerPrefs.Save();
        isSaveScore = true;
    }

    public static void SaveScoreBuy(string key_, int value_)//сохранить количество кубков для покупки
    {
        PlayerPrefs.SetInt(key_, value_);
        PlayerPrefs.Save();
    }

    public static void SavePositionPlayer(string key_, float value_)
    {
        PlayerPrefs.SetFloat(key_, value_);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stores the mission index; PlayerController passes the already-advanced number.
    /// </summary>
    public static void SavePositionMission(string key_, int value_)
    {
        PlayerPrefs.SetInt(key_, value_);
        PlayerPrefs.Save();
    }

    public static void SaveTimerMission(string key_, int value_)
    {
        PlayerPrefs.SetInt(key_, value_);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Difficulty is stored as a float, unlike the integer timer.
    /// </summary>
    public static void SaveDifficultyMission(string key_, float value_)
    {
        PlayerPrefs.SetFloat(key_, value_);
        PlayerPrefs.Save();
    }

    public static void SaveStaminaPlayer(string key_, float value_)
    {
        PlayerPrefs.SetFloat(key_, value_);
        PlayerPrefs.Save();
    }

    public static void SaveFuellPlayer(string key_, float value_)
    {
        PlayerPrefs.SetFloat(key_, value_);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Stores the subtask count that Start checks against 6.
    /// </summary>
    public static void SaveCountSubrasks(string key_, int value_)
    {
        PlayerPrefs.SetInt(key_, value_);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A stored 0 and a missing key both read as 0, and PlayerController treats 0 as nothing saved.
    /// </summary>
    public static float LoadFloatValue(string key_)
    {
        float LoadValue;

        if (PlayerPrefs.HasKey(key_))
        {
            LoadValue = PlayerPrefs.GetFloat(key_);
        }
        else
        {
            LoadValue = 0;
        }
        return LoadValue;
    }

    public static int LoadIntValue(string key_)
    {
        int LoadValue;

        if (PlayerPrefs.HasKey(key_))
        {
            LoadValue = PlayerPrefs.GetInt(key_);
        }
        else
        {
            LoadValue = 0;
        }
        return LoadValue;
    }

    /// <summary>
    /// Same rule as LoadFloatValue: a missing coordinate loads as 0.
    /// </summary>
    public static float LoadPositionPlayer(string key_)
    {
        float loadValue;

        if (PlayerPrefs.HasKey(key_))
        {
            loadValue = PlayerPrefs.GetFloat(key_);
        }
        else
        {
            loadValue = 0;
        }
        return loadValue;
    }
}
