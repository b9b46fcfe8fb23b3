/*
 * Describes one UI entry by its name, prefab, layer and show and hide rules, and defines a
 * ScriptableObject that serializes an array of such entries.
 */
using System;
using UnityEngine;

namespace LorveRo.UI
{
    [Serializable]
    public class UIConfig
    {
        [PropertyToEnumDrawerAttribute]
        public string name;
        public GameObject prefab;
        [PropertyToEnumDrawerAttribute]
        public int layer;
        public UIShowRule showRule;
        public UIHideRule hideRule;

        public void LoadAsset(Action<GameObject> completed)
        {
            // With no prefab assigned, the callback is never invoked, so callers waiting on it get
            // no signal.
            if (prefab != null)
            {
                completed(GameObject.Instantiate(prefab));
            }
        }
    }

    public class UIConfigAssest : ScriptableObject
    {
        [SerializeField]
        private UIConfig[] uiConfigs;

        public UIConfig[] UiConfigs
        {
            get
            {
                return uiConfigs;
            }
        }
    }
}
