/*
 * Keeps UIConfig entries in a dictionary keyed by each config's name; the view models look entries
 * up with GetUIConfig using an enum member's name. Adding a name that already exists logs a
 * message and keeps the first entry. Removing an unknown name logs a message and does nothing.
 * UnLoad empties the map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LorveRo.UI;
using Debug = System.Diagnostics.Debug;
using DebugLog = UnityEngine.Debug;


namespace LorveRo.UI
{
    public sealed class UIConfigManager : Singleton<UIConfigManager>
    {
        private Dictionary<string, UIConfig> uIConfigMap = new Dictionary<string, UIConfig>();

        public UIConfigManager()
        {

        }

        /// <summary>
        /// 添加UIConfig
        /// </summary>
        /// <param name="config"></param>
        public void AddUIConfig(UIConfig config)
        {
            // The key is read once when the entry is added, so a config renamed later stays under
            // its old name.
            if (uIConfigMap.ContainsKey(config.name))
            {
                DebugLog.Log("Config is Exists .........");
                return;
            }
            uIConfigMap.Add(config.name, config);
        }
        /// <summary>
        /// 移除 UIConfig
        /// </summary>
        /// <param name="config"></param>
        public void RemoveConfig(UIConfig config)
        {
            if (!uIConfigMap.ContainsKey(config.name))
            {
                DebugLog.Log("Config is not Exists ..........");
                return;
            }
            uIConfigMap.Remove(config.name);
        }

        /// <summary>
        /// 添加 配置集合
        /// </summary>
        /// <param name="configs"></param>
        public void AddUIConfigs(UIConfig[] configs)
        {
            // Each element goes through AddUIConfig, so when the array holds duplicate names the
            // earliest entry is kept.
            for (int i = 0; i < configs.Length; i++)
            {
                AddUIConfig(configs[i]);
            }
        }

        public void UnLoad()
        {
            uIConfigMap.Clear();
        }

        public UIConfig GetUIConfig(string key)
        {
            UIConfig config;
            if (uIConfigMap.TryGetValue(key, out config))
            {
                return config;
            }
            // Callers that set hideRule on the result dereference it directly, so the name must be
            // registered first.
            return null;
        }
    }
}
