// Missing part of the sproto C# runtime (src/Sproto holds the rest): per protocol tag, its name and
// the request and response record types.
using System;
using System.Collections.Generic;

namespace Sproto
{
    public class ProtocolFunctionDictionary
    {
        private class MetaInfo
        {
            public string Name;
            public Func<SprotoTypeBase> Request;
            public Func<SprotoTypeBase> Response;
        }

        private Dictionary<int, MetaInfo> MetaDictionary = new Dictionary<int, MetaInfo>();

        public ProtocolFunctionDictionary()
        {
        }

        private MetaInfo Meta(int tag)
        {
            MetaInfo meta;
            if (!MetaDictionary.TryGetValue(tag, out meta))
            {
                meta = new MetaInfo();
                MetaDictionary[tag] = meta;
            }
            return meta;
        }

        public void SetProtocol<T>(int tag)
        {
            Meta(tag).Name = typeof(T).Name;
        }

        public void SetRequest<T>(int tag) where T : SprotoTypeBase, new()
        {
            Meta(tag).Request = () => new T();
        }

        public void SetResponse<T>(int tag) where T : SprotoTypeBase, new()
        {
            Meta(tag).Response = () => new T();
        }

        public string Name(int tag)
        {
            MetaInfo meta;
            return MetaDictionary.TryGetValue(tag, out meta) ? meta.Name : null;
        }

        // A new empty request record of the tag, or null when the protocol has none.
        public SprotoTypeBase GenRequest(int tag)
        {
            MetaInfo meta;
            return (MetaDictionary.TryGetValue(tag, out meta) && meta.Request != null) ? meta.Request() : null;
        }

        public SprotoTypeBase GenResponse(int tag)
        {
            MetaInfo meta;
            return (MetaDictionary.TryGetValue(tag, out meta) && meta.Response != null) ? meta.Response() : null;
        }
    }
}
