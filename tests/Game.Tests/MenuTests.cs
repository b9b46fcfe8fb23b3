/*
 * Drives the game's menu screens as a player would. Each test boots through GameHost, clicks
 * buttons and toggles by name or path, and advances frames. It then reads the shown texts and
 * sprites, which UI modules are open, and the values saved in PlayerPrefs. Helpers wrap the
 * lookups so that a missing object fails with its path, and Restart reboots on the same save
 * folder to check that choices persist. Prefs and player fields are set directly before the screen
 * or the resume that reads them. The last test checks PropertyBindModel alone, with no boot.
 */
using System;
using System.Collections.Generic;
using LorveRo;
using LorveRo.Audio;
using LorveRo.UI;
using Ralvirex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The menu screens (issue 4), driven as a player does: boot, click, read the display and the saved prefs.</summary>
public class MenuTests
{
    /// <summary>
    /// Both go through Find, so an absent object fails the test with its path; SpriteOf gives null
    /// for an Image with no sprite.
    /// </summary>
    static string TextOf(string path) { return Find(path).GetComponent<Text>().text; }
    static string SpriteOf(string path) { return Find(path).GetComponent<Image>().sprite?.name; }
    /// <summary>
    /// Unlike Find, an absent object gives false instead of failing, so this can assert that
    /// something is hidden.
    /// </summary>
    static bool Shown(string path) { return EngineHost.Find(path) != null; }

    /// <summary>
    /// The UI manager still returns an entry for a screen never loaded or already destroyed, but
    /// its transform is null, so that screen counts as closed here.
    /// </summary>
    static bool Open(UIModule screen)
    {
        Transform t = Singleton<UIManager>.Instance.GetUI(screen).transform;
        return t != null && t.gameObject.activeInHierarchy;
    }

    static GameObject Find(string path)
    {
        GameObject go = EngineHost.Find(path);
        Assert.True(go != null, "not shown: " + path);
        return go;
    }

    /// <summary>
    /// Quits first so that the boot starts like a new launch; the reused save folder keeps what the
    /// previous run saved.
    /// </summary>
    static void Restart(string save)
    {
        EngineHost.Quit();
        GameHost.Boot(saveDir: save);
    }

    [Fact]
    public void ModeButtonsSetTheModeAndSwapTheSprites()
    {
        GameHost.Boot();
        // Btn_home_03 marks the selected mode and Btn_home_05 the other one; Classic is selected
        // after boot.
        Assert.Equal("Btn_home_03", SpriteOf("MainInterface/Classic"));
        GameHost.Click("MainInterface/Speed");
        Assert.Equal(GameMode.Speed, GameModel.Instance.Mode);
        Assert.Equal("Btn_home_03", SpriteOf("MainInterface/Speed"));
        Assert.Equal("Btn_home_05", SpriteOf("MainInterface/Classic"));
        // The selected Speed button is also shown turned half a turn.
        Assert.Equal(180f, Find("MainInterface/Speed").transform.localEulerAngles.z);
        GameHost.Click("MainInterface/Classic");
        Assert.Equal(GameMode.Classic, GameModel.Instance.Mode);
        Assert.Equal("Btn_home_03", SpriteOf("MainInterface/Classic"));
        GameHost.NoErrors();
    }

    [Fact]
    public void SettingsSwitchesFlipPrefsLabelsAndMusicAndKeepThemAfterRestart()
    {
        string save = GameHost.NewSaveDir();
        GameHost.Boot(saveDir: save);
        AudioSource bgm = Singleton<AudioManager>.Instance.BgmSource;
        Assert.True(bgm.isPlaying);
        GameHost.Click("MainInterface/Setting");
        Assert.Equal("On", TextOf("Setting/Music/State"));

        GameHost.Click("Setting/Music");
        // The read defaults to 1, so a key that was never written cannot pass the check for 0.
        Assert.Equal(0, PlayerPrefs.GetInt("ralvirex_musicSwitch", 1));
        Assert.Equal("Off", TextOf("Setting/Music/State"));
        // Turning music off stops the background source itself, not only the label.
        Assert.False(bgm.isPlaying);
        GameHost.Click("Setting/Music");
        Assert.Equal("On", TextOf("Setting/Music/State"));
        Assert.True(bgm.isPlaying);

        GameHost.Click("Setting/Sound");
        GameHost.Click("Setting/Vibrate");
        Assert.Equal(0, PlayerPrefs.GetInt("ralvirex_soundSwitch", 1));
        Assert.Equal(0, PlayerPrefs.GetInt("ralvirex_Vibrate", 1));
        Assert.Equal("Off", TextOf("Setting/Sound/State"));

        GameHost.Click("Setting/Back");
        Assert.False(Open(UIModule.Setting));
        Assert.True(Open(UIModule.MainInterface));
        // Leaving Settings returns to the main menu without the top bar.
        Assert.False(Open(UIModule.Top));
        GameHost.NoErrors();

        // After the restart, the two switches turned off stay off, and music, turned back on,
        // stays on.
        Restart(save);
        GameHost.Click("MainInterface/Setting");
        Assert.Equal("Off", TextOf("Setting/Sound/State"));
        Assert.Equal("Off", TextOf("Setting/Vibrate/State"));
        Assert.Equal("On", TextOf("Setting/Music/State"));
    }

