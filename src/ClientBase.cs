using System.Collections.Generic;

/// <summary>
/// A client over one NetworkAdaptor socket. Messages posted on the main thread are queued for the
/// adaptor's worker (the head of the send chain); decoded messages and network errors from the
/// worker are queued back (the tail of the receive chain) and handed out by DispatchMessage on the
/// main thread. Each request name keeps one session, and answers go to the handler of that name.
/// </summary>
public class ClientBase
{
    private class MessageSource : IPreDelivery
    {
        public Queue<Argument> Messages = new Queue<Argument>();

        Argument IPreDelivery.Process(Argument arg)
        {
            lock (Messages)
            {
                if (Messages.Count == 0)
                {
                    return null;
                }
                arg = Messages.Dequeue();
            }
            arg.SendTimeStamp = System.DateTime.Now;
            return arg;
        }
    }

    private class MessageSink : IPostReceive
    {
        public Queue<Argument> Messages = new Queue<Argument>();

        Argument IPostReceive.Process(Argument arg)
        {
            if (arg != null)
            {
                lock (Messages)
                {
                    Messages.Enqueue(arg);
                }
            }
            return arg;
        }
    }

    private NetworkAdaptor Adaptor;
    private NetworkProcessor ClientNetworkProcessor;
    protected HashProcessor ClientHashProcessor;
    private SprotoProcessor ClientSprotoProcessor;
    private MessageSource Source = new MessageSource();
    private MessageSink Sink = new MessageSink();
    private int Sock = -1;

    private Dictionary<string, int> Sessions = new Dictionary<string, int>();
    private Dictionary<int, string> SessionNames = new Dictionary<int, string>();
    private Dictionary<string, DelegateResponse> Handlers = new Dictionary<string, DelegateResponse>();
    private ExceptionHandle ExceptionHandler;
    private Queue<NetworkException> Exceptions = new Queue<NetworkException>();

    protected ClientBase()
    {
    }

    public ClientBase(NetworkProcessor networkProcessor, HashProcessor hashProcessor, SprotoProcessor sprotoProcessor, NetworkAdaptor adaptor)
    {
        ClientNetworkProcessor = networkProcessor;
        ClientHashProcessor = hashProcessor;
        ClientSprotoProcessor = sprotoProcessor;
        Adaptor = adaptor;
    }

    public void ConnectServer(string host, int port)
    {
        Debuger.LogFormat("connect server {0}:{1}", host, port);
        Sock = Adaptor.Start(host, port, OnNetworkException);
    }

    public virtual void DisconnectServer()
    {
        Adaptor.Stop(Sock);
        Sock = -1;
        lock (Source.Messages)
        {
            Source.Messages.Clear();
        }
        lock (Sink.Messages)
        {
            Sink.Messages.Clear();
        }
    }

    /// <summary>
    /// Answers are handed to the handler registered under the request's name (e.g. "Advertisement").
    /// </summary>
    public void RegisterResponse(string name, DelegateResponse handler)
    {
        Handlers[name] = handler;
    }

    public void RegisterException(ExceptionHandle handler)
    {
        ExceptionHandler = handler;
    }

    // Called on the worker thread when the socket is lost or could not connect.
    private void OnNetworkException(NetworkException exp)
    {
        lock (Exceptions)
        {
            Exceptions.Enqueue(exp);
        }
    }

    public void DispatchMessage()
    {
        while (true)
        {
            Argument arg;
            lock (Sink.Messages)
            {
                if (Sink.Messages.Count == 0)
                {
                    break;
                }
                arg = Sink.Messages.Dequeue();
            }
            long? session = arg.SprotoResponse.session;
            Debuger.LogFormat("network message:{0} session:{1}", session != null ? GetNameBySession((int)session.Value) : null, session);
            HandleMessage(arg);
        }
        while (true)
        {
            NetworkException exp;
            lock (Exceptions)
            {
                if (Exceptions.Count == 0)
                {
                    break;
                }
                exp = Exceptions.Dequeue();
            }
            if (ExceptionHandler != null)
            {
                ExceptionHandler(exp);
            }
        }
    }

    protected virtual void HandleMessage(Argument arg)
    {
        var rsp = arg.SprotoResponse;
        string name = rsp.session != null ? GetNameBySession((int)rsp.session.Value) : null;
        DelegateResponse handler;
        if (name != null && Handlers.TryGetValue(name, out handler))
        {
            handler(rsp);
        }
    }

    protected void PostMessge(Argument arg)
    {
        Debuger.LogFormat("network request:{0} session:{1}", GetNameBySession(arg.SprotoSession), arg.SprotoSession);
        lock (Source.Messages)
        {
            Source.Messages.Enqueue(arg);
        }
    }

    protected int GetSessionByName(string name)
    {
        int session;
        if (!Sessions.TryGetValue(name, out session))
        {
            session = Sessions.Count + 1;
            Sessions[name] = session;
            SessionNames[session] = name;
        }
        return session;
    }

    protected string GetNameBySession(int session)
    {
        string name;
        return SessionNames.TryGetValue(session, out name) ? name : null;
    }

    private void RegisterProcessors(bool hash)
    {
        Adaptor.ClearPreDeliveryProcessors(Sock);
        Adaptor.ClearPostReceiveProcessors(Sock);

        Adaptor.RegisterPreDelivery(Sock, Source);
        Adaptor.RegisterPreDelivery(Sock, ClientSprotoProcessor);
        if (hash)
        {
            Adaptor.RegisterPreDelivery(Sock, ClientHashProcessor);
        }
        Adaptor.RegisterPreDelivery(Sock, ClientNetworkProcessor);

        Adaptor.RegisterPostReceive(Sock, ClientNetworkProcessor);
        if (hash)
        {
            Adaptor.RegisterPostReceive(Sock, ClientHashProcessor);
        }
        Adaptor.RegisterPostReceive(Sock, ClientSprotoProcessor);
        Adaptor.RegisterPostReceive(Sock, Sink);
    }

    protected void RegisterProcessorsWithoutHash()
    {
        RegisterProcessors(false);
    }

    protected void RegisterProcessorsWithHash()
    {
        RegisterProcessors(true);
    }
}
