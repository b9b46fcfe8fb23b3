using UnityEngine;

public class NetworkManager
{
    private static NetworkManager _instance;

    private NetworkProcessor ANetworkProcessor;
    private HashProcessor AHashProcessor;
    private SprotoProcessor ASprotoProcessor;

    private NetworkAdaptor Adaptor;

    public NetworkManager()
    {
        Adaptor = new NetworkAdaptor();

        ANetworkProcessor = new NetworkProcessor();
        AHashProcessor = new HashProcessor();
        ASprotoProcessor = new SprotoProcessor();

        _Client = new NetworkClient(
            ANetworkProcessor, AHashProcessor, ASprotoProcessor, Adaptor);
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
    // GAME_SERVER_HOST / GAME_SERVER_PORT (environment) point the client at another server.
    private string LoginHostName = System.Environment.GetEnvironmentVariable("GAME_SERVER_HOST") ?? "192.168.10.233";
    private int LoginHostPort = int.Parse(System.Environment.GetEnvironmentVariable("GAME_SERVER_PORT") ?? "5190");

    public void ConnectServer()
    {
        _Client.ConnectServer(LoginHostName , LoginHostPort);
    }
}
