// Stand-in for the Unity engine: the frame loop (Engine), message dispatch, Time and SceneManagement.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameLength = 1f / 60f;

        internal sealed class Pending
        {
            internal MonoBehaviour owner;
            internal MethodInfo method;
            internal double due;
            internal float repeat;
        }

        sealed class Messages
        {
            internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy;
        }

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string activeScene = "", pendingScene;
        internal static double time, unscaledTime;
        internal static int frameCount;
        static double fixedAccumulator;
        static int building;

        const double Epsilon = 1e-6;

        public static void Frame()
        {
            frameCount++;
            GUI.Labels.Clear();
            Time.unscaledDeltaTime = FrameLength;
            Time.deltaTime = FrameLength * Time.timeScale;
            time += Time.deltaTime;
            unscaledTime += FrameLength;
            Input.BeginFrame();

            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.started && mb.live && !mb.destroyed)
                {
                    mb.started = true;
                    object r = Call(mb, Get(mb).Start);
                    if (r is IEnumerator routine) mb.StartCoroutine(routine);
                }
            }

            fixedAccumulator += Time.deltaTime;
            float frameDelta = Time.deltaTime;
            while (fixedAccumulator + Epsilon >= Time.fixedDeltaTime)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast(m => m.FixedUpdate);
                Physics.Step(Time.fixedDeltaTime);
            }
            Time.deltaTime = frameDelta;

            Broadcast(m => m.Update);
            RunInvokes();
            RunCoroutines();
            Broadcast(m => m.LateUpdate);
            Broadcast(m => m.OnGUI);
            Input.EndFrame();
            RunDestroys(false);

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
            for (int i = 0; i < components.Count; i++)
            {
                Component c = components[i];
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
            }
        }

        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.destroyed && (object)go.transform.parent == null) DestroyNow(go);
            }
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
            Time.fixedDeltaTime = 0.02f;
            Time.deltaTime = FrameLength;
            Time.unscaledDeltaTime = FrameLength;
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
            foreach (GameObject go in gameObjects.ToArray())
            {
                if (!go.destroyed && (object)go.transform.parent == null && !go.kept) DestroyNow(go);
            }
            RunDestroys(false);
            activeScene = scene;
            Build(build);
        }

        // ---- messages ----

        static Messages Get(Component c)
        {
            Type type = c.GetType();
            Messages m;
            if (!messages.TryGetValue(type, out m))
            {
                m = new Messages();
                if (c is MonoBehaviour)
                {
                    foreach (FieldInfo f in typeof(Messages).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
                    {
                        f.SetValue(m, MonoBehaviour.FindMethod(type, f.Name));
                    }
                }
                messages[type] = m;
            }
            return m;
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

        static void LogException(Exception e, Object context)
        {
            Console.Error.WriteLine("[exception] " + e.GetType().Name + ": " + e.Message + " (in " + context + ")\n" + e.StackTrace);
        }

        static void Broadcast(Func<Messages, MethodInfo> pick)
        {
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour mb && mb.started && mb.live && !mb.destroyed) Call(mb, pick(Get(mb)));
            }
        }

        internal static void Wake(Component c)
        {
            if (building > 0 || c.destroyed) return;
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, Get(c).Awake);
            }
            if (c is Behaviour b && b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.live = true;
                b.LiveChanged(true);
                Call(b, Get(b).OnEnable);
            }
        }

        internal static void Sleep(Component c)
        {
            if (c is Behaviour b && b.live)
            {
                b.live = false;
                b.LiveChanged(false);
                Call(b, Get(b).OnDisable);
            }
        }

        internal static void WakeTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Wake(c);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) WakeTree(child.gameObject);
            }
        }

        internal static void SleepTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Sleep(c);
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) SleepTree(child.gameObject);
            }
        }

        // ---- destroy ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            destroys.Add(new KeyValuePair<Object, double>(obj, time + delay));
        }

        static void RunDestroys(bool all)
        {
            for (int pass = 0; pass < 100; pass++)
            {
                List<Object> due = new List<Object>();
                destroys.RemoveAll(d =>
                {
                    if (!all && d.Value > time + Epsilon) return false;
                    due.Add(d.Key);
                    return true;
                });
                if (due.Count == 0) break;
                foreach (Object o in due) DestroyNow(o);
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if ((object)go != null)
            {
                SleepAll(go);
                DestroyTree(go);
                Transform parent = go.transform.parent;
                if ((object)parent != null) parent.children.Remove(go.transform);
                gameObjects.RemoveAll(g => g.destroyed);
                components.RemoveAll(c => c.destroyed);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Sleep(c);
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
                components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void SleepAll(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) Sleep(c);
            foreach (Transform child in go.transform.children.ToArray()) SleepAll(child.gameObject);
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
            if (c.awoken) Call(c, Get(c).OnDestroy);
            c.destroyed = true;
        }

        // ---- invokes and coroutines ----

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float delay, float repeat)
        {
            MethodInfo m = MonoBehaviour.FindMethod(owner.GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            invokes.Add(new Pending { owner = owner, method = m, due = time + delay, repeat = repeat });
        }

        static void RunInvokes()
        {
            foreach (Pending p in invokes.ToArray())
            {
                if (!invokes.Contains(p)) continue;
                if (p.owner.destroyed)
                {
                    invokes.Remove(p);
                    continue;
                }
                if (p.due > time + Epsilon) continue;
                if (p.repeat > 0f) p.due += p.repeat;
                else invokes.Remove(p);
                Call(p.owner, p.method);
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                if (co.frame >= frameCount || co.resumeAt > time + Epsilon) continue;
                if (co.waitFor != null && !co.waitFor.done) continue;
                Step(co);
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
                if (!co.routine.MoveNext())
                {
                    co.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                co.done = true;
                LogException(e, co.owner);
                return;
            }
            object y = co.routine.Current;
            if (y is WaitForSeconds w) co.resumeAt = time + w.seconds;
            else if (y is Coroutine c) co.waitFor = c;
            else if (y is IEnumerator e) co.waitFor = co.owner.StartCoroutine(e);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = Engine.FrameLength;
        public static float unscaledDeltaTime { get; internal set; } = Engine.FrameLength;
        public static float time { get { return (float)Engine.time; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
        public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
        public static void Register(string name, System.Action build) { Engine.scenes[name] = build; }
    }
}
