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

    static void NoErrors() { Assert.True(EngineHost.Errors.Count == 0, string.Join("\n", EngineHost.Errors)); }

    /// <summary>Runs frames until the condition holds (at most the given seconds).</summary>
    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) EngineHost.RunFor(0.1f);
        return done();
    }

    [Fact]
    public void EndlessScoreCrossingTheIntervalPlaysTheScoreRoundAndResumesTheRun()
    {
        GameHost.Boot();
        string lobby = Scene;
        GameHost.Click("Endless", 1f);
        GameModel.Instance.Score = GameModel.Instance.AwardPointScore - 10;
        GameModel.Instance.Score += 10;
        Assert.Equal(ScenesType.Scene1Point, GameModel.Instance.EnterAwardScene);

        // Hold the pose each wave asks for (the stick showing it: 2, 4, 6, 8 in endless mode).
        int walls = 0;
        MessageHandle pose = (s, a) =>
        {
            int i = GameModel.Instance.EndlessSkins.IndexOf(((ActionsData)a).id);
            EngineHost.Touch("Stick" + (i * 2 + 2));
            if (Scene == "Scene1Point") walls++;
            Console.WriteLine("CorrectId " + Scene + " " + ((ActionsData)a).id + " t=" + Time.time + " score=" + GameModel.Instance.Score);
        };
        MessageCenter<object>.Instance.SubScription("CorrectId", pose);
        Assert.True(RunUntil(() => Scene == "Scene1Point", 20f), "no bonus round, scene " + Scene);
        int before = GameModel.Instance.Score;
        Assert.True(RunUntil(() => Scene == lobby, 60f), "no way back, scene " + Scene);
        MessageCenter<object>.Instance.UnSubScription("CorrectId", pose);
        EngineHost.Release();
        Console.WriteLine(EngineHost.Screen().Substring(0, 300) + " score " + GameModel.Instance.Score + " before " + before);
        Assert.Equal(3, walls);
        Assert.True(GameModel.Instance.Score > before, GameModel.Instance.Score + " <= " + before);
        EngineHost.RunFor(3f);
        Assert.NotNull(EngineHost.Find("LoopGrade"));
        Assert.Null(EngineHost.Find("MainInterface"));
        NoErrors();
    }
}
