// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    string objectName = "";
    internal bool destroyed;

    public virtual string name { get { return objectName; } set { objectName = value; } }

    internal static bool IsNull(Object o) => (object)o == null || o.destroyed;

    public static bool operator ==(Object a, Object b)
    {
        bool an = IsNull(a), bn = IsNull(b);
        return an || bn ? an && bn : ReferenceEquals(a, b);
    }

    public static bool operator !=(Object a, Object b) => !(a == b);
    public static implicit operator bool(Object o) => !IsNull(o);

    public override bool Equals(object o) => o is Object obj ? this == obj : o == null && IsNull(this);
    public override int GetHashCode() => base.GetHashCode();
    public override string ToString() => name + " (" + GetType().FullName + ")";

    public static void Destroy(Object obj) { Engine.ScheduleDestroy(obj, 0f); }
    public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
    public static void DestroyObject(Object obj) { Engine.ScheduleDestroy(obj, 0f); }

    /// <summary>
    /// Marks the object's GameObject as kept whether or not it is a root, whereas Unity applies
    /// DontDestroyOnLoad only to root GameObjects and components on them.
    /// </summary>
    public static void DontDestroyOnLoad(Object target)
    {
        GameObject go = target as GameObject;
        if ((object)go == null && target is Component c) go = c.gameObject;
        if ((object)go != null) go.kept = true;
    }

    /// <summary>
    /// Only components are searched, so asking for GameObject gives an empty array, whereas Unity
    /// can find GameObjects too.
    /// </summary>
    public static Object[] FindObjectsOfType(Type type)
    {
        List<Object> found = new List<Object>();
        foreach (Component c in Engine.components)
        {
            if (!c.destroyed && type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy) found.Add(c);
        }
        Object[] result = (Object[])Array.CreateInstance(type, found.Count);
        for (int i = 0; i < found.Count; i++) result[i] = found[i];
        return result;
    }
}

public sealed class GameObject : Object
{
    [ThreadStatic] internal static GameObject constructing;

    internal readonly List<Component> components = new List<Component>();
    internal bool kept;
    bool active = true;
    Transform tr;

    public string tag = "Untagged";

    public GameObject() : this("New Game Object") { }

    public GameObject(string name)
    {
        this.name = name;
        Engine.gameObjects.Add(this);
        tr = (Transform)AddComponent(typeof(Transform));
    }

    public Transform transform => tr;
    public bool activeSelf => active;

    public bool activeInHierarchy
    {
        get
        {
            for (Transform t = tr; (object)t != null; t = t.parentTransform)
            {
                if (!t.gameObject.active) return false;
            }
            return true;
        }
    }

    public void SetActive(bool value)
    {
        if (value == active) return;
        bool was = activeInHierarchy;
        active = value;
        bool now = activeInHierarchy;
        if (was && !now) Engine.WakeTree(this, false);
        else if (!was && now) Engine.WakeTree(this);
    }

    /// <summary>
    /// Compares the whole name only, whereas Unity also accepts a slash-separated path through the
    /// hierarchy.
    /// </summary>
    public static GameObject Find(string name)
    {
        foreach (GameObject go in Engine.gameObjects)
        {
            if (!go.destroyed && go.name == name && go.activeInHierarchy) return go;
        }
        return null;
    }

    public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

    public Component GetComponent(Type type)
    {
        foreach (Component c in components)
        {
            if (!c.destroyed && type.IsInstanceOfType(c)) return c;
        }
        return null;
    }

    public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));

    public Component GetComponentInChildren(Type type)
    {
        Component c = GetComponent(type);
        if ((object)c != null) return c;
        foreach (Transform child in tr.children)
        {
            if (!child.gameObject.active) continue;
            c = child.gameObject.GetComponentInChildren(type);
            if ((object)c != null) return c;
        }
        return null;
    }

    public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

    public Component AddComponent(Type type)
    {
        foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            if ((object)GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
        }
        if (typeof(Transform).IsAssignableFrom(type) && (object)tr != null && type.IsInstanceOfType(tr)) return tr;

        GameObject previous = constructing;
        constructing = this;
        Component c;
        try
        {
            c = (Component)Activator.CreateInstance(type, true);
        }
        finally
        {
            constructing = previous;
        }
        c.gameObject = this;

        if (c is Transform t && (object)tr != null)
        {
            // RectTransform replaces the plain Transform, keeping parent, children and pose.
            tr.MoveTo(t);
            components[components.IndexOf(tr)] = t;
            Engine.components[Engine.components.IndexOf(tr)] = t;
            tr.destroyed = true;
            tr = t;
            return t;
        }
        components.Add(c);
        Engine.components.Add(c);
        if (activeInHierarchy) Engine.Wake(c);
        return c;
    }
}

public class Component : Object
{
    GameObject owner = GameObject.constructing;
    internal bool awoken;

    public GameObject gameObject { get { return owner; } internal set { owner = value; } }
    public Transform transform => owner.transform;
    public override string name { get { return owner.name; } set { owner.name = value; } }
    public string tag { get { return owner.tag; } set { owner.tag = value; } }

    public T GetComponent<T>() => owner.GetComponent<T>();
    public Component GetComponent(Type type) => owner.GetComponent(type);
    public T GetComponentInChildren<T>() => owner.GetComponentInChildren<T>();

    // The engine's own components react here to being enabled, or disabled, deactivated or destroyed.
    internal virtual void Enabled() { }
    internal virtual void Disabled() { }
}

public class Behaviour : Component
{
    bool isEnabled = true;
    internal bool live;

    public bool enabled
    {
        get { return isEnabled; }
        set
        {
            if (value == isEnabled) return;
            isEnabled = value;
            if (!value) Engine.Sleep(this);
            else if (gameObject.activeInHierarchy) Engine.Wake(this);
        }
    }

    public bool isActiveAndEnabled => live;
}

public class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal Coroutine waitFor;
    internal double resumeAt;
    internal int frame;
    internal bool done;
}

public sealed class WaitForSeconds
{
    internal readonly float seconds;

    public WaitForSeconds(float seconds) { this.seconds = seconds; }
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

    public void InvokeRepeating(string methodName, float time, float repeatRate)
    {
        Engine.AddInvoke(this, methodName, time, repeatRate);
    }

    public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.owner == (object)this); }

    public void CancelInvoke(string methodName)
    {
        Engine.invokes.RemoveAll(i => i.owner == (object)this && i.method.Name == methodName);
    }

    public bool IsInvoking(string methodName)
    {
        return Engine.invokes.Exists(i => i.owner == (object)this && i.method.Name == methodName);
    }

    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        Coroutine co = new Coroutine { owner = this, routine = routine };
        Engine.coroutines.Add(co);
        Engine.Step(co);
        return co;
    }

    public void StopCoroutine(IEnumerator routine)
    {
        foreach (Coroutine co in Engine.coroutines)
        {
            if (co.owner == (object)this && co.routine == routine) co.done = true;
        }
    }

    public void StopCoroutine(Coroutine routine)
    {
        if (routine != null) routine.done = true;
    }

    internal static MethodInfo FindMethod(Type type, string methodName)
    {
        for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(methodName, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (m != null) return m;
        }
        return null;
    }
}