    [Fact]
    public void LanguageChoiceRelabelsScreensAndGetRowsAndClosesThePicker()
    {
        string save = GameHost.NewSaveDir();
        GameHost.Boot(saveDir: save);
        GameHost.Click("MainInterface/Shop");
        // The Get dialog is opened first, so its rows are already built when the language changes,
        // and the test sees them relabelled.
        GameHost.Click("Top/AddLove");
        Assert.Equal("Free", TextOf("Get/Offer1/OfferGet1/Price"));
        GameHost.Click("Shop/Setting");
        GameHost.Click("Setting/Language");

        Assert.Equal(5, Find("LanguageSelect/Content").transform.childCount); // the template and four rows
        // The current language, English, shows Uibg_select_02 on its row's parent, and the other
        // rows show Uibg_select_01.
        Assert.Equal("Uibg_select_02", Find("English").transform.parent.GetComponent<Image>().sprite.name);
        Assert.Equal("Uibg_select_01", Find("日本語").transform.parent.GetComponent<Image>().sprite.name);

        GameHost.Click("日本語");
        // A default other than 4 keeps a missing key from passing.
        Assert.Equal(4, PlayerPrefs.GetInt("ralvirex_CurLanguage", 3));
        Assert.False(Open(UIModule.LanguageSelect));
        // Picking a language destroys the picker rather than hiding it: its transform is gone.
        Assert.Null(Singleton<UIManager>.Instance.GetUI(UIModule.LanguageSelect).transform);
        Assert.Equal("音楽", TextOf("Setting/Music/Label"));
        Assert.Equal("オン", TextOf("Setting/Music/State"));
        Assert.Equal("ハート", TextOf("Get/Title"));
        Assert.Equal("無料", TextOf("Get/Offer1/OfferGet1/Price"));
        // Rows built before the switch now show Japanese, including the formatted count.
        Assert.Equal("ハートx5", TextOf("Get/Offer2/Des"));
        GameHost.NoErrors();

        Restart(save);
        GameHost.Click("MainInterface/Setting");
        Assert.Equal("音楽", TextOf("Setting/Music/Label"));
    }

    [Fact]
    public void ShopSkinRowsWearAndDetailAndTheWornSkinIsKept()
    {
        string save = GameHost.NewSaveDir();
        GameHost.Boot(saveDir: save);
        // Owned skins are saved before the Shop opens, so its rows list them as owned.
        PlayerPrefs.SetString("ralvirex_HaveSkinsKey", "1001|1003");
        GameHost.Click("MainInterface/Shop");
        Transform content = Find("Skins/Content").transform;
        var order = new List<string>();
        // Starting at 1 skips the template child; the owned 1001 and 1003 come before the unowned
        // 1002.
        for (int i = 1; i < content.childCount; i++) order.Add(content.GetChild(i).name);
        Assert.Equal(new[] { "1001", "1003", "1002" }, order);
        Assert.Equal("skin_1002", SpriteOf("1002/Icon"));
        Assert.Equal("Red dancer", TextOf("1002/Name"));
        // With no worn skin saved, 1001 shows as worn.
        Assert.True(Shown("1001/Wear/Worn"));

        GameHost.Click("1002/Wear");
        // Wearing saves the skin id and moves the Worn mark, so 1001 falls back to NotWorn.
        Assert.Equal(1002, PlayerPrefs.GetInt("ralvirex_WearSkinKey", 0));
        Assert.True(Shown("1002/Wear/Worn"));
        Assert.False(Shown("1001/Wear/Worn"));
        Assert.True(Shown("1001/Wear/NotWorn"));

        GameHost.Click("1003/Show");
        // Show replaces the Shop with the detail screen, which uses the skin's big sprite.
        Assert.False(Open(UIModule.Shop));
        Assert.Equal("skin_1003_big", SpriteOf("SkinDetail/Icon"));
        Assert.Equal("Golden dancer", TextOf("SkinDetail/Name"));
        GameHost.Click("SkinDetail/Back");
        // Back destroys the detail screen and reopens the Shop on its skin tab, with the rows
        // still built.
        Assert.Null(Singleton<UIManager>.Instance.GetUI(UIModule.SkinDetail).transform);
        Assert.True(Find("Shop/SkinTab").GetComponent<Toggle>().isOn);
        Assert.True(Shown("1003/Icon"));
        GameHost.NoErrors();

        Restart(save);
        GameHost.Click("MainInterface/Shop");
        Assert.True(Shown("1002/Wear/Worn"));
        GameHost.Click("Shop/Back");
        GameHost.Click("MainInterface/Endless", 1f);   // the run's hero wears it too
        // The worn skin 1002 reaches the endless run: the hero model's first material uses the red
        // texture.
        Assert.Equal("hero_01_red", Find("Scene1GameStart/Hero/hero_01(Clone)").GetComponentInChildren<SkinnedMeshRenderer>().materials[0].mainTexture.name);
        GameHost.NoErrors();
    }

