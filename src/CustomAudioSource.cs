/*
 * Wraps the required AudioSource with the user's sound settings, an optional start delay,
 * random-clip looping and automatic pausing while the game menu shows pause, loss or win. Start
 * caches the source and its inspector volume, subscribes to the settings events, and then either
 * starts playback through Play_Internal or disables the source. With CustomLoop, Play_Internal
 * schedules Play again, so each pass picks a new clip. Stop and Pause cancel those scheduled
 * calls, and Resume restarts through Play_Internal.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class CustomAudioSource : MonoBehaviour
{
    public float DelayedStart;
    public bool AutoPlay;
    public bool DestroyOnEnd;
    public bool MuteOnPause = true;
    public bool MuteOnEnd = true;

    [Header("Loop")]
    public bool CustomLoop;

    public float LoopInterval;
    public AudioClip[] LoopSounds;

    AudioSource source;
    /// <summary>
    /// This is the inspector volume. The effective volume is this value times
    /// UserSettings.SoundVolume; for example, 0.8 * 0.5 = 0.4.
    /// </summary>
    float preferredVolume;

    bool needToContinue = false;

    void Start()
    {
        source = GetComponent<AudioSource>();
        if (source)
        {
            preferredVolume = source.volume;
            Subscribe();
            HandleSoundVolumeChanged();
            if (AutoPlay)
            {
                if (DelayedStart > 0)
                {
                    source.enabled = false;
                    Invoke("Play_Internal", DelayedStart);
                }
                else
                {
                    Play_Internal();
                }
            }
            else
            {
                source.enabled = false;
            }
        }
        else
        {
            // Without an AudioSource the component removes itself before subscribing to any
            // settings events.
            Destroy(this);
        }
    }

    void OnDisable()
    {
        // Start does not run again on re-enable, so after one disable the component no longer
        // follows volume or sound changes.
        Unsubscribe();
    }

    void Subscribe()
    {
        UserSettings.SoundVolumeChanged += HandleSoundVolumeChanged;
        UserSettings.SoundChanged += HandleSoundChanged;
    }

    void HandleSoundVolumeChanged()
    {
        source.volume = preferredVolume * UserSettings.SoundVolume;
    }

    void Unsubscribe()
    {
        UserSettings.SoundChanged -= HandleSoundChanged;
        UserSettings.SoundVolumeChanged -= HandleSoundVolumeChanged;
    }

    void HandleSoundChanged()
    {
        source.enabled = UserSettings.SoundEnabled;
    }

    void Update()
    {
        if (NGameMenu.Instance)
        {
            if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.Normal)
            {
                // Pause runs every frame while a muting state lasts. needToContinue stays true
                // from the first call, because later calls only ever set it.
                if (
                    (MuteOnPause && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause) ||
                    (MuteOnEnd && (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Loss ||
                    NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win))
                )
                {
                    Pause();
                }
            }
            else
            {
                // Back in the Normal state, playback restarts only if Pause recorded
                // needToContinue. Resume clears the flag, so this runs once.
                if (needToContinue)
                {
                    Resume();
                }
            }
        }
    }

    public void Play()
    {
        if (DelayedStart > 0)
        {
            Invoke("Play_Internal", DelayedStart);
        }
        else
        {
            Play_Internal();
        }
    }

    void Play_Internal()
    {
        if (UserSettings.SoundEnabled)
        {
            if (CustomLoop && LoopSounds.Length > 0)
            {
                // The integer form of Random.Range excludes the upper bound, so the index runs
                // from 0 to Length - 1.
                source.clip = LoopSounds[UnityEngine.Random.Range(0, LoopSounds.Length)];
            }
            source.enabled = true;
            source.Play();
        }
        else
        {
            source.enabled = false;
        }
        if (CustomLoop)
        {
            // The loop reschedules Play, not Play_Internal, so DelayedStart is added before each
            // repeat. With LoopInterval 2 and DelayedStart 1, clips start 3 seconds apart. This
            // rescheduling continues even while sound is disabled.
            Invoke("Play", LoopInterval);
        }
        else if (DestroyOnEnd)
        {
            // The object goes one second after the clip's length.
            Destroy(gameObject, source.clip.length + 1);
        }
    }

    public void Stop()
    {
        CancelInvoke("Play");
        CancelInvoke("Play_Internal");
        if (!source)
        {
            source = GetComponent<AudioSource>();
        }
        source.Stop();
        if (DestroyOnEnd)
        {
            Destroy(gameObject);
        }
    }

    public void Pause()
    {
        // Cancels the pending loop; needToContinue records whether sound was playing or a loop
        // pending, so Resume restarts only in that case.
        bool loopPending = IsInvoking("Play");
        CancelInvoke("Play");
        if (!source)
        {
            source = GetComponent<AudioSource>();
        }
        // A loop still waiting for its next Play also counts as playing, so Resume restarts it
        // after Pause cancelled it.
        if (source.isPlaying || loopPending)
        {
            needToContinue = true;
        }
        source.Pause();
    }

    public void Resume()
    {
        if (!source)
        {
            source = GetComponent<AudioSource>();
        }
        if (needToContinue)
        {
            needToContinue = false;
            Play_Internal();
        }
    }
}
