// Stand-in for the Unity engine: Camera, audio, particles, Animator, Renderer, assets and immediate-mode GUI.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine;

public class Camera : Behaviour
{
    public float orthographicSize = 5f;
    public Rect rect = new Rect(0, 0, 1, 1);

    public static Camera main
    {
        get
        {
            foreach (Component c in Engine.components)
            {
                if (c is Camera cam && !cam.destroyed && cam.enabled && cam.tag == "MainCamera" && cam.gameObject.activeInHierarchy) return cam;
            }
            return null;
        }
    }

    // Orthographic, rotation ignored: screen centre is the camera's position.
    public Vector3 ScreenToWorldPoint(Vector3 p)
    {
        // The camera's rect is not used here, whereas Unity maps screen points through the
        // camera's pixel rect.
        float k = (Screen.height / 2f) / orthographicSize;
        Vector3 c = transform.position;
        return new Vector3(c.x + (p.x - Screen.width / 2f) / k, c.y + (p.y - Screen.height / 2f) / k, c.z + p.z);
    }

    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        float k = (Screen.height / 2f) / orthographicSize;
        Vector3 c = transform.position;
        return new Vector3((p.x - c.x) * k + Screen.width / 2f, (p.y - c.y) * k + Screen.height / 2f, p.z - c.z);
    }
}

public class AudioClip : Object
{
    public float length { get; private set; }

    public AudioClip(string name, float length)
    {
        this.name = name;
        this.length = length;
    }
}

public class AudioSource : Behaviour
{
    bool playing;
    double endsAt;

    public AudioClip clip;
    public float volume = 1f;
    public bool playOnAwake = true;

    public bool isPlaying => playing && Engine.unscaledTime < endsAt;

    public void Play()
    {
        if (!Begin(clip, volume)) return;
        playing = true;
        endsAt = Engine.unscaledTime + clip.length;
    }

    public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Begin(clip, volume * volumeScale); }
    public void Stop() { playing = false; }
    public void Pause() { playing = false; }

    bool Begin(AudioClip c, float v)
    {
        if (!enabled || !gameObject.activeInHierarchy || c == null) return false;
        Console.WriteLine("[audio] " + c.name + " (" + name + ") volume " + v.ToString(CultureInfo.InvariantCulture));
        return true;
    }

    internal override void Enabled() { if (playOnAwake) Play(); }
    internal override void Disabled() { playing = false; }
}

public class ParticleSystem : Component
{
    public float duration { get; set; } = 5f;
}

public class Animator : Behaviour { }

public class Material : Object
{
    public Color color = Color.white;
}

public class Renderer : Component
{
    Material mat;

    public Material material
    {
        get
        {
            // Unity copies the shared material on first access, but here the first access creates
            // a new white Material with no link to any shared one.
            if ((object)mat == null) mat = new Material { name = name + " (Instance)" };
            return mat;
        }
        set { mat = value; }
    }
}

public class Texture : Object { }

public class Sprite : Object
{
    public Rect rect { get; private set; }

    public Sprite(Rect rect) { this.rect = rect; }
}

public class TextAsset : Object
{
    public string text { get; private set; }

    public TextAsset(string text) { this.text = text; }
}

public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

public class GUIStyleState
{
    public Color textColor = Color.black;
}

public class GUIStyle
{
    public int fontSize;
    public FontStyle fontStyle;
    public GUIStyleState normal = new GUIStyleState();
}

public static class GUI
{
    public static int depth { get; set; }

    // Stand-in only: the labels drawn in the last frame.
    public static readonly List<KeyValuePair<Rect, string>> Labels = new List<KeyValuePair<Rect, string>>();

    public static void Label(Rect position, string text) { Labels.Add(new KeyValuePair<Rect, string>(position, text)); }
    /// <summary>
    /// The style is ignored here, so its font size, font style and text colour change nothing,
    /// unlike Unity, which draws the label with them.
    /// </summary>
    public static void Label(Rect position, string text, GUIStyle style) { Label(position, text); }
}