    [Fact]
    public void HeartTabAndGetDialogOffersGiveHeartsAfterARewardedAd()
    {
        GameHost.Boot();
        GameHost.Click("MainInterface/Shop");
        GameHost.Click("Shop/HeartTab");
        // A fresh save starts with 3 hearts.
        Assert.Equal("3", TextOf("Hearts/HeartNum"));
        Assert.Equal("get_love_01", SpriteOf("HeartOffer/Icon"));
        Assert.Equal("Hearts x1", TextOf("HeartOffer/Des"));
        Assert.Equal("Free", TextOf("HeartOffer/GetHearts/Price"));

        GameHost.Click("Top/AddLove");                 // the Get dialog fills, and its free offer pays out there
        Assert.Equal("Hearts", TextOf("Get/Title"));
        Assert.Equal("Hearts x20", TextOf("Get/Offer3/Des"));
        // Two seconds are run so that the rewarded ad can finish and pay out one heart, which
        // takes 3 to 4.
        GameHost.Click("Get/Offer1/OfferGet1", 2f);
        Assert.Equal(4, PlayerInfo.Instance.love);
        GameHost.Click("Get/GetBack");
        Assert.False(Open(UIModule.Get));
        Assert.True(Open(UIModule.Shop));
        // The Shop's heart count under the closed dialog shows the new total.
        Assert.Equal("4", TextOf("Hearts/HeartNum"));
        GameHost.NoErrors();
    }

    [Fact]
    public void TopBarFollowsLoveAndPlusOpensTheHeartsDialog()
    {
        GameHost.Boot();
        GameHost.Click("MainInterface/Adventure");
        Assert.Equal("3", TextOf("Top/LoveNum"));
        PlayerInfo.Instance.love = 12;
        // The label changes with no frame run, so the top bar is bound to the value itself.
        Assert.Equal("12", TextOf("Top/LoveNum"));
        GameHost.Click("Top/AddLove");
        Assert.True(Open(UIModule.Get));
        Assert.Equal("Hearts", TextOf("Get/Title"));
        GameHost.NoErrors();
    }

    static void SetChapters(params string[] progress)
    {
        var parts = new List<string>();
        // Chapter i (counted from 0) gets its progress from the arguments, or 0, and the score
        // 10*i; for example, the third entry with "100" is 3-100-20.
        for (int i = 0; i < 15; i++) parts.Add($"{i + 1}-{(i < progress.Length ? progress[i] : "0")}-{10 * i}");
        PlayerPrefs.SetString("ralvirex_gameCapter", string.Join("|", parts));
    }

    [Fact]
    public void ChapterSelectShowsProgressScoreTipsAndStartsAnUnlockedChapter()
    {
        GameHost.Boot();
        SetChapters("100", "99", "100");               // a chapter unlocks only after a full previous one
        GameHost.Click("MainInterface/Adventure");
        Assert.Equal("100%", TextOf("Chapter1/Progress"));
        Assert.Equal("99%", TextOf("Chapter2/Progress"));
        Assert.Equal("1050", TextOf("Chapter/TotalScore")); // 0+10+...+140
        // Chapter 2 is open after 100% on chapter 1, 3 is locked after 99% on chapter 2, 4 is open
        // after 100% on chapter 3, and 5 is locked after 0% on chapter 4.
        Assert.False(Shown("Chapter2/Lock"));
        Assert.True(Shown("Chapter3/Lock"));
        Assert.False(Shown("Chapter4/Lock"));
        Assert.True(Shown("Chapter5/Lock"));
        // An unlocked chapter shows Uibg_mission_01, while a locked one has no sprite at all.
        Assert.Equal("Uibg_mission_01", SpriteOf("Chapter4"));
        Assert.Null(Find("Chapter3").GetComponent<Image>().sprite);

        // A locked chapter shows a tip and keeps the selector open; the tip is gone after 2.5 s.
        GameHost.Click("Chapter3");
        Assert.Equal("Clear the previous chapter first", TextOf("Tips/Text"));
        Assert.True(Open(UIModule.Chapter));
        EngineHost.RunFor(2.5f);
        Assert.False(Open(UIModule.Tips));

        GameHost.Click("Chapter/Back");
        Assert.True(Open(UIModule.MainInterface));
        Assert.False(Open(UIModule.Top));
        GameHost.Click("MainInterface/Adventure");
        GameHost.Click("Chapter2");
        // Starting chapter 2 sets chapter 2 with game type 1 and closes both the selector and the
        // top bar.
        Assert.Equal(2, GameModel.Instance.GameChapter);
        Assert.Equal(1, GameModel.Instance.GameType);
        Assert.False(Open(UIModule.Chapter));
        Assert.False(Open(UIModule.Top));
        GameHost.NoErrors();
    }

