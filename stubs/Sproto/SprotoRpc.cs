// Missing part of the sproto C# runtime (src/Sproto holds the rest): the sproto RPC envelope.
// A message is 0-packed (Package header ++ body): a request's header has type (the protocol tag) and
// a session when an answer is wanted; a response's header has only the session, which maps back to
// the tag of the request.
using System.Collections.Generic;
using SprotoType;

namespace Sproto
{
    public class SprotoRpc
    {
        public delegate byte[] RpcRequest(int tag, SprotoTypeBase request, long? session);
        public delegate byte[] RpcResponse(SprotoTypeBase response);

        public enum PackageType
        {
            REQUEST,
            RESPONSE,
        }

        public struct RpcInfo
        {
            public PackageType type;
            public long? session;
            public int tag;
            public SprotoTypeBase requestObj;
            public SprotoTypeBase responseObj;
            public RpcResponse Response;
        }

        private ProtocolFunctionDictionary HostProtocol;
        private ProtocolFunctionDictionary AttachedProtocol;
        private Dictionary<long, int> Sessions = new Dictionary<long, int>();

        public SprotoRpc(ProtocolBase protocol)
        {
            HostProtocol = protocol.Protocol;
        }

        // Returns the function that packs requests of the remote protocol.
        public RpcRequest Attach(ProtocolBase protocol)
        {
            AttachedProtocol = protocol.Protocol;
            return Request;
        }

        private static byte[] Pack(Package header, SprotoTypeBase body)
        {
            SprotoStream stream = new SprotoStream();
            header.encode(stream);
            if (body != null)
            {
                body.encode(stream);
            }
            byte[] data = new byte[stream.Position];
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            stream.Read(data, 0, data.Length);
            return SprotoPack.Pack(data);
        }

        private byte[] Request(int tag, SprotoTypeBase request, long? session)
        {
            Package header = new Package();
            header.type = tag;
            if (session != null && session.Value > 0)
            {
                header.session = session.Value;
                lock (Sessions)
                {
                    Sessions[session.Value] = tag;
                }
            }
            return Pack(header, request);
        }

        public RpcInfo Dispatch(byte[] data, int offset)
        {
            byte[] buffer = SprotoPack.Unpack(data, offset);
            Package header = new Package();
            int size = header.init(buffer, 0);

            RpcInfo info = new RpcInfo();
            if (header.HasSession)
            {
                info.session = header.session;
            }
            if (header.HasType)
            {
                info.type = PackageType.REQUEST;
                info.tag = (int)header.type;
                info.requestObj = HostProtocol.GenRequest(info.tag);
                if (info.requestObj != null)
                {
                    info.requestObj.init(buffer, size);
                }
                if (info.session != null)
                {
                    long session = info.session.Value;
                    info.Response = delegate(SprotoTypeBase response)
                    {
                        Package rh = new Package();
                        rh.session = session;
                        return Pack(rh, response);
                    };
                }
            }
            else
            {
                info.type = PackageType.RESPONSE;
                int tag;
                lock (Sessions)
                {
                    if (info.session == null || !Sessions.TryGetValue(info.session.Value, out tag))
                    {
                        SprotoTypeSize.error("unknown session.");
                        return info;
                    }
                    Sessions.Remove(info.session.Value);
                }
                info.tag = tag;
                info.responseObj = AttachedProtocol.GenResponse(tag);
                if (info.responseObj != null)
                {
                    info.responseObj.init(buffer, size);
                }
            }
            return info;
        }
    }
}
