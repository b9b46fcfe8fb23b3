using System;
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

    private static void Pump(NetworkClient client, Func<bool> done, Action each = null)
    {
        DateTime end = DateTime.Now.AddSeconds(10);
        while (!done() && DateTime.Now < end)
        {
            client.DispatchMessage();
            if (each != null) each();
            Thread.Sleep(2);
        }
    }

    [Fact]
    public void LoginThenAdChannelFromTheServer()
    {
        GameServer server = new GameServer { ChannelId = 6, AppId = "app-7", Interstitial = "int-7", Rewarded = "rew-7", Reserved = "res-7" };
        int port = server.Start(0);
        NetworkAdaptor adaptor;
        NetworkClient client = NewClient(out adaptor);
        try
        {
            SprotoType.Advertisement.response answer = null;
            NetworkException error = null;
            client.RegisterResponse("Advertisement", rpc => answer = (SprotoType.Advertisement.response)rpc.responseObj);
            client.RegisterException(e => error = e);
            client.ConnectServer("127.0.0.1", port);
            client.Authenticate();
            bool sent = false;
            Pump(client, () => answer != null || error != null, () =>
            {
                if (client.Authenticated && !sent)
                {
                    sent = true;
                    client.AdRequest(11, "device-1", 0);
                }
            });

            Assert.Null(error);
            Assert.True(client.Authenticated);
            Assert.NotNull(answer);
            Assert.Equal(1, answer.error);
            Assert.Equal(6, answer.channel.id);
            Assert.Equal("app-7", answer.channel.appid);
            Assert.Equal("int-7", answer.channel.interstitial);
            Assert.Equal("rew-7", answer.channel.rewarded);
            Assert.Equal("res-7", answer.channel.reserved);
        }
        finally
        {
            client.DisconnectServer();
            adaptor.Destroy();
            server.Stop();
        }
    }

    [Fact]
    public void BootTakesTheAdChannelFromTheServerAndSavesIt()
    {
        GameServer server = new GameServer { ChannelId = 6, AppId = "app-9", Interstitial = "int-9", Rewarded = "rew-9" };
        string closed = Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", server.Start(0).ToString());
        try
        {
            GameHost.Boot(seconds: 0);
            for (int i = 0; i < 2000 && PlayerPrefs.GetInt("ADChannel", 0) == 0; i++)
            {
                EngineHost.Frame();
                Thread.Sleep(2);
            }
            Assert.Equal(6, PlayerPrefs.GetInt("ADChannel", 0));
            Assert.Equal("app-9", PlayerPrefs.GetString("AppID"));
            Assert.Equal("rew-9", PlayerPrefs.GetString("Reward"));
            EngineHost.Quit();
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_PORT", closed);
            server.Stop();
        }
    }

    [Fact]
    public void UnreachableServerReportsHostUnreachable()
    {
        int port = ClosedPort();
        NetworkAdaptor adaptor;
        NetworkClient client = NewClient(out adaptor);
        NetworkException error = null;
        client.RegisterException(e => error = e);
        client.ConnectServer("127.0.0.1", port);
        client.Authenticate();
        Pump(client, () => error != null);
        adaptor.Destroy();

        Assert.NotNull(error);
        Assert.Equal((int)NetworkErrors.Error_Host_Unreachable, error.ErrorNo);
        Assert.False(client.Authenticated);
    }

    [Fact]
    public void RemoteCloseIsReported()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;

        NetworkAdaptor adaptor;
        NetworkClient client = NewClient(out adaptor);
        NetworkException error = null;
        client.RegisterException(e => error = e);
        client.ConnectServer("127.0.0.1", port);
        listener.AcceptTcpClient().Close();
        Pump(client, () => error != null);
        adaptor.Destroy();
        listener.Stop();

        Assert.NotNull(error);
        Assert.Equal((int)NetworkErrors.Error_Remote_Host_Closed, error.ErrorNo);
    }
}
