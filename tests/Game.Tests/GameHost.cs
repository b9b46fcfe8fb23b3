using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one set of static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the game as the host does, with a fresh save folder, silent log.</summary>
public static class GameHost
{
    public static readonly string ResourcesDir = Path.Combine(AppContext.BaseDirectory, "Resources");

    public static string NewSaveDir()
    {
        string dir = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Forgets the game's own single instances (Singleton&lt;T&gt;, the message hub, the pools,
    /// the tables) and the ad SDK's handlers, as a new start of the program does.</summary>
    public static void ResetGame()
    {
        const BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        foreach (Type t in typeof(Ralvirex.Permanent).Assembly.GetTypes())
        {
            if (t.IsGenericTypeDefinition) continue;
            for (Type b = t.BaseType; b != null; b = b.BaseType)
                if (b.IsGenericType && b.GetGenericTypeDefinition() == typeof(LorveRo.Singleton<>))
                    b.GetField("_instance", all).SetValue(null, null);
            foreach (FieldInfo f in t.GetFields(all))
                if (f.FieldType == t && f.Name.StartsWith("_")) f.SetValue(null, null);
        }
        typeof(LorveRo.Message.MessageCenter<object>).GetField("_Instance", all).SetValue(null, null);
        ((System.Collections.Hashtable)typeof(Config.csv_tables_parser).GetField("name_map", all).GetValue(null)).Clear();
        foreach (FieldInfo f in typeof(Vungle).GetFields(all)) f.SetValue(null, null);
    }

    /// <summary>Boots the scene (Main by default) and runs the given seconds of frames.</summary>
    public static void Boot(string scene = "Main", float seconds = 8f, string saveDir = null)
    {
        EngineHost.LogOutput = null;
        EngineHost.Reset();
        ResetGame();
        Assert.True(EngineHost.Boot(ResourcesDir, saveDir ?? NewSaveDir(), scene));
        EngineHost.RunFor(seconds);
    }

    /// <summary>Fails with the logged errors, if any.</summary>
    public static void NoErrors()
    {
        Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors));
    }

    /// <summary>Clicks a button or toggle by name or path, then runs the given seconds.</summary>
    public static void Click(string path, float seconds = 0.5f)
    {
        string done = EngineHost.Click(path);
        Assert.True(done.StartsWith("clicked") || done.StartsWith("toggled"), done);
        EngineHost.RunFor(seconds);
    }
}
