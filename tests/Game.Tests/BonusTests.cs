using System;
using LorveRo.Message;
using Ralvirex;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The bonus rounds (Scene1Point, Scene1Gold) and the second lobby map (issue 6).</summary>
public class BonusTests
{
    static string Scene { get { return SceneManager.GetActiveScene().name; } }

    /// <summary>Runs frames until the condition holds (at most the given seconds).</summary>
    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) EngineHost.RunFor(0.1f);
        return done();
    }

    /// <summary>The poses shown on the endless sticks 2, 4, 6, 8.</summary>
    static string Sticks()
    {
        return string.Join(",", Array.ConvertAll(new[] { 2, 4, 6, 8 },
            n => EngineHost.Find("Stick" + n).GetComponent<MeshRenderer>().materials[1].mainTexture.name));
    }

    /// <summary>Starts an endless run and arms the score round as a wall passed at the interval does.
    /// Returns the run's poses.</summary>
    static string EndlessAtTheInterval()
    {
        GameHost.Click("Endless", 1f);
        string sticks = Sticks();
        GameModel.Instance.Score = GameModel.Instance.AwardPointScore - 10;
        GameModel.Instance.Score += 10;
        Assert.True(RunUntil(() => Scene == "Scene1Point", 20f), "no score round, scene " + Scene);
        return sticks;
    }

    /// <summary>Runs the score round to its end; with a pose the player holds each wave's asked pose.
    /// Returns how many times the round ended.</summary>
    static int PlayScoreRound(bool pose)
    {
        int ends = 0;
        MessageHandle ask = (s, a) =>
        {
            int i = GameModel.Instance.EndlessSkins.IndexOf(((ActionsData)a).id);
            if (pose) EngineHost.Touch("Stick" + (i * 2 + 2));   // endless poses sit on sticks 2, 4, 6, 8
        };
        MessageHandle end = (s, a) => ends++;
        MessageCenter<object>.Instance.SubScription("CorrectId", ask);
        MessageCenter<object>.Instance.SubScription(MessageType.TransitionsStandEffectDestroy.ToString(), end);
        string lobby = GameModel.Instance.MainScene.ToString();
        Assert.True(RunUntil(() => Scene == lobby, 60f), "no way back to " + lobby + ", scene " + Scene);
        EngineHost.Release();
        MessageCenter<object>.Instance.UnSubScription("CorrectId", ask);
        MessageCenter<object>.Instance.UnSubScription(MessageType.TransitionsStandEffectDestroy.ToString(), end);
        return ends;
    }

    [Fact]
    public void ScoreRoundFromAnEndlessRunOnScene2MapAddsItsTotalAndTheRunGoesOn()
    {
        UnityEngine.Random.InitState(6);
        GameHost.Boot();
        EngineHost.Drag(-400);                        // to the other map: the run returns to its lobby scene
        Assert.Equal(ScenesType.Scenes_2, GameModel.Instance.MainScene);
        string sticks = EndlessAtTheInterval();
        Assert.Equal(sticks, Sticks());                // the round asks for the run's poses
        float entered = Time.time;
        int before = GameModel.Instance.Score;

        Assert.Equal(1, PlayScoreRound(true));
        Assert.Equal("Scenes_2", Scene);
        int gained = GameModel.Instance.Score - before;
        Assert.True(gained > 0 && gained % 10 == 0, "gained " + gained);
        // The time spent in the round is taken out of the endless game time.
        Assert.InRange(GameModel.Instance.ResuseTime - GameModel.Instance.PauseTime, Time.time - entered - 0.5f, Time.time - entered + 0.1f);

        EngineHost.RunFor(3f);                         // the run goes on from the kept score
        Assert.NotNull(EngineHost.Find("LoopGrade"));
        Assert.Null(EngineHost.Find("MainInterface"));
        Assert.True(GameModel.Instance.Score >= before + gained);
        Assert.Equal(sticks, Sticks());
        GameHost.NoErrors();
    }

    [Fact]
    public void AMissEndsTheScoreRoundOnceWithNoScore()
    {
        UnityEngine.Random.InitState(1);
        GameHost.Boot();
        EndlessAtTheInterval();
        int before = GameModel.Instance.Score;
        Assert.Equal(1, PlayScoreRound(false));
        Assert.Equal(before, GameModel.Instance.Score);
        GameHost.NoErrors();
    }

    [Fact]
    public void GoldRoundStartedByNameAddsItsGoldAndGoesToTheLobby()
    {
        GameHost.Boot("Scene1Gold", 1f);
        Assert.NotNull(EngineHost.Find("Hero").GetComponentInChildren<Ralvirex.GoldAward.GoldCharacterController>());
        int gold = PlayerInfo.Instance.gold;
        Assert.True(RunUntil(() => Scene != "Scene1Gold", 60f), "the gold round did not end");
        Assert.Equal("SceneMain", Scene);
        Assert.True(PlayerInfo.Instance.gold > gold, PlayerInfo.Instance.gold + " <= " + gold);
        // The round ran from the boot (time 0) to the load of the lobby.
        Assert.InRange(GameModel.Instance.ResuseTime - GameModel.Instance.PauseTime, Time.time - 0.5f, Time.time);
        GameHost.NoErrors();
    }

    [Fact]
    public void BonusWavesWhoseWallsEndBeforeTheNextComesEndOnceAfterTheirLastWave()
    {
        int hits = 0;
        MessageHandle hit = (s, a) => hits++;
        UnityEngine.Random.InitState(1);
        GameHost.Boot();
        EndlessAtTheInterval();
        Config.d_checkpoint point = Config.csv_table.instance().get_info<Config.d_checkpoint>(1001);
        point.wall_num = "2|2";
        point.score_up = "1";                       // 60 more points: no second round at 200
        point.duration = 2.5f;                      // a wall's run is 2 s
        MessageCenter<object>.Instance.SubScription("Addition", hit);
        Assert.Equal(1, PlayScoreRound(true));
        Assert.Equal(6, hits);                      // three waves of two walls
        GameHost.NoErrors();

        hits = 0;
        GameHost.Boot("Scene1Gold", 1f);
        Config.d_checkpoint gold = Config.csv_table.instance().get_info<Config.d_checkpoint>(0);
        gold.gold_up = "1";                         // 5 gold a robber
        gold.duration = 2f;                         // a robber's run is 1.6 s
        MessageCenter<object>.Instance.SubScription("Addition", hit);
        int before = PlayerInfo.Instance.gold;
        Assert.True(RunUntil(() => Scene != "Scene1Gold", 60f), "the gold round did not end");
        Assert.InRange(hits, 9, 15);                // three waves of three to five robbers
        Assert.Equal(before + 5 * hits, PlayerInfo.Instance.gold);
        GameHost.NoErrors();
    }

    [Fact]
    public void ASwipeInEitherLobbySwapsTheMapAndTheLight()
    {
        Color main = new Color(255 / 255f, 155 / 255f, 150 / 255f), second = new Color(172 / 255f, 178 / 255f, 244 / 255f);
        string save = GameHost.NewSaveDir();
        foreach (string lobby in new[] { "SceneMain", "Scenes_2" })
        {
            GameHost.Boot(saveDir: save);              // the boot alternates the two lobby scenes
            Assert.Equal(lobby, Scene);
            bool onMain = lobby == "SceneMain";
            Assert.NotNull(EngineHost.Find(onMain ? "Map(Clone)" : "Scene2Map(Clone)"));

            EngineHost.Drag(200);                      // shorter than a quarter of the screen: nothing
            EngineHost.RunFor(0.35f);
            EngineHost.Drag(200);                      // again within half a second of the release: nothing
            EngineHost.RunFor(1f);
            Assert.Equal(lobby, GameModel.Instance.MainScene.ToString());

            EngineHost.Drag(-400);
            EngineHost.RunFor(1f);
            Assert.Equal(onMain ? ScenesType.Scenes_2 : ScenesType.SceneMain, GameModel.Instance.MainScene);
            Assert.NotNull(EngineHost.Find(onMain ? "Scene2Map(Clone)" : "Map(Clone)"));
            Assert.Null(EngineHost.Find(onMain ? "Map(Clone)" : "Scene2Map(Clone)"));
            Assert.Equal(onMain ? second : main, EngineHost.Find("Light1").GetComponent<Light>().color);
            Assert.Equal(onMain, EngineHost.Find("Light2") != null);

            EngineHost.Drag(400);                      // and back
            EngineHost.RunFor(1f);
            Assert.Equal(lobby, GameModel.Instance.MainScene.ToString());
            Assert.NotNull(EngineHost.Find(onMain ? "Map(Clone)" : "Scene2Map(Clone)"));
            GameHost.NoErrors();
            EngineHost.Quit();
        }
    }
}
