/*
 * Caches action prefabs and hands out copies. The Instance getter creates the pool on first use
 * together with a root object kept across scene loads. GetEntity loads the prefab at
 * PathConst.ActionPrefab plus the id once. It keeps an inactive copy under the root as a template
 * and returns a new clone of that template on every call. An id with no prefab is not cached and
 * yields null.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Config;

using Ralvirex;
using LorveRo;
using LorveRo.Message;

using RALVIREX;

namespace Ralvirex { 

    ///动作实体对象池 
	public class ActEntityPool  {

        private static ActEntityPool _Instance;

        private Transform ActEntitysRoot; 

        //存储动作实体的ID与实体本身
        private Dictionary<int, Transform> Map = new Dictionary<int, Transform>();

        public ActEntityPool()
        {
            
            // Always true in a new object, so each construction makes its own root;
            // DontDestroyOnLoad keeps the templates alive when scenes change.
            if (ActEntitysRoot == null)
            {
                GameObject go = new GameObject("ActEntitysRoot");
                GameObject.DontDestroyOnLoad(go);
                ActEntitysRoot = go.transform;
            }
        }

        public static ActEntityPool Instance {

            get {
                if (_Instance == null) {
                    _Instance  = new ActEntityPool();
                }                
                return _Instance;
            }
        }
        
        public Transform GetEntity(int id)
        {
            
            Transform resultTransform;
            Map.TryGetValue(id, out resultTransform);

            if (resultTransform == null) {
                resultTransform = AddEntityToPool(id);
            }

            if (resultTransform == null) {
                return null;
            }

            // The template is inactive, so the clone starts inactive and without a parent; the
            // caller has to place and activate it.
            GameObject go = GameObject.Instantiate(resultTransform.gameObject) as GameObject;
            return go.transform;
        }

        private Transform AddEntityToPool(int id)
        {
            UnityEngine.Object obj = Resources.Load(string.Format("{0}{1}",PathConst.ActionPrefab, id));

            if (obj == null)
            {
                // A missing prefab is not recorded, so later calls for the same id try
                // Resources.Load again.
                return null;
            }
            GameObject go = GameObject.Instantiate(obj) as GameObject;
            go.name = id.ToString();
            go.transform.parent = ActEntitysRoot;
            go.transform.localPosition = Vector3.zero;
            // The template is disabled so it never shows or runs; only the clones are used.
            go.SetActive(false);
            Map.Add(id, go.transform);
            return go.transform;
        }
        
    }
}
