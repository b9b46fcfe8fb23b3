/// <summary>
/// Socket states numbered in ascending order from INVALID (-1) to CONNECTED (4).
/// </summary>
public enum SocketStates
{
       INVALID = -1,
       CREATED = 0,
       GETHOSTBYNAME = 1,
       READYTOCONNECT = 2,
       CONNECTING = 3,
       CONNECTED = 4,
}
