using System;
using System.IO;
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

    /// <summary>Boots the scene (Main by default) and runs the given seconds of frames.</summary>
    public static void Boot(string scene = "Main", float seconds = 8f, string saveDir = null)
    {
        EngineHost.LogOutput = null;
        Assert.True(EngineHost.Boot(ResourcesDir, saveDir ?? NewSaveDir(), scene));
        EngineHost.RunFor(seconds);
    }

    /// <summary>Clicks a button or toggle by name or path, then runs the given seconds.</summary>
    public static void Click(string path, float seconds = 0.5f)
    {
        string done = EngineHost.Click(path);
        Assert.True(done.StartsWith("clicked") || done.StartsWith("toggled"), done);
        EngineHost.RunFor(seconds);
    }
}
