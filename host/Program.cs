using System;
using System.IO;
using UnityEngine;

// The start: boots the engine stand-in (invariant culture, resources folder, save folder), loads the boot scene
// "Main" or the one named, runs frames and reads device commands from standard input, one a line
// (wait <s>, click <object>, touch <object>, release, drag <dx>, screen, quit); at end of input it quits.
public static class Program
{
    public static int Main(string[] args)
    {
        string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
        string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        if (string.IsNullOrEmpty(save)) save = Path.Combine(Directory.GetCurrentDirectory(), "save");
        if (!EngineHost.Boot(resources, save, args.Length > 0 ? args[0] : "Main")) return 1;
        EngineHost.Frame();
        string line;
        while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null)
        {
            if (!EngineHost.Execute(line, Console.Out)) break;
        }
        EngineHost.Quit();
        return 0;
    }
}
