/*
 * Fades the required AudioSource's volume linearly from From to To over FadeTime seconds. It then
 * sets To exactly and, per its flags, stops playback and either removes itself or only disables
 * itself.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioFader : MonoBehaviour
{
    AudioSource s;

    float timer;

    public float From, To, FadeTime = 1.5f;
    public bool StopOnEnd = false, DestroyOnEnd = true;

	void Start ()
    {
        s = GetComponent<AudioSource>();
        s.volume = From;

        enabled = true;
	}
	
	void Update ()
    {
        // Scaled deltaTime is zero while timeScale is zero, so fixedDeltaTime is used to keep the
        // fade advancing.
        Process(Time.deltaTime == 0 ? Time.fixedDeltaTime : Time.deltaTime);
	}

    void Process(float delta)
    {
        if(timer > FadeTime)
        {
            s.volume = To;
            if (StopOnEnd)
            {
                s.Stop();
            }

            if(DestroyOnEnd)
            {
                Destroy(this);
            }
            else
            {
                enabled = false;
            }
        }
        else
        {
            s.volume = Mathf.Lerp(From, To, timer / FadeTime);
            timer += delta;
        }
    }
}
