/*
 * Plays one-shot clips through this object's AudioSource, skipping them while sound is off.
 * Instance is whichever player woke last.
 */
using UnityEngine;

/// <summary>
/// Plays one-shot sounds, following the user's sound settings.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour
{
    public static SoundPlayer Instance;

    AudioSource source;

    void Awake()
    {
        Instance = this;
        source = GetComponent<AudioSource>();
    }

    public void Play(AudioClip clip, float volume = 1f)
    {
        if (UserSettings.SoundEnabled)
        {
            // The call's volume is multiplied by the user's volume, so 0.5 with SoundVolume 0.8
            // plays at 0.4.
            source.PlayOneShot(clip, volume * UserSettings.SoundVolume);
        }
    }
}
