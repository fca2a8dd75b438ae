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

    /// <summary>The person's commands, as the host takes them.</summary>
    public static void Do(params string[] commands)
    {
        foreach (string c in commands) Host.Do(c);
    }

    public static T Get<T>() where T : Object { return Object.FindObjectOfType<T>(); }

    public static GameObject Find(string name) { return Host.Find(name); }

    public static string Text(string name) { return Find(name).GetComponent<Text>().text; }

    public static bool Shown(string name) { return Find(name).activeSelf; }

    public static void NoErrors() { Assert.Empty(Host.TakeErrors()); }
}
