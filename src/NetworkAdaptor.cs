/*
 * Runs up to four socket connections on one background worker thread and passes their data through
 * per-socket processor chains. Start claims a free slot, connects it and returns the slot index,
 * which callers use as the handle for Stop and for registering processors. Each pass of the
 * worker, under a shared lock, pulls outgoing arguments through the pre-delivery chain and sends
 * them, then feeds incoming bytes through the post-receive chain. When a socket turns INVALID, the
 * worker drains what is left, reports any network error to the slot's handler, releases the socket
 * and frees the slot.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;

/// <summary>
/// 序列化协议数据 
/// </summary>
public class Argument
{
    /// <summary>
    /// Payload bytes as they move through the processor chains; the stages shown replace this array
    /// with their output.
    /// </summary>
    public byte[] Data;
    /// <summary>
    /// Lets receive-side processors read from the socket through delegates; the adaptor sets it
    /// before the post-receive chain runs.
    /// </summary>
    public ArgumentHelper Helper;

    public int SprotoTag;
    public int SprotoSession;
    public DateTime SendTimeStamp;
    public Sproto.SprotoTypeBase SprotoRequest;
    public Sproto.SprotoRpc.RpcInfo SprotoResponse;

    public Argument()
    {
    }
    public Argument(int tag, int session, Sproto.SprotoTypeBase req)
    {
        this.SprotoTag = tag;
        this.SprotoSession = session;
        this.SprotoRequest = req;
    }
}

/// <summary>
/// 网络错误码 
/// </summary>
public class NetworkException
{
    public int ErrorNo;

    public NetworkException(int errorNo)
    {
        ErrorNo = errorNo;
    }
}

/// <summary>
/// 网络数据读一体
/// </summary>
public class NetworkArgumentHelper : ArgumentHelper
{
    /// <summary>
    /// Read fills a buffer from the socket, either peeking without consuming or receiving;
    /// Available reports the readable byte count. Both get the socket through their param argument.
    /// </summary>
    public NetworkDelegateRead			Read;
    public NetworkDelegateAvailable	    Available;
}
    

/// <summary>
/// 网络组件适配器 
/// </summary>
public class NetworkAdaptor
{
    /// <summary>
    /// Fixed number of slots; Start returns -1 once all of them are taken.
    /// </summary>
    private int MAX_SOCK_COUNT = 4;
    /// <summary>
    /// Destroy clears this flag, and the worker loop then exits after its current pass.
    /// </summary>
    private bool WorkThreadRunning = true;

    /// <summary>
    /// One connection together with its own send chain, receive chain and error handler.
    /// </summary>
    private class SocketItem
    {
        public SocketWrapper            Sock;
        public List<IPreDelivery>		PreDeliveryProcessors;			// 发送到别人的处理
        public List<IPostReceive>		PostReceiveProcessors;			// 收到别人的处理
        public ExceptionHandle			Handle;						    // 异常只处理一次

        public SocketItem()
        {
            this.Sock = new SocketWrapper();
            this.PreDeliveryProcessors = new List<IPreDelivery>();
            this.PostReceiveProcessors = new List<IPostReceive>();
        }
    }

    private Thread			WorkThread;
    private ArgumentHelper	Helper;
    /// <summary>
    /// Guards the slots' processor lists and the shared Helper, which are used both by the worker
    /// thread and by callers registering processors.
    /// </summary>
    private System.Object	mutex;
    private SocketItem[]    Slots;

    public NetworkAdaptor()
    {
        // A single helper instance serves every socket, and GetNetworkHelper rebinds its param to
        // the socket being read.
        Helper = new NetworkArgumentHelper();
        Slots = new SocketItem[MAX_SOCK_COUNT];
        mutex = new System.Object();
        WorkThread = new Thread(WorkThreadProc);
        // Background thread, so it doesn't keep the process alive on exit.
        WorkThread.IsBackground = true;
        WorkThread.Start();
    }

    public void Destroy()
    {
        WorkThreadRunning = false;
    }

    private ArgumentHelper GetNetworkHelper(SocketItem si)
    {
        // The delegates are created on first use and then reused, and only param changes per call.
        // This works because receiving runs under mutex on the single worker thread.
        NetworkArgumentHelper helper = (NetworkArgumentHelper)this.Helper;
        if (helper.Read == null)
        {
            helper.Read = delegate(byte[] buffer, int offset, ref int size, bool peek, object param)
            {
                SocketWrapper sw = (SocketWrapper)param;
                // Peek leaves the bytes in the socket, while Receive consumes them and may update
                // size. Any state other than OK counts as failure.
                return (peek ? sw.Peek(buffer, offset, size) : sw.Receive(buffer, offset, ref size)) == SendAndReceiveStates.OK;
            };
        }
        if (helper.Available == null)
        {
            helper.Available = delegate(object param)
            {
                SocketWrapper sw = (SocketWrapper)param;
                return sw.Available();
            };
        }
        helper.param = si.Sock;
        return this.Helper;
    }
    
    private int CreateSocket()
    {
        // 找个空位
        int ret = -1;
        // The first free slot wins; ret stays -1 when every slot is taken.
        for (int i = 0; i < MAX_SOCK_COUNT; ++i)
        {
            if (Slots[i] == null)
            {
                ret = i;
                break;
            }
        }

        // 如果找到空位，则创建一个
        if (ret >= 0)
        {
            Slots[ret] = new SocketItem();
        }

        return ret;
    }

    /// <summary>
    /// Returns the slot index to use as the handle, or -1 if no slot is free, in which case nothing
    /// is connected.
    /// </summary>
    public int Start(string host, int port, ExceptionHandle handle)
    {
        int ret = this.CreateSocket();
        if (ret >= 0)
        {
            Slots[ret].Handle = handle;
            Slots[ret].Sock.Connect(host, port);
        }
        return ret;
    }

    public void Stop(int sock)
    {
        if (sock >= 0 && sock < MAX_SOCK_COUNT)
        {
            if (Slots[sock] != null)
            {
                // This only disconnects; the slot is freed later by the worker loop once the
                // socket reports INVALID.
                Slots[sock].Sock.Disconnect();
            }
        }
    }

    private void WorkThreadProc()
    {
        bool haveMessage = false;
        int notActiveCount = 0;
        while (WorkThreadRunning)
        {
            notActiveCount = 0;
            haveMessage = false;
            // Each pass visits every slot. notActiveCount counts empty slots, and haveMessage
            // records whether any data was sent or received.
            for (int i = 0; i < MAX_SOCK_COUNT; ++i)
            {
                if (Slots[i] != null)
                {
                    if (Slots[i].Sock.State == SocketStates.CONNECTED)
                    {
                        lock (mutex)
                        {
                            try
                            {
                                // Sending runs before receiving for each connected socket.
                                // Exceptions are logged, so one failing socket doesn't end the
                                // loop.
                                haveMessage = (DeliveryMessage(Slots[i]) || haveMessage);
                                haveMessage = (ReceiveMessage(Slots[i]) || haveMessage);
                            }
                            catch (Exception e)
                            {
                                Debuger.Log(e.Message);
                            }
                        }
                    }
                    else if (Slots[i].Sock.State == SocketStates.INVALID)
                    {
                        // Drains everything already received before teardown, looping until the
                        // chain no longer completes a message.
                        lock (mutex)
                        {
                            try
                            {
                                while (ReceiveMessage(Slots[i]));
                            }
                            catch (Exception e)
                            {
                                Debuger.Log(e.Message);
                            }
                        }
                        // The handler is called only when the socket ended with an error, and the
                        // slot is cleared right after, so it fires once per connection.
                        if (Slots[i].Sock.NetState != NetworkErrors.Error_OK)
                        {
                            if (Slots[i].Handle != null)
                            {
                                Slots[i].Handle(new NetworkException((int)Slots[i].Sock.NetState));
                            }
                        }
                        Slots[i].Sock.ReleaseResource();
                        Slots[i] = null;
                    }
                }
                else
                {
                    notActiveCount++;
                }
            }

            // If all slots are empty the worker sleeps 50 ms; if slots are active but nothing
            // moved it sleeps 1 ms; otherwise it loops again at once.
            if (notActiveCount >= MAX_SOCK_COUNT)
            {
                Thread.Sleep(50);
            }
            else if (!haveMessage)
            {
                Thread.Sleep(1);
            }
        }
    }

    private bool Check(int sock)
    {
        // A valid handle is an index in range whose slot is occupied.
        return sock >= 0 && sock < MAX_SOCK_COUNT && Slots[sock] != null;
    }

    public void RegisterPreDelivery(int sock, IPreDelivery delivery)
    {
        if (delivery != null && Check(sock))
        {
            // The list is changed under the same lock the worker holds while it runs the chains.
            lock (mutex)
            {
                Slots[sock].PreDeliveryProcessors.Add(delivery);
            }
        }
    }
    public void UnregisterPreDelivery(int sock, IPreDelivery delivery)
    {
        if (delivery != null && Check(sock))
        {
            lock (mutex)
            {
                Slots[sock].PreDeliveryProcessors.Remove(delivery);
            }
        }
    }
    public void ClearPreDeliveryProcessors(int sock)
    {
        if (Check(sock))
        {
            lock (mutex)
            {
                Slots[sock].PreDeliveryProcessors.Clear();
            }
        }
    }
    public void RegisterPostReceive(int sock, IPostReceive processor)
    {
        if (processor != null && Check(sock))
        {
            lock (mutex)
            {
                Slots[sock].PostReceiveProcessors.Add(processor);
            }
        }
    }
    public void UnregisterPostReceive(int sock, IPostReceive processor)
    {
        if (processor != null && Check(sock))
        {
            lock (mutex)
            {
                Slots[sock].PostReceiveProcessors.Remove(processor);
            }
        }
    }
    public void ClearPostReceiveProcessors(int sock)
    {
        if (Check(sock))
        {
            lock (mutex)
            {
                Slots[sock].PostReceiveProcessors.Clear();
            }
        }
    }

    private bool DeliveryMessage(SocketItem si)
    {
        // The chain starts from a null argument, so the first processor has to supply the outgoing
        // message. Any stage that returns null stops the chain, and nothing is sent.
        int count = si.PreDeliveryProcessors.Count;
        Argument arg = null;
        for (int i = 0; i < count; ++i)
        {
            arg = si.PreDeliveryProcessors[i].Process(arg);
            if (arg == null)
            {
                break;
            }
        }
        if (arg != null)
        {
            si.Sock.Send(arg.Data);
            return true;
        }
        return false;
    }
    private bool ReceiveMessage(SocketItem si)
    {
        int count = 0;
        bool ret = false;
        // The chain runs only when bytes are waiting; otherwise the method reports that no message
        // was handled.
        if (si.Sock.Available() > 0)
        {
            // 前置处理
            count = si.PostReceiveProcessors.Count;
            Argument arg = new Argument();
            // Each processor gets the shared helper bound to this socket and reads the bytes
            // through it.
            arg.Helper = GetNetworkHelper(si);
            for (int i = 0; i < count; ++i)
            {
                arg = si.PostReceiveProcessors[i].Process(arg);
                if (arg == null)
                {
                    break;
                }
            }
            // True only when a whole message went through the processors.
            ret = count > 0 && arg != null;
        }
        return ret;
    }

    public bool IsNetworkConnected(int sock)
    {
        return(Check(sock) && Slots[sock].Sock.State == SocketStates.CONNECTED);
    }
}
