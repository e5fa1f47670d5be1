// Stand-in for the Unity engine: Input (one finger driving mouse and touch), Touch, TouchPhase, KeyCode.
using System.Collections.Generic;

namespace UnityEngine;

public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

public enum KeyCode { None = 0, F = 102 }

public struct Touch
{
    public int fingerId { get; set; }
    public Vector2 position { get; set; }
    public TouchPhase phase { get; set; }
}

public static class Input
{
    enum Kind { Press, Drag, Release }

    static readonly List<KeyValuePair<Kind, Vector2>> queued = new List<KeyValuePair<Kind, Vector2>>();
    static readonly List<KeyCode> queuedKeys = new List<KeyCode>();
    static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
    static Vector2 pointer;
    static bool held, down, up;
    static TouchPhase? framePhase;
    static Touch[] current = new Touch[0];

    // Stand-in only: what the next frame sees.
    public static void Press(Vector2 screenPos) { queued.Add(new KeyValuePair<Kind, Vector2>(Kind.Press, screenPos)); }
    public static void Drag(Vector2 screenPos) { queued.Add(new KeyValuePair<Kind, Vector2>(Kind.Drag, screenPos)); }
    public static void Release() { queued.Add(new KeyValuePair<Kind, Vector2>(Kind.Release, Vector2.zero)); }
    public static void SetAxis(string name, float value) { axes[name] = value; }
    public static void PressKey(KeyCode key) { queuedKeys.Add(key); }

    public static float GetAxis(string axisName)
    {
        float v;
        // An axis that was never set gives 0 here, whereas Unity throws an ArgumentException for
        // an axis that is not set up in the Input Manager.
        return axes.TryGetValue(axisName, out v) ? v : 0f;
    }

    public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    /// <summary>
    /// Only button 0 exists here, so buttons 1 and 2 always report false, whereas Unity reports the
    /// right and middle mouse buttons.
    /// </summary>
    public static bool GetMouseButtonDown(int button) => button == 0 && down;
    public static bool GetMouseButton(int button) => button == 0 && held;
    public static bool GetMouseButtonUp(int button) => button == 0 && up;
    public static Vector3 mousePosition => pointer;
    /// <summary>
    /// The pointer also shows up as touch 0 here, whereas mouse input produces no touches in Unity
    /// on desktop.
    /// </summary>
    public static int touchCount => current.Length;
    public static Touch[] touches => (Touch[])current.Clone();

    internal static void BeginFrame()
    {
        foreach (KeyValuePair<Kind, Vector2> e in queued)
        {
            switch (e.Key)
            {
                case Kind.Press:
                    pointer = e.Value;
                    held = down = true;
                    framePhase = TouchPhase.Began;
                    break;
                case Kind.Drag:
                    if (!held) break;
                    pointer = e.Value;
                    if (framePhase != TouchPhase.Began) framePhase = TouchPhase.Moved;
                    break;
                case Kind.Release:
                    if (!held) break;
                    held = false;
                    up = true;
                    framePhase = TouchPhase.Ended;
                    break;
            }
        }
        queued.Clear();
        foreach (KeyCode k in queuedKeys) keysDown.Add(k);
        queuedKeys.Clear();
        TouchPhase? phase = framePhase ?? (held ? TouchPhase.Stationary : (TouchPhase?)null);
        current = phase == null ? new Touch[0] : new[] { new Touch { fingerId = 0, position = pointer, phase = phase.Value } };
    }

    internal static void EndFrame()
    {
        down = up = false;
        framePhase = null;
        keysDown.Clear();
        current = held ? new[] { new Touch { fingerId = 0, position = pointer, phase = TouchPhase.Stationary } } : new Touch[0];
    }

    internal static void Clear()
    {
        queued.Clear();
        queuedKeys.Clear();
        keysDown.Clear();
        axes.Clear();
        pointer = Vector2.zero;
        held = down = up = false;
        framePhase = null;
        current = new Touch[0];
    }
}
