using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LorveRo;
using LorveRo.Message;
using Ralvirex;
using UnityEngine;
using Xunit;

/// <summary>The runs through the game's own classes as the host drives them: chapter and endless play on
/// the DanceStick, wall kinds, death and revive, the pose hint and the NPC reactions.</summary>
public class RunTests
{
    private static readonly FieldInfo WaveWalls = typeof(Wave).GetField("model", BindingFlags.Instance | BindingFlags.NonPublic);
    private static string held;

    /// <summary>Boots to the menu with a repeatable random sequence and nothing touched.</summary>
    private static void Boot(string save = null)
    {
        GameHost.Boot(saveDir: save);
        UnityEngine.Random.InitState(7);
        held = null;
    }

    private static void Start(string button, string save = null)
    {
        Boot(save);
        if (button == "Chapter1") GameHost.Click("Adventure");
        GameHost.Click(button, 3.5f);               // the hero's appear clip starts the run at 3 s
    }

    private static Wave CurrentWave()
    {
        GameObject go = EngineHost.Find("LoopGrade/wave");
        return go == null ? null : go.GetComponent<Wave>();
    }

    /// <summary>The walls of the wave still to be judged, front first.</summary>
    private static List<WallModel> Pending()
    {
        Wave wave = CurrentWave();
        return wave == null ? new List<WallModel>() : (List<WallModel>)WaveWalls.GetValue(wave);
    }

    /// <summary>The pose ids on the eight sticks ("" for a stick without an icon).</summary>
    private static string[] StickIcons()
    {
        Transform sticks = EngineHost.Find("DanceStick").transform;
        return Enumerable.Range(0, 8).Select(i =>
        {
            Texture t = sticks.GetChild(i).GetComponent<MeshRenderer>().materials[1].mainTexture;
            return t == null ? "" : t.name;
        }).ToArray();
    }

    /// <summary>Touches (or slides to) the stick showing the pose.</summary>
    private static void Hold(int pose)
    {
        int i = System.Array.IndexOf(StickIcons(), pose.ToString());
        Assert.True(i >= 0, "no stick shows pose " + pose);
        string stick = "DanceStick/Stick" + (i + 1);
        if (stick == held) return;
        Assert.StartsWith("touching", EngineHost.Touch(stick));
        held = stick;
    }

    /// <summary>Plays for the given seconds, holding the pose of the front wall; stops early when done() holds.</summary>
    private static void Play(float seconds, System.Func<bool> done = null)
    {
        for (float t = 0f; t < seconds && (done == null || !done()); t += 0.1f)
        {
            List<WallModel> walls = Pending();
            if (walls.Count > 0) Hold(walls[0].id);
            EngineHost.RunFor(0.1f);
        }
    }

    /// <summary>Plays until the given number of walls is left, holds a wrong pose for the front one and runs
    /// until it is judged (the wave ends), then the given seconds more (4 s: the Revive screen is up).</summary>
    private static void MissWall(int remaining, float after = 4f)
    {
        Play(40f, () => Pending().Count == remaining);
        int want = Pending()[0].id;
        Hold(int.Parse(StickIcons().First(s => s != "" && s != want.ToString())));
        for (int i = 0; i < 100 && CurrentWave() != null; i++) EngineHost.RunFor(0.1f);
        Assert.Null(CurrentWave());
        EngineHost.RunFor(after);
    }

    private static Wall[] Walls()
    {
        Wave wave = CurrentWave();
        return wave == null ? new Wall[0] : wave.GetComponentsInChildren<Wall>();
    }

