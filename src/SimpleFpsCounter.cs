/*
 * Draws a frames-per-second label with the lowest and highest readings in a screen corner. Start
 * runs as a coroutine that takes a reading from the current frame's deltaTime while time runs at
 * normal speed, and shows "Pause" otherwise. OnGUI draws the latest label on top at the set depth.
 */
using UnityEngine;
using System.Collections;

public class SimpleFpsCounter : MonoBehaviour
{
    public Rect InfoRect = new Rect(0.01f, 0.01f, 0.25f, 0.1f);
    public int Depth = -100;
    public float RefreshRate = 0.1f;
    public float FontSize = 32;
    public Color FontColor = Color.red;

    Rect infoRect;

    int count;
    string label = string.Empty;
    int min = int.MaxValue, max = int.MinValue;

    GUIStyle style = new GUIStyle();

    void Awake()
    {
        infoRect = ConvertRect(InfoRect);
        style.fontSize = (int)FontSize;
        style.normal.textColor = FontColor;
        style.fontStyle = FontStyle.Bold;
    }

    Rect ConvertRect(Rect relativeRect)
    {
        return new Rect(Convert(relativeRect.x), Convert(relativeRect.y), Convert(relativeRect.width), Convert(relativeRect.height));
    }

    /// <summary>
    /// Sizes are fractions of the shorter screen side, so 0.25 on a 1920x1080 screen becomes 270
    /// pixels. This is computed once in Awake, so later resizes are not followed.
    /// </summary>
    float Convert(float relative)
    {
        return relative * Mathf.Min(Screen.width, Screen.height);
    }

    IEnumerator Start()
    {
        for (;;)
        {
            if (Time.timeScale == 1)
            {
                yield return new WaitForSeconds(RefreshRate);
                // A deltaTime of 0.02 gives 50.
                count = Mathf.RoundToInt(1.0f / Time.deltaTime);
                min = Mathf.Min(count, min);
                max = Mathf.Max(count, max);
                label = "FPS: " + count + " (" + min + "-" + max + ")";
            }
            else
            {
                label = "Pause";
            }
            // At normal time scale the loop waits here and at the earlier yield, so a new reading
            // comes every two RefreshRate periods. WaitForSeconds counts scaled time, so with
            // timeScale 0 the loop stays on "Pause".
            yield return new WaitForSeconds(RefreshRate);
        }
    }
    void OnGUI()
    {
        GUI.depth = Depth;
        GUI.Label(infoRect, label, style);
    }
}
