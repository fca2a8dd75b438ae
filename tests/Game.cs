using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh game for each test: an empty data folder, the game's statics as a new process has them,
/// a seeded Random, and a scene loaded through the host's builder.
/// </summary>
public static class Game
{
    static readonly List<(FieldInfo field, object value)> freshStatics = new List<(FieldInfo, object)>();

    static Game()
    {
        Scenes.Register();
        foreach (Type t in typeof(FestivalManager).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
        {
            RuntimeHelpers.RunClassConstructor(t.TypeHandle);
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) freshStatics.Add((f, f.GetValue(null)));
        }
    }

    static object Copy(object value)
    {
        if (value is Array a) return a.Clone();
        if (value == null || value is string || value.GetType().IsValueType || value is Delegate) return value;
        return Activator.CreateInstance(value.GetType());
    }

    /// <summary>A new empty data folder, in use from now on.</summary>
    public static string NewFolder()
    {
        string folder = Directory.CreateTempSubdirectory("festival").FullName;
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        return folder;
    }

    public static string PlayerSave { get { return Path.Combine(Application.persistentDataPath, "ZalritiaGame_PlayerSave.json"); } }
    public static string TileSave { get { return Path.Combine(Application.persistentDataPath, "ZalritiaGame_TileSave.json"); } }

    /// <summary>Starts a scene on the given data folder (a new empty one by default).</summary>
    public static string Load(string scene = "Town", string folder = null, int seed = 1)
    {
        folder = folder ?? NewFolder();
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        PlayerLoop.Reset();
        foreach ((FieldInfo field, object value) in freshStatics) field.SetValue(null, Copy(value));
        UnityEngine.Random.InitState(seed);
        UnityEngine.Monetization.Monetization.result = UnityEngine.Monetization.ShowResult.Finished;
        UnityEngine.EventSystems.EventSystem.pointerOverUI = false;
        Host.TakeErrors();
        PlayerLoop.LoadScene(scene);
        PlayerLoop.Frame();
        return folder;
    }

    /// <summary>Jumps to the tutorial's last stage, which unlocks everything as finishing it does.</summary>
    public static void SkipTutorial()
    {
        var tutorial = Get<GameTutorial>();
        Do("wait 4.3");
        tutorial.currentTutorialStage = 28;
        tutorial.SelectNextStage();
    }

    /// <summary>The main stage (Pendulum, the timeline's stage 3) bought and set, and a talent hired and booked in these hour slots.</summary>
    public static void ReadyStage(int talent, params int[] slots)
    {
        Do("UpgradesManager.BuyAStage 2", "FestivalManager.DoneSettingStage", "TimelineCoordinator.SelectATalent " + talent, "HireTalent.HireTalentFunction");
        foreach (int slot in slots) Book(3, slot, talent);
    }

    public static void Book(int stage, int slot, int talent)
    {
        Do("TimelineCoordinator.SelectTilelineTile Stage" + stage + "Slot" + slot, "Talent" + talent + ":TalentSelect.SetCurTalent", "TimelineCoordinator.ChooseSelectedTalent");
    }

    /// <summary>Lets time pass until the condition holds, for at most the given seconds.</summary>
    public static void WaitFor(Func<bool> done, float seconds = 60)
    {
        for (float t = 0; t < seconds && !done(); t += 0.5f) Do("wait 0.5");
        Assert.True(done());
    }

    /// <summary>Runs frames until the game's clock shows this time.</summary>
    public static void RunUntil(int hour, int minute)
    {
        for (int i = 0; i < 200000 && (WorldClock.CurrentTime.hour != hour || WorldClock.CurrentTime.minute != minute); i++) PlayerLoop.Frame();
        Assert.Equal(hour * 60 + minute, WorldClock.CurrentTime.hour * 60 + WorldClock.CurrentTime.minute);
    }

    /// <summary>The person's commands, as the host takes them.</summary>
    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Do(c);
    }

    public static T Get<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    public static GameObject Find(string name) { return Host.Find(name); }

    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    public static bool Shown(string name) { return Find(name).activeSelf; }

    public static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True(Vector3.Distance(expected, actual) < 0.01f, "expected " + expected + ", was " + actual);
    }

    public static void NoErrors()
    {
        var errors = Host.TakeErrors();
        Assert.True(errors.Count == 0, string.Join("\n", errors));
    }
}
