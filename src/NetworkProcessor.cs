/*
 * Frames outgoing data with PACK's two-byte length header, and cuts whole frames out of the
 * incoming socket stream.
 */
using Crypto;



public class NetworkProcessor : IPreDelivery, IPostReceive
{

    public NetworkProcessor()
    {
    }

    Argument IPreDelivery.Process(Argument arg)
    {
        if( arg != null && arg.Data != null )
        {
            arg.Data = Crypto.SocketHelper.PACK.Pack(arg.Data);
            return arg;
        }
        return null;
    }

    Argument IPostReceive.Process(Argument arg)
    {
        if( arg != null && arg.Helper != null )
        {
            NetworkArgumentHelper helper = (NetworkArgumentHelper)arg.Helper;
            byte[] lengthBuffer = new byte[2];
            int lengthPackSize = 2;
            // Peeks at the header without consuming it, so an incomplete frame stays in the socket
            // for a later pass.
            if( !helper.Read(lengthBuffer, 0, ref lengthPackSize, true/*peek*/, helper.param) )
            {
                return null;
            }
            int lengthValue = lengthBuffer[0] * 256 + lengthBuffer[1];
            int available = helper.Available(helper.param);
            // Consumes data only when both the header and the body are buffered; for example, a
            // header of 0,10 needs 12 available bytes. Otherwise the method returns null, which
            // ends the chain, and the worker tries again later.
            if( lengthPackSize + lengthValue <= available )
            {
                arg.Data = new byte[lengthValue];
                // Reads the header again to remove it from the stream, then reads the body into
                // arg.Data.
                helper.Read(lengthBuffer, 0, ref lengthPackSize, false/*peek*/, helper.param);
                helper.Read(arg.Data, 0, ref lengthValue, false/*peek*/, helper.param);
                return arg;
            }
        }
        return null;
    }
}
