/*
 * Drives the booted game through its own clicks and singletons, and checks each platform call by
 * the line it writes to the engine log. BootWithLog installs a fresh writer after Boot returns, so
 * only lines written later are counted, and Count matches whole lines. A purchase takes two steps,
 * Payment.Pay and then a PayResult message to the Payment object. The tests can therefore check
 * the state between the request and the grant.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LorveRo;
using Ralvirex;
using UnityEngine;
using Xunit;

/// <summary>Platform services (issue 7): ads, billing, achievements, share, follow, analytics,
/// vibration, the ad test screen and the scene decorations, through the game's own classes.</summary>
public class PlatformTests
{
    private const string Interstitial = "YOUR_VUNGLE_INTERSTITIAL_PLACEMENT_ID";

    /// <summary>Boots the game, then captures the log from here on.</summary>
    private static StringWriter BootWithLog(string scene = "Main", float seconds = 8f, string save = null)
    {
        GameHost.Boot(scene, seconds, save);
        StringWriter log = new StringWriter();
        // The log is replaced only after Boot, so lines written while booting never reach the
        // counts.
        EngineHost.LogOutput = log;
        return log;
    }

    private static int Count(StringWriter log, string text)
    {
        // Counts lines, not occurrences. Two matches on one line count once, and a line that only
        // contains the text also counts.
        return log.ToString().Split('\n').Count(l => l.Contains(text));
    }

    /// <summary>A purchase asked for, then the store's answer by method name on the Payment object.</summary>
    private static void Buy(string product)
    {
        Payment.Pay(product, 6);
        // SendMessage calls PayResult by name with the product id, as the store's answer would.
        // Without it the purchase stays unpaid, as the billing test shows.
        Object.FindObjectOfType<Payment>().gameObject.SendMessage("PayResult", product);
    }

    [Fact]
    public void AdsBootPlayableAndRewardedAdsGiveTheirReward()
    {
        StringWriter log = BootWithLog();
        Assert.True(Singleton<AdShow>.Instance.InterstitialIsReady());
        Assert.True(Singleton<AdShow>.Instance.RewardIsReady());

        // The shop's free hearts: a rewarded ad, its reward, and the placement loaded again 0.5 s later.
        int love = PlayerInfo.Instance.love;
        GameHost.Click("Shop", 1f);
        GameHost.Click("HeartTab", 1f);
        GameHost.Click("GetHearts", 0.1f);
        Assert.Equal(1, Count(log, "Vungle.playAd YOUR_VUNGLE_REWARD_PLACEMENT_ID"));
        Assert.True(PlayerInfo.Instance.love > love);
        Assert.False(Singleton<AdShow>.Instance.RewardIsReady());
        // The reward placement is not ready just after it plays. 0.6 s is just past the 0.5 s
        // reload delay.
        EngineHost.RunFor(0.6f);
        Assert.True(Singleton<AdShow>.Instance.RewardIsReady());
        GameHost.NoErrors();
    }

    [Fact]
    public void DeathPlaysTheInterstitialOneTimeInThreeUntilAdsAreRemoved()
    {
        StringWriter log = BootWithLog();
        GameHost.Click("Endless", 1f);
        Ralvirex.CharacterController hero = Object.FindObjectOfType<Ralvirex.CharacterController>();
        Assert.NotNull(hero);
        // PlayAd is private, so it is reached by reflection. Its bool result says whether an
        // interstitial was shown.
        MethodInfo playAd = typeof(Ralvirex.CharacterController).GetMethod("PlayAd", BindingFlags.Instance | BindingFlags.NonPublic);
        // Seed 3 makes the 60 draws repeatable. The range 8 to 35 leaves room on both sides of the
        // 20 that one in three would give.
        Random.InitState(3);
        int played = 0;
        for (int i = 0; i < 60; i++)
        {
            // Requesting before each try keeps an interstitial loaded, so only the one-in-three
            // rule decides.
            Singleton<AdShow>.Instance.InsterstitialRequest();
            if ((bool)playAd.Invoke(hero, null)) played++;
        }
        Assert.InRange(played, 8, 35);
        // The log count must equal the number of true results, so every shown ad was logged and
        // nothing else was.
        Assert.Equal(played, Count(log, "Vungle.playAd " + Interstitial));
        EngineHost.RunFor(0.1f);
        Assert.NotNull(EngineHost.Find("Revive"));

        // The "RemoveAd" product bought from Settings: saved, the remove-ad entries hidden, no more interstitials.
        Singleton<LorveRo.UI.UIManager>.Instance.ShowUI(LorveRo.UI.UIModule.Setting);
        EngineHost.RunFor(0.2f);
        Assert.NotNull(EngineHost.Find("Setting/PopUpAd"));
        Buy("ralvirex_400001");
        EngineHost.RunFor(0.2f);
        Assert.Equal(1, PlayerInfo.Instance.RemoveAdFlag);
        for (int i = 0; i < 30; i++)
        {
            Singleton<AdShow>.Instance.InsterstitialRequest();
            Assert.False((bool)playAd.Invoke(hero, null));
        }
        // The count is still the earlier total, so none of the 30 tries after the purchase played
        // an interstitial.
        Assert.Equal(played, Count(log, "Vungle.playAd " + Interstitial));
        Assert.NotNull(EngineHost.Find("Setting/Restore"));
        Assert.Null(EngineHost.Find("Setting/PopUpAd"));
    }

    [Fact]
    public void BillingIsUnpaidUntilTheStoreSendsPayResult()
    {
        StringWriter log = BootWithLog();
        int love = PlayerInfo.Instance.love;
        // With no store price, GetPrice returns the default passed as its second argument.
        Assert.Equal("6", Payment.GetPrice("ralvirex_300002", "6"));
        Payment.Pay("ralvirex_300002", 6);
        EngineHost.RunFor(0.5f);
        Assert.Equal(1, Count(log, "pay(ralvirex_300002)"));
        // Pay alone only logs the request; love stays unchanged until PayResult.
        Assert.Equal(love, PlayerInfo.Instance.love);

        // Settings "Restore": the purchase list is asked for and nothing is restored.
        GameHost.Click("Setting");
        GameHost.Click("Restore");
        Assert.Equal(1, Count(log, "GetPurchaseList()"));
        Assert.NotNull(EngineHost.Find("Tips"));
        Assert.Equal(love, PlayerInfo.Instance.love);

        // The store's answer by method name on the Payment object: granted, reported to Umeng and TalkingData.
        Object.FindObjectOfType<Payment>().gameObject.SendMessage("PayResult", "ralvirex_300002");
        // Love rises by 20 only on PayResult, not on Pay or Restore.
        Assert.Equal(love + 20, PlayerInfo.Instance.love);
        Assert.Equal(1, Count(log, "GA.Pay 6 Source21 ralvirex_300002 1 6"));
        Assert.Equal(1, Count(log, "TalkingDataGA.OnEvent 成功购买20爱心"));
        GameHost.NoErrors();
    }

    // A skin product is granted once, with one more power limit.
    [Fact]
    public void PayResultGrantsASkinOnce()
    {
        GameHost.Boot(seconds: 1f);
        PlayerInfo p = PlayerInfo.Instance;
        int limit = p.powerLimit;
        Assert.False(p.SkinIsHave(1002));
        Buy("ralvirex_500101");
        // The second purchase of the same skin must not raise the power limit again, which the
        // limit + 1 check holds.
        Buy("ralvirex_500101");
        Assert.True(p.SkinIsHave(1002));
        Assert.Equal(limit + 1, p.powerLimit);
        GameHost.NoErrors();
    }

    [Fact]
    public void AchievementsAndLeaderboardReachSocialAndTheActivity()
    {
        StringWriter log = BootWithLog();
        GameHost.Click("Achieve");
        // Opening achievements authenticates with Social once, then shows the achievements UI.
        Assert.Equal(1, Count(log, "[Social] Authenticate()"));
        Assert.Equal(1, Count(log, "[Social] ShowAchievementsUI()"));
        GameHost.Click("Ranking");
        Assert.Equal(1, Count(log, "currentActivity.showLeaderboard()"));

        // An endless run's results with a score over 1000 report both score achievements.
        GameHost.Click("Endless", 1f);
        // The score is set directly instead of being earned. Showing Settle then runs its
        // achievement checks.
        GameModel.Instance.Score = 1200;
        Singleton<LorveRo.UI.UIManager>.Instance.ShowUI(LorveRo.UI.UIModule.Settle);
        Assert.Equal(1, Count(log, "[Social] ReportProgress(GOOGLE_ACHIEVEMENT_ENDLESS_500, 100)"));
        Assert.Equal(1, Count(log, "[Social] ReportProgress(GOOGLE_ACHIEVEMENT_ENDLESS_1000, 100)"));
        // The skin collection unlocks at seven skins, counted in the second argument.
        AchieveBoard.SkinCollectAchieve(1, 6);
        // Six skins are one short of the threshold, so no report line appears.
        Assert.Equal(0, Count(log, "GOOGLE_ACHIEVEMENT_SKIN_COLLECT"));
        AchieveBoard.SkinCollectAchieve(1, 7);
        Assert.Equal(1, Count(log, "[Social] ReportProgress(GOOGLE_ACHIEVEMENT_SKIN_COLLECT, 100)"));
        GameHost.NoErrors();
    }

    [Fact]
    public void SettleSharesThePngAndFollowsOnWeibo()
    {
        string save = GameHost.NewSaveDir();
        StringWriter log = BootWithLog(save: save);
        GameHost.Click("Endless");
        // With no input the hero dies. This polls in 0.5 s steps, for up to 30 s, until the Revive
        // screen's Settle button exists.
        for (int i = 0; i < 60 && EngineHost.Find("Revive/Settle") == null; i++) EngineHost.RunFor(0.5f);
        GameHost.Click("Revive/Settle", 1f);
        Assert.NotNull(EngineHost.Find("Settle"));
        GameHost.Click("Settle/Share", 0.5f);
        string png = Path.Combine(save, "IxveTia.png");
        Assert.True(File.Exists(png) && new FileInfo(png).Length > 0);
        // The trailing comma and space tie the match to the PNG path as the first argument, with
        // the save directory in front.
        Assert.Equal(1, Count(log, "ShareImage(" + save + "/IxveTia.png, "));
        Assert.NotNull(EngineHost.Find("Share/Endless"));
        GameHost.Click("Share/Close");
        Assert.Null(EngineHost.Find("Share/Endless"));

        GameHost.Click("Settle/Follow");
        Assert.Equal(1, Count(log, "currentActivity.WeiBoUrl()"));
        GameHost.Click("Settle/Ranking");
        Assert.Equal(1, Count(log, "currentActivity.showLeaderboard()"));
    }

    [Fact]
    public void AnalyticsReportEventsPauseResumeAndQuit()
    {
        StringWriter log = BootWithLog();
        Singleton<TDEvent>.Instance.AddEvent("e1", new Dictionary<string, object> { { "k", 5 } });
        Assert.Equal(1, Count(log, "TalkingDataGA.OnEvent e1 k=5"));
        GameHost.Click("Setting");
        Assert.Equal(1, Count(log, "TalkingDataGA.OnEvent 点击进入设置（主界面）"));

        // Pause, resume and quit are each expected to reach analytics exactly once.
        EngineHost.Pause(true);
        EngineHost.Pause(false);
        EngineHost.Quit();
        Assert.Equal(1, Count(log, "Analytics.onPause"));
        Assert.Equal(1, Count(log, "Analytics.onResume"));
        Assert.Equal(1, Count(log, "Analytics.onKillProcess"));
    }

    [Fact]
    public void VibrationFollowsTheSettingsSwitch()
    {
        StringWriter log = BootWithLog();
        PlatformInterface.PlayVibrate(100, 0.5f);
        Assert.Equal(1, Count(log, "[Handheld] Vibrate()"));
        GameHost.Click("Setting");
        GameHost.Click("Setting/Vibrate");
        // One click on the switch turns vibration off, stored as 0.
        Assert.Equal(0, PlayerInfo.Instance.vibrateSwitch);
        PlatformInterface.PlayVibrate(100, 0.5f);
        // The count stays at 1, because with the switch off PlayVibrate no longer reaches
        // Handheld.
        Assert.Equal(1, Count(log, "[Handheld] Vibrate()"));
    }

    [Fact]
    public void AdTestScreenRunsVungle()
    {
        StringWriter log = BootWithLog("ADTest", 0.5f);
        GameHost.Click("Platforms/Vungle");
        Assert.Equal("Start Test platform : Vungle ", EngineHost.Find("ADShow/Status").GetComponent<UnityEngine.UI.Text>().text);
        GameHost.Click("ADShow/Initialize");
        Assert.Equal(1, Count(log, "Vungle.init YOUR_VUNGLE_APP_ID"));
        GameHost.Click("ADShow/LoadReward");
        GameHost.Click("ADShow/PlayReward");
        // A completed rewarded view shows up as this log line.
        Assert.Equal(1, Count(log, "is completed view:True"));
        GameHost.Click("ADShow/Back");
        Assert.NotNull(EngineHost.Find("Platforms/Vungle"));
        // A network without an integration here: its buttons do nothing.
        GameHost.Click("Platforms/AdMob");
        GameHost.Click("ADShow/Initialize");
        GameHost.Click("ADShow/LoadReward");
        GameHost.NoErrors();
    }

    [Fact]
    public void ScenesHoldTheDecorations()
    {
        GameHost.Boot();
        Assert.NotNull(Object.FindObjectOfType<UmengManager>());
        Assert.NotNull(Object.FindObjectOfType<RALVIREX.CamerAdaptation>());
        MC_AutoRotate ball = Object.FindObjectOfType<MC_AutoRotate>();
        // The rotation is read before and after one second of frames to show the ball keeps
        // turning.
        Quaternion before = ball.transform.rotation;
        EngineHost.RunFor(1f);
        Assert.NotEqual(before, ball.transform.rotation);
    }
}