    [Fact]
    public void StaminaCatchesUpOnceAfterTimeAwayThenAddsOneEachPeriod()
    {
        GameHost.Boot();
        // Stamina starts full on a fresh boot.
        Assert.Equal(FixedValue.BasePowerLimit, PlayerInfo.Instance.power);
        AwayFor(3, 2 * FixedValue.PowerRecoverTime + 350); // 2 periods and 350 s of the third
        // 3 plus two whole periods gives 5; the 350 s of the third period add nothing yet.
        Assert.Equal(5, PlayerInfo.Instance.power);        // counted once, though pause and focus both call Init
        EngineHost.RunFor(5);
        Assert.Equal(5, PlayerInfo.Instance.power);
        EngineHost.RunFor(10);
        // The 350 s already spent count toward the third period, which completes somewhere between
        // 5 and 15 s after the return.
        Assert.Equal(6, PlayerInfo.Instance.power);
        // 8 plus two periods would pass the limit.
        AwayFor(8, 2 * FixedValue.PowerRecoverTime + 350);
        Assert.Equal(FixedValue.BasePowerLimit, PlayerInfo.Instance.power); // capped at the limit
        GameHost.NoErrors();
    }

    static void AwayFor(int power, int seconds)
    {
        // Setting power and a start time as many milliseconds back as the seconds while paused,
        // then resuming and running a frame, makes the game recount stamina as after a real
        // absence; for example, 350 s moves the start 350000 ms earlier.
        EngineHost.Pause(true);
        PlayerInfo.Instance.power = power;
        // The mask keeps the tick count non-negative before the seconds are taken off.
        PlayerInfo.Instance.powerTime = (Environment.TickCount & int.MaxValue) - seconds * 1000;
        EngineHost.Pause(false);
        EngineHost.Frame();
    }

    [Fact]
    public void HideLayerStacksSavedScreensAndHideRestoresOnlyUpToTheFirstHideLayerScreen()
    {
        GameHost.Boot();
        GameHost.Click("MainInterface/Shop");      // Main (SaveToStack) stacked
        Assert.False(Open(UIModule.MainInterface));
        GameHost.Click("Shop/Setting");            // Shop (SaveToStack) stacked over Main
        Assert.False(Open(UIModule.Shop));
        GameHost.Click("Setting/Back");            // pops Shop only: it is HideLayer
        Assert.True(Open(UIModule.Shop));
        Assert.False(Open(UIModule.MainInterface));
        GameHost.Click("Shop/Back");               // pops Main
        Assert.True(Open(UIModule.MainInterface));
        Assert.False(Open(UIModule.Shop));

        GameHost.Click("MainInterface/Setting");   // Setting's hideRule is None: not stacked
        GameHost.Click("Setting/Language");        // a pop-up (showRule None) hides nothing
        Assert.True(Open(UIModule.Setting));
        GameHost.Click("LanguageBack");
        Assert.True(Open(UIModule.Setting));
        GameHost.Click("Setting/Back");
        Assert.True(Open(UIModule.MainInterface));

        GameHost.Click("MainInterface/Shop");
        // Opening the Shop stacked Main again, and clearing the stack drops it.
        Singleton<UIManager>.Instance.ClearStack();
        GameHost.Click("Shop/Back");               // nothing left to restore
        Assert.False(Open(UIModule.MainInterface));
        GameHost.NoErrors();
    }

    [Fact]
    public void BindingNotifiesOnFirstSetAndOnChangeOnly()
    {
        var model = new PropertyBindModel<int>();
        var seen = new List<string>();
        model.Notification += (o, n) => seen.Add(o + ">" + n);
        // Each change passes the old and new values; the first set of 0 notifies though it equals
        // the default, while repeating 0 or 2 does not.
        model.Value = 0;
        model.Value = 0;
        model.Value = 2;
        model.Value = 2;
        model.Value = 1;
        Assert.Equal(new[] { "0>0", "0>2", "2>1" }, seen);
    }
}
