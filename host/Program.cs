using System;
using System.IO;
using UnityEngine;

// The start: boots the engine stand-in (language, invariant culture, resources folder, save folder), loads the boot scene
// "Main" or the one named, runs frames and reads device commands from standard input, one a line
// (wait <s>, click <object>, touch <object>, release, drag <dx>, screen, quit); at end of input it quits.
public static class Program
{
    public static int Main(string[] args)
    {
        string resources = Path.Combine(AppContext.BaseDirectory, "Resources");
        string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
        if (string.IsNullOrEmpty(save)) save = Path.Combine(Directory.GetCurrentDirectory(), "save");
        EngineHost.SystemLanguage = DeviceLanguage();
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

    /// <summary>This machine's language (LC_ALL or LANG, e.g. ja_JP.UTF-8) as a device reports it: zh_TW and
    /// zh_HK ChineseTraditional, other zh ChineseSimplified, others by the language's English name; Unknown when none.</summary>
    private static SystemLanguage DeviceLanguage()
    {
        string lang = Environment.GetEnvironmentVariable("LC_ALL");
        if (string.IsNullOrEmpty(lang)) lang = Environment.GetEnvironmentVariable("LANG") ?? "";
        lang = lang.Split('.', '@')[0];
        if (lang.StartsWith("zh")) return lang == "zh_TW" || lang == "zh_HK" ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
        try { return Enum.TryParse(new System.Globalization.CultureInfo(lang.Split('_')[0]).EnglishName, out SystemLanguage l) ? l : SystemLanguage.Unknown; }
        catch (System.Globalization.CultureNotFoundException) { return SystemLanguage.Unknown; }
    }
}
