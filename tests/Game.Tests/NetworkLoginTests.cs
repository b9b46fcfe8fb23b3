using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

public static class NetworkTestSetup
{
    // No test reaches an address the game names: the game server setting points at a closed port of
    // this machine (a test that wants the server starts it), and InternetTime's request goes through
    // the stand-in's time answer.
    [ModuleInitializer]
    public static void PointAtLoopback()
    {
        Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", NetworkLoginTests.ClosedPort().ToString());
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + new GameServer().StartHttp(0));
    }
}

public class NetworkLoginTests
{
    public static int ClosedPort()
    {
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();
        return port;
    }

    private static NetworkClient NewClient(out NetworkAdaptor adaptor)
    {
        adaptor = new NetworkAdaptor();
        return new NetworkClient(new NetworkProcessor(), new HashProcessor(), new SprotoProcessor(), adaptor);
    }

    private static void Pump(NetworkClient client, Func<bool> done)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            client.DispatchMessage();
            Thread.Sleep(2);
        }
    }

    /// <summary>Boots the game and runs frames (letting real time pass) until done() holds; returns the log.</summary>
    private static string BootUntil(Func<string, bool> done)
    {
        GameHost.Boot(seconds: 0);
        // The network's worker thread logs too: writes lock the synchronized writer, and so does each read.
        StringWriter text = new StringWriter();
        TextWriter log = TextWriter.Synchronized(text);
        EngineHost.LogOutput = log;
        Func<string> read = () => { lock (log) return text.ToString(); };
        // Ends on the condition; the real-time limit is far above the normal time (under a second), for a loaded machine.
        // Each frame takes its real time (30 fps), as on a device, so that the web's answer comes before the boot
        // scene's loading is over and InternetTime is gone with it.
        DateTime end = DateTime.Now.AddSeconds(30);
        while (!done(read()) && DateTime.Now < end)
        {
            EngineHost.Frame();
            Thread.Sleep(33);
        }
        return read();
    }

    // The boot's AdvertisementManage logs in to the stand-in server on loopback (challenge, DH handshake,
    // HMAC verify, then DES frames), asks for the ad channel, applies and saves it; InternetTime's request
    // reaches the stand-in's time answer through the HTTP proxy setting.
    [Fact]
    public void BootLogsInTakesTheAdChannelFromTheServerAndSavesIt()
    {
        GameServer server = new GameServer { ChannelId = 6, AppId = "app-9", Interstitial = "int-9", Rewarded = "rew-9", Reserved = "res-9" };
        string closed = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server.Start(0).ToString());
        try
        {
            string log = BootUntil(l => PlayerPrefs.GetInt("ADChannel", 0) != 0 && l.Contains("year = "));
            Assert.True(NetworkManager.Instance.Client.Authenticated);
            Assert.Equal(6, PlayerPrefs.GetInt("ADChannel", 0));
            Assert.Equal("app-9", PlayerPrefs.GetString("AppID"));
            Assert.Equal("int-9", PlayerPrefs.GetString("Interstitial"));
            Assert.Equal("rew-9", PlayerPrefs.GetString("Reward"));
            Assert.Equal("res-9", PlayerPrefs.GetString("Reserved"));
            Assert.Contains("Vungle.init app-9", log);
            // The server's channel replaces the built-in integration: its interstitial is loaded and a
            // rewarded ad gives its reward once.
            EngineHost.RunFor(0.1f);
            LorveRo.AdShow ads = LorveRo.Singleton<LorveRo.AdShow>.Instance;
            Assert.True(ads.InterstitialIsReady());
            int rewards = 0;
            ads.SetRewardCallBack(count => rewards += count);
            ads.RewardPlay();
            Assert.Equal(1, rewards);
            Assert.Contains("year = " + DateTime.Now.Year + ", month = " + DateTime.Now.Month + ",", log);
            GameHost.NoErrors();
            EngineHost.Quit();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_PORT", closed);
            server.Stop();
        }
    }

    // Without the server the boot gets the network error and goes on with the built-in channel.
    [Fact]
    public void BootWithoutTheServerKeepsTheBuiltInChannel()
    {
        string log = BootUntil(l => l.Contains("update ad channel failed"));
        Assert.Contains("update ad channel failed. network error:Error_Host_Unreachable", log);
        Assert.False(NetworkManager.Instance.Client.Authenticated);
        Assert.Equal(0, PlayerPrefs.GetInt("ADChannel", 0));
        EngineHost.RunFor(1f);
        Assert.True(LorveRo.Singleton<LorveRo.AdShow>.Instance.RewardIsReady());
        GameHost.NoErrors();
        EngineHost.Quit();
    }

    private class ThrowsWhenClosed : IPostReceive
    {
        public NetworkAdaptor Adaptor;

        Argument IPostReceive.Process(Argument arg)
        {
            if (Adaptor.IsNetworkConnected(0)) return null;
            throw new InvalidOperationException("bad message");
        }
    }

    // The close is reported also when it leaves bytes unread (the start of a message), and when a
    // receive processor throws on them.
    [Theory]
    [InlineData(0, false)]
    [InlineData(3, false)]
    [InlineData(3, true)]
    public void RemoteCloseIsReported(int unread, bool throwing)
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;

        NetworkAdaptor adaptor;
        NetworkClient client = NewClient(out adaptor);
        NetworkException error = null;
        client.RegisterException(e => error = e);
        client.ConnectServer("127.0.0.1", port);
        // The adaptor's first socket is the client's.
        if (throwing) adaptor.RegisterPostReceive(0, new ThrowsWhenClosed { Adaptor = adaptor });
        using (TcpClient remote = listener.AcceptTcpClient()) remote.GetStream().Write(new byte[] { 0, 5, 1 }, 0, unread);
        Pump(client, () => error != null);
        adaptor.Destroy();
        listener.Stop();

        Assert.NotNull(error);
        Assert.Equal((int)NetworkErrors.Error_Remote_Host_Closed, error.ErrorNo);
    }
}
