/*
 * A lazily created singleton that caches one inactive template per robber id under a root object
 * kept across scene loads, and hands out fresh copies. GetEntity loads the prefab through Load on
 * the first request for an id, keeps that instance in Map, and instantiates a new copy of it on
 * every call. An id whose prefab is not found is not cached, and each request for it returns null.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvirex.GoldAward
{
    public class GoldRobbersPool
    {
        private static GoldRobbersPool _Instance;
        public static GoldRobbersPool Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new GoldRobbersPool();
                }
                return _Instance;
            }
        }

        //Root
        private Transform GoldRobbersRoot;

        //Map
        private Dictionary<int, Transform> Map = new Dictionary<int, Transform>();

        public readonly float MaxDuration = 10;

        /// <summary>
        /// Creating the pool creates the root object and marks it DontDestroyOnLoad, so cached
        /// templates outlive scene changes.
        /// </summary>
        public GoldRobbersPool()
        {
            if (GoldRobbersRoot == null)
            {
                GameObject root = new GameObject("GoldRobbersRoot");
                GameObject.DontDestroyOnLoad(root);
                GoldRobbersRoot = root.transform;
            }
        }

        public Transform GetEntity(int id)
        {
            if (!Map.ContainsKey(id))
            {
                Transform trans = Load(id);
                if (trans == null)
                {
                    return null;
                }
                Map.Add(id, trans);
            }
            // The template is inactive, so each copy starts inactive and the caller has to
            // activate it.
            return GameObject.Instantiate(Map[id].gameObject).transform;
        }

        private Transform Load(int id)
        {
            // For id 7 the path ends in gold_robber_07, since D2 pads to two digits; ids of 100 or
            // more keep all their digits.
            string path = string.Format("{0}gold_robber_{1}", PathConst.GoldRobbersPrefab, id.ToString("D2"));
            Object obj = Resources.Load(path);
            if (obj == null)
            {
                return null;
            }

            //挂到GoldRobbersRoot
            GameObject go = Object.Instantiate(obj) as GameObject;
            go.SetActive(false);
            go.transform.parent = GoldRobbersRoot;
            return go.transform;
        }
    }
}
