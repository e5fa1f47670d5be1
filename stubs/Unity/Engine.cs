// Stand-in for the Unity engine: the frame loop (Engine), message dispatch and Time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public const float FrameLength = 1f / 60f;
    const double Epsilon = 1e-6;

    internal sealed class Pending
    {
        internal MonoBehaviour owner;
        internal MethodInfo method;
        internal double due;
        internal float repeat;
    }

    internal static readonly List<GameObject> gameObjects = new List<GameObject>();
    internal static readonly List<Component> components = new List<Component>();
    internal static readonly List<Pending> invokes = new List<Pending>();
    internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
    static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
    static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
    internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    internal static string activeScene = "", pendingScene;
    internal static double time, unscaledTime, fixedAccumulator;
    internal static int frameCount, building;

    public static void Frame()
    {
        frameCount++;
        GUI.Labels.Clear();
        // Every frame lasts exactly FrameLength of unscaled time here, whereas Unity measures the
        // real elapsed time, and a timeScale of 0 gives a deltaTime of 0.
        Time.deltaTime = FrameLength * Time.timeScale;
        time += Time.deltaTime;
        unscaledTime += FrameLength;
        Input.BeginFrame();
        foreach (Component c in components.ToArray())
        {
            if (c is MonoBehaviour mb && !mb.started && mb.live && !mb.destroyed)
            {
                mb.started = true;
                if (Send(mb, "Start") is IEnumerator routine) mb.StartCoroutine(routine);
            }
        }
        float frameDelta = Time.deltaTime;
        fixedAccumulator += frameDelta;
        while (fixedAccumulator + Epsilon >= Time.fixedDeltaTime)
        {
            fixedAccumulator -= Time.fixedDeltaTime;
            Time.deltaTime = Time.fixedDeltaTime;
            Broadcast("FixedUpdate");
            Physics.Step(Time.fixedDeltaTime);
        }
        Time.deltaTime = frameDelta;
        Broadcast("Update");
        RunInvokes();
        RunCoroutines();
        Broadcast("LateUpdate");
        Broadcast("OnGUI");
        Input.EndFrame();
        RunDestroys();
        if (pendingScene != null)
        {
            string scene = pendingScene;
            pendingScene = null;
            LoadNow(scene);
        }
    }

    public static void Run(float seconds)
    {
        int frames = (int)Math.Ceiling(seconds / FrameLength - 1e-3);
        for (int i = 0; i < frames; i++) Frame();
    }

    // Awake and OnEnable wait until the build returns, so the builder's wiring is in place.
    public static void Build(Action build)
    {
        building++;
        try
        {
            build();
        }
        finally
        {
            building--;
        }
        if (building > 0) return;
        // Unity instead calls Awake and OnEnable as soon as a component is added to an active
        // object.
        for (int i = 0; i < components.Count; i++)
        {
            Component c = components[i];
            if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }
    }

    public static void Reset()
    {
        DestroyRoots(true);
        gameObjects.Clear();
        components.Clear();
        invokes.Clear();
        coroutines.Clear();
        destroys.Clear();
        activeScene = "";
        pendingScene = null;
        Input.Clear();
        GUI.Labels.Clear();
        time = unscaledTime = fixedAccumulator = 0;
        frameCount = 0;
        Time.timeScale = 1f;
        Time.deltaTime = FrameLength;
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    static void LoadNow(string scene)
    {
        Action build;
        if (!scenes.TryGetValue(scene, out build))
        {
            Debug.LogError("Scene '" + scene + "' couldn't be loaded: no builder registered.");
            return;
        }
        DestroyRoots(false);
        RunDestroys();
        activeScene = scene;
        Build(build);
    }

    static void DestroyRoots(bool kept)
    {
        foreach (GameObject go in gameObjects.ToArray())
        {
            if (!go.destroyed && (object)go.transform.parent == null && (kept || !go.kept)) DestroyNow(go);
        }
    }

    // ---- messages: found by name on the script's class or its bases, private ones too ----

    internal static object Send(Component c, string message)
    {
        if (!(c is MonoBehaviour)) return null;
        MethodInfo m;
        if (!messages.TryGetValue((c.GetType(), message), out m))
        {
            messages[(c.GetType(), message)] = m = MonoBehaviour.FindMethod(c.GetType(), message);
        }
        return Call(c, m);
    }

    internal static object Call(Object target, MethodInfo method)
    {
        if (method == null) return null;
        try
        {
            return method.Invoke(target, null);
        }
        catch (TargetInvocationException e)
        {
            LogException(e.InnerException, target);
            return null;
        }
    }

    // Like Unity, an exception in a script is logged and the frame goes on.
    static void LogException(Exception e, Object context)
    {
        Console.Error.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " (in " + context + ")\n" + e.StackTrace);
    }

    static void Broadcast(string message)
    {
        foreach (Component c in components.ToArray())
        {
            if (c is MonoBehaviour mb && mb.started && mb.live && !mb.destroyed) Send(mb, message);
        }
    }

    internal static void Wake(Component c)
    {
        if (building > 0 || c.destroyed) return;
        if (!c.awoken)
        {
            c.awoken = true;
            Send(c, "Awake");
        }
        if (c is Behaviour b && b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
        {
            b.live = true;
            b.Enabled();
            Send(b, "OnEnable");
        }
    }

    internal static void Sleep(Component c)
    {
        if (c is Behaviour b && b.live)
        {
            b.live = false;
            b.Disabled();
            Send(b, "OnDisable");
        }
    }

    internal static void WakeTree(GameObject go, bool wake = true)
    {
        foreach (Component c in go.components.ToArray())
        {
            if (wake) Wake(c);
            else Sleep(c);
        }
        foreach (Transform child in go.transform.children.ToArray())
        {
            if (child.gameObject.activeSelf) WakeTree(child.gameObject, wake);
        }
    }

    // ---- destroy ----

    internal static void ScheduleDestroy(Object obj, float delay)
    {
        if (!Object.IsNull(obj)) destroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
    }

    static void RunDestroys()
    {
        List<Object> due = new List<Object>();
        for (int pass = 0; pass < 100; pass++)
        {
            due.Clear();
            destroys.RemoveAll(d => d.Value <= time + Epsilon && Add(due, d.Key));
            if (due.Count == 0) break;
            foreach (Object o in due) DestroyNow(o);
        }
    }

    static bool Add(List<Object> list, Object o)
    {
        list.Add(o);
        return true;
    }

    static void DestroyNow(Object obj)
    {
        if (obj.destroyed) return;
        GameObject go = obj as GameObject;
        Component comp = obj as Component;
        // A Transform destroyed on its own is skipped silently here, whereas Unity refuses it with
        // an error.
        if ((object)go != null)
        {
            WakeTree(go, false);
            DestroyTree(go);
            Transform parent = go.transform.parent;
            if ((object)parent != null) parent.children.Remove(go.transform);
            gameObjects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }
        else if ((object)comp != null && !(comp is Transform))
        {
            Sleep(comp);
            DestroyComponent(comp);
            comp.gameObject.components.Remove(comp);
            components.Remove(comp);
        }
        else if ((object)comp == null)
        {
            obj.destroyed = true;
        }
    }

    static void DestroyTree(GameObject go)
    {
        foreach (Component c in go.components.ToArray()) DestroyComponent(c);
        foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        go.destroyed = true;
    }

    static void DestroyComponent(Component c)
    {
        if (c.destroyed) return;
        if (c.awoken) Send(c, "OnDestroy");
        c.destroyed = true;
    }

    // ---- invokes and coroutines (scaled time) ----

    internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeat)
    {
        MethodInfo m = MonoBehaviour.FindMethod(owner.GetType(), methodName);
        if (m == null) Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
        else invokes.Add(new Pending { owner = owner, method = m, due = time + delay, repeat = repeat });
    }

    static void RunInvokes()
    {
        foreach (Pending p in invokes.ToArray())
        {
            if (!invokes.Contains(p) || p.due > time + Epsilon) continue;
            if (p.repeat > 0f && !p.owner.destroyed) p.due += p.repeat;
            else invokes.Remove(p);
            if (!p.owner.destroyed) Call(p.owner, p.method);
        }
    }

    static void RunCoroutines()
    {
        foreach (Coroutine co in coroutines.ToArray())
        {
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) co.done = true;
            if (co.done || co.frame >= frameCount || co.resumeAt > time + Epsilon) continue;
            if (co.waitFor == null || co.waitFor.done) Step(co);
        }
        coroutines.RemoveAll(co => co.done);
    }

    internal static void Step(Coroutine co)
    {
        co.frame = frameCount;
        co.waitFor = null;
        co.resumeAt = 0;
        try
        {
            co.done = !co.routine.MoveNext();
        }
        catch (Exception e)
        {
            co.done = true;
            LogException(e, co.owner);
        }
        if (co.done) return;
        object y = co.routine.Current;
        if (y is WaitForSeconds w) co.resumeAt = time + w.seconds;
        else if (y is Coroutine c) co.waitFor = c;
        else if (y is IEnumerator e) co.waitFor = co.owner.StartCoroutine(e);
    }
}

public static class Time
{
    public static float deltaTime { get; internal set; } = Engine.FrameLength;
    public static float unscaledDeltaTime => Engine.FrameLength;
    /// <summary>
    /// This already includes the whole frame during FixedUpdate, whereas Unity returns the
    /// fixed-step time inside FixedUpdate.
    /// </summary>
    public static float time => (float)Engine.time;
    public static float timeScale { get; set; } = 1f;
    public static float fixedDeltaTime { get; set; } = 0.02f;
}
