/*
 * Adapts a sproto RPC host to a two-stage pipeline. Before delivery, the request delegate from
 * Attach turns the tag, request and session in arg into arg.Data; after receipt, arg.Data is
 * dispatched from offset 0 into arg.SprotoResponse. A null arg passes through as null.
 */
using Sproto;

public class SprotoProcessor : IPreDelivery, IPostReceive
{
    private SprotoRpc.RpcRequest SprotoRpcRequest;
    private SprotoRpc SprotoHost;

    public SprotoProcessor()
    {
        SprotoHost = new SprotoRpc(Protocol.Instance);
        SprotoRpcRequest = SprotoHost.Attach(Protocol.Instance);
        
    }

    Argument IPreDelivery.Process(Argument arg)
    {
        if (arg != null)
        {
            arg.Data = SprotoRpcRequest(arg.SprotoTag, arg.SprotoRequest, arg.SprotoSession);
            return arg;
        }
        return null;
    }

    Argument IPostReceive.Process(Argument arg)
    {
        if (arg != null)
        {
            arg.SprotoResponse = SprotoHost.Dispatch(arg.Data, 0);
            return arg;
        }
        return null;
    }
}
