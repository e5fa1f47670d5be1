// The start: does the host's part that the engine does in Unity. It opens the "loading" scene, then reads
// commands from standard input, one a line (see README), until the end of input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Public methods, both instance and static, with inherited ones included because DeclaredOnly
    /// is absent; Call uses these flags both to pick the component that has the method and to find
    /// the method.
    /// </summary>
    const BindingFlags Members = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

    public static void Main()
    {
        // A portrait 1080 by 1920 screen; Scenes.Ui and the pixel positions of the game scene's
        // touch controls are worked out against this size.
        Screen.SetResolution(1080, 1920, false);
        // The builders must be registered before the first LoadScene, which finds a scene by its
        // name.
        Scenes.Register();
        SceneManager.LoadScene("loading");
        Engine.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Runs of spaces give no empty words, so a blank or space-only line has zero words and
            // is skipped, like a line whose first word starts with #.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            // Echoing the trimmed command before its output keeps each result next to the line
            // that caused it.
            Console.WriteLine("> " + line.Trim());
            try
            {
                Run(words);
            }
            catch (InvalidOperationException)
            {
                // Linq's First in Call throws this when no object, type or method matches; an
                // InvalidOperationException from anywhere else prints the same text.
                Console.WriteLine("error: no such object, type or method");
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown inside an invoked method in
                // TargetInvocationException, so the inner message is printed; a command missing a
                // word ends here too, as an index error.
                Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
            }
        }
        // Unity writes PlayerPrefs when the application quits
        PlayerPrefs.Save();
    }

    static float Number(string s)
    {
        // Invariant culture, so "0.5" parses the same whatever the machine's locale.
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    static void Run(string[] a)
    {
        switch (a[0])
        {
            case "call": Call(a[1], a.Skip(2).ToArray()); break;
            case "touch": Input.Press(new Vector2(Number(a[1]), Number(a[2]))); Engine.Frame(); break;
            case "drag": Input.Drag(new Vector2(Number(a[1]), Number(a[2]))); Engine.Frame(); break;
            case "release": Input.Release(); Engine.Frame(); break;
            // Case-insensitive, so "space" and "Space" both give KeyCode.Space.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), a[1], true)); Engine.Frame(); break;
            case "axis": Input.SetAxis(a[1], Number(a[2])); break;
            case "wait": Engine.Run(Number(a[1])); break;
            case "show": Show(); break;
            case "inspect": Inspect(a[1]); break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }

    static Component[] Components(GameObject go)
    {
        return ((Component[])UnityEngine.Object.FindObjectsOfType(typeof(Component))).Where(c => c.gameObject == go).ToArray();
    }

    // TARGET.Method: TARGET is an object's name, a component's type (its first active instance) or a
    // static class of the game's.
    static void Call(string target, string[] args)
    {
        // Splits at the last dot, so "Game.Mode.Start" gives target "Game.Mode" and method
        // "Start", which lets a namespace-qualified type name through.
        int dot = target.LastIndexOf('.');
        string method = target.Substring(dot + 1);
        target = target.Substring(0, dot);
        object instance = null;
        GameObject go = GameObject.Find(target);
        if (go != null)
        {
            // The object's first component with a public method of that name, whatever that
            // method's parameters.
            instance = Components(go).FirstOrDefault(c => c.GetType().GetMethods(Members).Any(m => m.Name == method));
        }
        // Without such a component, the name is looked up by full or simple name among the types
        // of the assembly that holds PlayerController.
        Type type = instance != null ? instance.GetType() : typeof(PlayerController).Assembly.GetTypes()
            .First(t => t.FullName == target || t.Name == target);
        if (instance == null && typeof(Component).IsAssignableFrom(type))
        {
            instance = UnityEngine.Object.FindObjectsOfType(type).FirstOrDefault();
        }
        // Picks the first method of that name that can take the given count: at least its required
        // parameters, at most all of them; for Foo(int a, int b = 2), either one or two arguments
        // fit.
        MethodInfo info = type.GetMethods(Members).First(m => m.Name == method && args.Length <= m.GetParameters().Length
            && args.Length >= m.GetParameters().Count(p => !p.IsOptional));
        // Missing trailing arguments take their declared defaults, enums parse by name ignoring
        // case, and the rest go through Convert.ChangeType, so "1.5" fills a float and "true"
        // fills a bool.
        object[] values = info.GetParameters().Select((p, i) => i >= args.Length ? p.DefaultValue
            : p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i], true)
            : Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        // A static method is invoked with no target, even when a component was found.
        object result = info.Invoke(info.IsStatic ? null : instance, values);
        if (info.ReturnType != typeof(void))
        {
            // A null result prints as "= " with nothing after it.
            Console.WriteLine("= " + result);
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (Transform t in (Transform[])UnityEngine.Object.FindObjectsOfType(typeof(Transform)))
        {
            if (t.parent == null)
            {
                ShowTree(t, 1);
            }
        }
        foreach (var label in GUI.Labels)
        {
            Console.WriteLine("  gui \"" + label.Value + "\"");
        }
    }

    static void ShowTree(Transform t, int depth)
    {
        // Two spaces per level, so roots at depth 1 are indented by two.
        string line = new string(' ', depth * 2) + t.name;
        UILabel label = t.GetComponent<UILabel>();
        Text text = t.GetComponent<Text>();
        UISprite sprite = t.GetComponent<UISprite>();
        if (label != null)
        {
            line += " \"" + label.text + "\"";
        }
        // A disabled Text is left out, while a UILabel prints whatever its state.
        if (text != null && text.enabled)
        {
            line += " \"" + text.text + "\"";
        }
        if (sprite != null)
        {
            // "0.##" drops trailing zeros: 1 prints 1, 0.5 prints 0.5 and 0.333 prints 0.33.
            line += " fill " + sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            // An inactive child and its whole subtree are skipped; roots print whatever their own
            // state.
            if (t.GetChild(i).gameObject.activeSelf)
            {
                ShowTree(t.GetChild(i), depth + 1);
            }
        }
    }

    /// <summary>
    /// Makes one short token from a value: Unity objects give their name, collections their count,
    /// anchor points their absolute offset, and anything else its invariant-culture text.
    /// </summary>
    static string Value(object v)
    {
        if (v is UnityEngine.Object o)
        {
            return o != null ? o.name : "null";
        }
        if (v is ICollection list && !(v is string))
        {
            return "[" + list.Count + "]";
        }
        return v == null ? "null" : v is UIWidget.AnchorPoint anchor ? anchor.absolute.ToString()
            : Convert.ToString(v, CultureInfo.InvariantCulture);
    }

    static void Inspect(string name)
    {
        GameObject go = GameObject.Find(name);
        // GameObject.Find gives null for an unknown name, and the member access that follows then
        // ends in the general error line.
        Console.WriteLine(name + " active " + go.activeInHierarchy + " position " + go.transform.position
            + " rotation " + go.transform.eulerAngles + " scale " + go.transform.localScale);
        foreach (Component c in Components(go))
        {
            Console.WriteLine("  " + c.GetType().Name);
            // The engine's members too, but for the pose above
            for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Transform); t = t.BaseType)
            {
                // DeclaredOnly combined with the walk up BaseType lists each level's own members
                // once; for a Transform the loop never runs, so only its type name prints.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    Console.WriteLine("    " + f.Name + " = " + Value(f.GetValue(c)));
                }
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    // Indexers are skipped because reading them needs index arguments.
                    if (p.CanRead && p.GetIndexParameters().Length == 0)
                    {
                        Console.WriteLine("    " + p.Name + " = " + Value(p.GetValue(c)));
                    }
                }
            }
        }
    }
}
