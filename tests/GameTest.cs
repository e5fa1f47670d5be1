// Test base: each test starts as a fresh run of the program (emptied engine, PlayerPrefs, game and ad statics),
// plays through the start's scenes, and fails on any exception a script threw inside a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    // The static fields of the game and of the ad SDK as they were before the first test ran.
    static readonly Dictionary<FieldInfo, object> Statics = typeof(PlayerController).Assembly.GetTypes()
        .Concat(new[] { typeof(AMEvents.Ad) })
        .Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsLiteral && !f.IsInitOnly)
        .ToDictionary(f => f, f => f.GetValue(null));

    readonly StringWriter output = new StringWriter();
    readonly TextWriter stdout = Console.Out;
    readonly TextWriter stderr = Console.Error;

    protected GameTest()
    {
        Console.SetOut(output);
        Console.SetError(output);
        Engine.Reset();
        // The game's statics as a new process has them (lists emptied).
        foreach (KeyValuePair<FieldInfo, object> f in Statics)
        {
            f.Key.SetValue(null, f.Value);
            if (f.Value is IList list && !list.IsFixedSize)
            {
                list.Clear();
            }
        }
        Scenes.Register();
    }

    // What the program printed so far.
    protected string Output
    {
        get { return output.ToString(); }
    }

    public void Dispose()
    {
        Console.SetOut(stdout);
        Console.SetError(stderr);
        Assert.DoesNotContain("[exception]", Output);
    }

    protected static void Wait(float seconds)
    {
        Engine.Run(seconds);
    }

    protected static T Get<T>(string name) where T : Component
    {
        return GameObject.Find(name).GetComponent<T>();
    }

    protected static bool Active(string name)
    {
        return GameObject.Find(name) != null;
    }

    // The first start: the "loading" scene with its banner (skipped unless asked for), then the menu.
    protected static void StartMenu(bool banner = false)
    {
        BannerController.SHOWN = !banner;
        SceneManager.LoadScene("loading");
        Engine.Frame();
        if (!banner)
        {
            Wait(0.1f);
            Assert.Equal("menu", SceneManager.GetActiveScene().name);
        }
    }

    // From the menu into the game through "loading", at the saved mission.
    protected static void StartGame()
    {
        StartMenu();
        CustomLevelLoader.LoadLevel("game");
        Wait(0.1f);
        Assert.Equal("game", SceneManager.GetActiveScene().name);
    }

    // Holds USE for the given seconds, as the USE button does.
    protected static void HoldUse(float seconds)
    {
        PlayerController player = GameObject.Find("Player").GetComponent<PlayerController>();
        player.ClickMobilePress();
        Wait(seconds);
        player.ClickMobileRelease();
        Engine.Frame();
    }
}
