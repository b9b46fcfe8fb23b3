/*
 * Wraps an asynchronous TCP client connection behind polling-style calls. Connect uses the host as
 * an IP address or resolves it through DNS, then opens a no-delay stream socket; the connect
 * callback allocates the buffers and marks the wrapper CONNECTED. Send queues bytes in the send
 * ring and starts a BeginSend chain, which drains the ring through a 2 KB staging buffer until it
 * is empty. Receiving starts lazily from Receive, Peek or Available and re-arms after each chunk,
 * moving bytes into the receive ring. Failures in the callbacks record a NetworkErrors value and
 * set the state to INVALID, which callers read through State and NetState.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.IO;

public partial class SocketWrapper
{
    /// <summary>
    /// Sizes of the staging buffers used for each BeginSend and BeginReceive, so a single receive
    /// delivers at most 2048 bytes to the receive ring.
    /// </summary>
    const int SND_BUFF_SIZE = 2048;
    const int RCV_BUFF_SIZE = 2048;

    public SocketWrapper()
    {

    }

    public SocketStates State
    {
        get
        {
            return SocketState;
        }
    }

    public NetworkErrors NetState
    {
        get
        {
            return NetworkError;
        }
    }

    private Socket Sock = null;
    private IPEndPoint ServerEndPoint = null;
    private string HostName = null;
    private int HostPort = 0;
    private IPHostEntry HostEntry = null;

    private object Param = null;

    // CREATED until Connect, so the adaptor's worker does not free (as INVALID) the slot Start has just made.
    private SocketStates SocketState = SocketStates.CREATED;
    private NetworkErrors NetworkError = NetworkErrors.Error_OK;

    /// <summary>
    /// True while a BeginSend chain is in flight, so Send(byte[]) starts a new chain only when none
    /// is running.
    /// </summary>
    private bool Sending = false;
    /// <summary>
    /// True while a BeginReceive is pending; the public read calls re-arm receiving when it is
    /// false and the socket is connected.
    /// </summary>
    private bool Receiving = false;

    private RingBuffer SendRingBuffer = null;
    private RingBuffer ReceiveRingBuffer = null;
    private SRBuffer SendBuffer = null;
    private SRBuffer ReceiveBuffer = null;

    private static void SendCallback(IAsyncResult ar)
    {
        // The wrapper travels as the async state object, so the static callback can dispatch to
        // the instance.
        SocketWrapper w = (SocketWrapper)ar.AsyncState;
        w.SendCallbackImpl(ar);
    }

    private void SendCallbackImpl(IAsyncResult ar)
    {
        int size = 0;
        try
        {
            size = Sock.EndSend(ar);
        }
        catch (SocketException ex)
        {
            Debuger.LogFormat("EndSend. socket exception. msg:{0}", ex.Message);
            Sending = false;
            NetworkError = NetworkErrors.Error_Remote_Host_Closed;
            SocketState = SocketStates.INVALID;
            return;
        }
        catch (Exception ex)
        {
            Debuger.LogErrorFormat("Socket EndSend failed. message:{0}", ex.Message);
            Sending = false;
            NetworkError = NetworkErrors.Error_Inner_Error;
            SocketState = SocketStates.INVALID;
            return;
        }

        // A partial send is allowed: 1500 bytes staged and 1000 sent leave Size 500 at Offset
        // 1000, which the next Pop moves to the front.
        SendBuffer.Size -= size;
        SendBuffer.Offset += size;
        if (SendBuffer.Size == 0)
        {
            SendBuffer.Offset = 0;
        }

        // The same lock as Send(byte[]) takes to push, so no data is pushed between this check and
        // clearing Sending (it would be left in the ring).
        lock (this)
        {
            if (SendRingBuffer.Size > 0 || SendBuffer.Size > 0)
            {
                Send();
            }
            else
            {
                Sending = false;
            }
        }
    }

    private void Send()
    {
        Sending = true;
        // Refills the staging buffer from the ring and keeps any bytes the last send did not take
        // in front of the new ones.
        SendRingBuffer.Pop(SendBuffer.Buffer, ref SendBuffer.Offset, ref SendBuffer.Size);
        Debuger.LogFormat("Send:size={0}\ncontent={1}", SendBuffer.Size, BitConverter.ToString(SendBuffer.Buffer, SendBuffer.Offset, SendBuffer.Size));
        try
        {
            // Sends everything staged; the callback then accounts for however many bytes the
            // socket actually took.
            Sock.BeginSend(SendBuffer.Buffer, SendBuffer.Offset, SendBuffer.Size, SocketFlags.None, new AsyncCallback(SendCallback), this);
        }
        catch (SocketException ex)
        {
            Debuger.LogFormat("BeginSend. socket exception. msg:{0}", ex.Message);
            Sending = false;
            NetworkError = NetworkErrors.Error_Remote_Host_Closed;
            SocketState = SocketStates.INVALID;
        }
        catch (Exception ex)
        {
            Debuger.LogErrorFormat("Socket Send failed. message:{0}", ex.Message);
            Sending = false;
            NetworkError = NetworkErrors.Error_Inner_Error;
            SocketState = SocketStates.INVALID;
        }
    }

    private static void ReceiveCallback(IAsyncResult ar)
    {
        SocketWrapper w = (SocketWrapper)ar.AsyncState;
        w.ReceiveCallbackImpl(ar);
    }

    private void ReceiveCallbackImpl(IAsyncResult ar)
    {
        int size = 0;
        try
        {
            size = Sock.EndReceive(ar);
        }
        catch (SocketException ex)
        {
            Debuger.LogFormat("EndReceive. socket exception. msg:{0}", ex.Message);
            Receiving = false;
            NetworkError = NetworkErrors.Error_Remote_Host_Closed;
            SocketState = SocketStates.INVALID;
            return;
        }
        catch (Exception ex)
        {
            Debuger.LogErrorFormat("Socket EndReceive failed. message:{0}", ex.Message);
            Receiving = false;
            NetworkError = NetworkErrors.Error_Inner_Error;
            SocketState = SocketStates.INVALID;
            return;
        }

        if (size > 0)
        {
            Debuger.LogFormat("Receive:size={0}\ncontent={1}", size, BitConverter.ToString(ReceiveBuffer.Buffer, 0, size));
            // The whole chunk must fit in the receive ring. If the reader has not drained enough
            // room, the connection is marked INVALID.
            if (!ReceiveRingBuffer.Push(ReceiveBuffer.Buffer, size))
            {
                Debuger.LogError("push receive date to ring buffer failed.");
                Receiving = false;
                NetworkError = NetworkErrors.Error_Inner_Error;
                SocketState = SocketStates.INVALID;
                return;
            }
        }
        else
        {
            // A read of 0 bytes means the remote host closed the connection.
            Receiving = false;
            NetworkError = NetworkErrors.Error_Remote_Host_Closed;
            SocketState = SocketStates.INVALID;
            return;
        }

        // Re-arms at once, so the next chunk is read without waiting for a caller.
        Receive();
    }

    private void Receive()
    {
        Receiving = true;
        try
        {
            // ReceiveBuffer's Offset and Size stay at 0, so each read fills the buffer from index
            // 0, which is where the callback takes the bytes from.
            Sock.BeginReceive(ReceiveBuffer.Buffer, ReceiveBuffer.Offset, ReceiveBuffer.Buffer.Length - ReceiveBuffer.Size, SocketFlags.None, new AsyncCallback(ReceiveCallback), this);
        }
        catch (SocketException ex)
        {
            Debuger.LogFormat("BeginReceive. socket exception. msg:{0}", ex.Message);
            Receiving = false;
            NetworkError = NetworkErrors.Error_Remote_Host_Closed;
            SocketState = SocketStates.INVALID;
        }
        catch (Exception ex)
        {
            Debuger.LogErrorFormat("Socket Receive failed. message:{0}", ex.Message);
            Receiving = false;
            NetworkError = NetworkErrors.Error_Inner_Error;
            SocketState = SocketStates.INVALID;
        }
    }

    private static void GetHostByNameCallback(IAsyncResult ar)
    {
        SocketWrapper w = (SocketWrapper)ar.AsyncState;
        w.GetHostByNameCallbackImpl(ar);
    }

    private void GetHostByNameCallbackImpl(IAsyncResult ar)
    {
        try
        {
            HostEntry = Dns.EndGetHostEntry(ar);
        }
        catch (Exception ex)
        {
            Debuger.LogErrorFormat("EndGetHostEntry. msg:{0}", ex.Message);
            NetworkError = NetworkErrors.Error_DNS_Error;
            SocketState = SocketStates.INVALID;
            return;
        }

        // Only the first resolved address is tried, with the port that GetHostByName saved.
        ServerEndPoint = new IPEndPoint(HostEntry.AddressList[0], HostPort);
        Connect();
    }

    /// <summary>
    /// Connect(string, int) also calls this when the host is not a literal address. The result
    /// arrives through the callback, which goes on to connect.
    /// </summary>
    public void GetHostByName(string hostname, int port)
    {
        HostName = hostname;
        HostPort = port;
        try
        {
            Dns.BeginGetHostEntry(HostName, new AsyncCallback(GetHostByNameCallback), this);
        }
        catch (Exception ex)
        {
            Debuger.LogErrorFormat("Get host entry failed. msg:{0}", ex.Message);
            NetworkError = NetworkErrors.Error_DNS_Error;
            SocketState = SocketStates.INVALID;
        }
    }

    private static void ConnectCallback(IAsyncResult ar)
    {
        SocketWrapper w = (SocketWrapper)ar.AsyncState;
        w.ConnectCallbackImpl(ar);
    }

    private void ConnectCallbackImpl(IAsyncResult ar)
    {
        try
        {
            Sock.EndConnect(ar);
        }
        catch (SocketException ex)
        {
            Debuger.LogFormat("EndConnect. connect failed. msg:{0}", ex.Message);
            NetworkError = NetworkErrors.Error_Host_Unreachable;
            SocketState = SocketStates.INVALID;
            return;
        }
        catch (Exception ex)
        {
            Debuger.LogErrorFormat("EndConnect. connect failed. msg:{0}", ex.Message);
            NetworkError = NetworkErrors.Error_Inner_Error;
            SocketState = SocketStates.INVALID;
            return;
        }

        // The buffers are created before the state becomes CONNECTED, because Send(byte[]) checks
        // only the state before it uses them.
        SendRingBuffer = new RingBuffer();
        ReceiveRingBuffer = new RingBuffer();
        SendBuffer = new SRBuffer(SND_BUFF_SIZE);
        ReceiveBuffer = new SRBuffer(RCV_BUFF_SIZE);

        SocketState = SocketStates.CONNECTED;
    }

    private void Connect()
    {
        Sock = new Socket(ServerEndPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
        // NoDelay turns off Nagle's algorithm, so small writes go out without waiting to be
        // merged.
        Sock.SetSocketOption(SocketOptionLevel.Tcp, SocketOptionName.NoDelay, true);
        try
        {
            Sock.BeginConnect(ServerEndPoint, new AsyncCallback(ConnectCallback), this);
        }
        catch (Exception ex)
        {
            Debuger.LogErrorFormat("Connect host failed. msg:{0}", ex.Message);
            NetworkError = NetworkErrors.Error_Inner_Error;
            SocketState = SocketStates.INVALID;
        }
    }

    public void Connect(string hostname, int port)
    {
        // The state becomes CONNECTING at once; success or failure is reported later through State
        // and NetState.
        SocketState = SocketStates.CONNECTING;

        IPAddress address;
        try
        {
            // A literal IPv4 or IPv6 address connects directly. Anything else throws
            // FormatException and goes through DNS.
            address = IPAddress.Parse(hostname);
        }
        catch (FormatException)
        {
            GetHostByName(hostname, port);
            return;
        }

        ServerEndPoint = new IPEndPoint(address, port);
        Connect();
    }

    public void Disconnect()
    {
        // Changes only the state; the socket stays open until ReleaseResource closes it.
        SocketState = SocketStates.INVALID;
    }

    /// <summary>
    /// Afterwards Receive and Peek return NETWORK_ERROR and Available returns 0, because the socket
    /// and the rings are null.
    /// </summary>
    public void ReleaseResource()
    {
        if (Sock != null)
        {
            Sock.Close();
            Sock = null;
        }

        ServerEndPoint = null;
        HostEntry = null;

        SendRingBuffer = null;
        ReceiveRingBuffer = null;
        SendBuffer = null;
        ReceiveBuffer = null;
    }

    public SendAndReceiveStates Send(byte[] buffer)
    {
        if (buffer == null)
        {
            return SendAndReceiveStates.ARGS_ERROR;
        }

        if (SocketState != SocketStates.CONNECTED)
        {
            return SendAndReceiveStates.NETWORK_ERROR;
        }

        lock (this)
        {
            // Push fails when the buffer is empty or not smaller than the ring's free space. The
            // data is then not queued, and WAIT_ERROR tells the caller to retry.
            if (SendRingBuffer.Push(buffer, buffer.Length))
            {
                if (!Sending)
                {
                    Send();
                }
                return SendAndReceiveStates.OK;
            }
            else
            {
                // Even when the push fails, an idle sender is restarted so the ring drains and a
                // later retry can fit.
                if (!Sending)
                {
                    Send();
                }
                return SendAndReceiveStates.WAIT_ERROR;
            }
        }
    }

    /// <summary>
    /// On entry size is the most bytes wanted; on return it is the count copied. WAIT_ERROR means
    /// nothing was buffered yet.
    /// </summary>
    public SendAndReceiveStates Receive(byte[] buffer, int offset, ref int size)
    {
        if (buffer == null || offset < 0 || size < 0)
        {
            return SendAndReceiveStates.ARGS_ERROR;
        }

        if (Sock == null || ReceiveRingBuffer == null)
        {
            return SendAndReceiveStates.NETWORK_ERROR;
        }

        if (SocketState == SocketStates.CONNECTED && !Receiving)
        {
            Receive();
        }

        size = ReceiveRingBuffer.Pop(buffer, offset, size);
        if (size > 0)
        {
            return SendAndReceiveStates.OK;
        }

        return SendAndReceiveStates.WAIT_ERROR;
    }

    public SendAndReceiveStates Peek(byte[] buffer, int offset, int size)
    {
        if (buffer == null || offset < 0 || size < 0)
        {
            return SendAndReceiveStates.ARGS_ERROR;
        }

        if (Sock == null || ReceiveRingBuffer == null)
        {
            return SendAndReceiveStates.NETWORK_ERROR;
        }

        if (SocketState == SocketStates.CONNECTED && !Receiving)
        {
            Receive();
        }

        // Returns OK only when exactly size bytes were available, so a caller can wait for a full
        // fixed-length header without consuming it. A size of 0 always gives OK.
        if (ReceiveRingBuffer.Peek(buffer, offset, size) == size)
        {
            return SendAndReceiveStates.OK;
        }

        return SendAndReceiveStates.WAIT_ERROR;
    }

    /// <summary>
    /// Counts the buffered bytes and, like the read calls, starts receiving if no receive is
    /// pending; returns 0 before the first connect.
    /// </summary>
    public int Available()
    {
        if (SocketState == SocketStates.CONNECTED && !Receiving)
        {
            Receive();
        }

        return ReceiveRingBuffer != null ? ReceiveRingBuffer.Size : 0;
    }
}
