/// <summary>
/// Outcome codes for sending and receiving, where 0 is OK and 1 to 3 are errors.
/// </summary>
public enum SendAndReceiveStates : int
{
       OK = 0,
       NETWORK_ERROR = 1,
       ARGS_ERROR = 2,
       WAIT_ERROR = 3,
}
