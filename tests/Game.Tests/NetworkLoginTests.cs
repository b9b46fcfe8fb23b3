using System;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Xunit;

public static class NetworkTestSetup
{
    // No test may reach the server address the game names: point NetworkManager at this machine.
    [ModuleInitializer]
    public static void PointAtLoopback()
    {
        if (Environment.GetEnvironmentVariable("GAME_SERVER_HOST") == null)
        {
            Environment.SetEnvironmentVariable("GAME_SERVER_HOST", "127.0.0.1");
        }
    }
}

public class NetworkLoginTests
{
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
    public void UnreachableServerReportsHostUnreachable()
    {
        TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
        closed.Start();
        int port = ((IPEndPoint)closed.LocalEndpoint).Port;
        closed.Stop();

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
