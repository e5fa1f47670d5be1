/*
 * Keeps the sound switch and volume in PlayerPrefs, saving on every set and then raising the
 * matching event so that listeners reread the value.
 */
using System;
using UnityEngine;

/// <summary>
/// The user's sound settings, kept in PlayerPrefs.
/// </summary>
public static class UserSettings
{
    const string KeySoundEnabled = "sound_enabled";
    const string KeySoundVolume = "sound_volume";

    public static event Action SoundChanged;
    public static event Action SoundVolumeChanged;

    public static bool SoundEnabled
    {
        // A missing key counts as enabled; a stored 0 means off, and any other int means on.
        get { return !PlayerPrefs.HasKey(KeySoundEnabled) || PlayerPrefs.GetInt(KeySoundEnabled) != 0; }
        set
        {
            PlayerPrefs.SetInt(KeySoundEnabled, value ? 1 : 0);
            PlayerPrefs.Save();
            if (SoundChanged != null)
            {
                SoundChanged();
            }
        }
    }

    public static float SoundVolume
    {
        // The volume defaults to 1 when unset; the setter stores any float as given.
        get { return PlayerPrefs.HasKey(KeySoundVolume) ? PlayerPrefs.GetFloat(KeySoundVolume) : 1f; }
        set
        {
            PlayerPrefs.SetFloat(KeySoundVolume, value);
            PlayerPrefs.Save();
            if (SoundVolumeChanged != null)
            {
                SoundVolumeChanged();
            }
        }
    }
}
