/*
 * Holds named values in a dictionary and raises Action with the key and new value whenever
 * SetProperty stores a value that differs from the current one. GetProperty returns null for an
 * unknown key, so a missing key and a stored null look the same to callers.
 */
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

namespace LorveRo.UI
{
    /// <summary>
    /// Model封装类
    /// 函数 参数key 参数 value
    /// </summary>
    public class Model
    {
        public UnityAction<string, object> Action;
        /// <summary>
        /// 属性集合
        /// </summary>
        private Dictionary<string, object> filedMap = new Dictionary<string, object>();
        /// <summary>
        /// 获得属性值
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        public object GetProperty(string propertyName)
        {
            object obj = null;
            filedMap.TryGetValue(propertyName, out obj);
            return obj;
        }

        /// <summary>
        /// 设置属性值
        /// </summary>
        /// <param name="key">对应函数名</param>
        /// <param name="value">当前 UI显示的值</param>
        public void SetProperty(string key, object value)
        {
            if (filedMap.ContainsKey(key))
            {
                // Reference equality covers the case where both values are null; otherwise the
                // stored value's Equals decides, so setting a boxed 5 over a stored 5 returns
                // without notifying.
                if (filedMap[key] == value || filedMap[key] != null && filedMap[key].Equals(value))
                {
                    return;
                }
                filedMap[key] = value;
            }
            else
            {
                filedMap.Add(key, value);
            }
            // A new key always notifies, even when its first value is null.
            NotifyPropertyChanged(key, value);
        }
        public void NotifyPropertyChanged(string propertyName, object value)
        {
            if (Action != null)
            {
                Action(propertyName, value);
            }
        }
    }
}
