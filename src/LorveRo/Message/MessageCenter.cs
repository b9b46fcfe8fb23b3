/*
 * A string-keyed publish/subscribe hub. Each key maps to one multicast MessageHandle delegate:
 * SubScription adds handlers to it, UnSubScription removes them, and Publisher invokes the
 * combined delegate with a sender and an argument. T is not used inside the class; it only
 * separates one lazily created static hub from another. ClearMessage empties the map and drops the
 * instance, so the next Instance access builds a fresh hub.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorveRo.Message
{
    public class MessageCenter<T>
    {
        private static MessageCenter<T> _Instance;

        private Dictionary<string, MessageHandle> _messages = new Dictionary<string, MessageHandle>();

        public static MessageCenter<T> Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new MessageCenter<T>();
                }

                return _Instance;
            }
        }
        /// <summary>
        /// 订阅事件
        /// </summary>
        /// <param name="key">订阅事件名称</param>
        /// <param name="handle"></param>
        public void SubScription(string key, MessageHandle handle)
        {
            if (!_messages.ContainsKey(key))
            {
                _messages.Add(key, handle);
            }
            else
            {
                // Combining with += keeps earlier handlers, so the same handler subscribed twice
                // runs twice per publish.
                _messages[key] += handle;
            }
        }

        public void UnSubScription(string key, MessageHandle handle)
        {
            if (_messages.ContainsKey(key))
            {
                // Removing the last handler leaves the key mapped to null, which is why Publisher
                // checks for null as well as for the key.
                _messages[key] -= handle;
            }
        }

        public void Publisher(string key, object sender, object args)
        {
            if (_messages.ContainsKey(key)&&_messages[key]!=null)
            {
                _messages[key](sender, args);
            }
        }

        public void ClearMessage()
        {
            _messages.Clear();
            // Any reference taken from Instance before this call still points at the old, now
            // emptied hub.
            _Instance = null;
        }
    }

    /// <summary>
    /// The non-generic name of the shared hub: Instance is the same hub as
    /// MessageCenter&lt;object&gt;.Instance, so messages cross between the two names.
    /// </summary>
    public static class MessageCenter
    {
        public static MessageCenter<object> Instance
        {
            get
            {
                return MessageCenter<object>.Instance;
            }
        }
    }
}
