/// <summary>
/// Callback signature that takes one Sproto RpcInfo and returns nothing.
/// </summary>
public delegate void DelegateResponse(Sproto.SprotoRpc.RpcInfo rpc);
