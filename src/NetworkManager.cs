/*
 * Builds the network stack once, as a singleton created on first access: one adaptor, the three
 * processors, and a client wired to them. Callers connect, dispatch received messages and reset
 * through it. Destroy disconnects the client before stopping the adaptor's worker thread.
 */
using UnityEngine;

public class NetworkManager
{
    private static NetworkManager _instance;

    private NetworkProcessor ClientNetworkProcessor;
    private HashProcessor ClientHashProcessor;
    private SprotoProcessor ClientSprotoProcessor;

    private NetworkAdaptor Adaptor;

    public NetworkManager()
    {
        Adaptor = new NetworkAdaptor();

        ClientNetworkProcessor = new NetworkProcessor();
        ClientHashProcessor = new HashProcessor();
        ClientSprotoProcessor = new SprotoProcessor();

        _Client = new NetworkClient(
            ClientNetworkProcessor, ClientHashProcessor, ClientSprotoProcessor, Adaptor);
    }

    public static NetworkManager Instance
    {
        get
        {
            if( _instance == null )
            {
                _instance = new NetworkManager();
            }
            return _instance;
        }
    }

    public NetworkClient Client
    {
        get { return _Client; }
    }

    public void DispatchMessage()
    {
        _Client.DispatchMessage();
    }

    public void ResetNetwork()
    {
        _Client.DisconnectServer();
    }

    public void Destroy()
    {
        _Client.DisconnectServer();
        Adaptor.Destroy();
    }

   
    private NetworkClient _Client;
    private string LoginHostName = "192.168.10.233";
    private int LoginHostPort = 5190;

    // The settings GAME_SERVER_HOST / GAME_SERVER_PORT (environment) replace the login server's address.
    public void ConnectServer()
    {
        string host = System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST");
        string port = System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
        // An unset or empty variable falls back to the built-in host or port, and a non-numeric
        // port makes int.Parse throw.
        _Client.ConnectServer(string.IsNullOrEmpty(host) ? LoginHostName : host, string.IsNullOrEmpty(port) ? LoginHostPort : int.Parse(port));
    }
}
