/*
 * Sends analytics events to TalkingDataGA. The caller either passes a ready-made parameter
 * dictionary, or passes one key/value pair, which is placed in a dictionary that this singleton
 * reuses on every call.
 */
using System.Collections.Generic;
using UnityEngine;
using LorveRo;

namespace Ralvirex
{
    /// <summary>
    /// 统计事件
    /// </summary>
    public class TDEvent : Singleton<TDEvent>
    {
        //参数
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        /// <summary>
        /// 添加统计事件
        /// </summary>
        /// <param name="eventId">事件ID</param>
        /// <param name="parameters">参数</param>
        public void AddEvent(string eventId, Dictionary<string, object> parameters)
        {
            TalkingDataGA.OnEvent(eventId, parameters);
        }


        /// <summary>
        ///添加事件
        /// </summary>
        /// <param name="eventId">事件ID</param>
        /// <param name="pKey">事件KEY</param>
        /// <param name="pValue">事件Value</param>
        public void AddEvent(string eventId, string pKey = null, object pValue = null)
        {
            // The shared dictionary is emptied first so that pairs from earlier calls are not sent
            // again.
            parameters.Clear();
            //防止为空出现的错误
            if (pKey == null && pValue == null)
            {
                // With neither key nor value given, the event is sent with no parameters.
                TalkingDataGA.OnEvent(eventId, null);  
            }
            else
            {
                parameters.Add(pKey, pValue);
                TalkingDataGA.OnEvent(eventId, parameters);
            }
        }
    }
}
