/*
 * Animates trailing dots after a Text's content: every Interval seconds one more dot is added, up
 * to MaxDots, and then the count restarts. The plain text is captured again whenever the count is
 * zero.
 */
using UnityEngine;

using UnityEngine.UI;

public class NULoadingLabel : MonoBehaviour
{
    public float MaxDots = 3, Interval = 0.33f;

    Text text;
    int dots;
    string original_value;
    float timer;

    void Start()
    {
        text = GetComponent<Text>();
        // The check below is strictly greater-than, so the first dot appears after one frame's
        // delta rather than a full interval.
        timer = Interval;
    }

    void Update()
    {
        if (text.enabled)
        {
            if (timer > Interval)
            {
                timer = 0;
                if(dots == 0)
                {
                    original_value = text.text;
                }
                // With MaxDots 3 the label cycles through one, two and three dots, then none. At 3
                // the count resets to 0, and the next tick captures the plain text again.
                if(dots == MaxDots)
                {
                    dots = 0;
                    text.text = original_value;
                }
                else
                {
                    dots++;
                }
                text.text = original_value;
                for(int i = 0; i < dots; i++)
                {
                    text.text += '.';
                }
            }
            else
            {
                timer += Time.deltaTime;
            }
        }
    } 
}
