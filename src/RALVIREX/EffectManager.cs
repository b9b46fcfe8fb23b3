/*
 * A lazily created singleton that hands out copies of effect prefabs. The first request for an
 * effect type loads the prefab from Resources, creates a hidden template under a root object that
 * survives scene loads, and caches it. Every request then returns a new instance of that template.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvirex
{
    public class EffectManager
    {
        private static EffectManager _Instance;

        private Transform EffectRoot;

        private Dictionary<EffectType, GameObject> Map = new Dictionary<EffectType, GameObject>();

        public EffectManager()
        {
            // EffectRoot is always null at this point, so every constructed EffectManager creates
            // its own root object.
            if (EffectRoot == null)
            {
                EffectRoot = new GameObject("EffectRoot").transform;
                UnityEngine.Object.DontDestroyOnLoad(EffectRoot);
            }
        }

        public static EffectManager Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new EffectManager();
                }

                return _Instance;
            }
        }

        public Transform Get(EffectType name)
        {
            if (!Map.ContainsKey(name))
            {
                // A missing resource is not cached, so it is tried again on the next call.
                Transform tran = Load(name);
                if (tran == null)
                {
                    return null;
                }

                Map.Add(name, tran.gameObject);
            }

            // The template is inactive, so the clone starts inactive too and the caller must
            // activate it.
            return GameObject.Instantiate(Map[name]).transform;
        }

        private Transform Load(EffectType name)
        {
            // 加载特效
            string effectPath = string.Format("{0}{1}",PathConst.Effect, name);
            // Example: PathConst.Effect followed by the enum name gives the Resources path, such
            // as the prefix plus "Explosion" for a value named Explosion.
            UnityEngine.Object obj = Resources.Load(effectPath);
            if (obj == null)
            {
                return null;
            }

            // 实例化并且关闭特效的显示
            GameObject effect = (GameObject)GameObject.Instantiate(obj);
            effect.SetActive(false);
            effect.transform.parent = EffectRoot;
            return effect.transform;
        }
    }
}