    /// <summary>The state an Animator plays ("off" when disabled).</summary>
    private static string State(string path)
    {
        Animator a = EngineHost.Find(path).GetComponent<Animator>();
        if (!a.enabled) return "off";
        object player = typeof(Animator).GetField("player", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(a);
        StateClip clip = player == null ? null : (StateClip)player.GetType().GetField("current", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(player);
        return clip == null ? "" : clip.name;
    }

    private static void OpenChapterTwo()
    {
        Boot();
        PlayerPrefs.SetString("ralvirex_gameCapter", "1-100-70|" + string.Concat(Enumerable.Range(2, 14).Select(i => i + "-0-0|")));
        GameHost.Click("Adventure");
        GameHost.Click("Chapter2", 3.5f);
    }

    private static string Text(string path) { return EngineHost.Find(path).GetComponent<UnityEngine.UI.Text>().text; }

    // ---------------- 1. chapter run ----------------

    [Fact]
    public void ChapterOneIsClearedByTheRightSticksAndItsRecordStays()
    {
        string save = GameHost.NewSaveDir();
        Start("Chapter1", save: save);
        Assert.Equal(new[] { "101", "102", "103", "104", "105", "106", "107", "108" }, StickIcons());
        int gold = PlayerInfo.Instance.gold;
        Play(25f, () => EngineHost.Find("Settle") != null);

        // six walls: four 101 (10 points, 1 gold), one 102 (10, 5), one 301 (20, 2)
        Assert.NotNull(EngineHost.Find("Settle"));
        Assert.Equal(70, GameModel.Instance.Score);
        Assert.Equal(6, GameModel.Instance.WaveAmount);
        Assert.Equal(100, GameModel.Instance.Process);
        Assert.Equal(gold + 11, PlayerInfo.Instance.gold);
        Assert.Equal("70", Text("Settle/Score"));
        Assert.StartsWith("1-100-70|2-0-0|", PlayerPrefs.GetString("ralvirex_gameCapter"));
        GameHost.NoErrors();
        EngineHost.Quit();

        // after a restart chapter 1 shows 100% and chapter 2 is open
        Boot(save);
        GameHost.Click("Adventure");
        Assert.Equal("100%", Text("Chapter1/Progress"));
        Assert.Null(EngineHost.Find("Chapter2/Lock"));
        GameHost.NoErrors();
    }

    [Fact]
    public void SettleLeadsToTheNextChapterAgainOrTheMenu()
    {
        Start("Chapter1");
        Play(25f, () => EngineHost.Find("Settle") != null);
        GameHost.Click("NextChapter", 4f);
        Assert.Equal(2, GameModel.Instance.GameChapter);
        Assert.Equal(new[] { "109", "110", "111", "112", "113", "114", "115", "116" }, StickIcons());
        Assert.Equal(6, Pending().Count);

        MissWall(6);                    // dies at once, skips the revive: Play Again restarts chapter 2
        GameHost.Click("Revive/Settle", 1f);
        Assert.NotNull(EngineHost.Find("Settle/Again/PlayAgain"));
        GameHost.Click("PlayAgain", 4f);
        Assert.Equal(2, GameModel.Instance.GameChapter);
        Assert.Equal(6, Pending().Count);
        Assert.Equal(0, GameModel.Instance.Score);

        MissWall(6);
        GameHost.Click("Revive/Settle", 1f);
        GameHost.Click("Settle/Home", 2f);
        Assert.NotNull(EngineHost.Find("MainInterface"));
        Assert.Null(EngineHost.Find("Scene1GameStart/Hero"));
        GameHost.Click("Endless", 3.5f);                // and the menu starts the next run
        Assert.Equal(2, GameModel.Instance.GameType);
        Assert.Contains(Pending()[0].id, GameModel.Instance.EndlessSkins);
        GameHost.NoErrors();
    }

    // ---------------- 2. endless run ----------------

    [Fact]
    public void EndlessRunUsesItsFourPosesAndPassesALoopGrade()
    {
        Start("Endless");
        Assert.Equal(2, GameModel.Instance.GameType);
        List<int> skins = GameModel.Instance.EndlessSkins;
        Assert.Equal(4, skins.Distinct().Count());
        string[] icons = StickIcons();
        Assert.Equal(skins.Select(s => s.ToString()), new[] { icons[1], icons[3], icons[5], icons[7] });
        Assert.Equal("", icons[0]);

        float firstSpeed = Pending()[0].speed, lastSpeed = firstSpeed;
        Assert.Equal(10f / 3.5f, firstSpeed, 3);       // Classic starts at MaxDuration / (10 - 6.5)
        GameModel.Instance.StartTime = Time.time - 100f;   // two 45 s steps of play later
        Play(120f, () =>
        {
            Assert.All(Pending(), w => Assert.Contains(w.id, skins));
            if (Pending().Count > 0) lastSpeed = Pending()[0].speed;
            return GameModel.Instance.Loop == 1;
        });
        Assert.Equal(1, GameModel.Instance.Loop);     // d_loop 1: three waves of grade 1
        Assert.Equal(10f / 2.5f, lastSpeed, 3);        // Classic: 0.5 less per 45 s step
        Assert.True(GameModel.Instance.Score >= 90);
        GameHost.NoErrors();
    }

    [Fact]
    public void StartGameInSpeedModeRunsEndlessAtAFixedSpeedAndKeepsTheRecord()
    {
        string save = GameHost.NewSaveDir();
        Boot(save);
        GameHost.Click("Speed");
        GameHost.Click("StartGame", 3.5f);
        Assert.Equal(2, GameModel.Instance.GameType);
        Assert.Equal(4, GameModel.Instance.EndlessSkins.Count);
        Assert.Equal(5f, Pending()[0].speed, 3);       // MaxDuration / (10 - 8), no ramp
        GameModel.Instance.StartTime = Time.time - 200f;
        Play(30f, () => GameModel.Instance.CurrentWaveAmount == 2);
        Assert.Equal(5f, Pending()[0].speed, 3);

        GameModel.Instance.Loop = 1;
        MissWall(Pending().Count);
        int score = GameModel.Instance.Score;
        Assert.True(score > 0);
        GameHost.Click("Revive/Close", 1f);  // a final death: the loop grade starts again at the first
        Assert.Equal(score.ToString(), Text("Settle/Score"));
        Assert.Equal(0, GameModel.Instance.Loop);
        GameHost.NoErrors();
        EngineHost.Quit();
        GameHost.Boot(saveDir: save);
        Assert.Equal(score, PlayerInfo.Instance.scoreRecord);
    }

    // ---------------- 3. wall kinds, wall judging ----------------

    [Fact]
    public void WallKindsCarryTheirGoldRobberChangeAndNetAndOnlyTheFrontWallIsJudged()
    {
        OpenChapterTwo();               // chapter 2: 101, 102, 101, 201, 101, 301
        bool gold = false, change = false, net = false;
        Play(30f, () =>
        {
            List<WallModel> pending = Pending();
            if (pending.Count > 0) Assert.True(pending[0].checkFlag && pending.Skip(1).All(w => !w.checkFlag));
            foreach (Wall w in Walls())
            {
                WallEntity e = w.GetComponent<WallEntity>();
                gold |= w.model.type == 102 && e.GoldBind.childCount == 1 && e.ActBind.GetChild(0).name == w.model.id.ToString();
                change |= w.model.type == 201 && e.ActBind.childCount == 0
                    && Enumerable.Range(0, w.transform.childCount).Any(i => w.transform.GetChild(i).name.StartsWith("se_wall_change_02"));
                net |= w.model.type == 301 && e.SpiderBind.childCount == 1;
            }
            return EngineHost.Find("Settle") != null;
        });
        Assert.True(gold && change && net, "gold " + gold + ", change " + change + ", net " + net);
        Assert.Equal(10 + 10 + 10 + 20 + 10 + 20, GameModel.Instance.Score);
        GameHost.NoErrors();
    }

    [Fact]
    public void AMissStopsTheMusicAndPlaysTheDieClip()
    {
        Start("Endless");
        Assert.True(Singleton<LorveRo.Audio.AudioManager>.Instance.BgmSource.isPlaying);
        MissWall(Pending().Count, 0f);
        Assert.False(Singleton<LorveRo.Audio.AudioManager>.Instance.BgmSource.isPlaying);
        Assert.Equal("act_00_die", State("Scene1GameStart/Hero/hero_01(Clone)"));
        EngineHost.RunFor(4f);           // DieEnd, 1 s, then Revive (or an interstitial that opens it)
        Assert.NotNull(EngineHost.Find("Revive"));
        GameHost.NoErrors();
    }

    // ---------------- 4. death and revive ----------------

    [Fact]
    public void ChapterRevivesByHeartFromItsLastRevivePoint()
    {
        Start("Chapter1");              // revive_point 7.6: the wall at 4 s (the second) is the point
        Assert.True(Pending()[1].isRevivePoint);
        Assert.Single(Pending(), w => w.isRevivePoint);
        MissWall(4);
        Assert.Equal("1|20|33", GameModel.Instance.RevivePointInfo);
        Assert.Equal("3", Text("Revive/LoveNum"));
        GameHost.Click("Revive/Revive", 2f);       // revive clip 1.5 s, then StartReceive
        Assert.Equal(2, PlayerInfo.Instance.love);
        Assert.True(GameModel.Instance.ReviveFlag);
        Assert.Equal(20, GameModel.Instance.Score);
        Assert.Equal(33, GameModel.Instance.Process);
        Assert.Equal(2, GameModel.Instance.WaveAmount);
        Assert.Equal(new[] { 108, 103, 106, 101 }, Pending().Select(w => w.id));
        Assert.Equal(new[] { 0f, 2f, 4f, 6f }, Pending().Select(w => w.duration));
        Assert.Equal(7.6f, Singleton<LorveRo.Audio.AudioManager>.Instance.ProcessReceive(), 3);   // the music's seek
        Play(20f, () => EngineHost.Find("Settle") != null);
        Assert.Equal(70, GameModel.Instance.Score);
        Assert.Equal(100, GameModel.Instance.Process);
        Assert.Equal(0, GameModel.Instance.CurrentWaveAmount);     // a chapter revive leaves the endless wave count alone
        GameHost.NoErrors();
    }

    [Fact]
    public void AChapterRevivesWithoutRevivePointsAndFromAPointAfterItsLastBeat()
    {
        Boot();
        GameChapter.Instance.chapter[0].revive_point = "";         // no revive point: a revive plays it all again
        GameHost.Click("Adventure");
        GameHost.Click("Chapter1", 3.5f);
        Assert.Equal(6, Pending().Count(w => !w.isRevivePoint));
        MissWall(6);
        GameHost.Click("Revive/Revive", 2f);
        Assert.Equal(6, Pending().Count);
        GameHost.NoErrors();

        Boot();
        GameChapter.Instance.chapter[0].revive_point = "12.5";     // after the last beat (12 s), its wall the fourth
        GameHost.Click("Adventure");
        GameHost.Click("Chapter1", 3.5f);
        MissWall(2);
        Assert.StartsWith("1|40|", GameModel.Instance.RevivePointInfo);
        GameHost.Click("Revive/Revive", 3f);                        // the music restarts (no error)
        Play(10f, () => EngineHost.Find("Settle") != null);
        Assert.Equal(100, GameModel.Instance.Process);
        GameHost.NoErrors();
    }

    [Fact]
    public void EndlessRevivesByAdOrHeartGoesToTheShopOrRunsOut()
    {
        Start("Endless");
        PlayerInfo.Instance.love = 0;
        Play(20f, () => GameModel.Instance.Score == 20);
        MissWall(Pending().Count);
        Assert.Null(EngineHost.Find("Revive/Revive"));  // no heart: the ad button instead
        GameHost.Click("Revive/AdAdd");
        Assert.Equal(2, PlayerInfo.Instance.love);
        GameHost.Click("Revive/Shop");  // the shop opens on its hearts tab; Back returns to Revive
        Assert.Equal(2, EngineHost.Find("Shop").GetComponent<Ralvirex.UI.ShopView>().Model.toggles.Value);
        GameHost.Click("Shop/Back");
        GameHost.Click("Revive/Revive", 2f);
        Assert.Equal(1, PlayerInfo.Instance.love);
        Assert.Equal(20, GameModel.Instance.Score);
        Assert.Equal(1, GameModel.Instance.CurrentWaveAmount);     // the failed wave is played again
        Assert.True(Pending().Count >= 3);

        MissWall(Pending().Count);
        EngineHost.RunFor(8f);           // the 5 s countdown runs out
        Assert.NotNull(EngineHost.Find("Settle"));
        Assert.Equal(0, GameModel.Instance.CurrentWaveAmount);
        GameHost.NoErrors();
    }

    // ---------------- 5. pose hint ----------------

    [Fact]
    public void ThePoseHintShowsTheCorrectChoiceAndAClickPlaysIt()
    {
        Start("Chapter1");
        int want = Pending()[0].id;
        Transform hint = EngineHost.Find("ActionsIndicate").transform;
        string[] choices = Enumerable.Range(0, 4).Select(i => hint.GetChild(i).GetComponent<MeshRenderer>().materials[1].mainTexture.name).ToArray();
        Assert.Equal(4, choices.Distinct().Count());
        int k = System.Array.IndexOf(choices, want.ToString());
        Assert.True(k >= 0);
        Assert.StartsWith("action_indicate_0", State("ActionsIndicate"));
        EngineHost.Touch("ActionsIndicate/Choice" + (k + 1));
        EngineHost.RunFor(0.2f);
        Assert.Equal(want, CharacterBaseController.currentId);
        EngineHost.Release();
        EngineHost.RunFor(4f);
        Assert.Equal(10, GameModel.Instance.Score);
        Assert.Equal(5, Pending().Count);
        GameHost.NoErrors();
    }

    // ---------------- 6. NPC reactions ----------------

    [Fact]
    public void NpcsCheerAPassAndRegretADeathThroughTheOneHub()
    {
        Boot();
        Assert.Equal("off", State("Map(Clone)/Lamp"));          // the lobby stops the lamp and the shark
        Assert.Equal("off", State("Map(Clone)/Shark"));
        GameHost.Click("Adventure");
        GameHost.Click("Chapter1", 3.5f);
        Assert.Equal("stand", State("Map(Clone)/Shark"));       // the run starts the shark
        Play(10f, () => GameModel.Instance.Score == 10);
        EngineHost.RunFor(0.3f);
        Assert.Equal("cheer", State("Map(Clone)/DJ"));
        Assert.Equal("cheer", State("Map(Clone)/Viewer"));
        Assert.Equal("stand", State("Map(Clone)/Lamp"));
        Assert.Equal(1, EngineHost.Find("Map(Clone)/Lamp/EffectBind").transform.childCount);
        MissWall(Pending().Count - 1, 0.3f);
        Assert.Equal("regret", State("Map(Clone)/DJ"));
        MessageCenter<object>.Instance.Publisher(MessageType.PlayNPCAni_Viewer.ToString(), null, NPCAnimationType.cheer);
        Assert.Equal("cheer", State("Map(Clone)/Viewer"));
    }

    // ---------------- rules ----------------

    [Fact]
    public void AScoreCrossingTheIntervalArmsTheBonusSceneOnce()
    {
        GameHost.Boot();
        GameModel m = GameModel.Instance;
        Assert.Equal(100, m.AwardPointScore);
        m.Score = 95;
        Assert.Equal(ScenesType.None, m.EnterAwardScene);
        m.Score = 105;                  // passes 100
        Assert.Equal(ScenesType.Scene1Point, m.EnterAwardScene);
        m.EnterAwardScene = ScenesType.None;
        m.Score = 120;                  // going down arms nothing
        Assert.Equal(ScenesType.None, m.EnterAwardScene);
        m.Score = 200;
        Assert.Equal(ScenesType.Scene1Point, m.EnterAwardScene);
        m.ResetModel();
        Assert.Equal(ScenesType.None, m.EnterAwardScene);
    }

    [Fact]
    public void LoopGradesWrapAfterTheLast()
    {
        Start("Endless");                               // the advance from grade to grade: the endless run test
        GameModel.Instance.Loop = 2;                    // the last grade ...
        GameModel.Instance.CurrentWaveAmount = 3;       // ... as the running grade (d_loop 1: 3 waves) is over
        Play(40f, () => GameModel.Instance.Loop != 2);
        Assert.Equal(0, GameModel.Instance.Loop);       // after the last grade, the first again
        Assert.Equal(1, GameModel.Instance.CurrentWaveAmount);
        Assert.InRange(Pending().Count, 3, 4);          // d_grade 1: 3 to 4 walls
        GameHost.NoErrors();
    }
}
