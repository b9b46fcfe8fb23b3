/// <summary>
/// Network error codes: Error_OK is 0, and the failures are numbered 1 to 5.
/// </summary>
public enum NetworkErrors : int 
{
       Error_OK = 0,
       Error_Host_Unreachable = 1,
       Error_DNS_Error = 2,
       Error_Remote_Host_Closed = 3, 
       Error_Socket_Closed = 4, 
       Error_Inner_Error = 5,
}
