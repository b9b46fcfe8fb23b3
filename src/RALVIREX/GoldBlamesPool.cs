/*
 * Loads each gold robber prefab from Resources once and keeps that copy inactive under a
 * GoldBlamesRoot object that survives scene loads. Each request gets a new clone of that copy. The
 * pool is a lazily created singleton, so the cache lasts for the whole run.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ralvirex
{
    public class GoldBlamesPool
    {
        private static GoldBlamesPool _Instance;
        private Transform GoldBlamesRoot;
        private Dictionary<int, Transform> Map = new Dictionary<int, Transform>();
        public readonly float MaxDuration = 10f;

        public GoldBlamesPool()
        {
            if(GoldBlamesRoot == null)
            {
                var root = new GameObject("GoldBlamesRoot");
                GameObject.DontDestroyOnLoad(root);
                GoldBlamesRoot = root.transform;
            }
        }

        public static GoldBlamesPool Instance
        {
            get
            {
                if(_Instance == null)
                {
                    _Instance = new GoldBlamesPool();
                }

                return _Instance;
            }
        }

        public Transform GetEntity(int id)
        {
            if(!Map.ContainsKey(id))
            {
                var item = Load(id);
                if (item == null) return null;
                Map.Add(id, item);
            }

            // The clone keeps the template's inactive state and has no parent, so callers must
            // activate and parent it, as GoldAwardWave and GoldBlame.Init do.
            return GameObject.Instantiate(Map[id].gameObject).transform;
        }

        private Transform Load(int id)
        {
            // The id is written with two digits: 3 gives gold_robber_03 and 12 gives
            // gold_robber_12. A missing resource returns null without caching, so it is retried on
            // the next request.
            var path = string.Format("{0}gold_robber_{1}", PathConst.GoldBlamesPrefab, id.ToString("D2"));
            Object obj = Resources.Load(path);
            if (obj == null)
                return null;

            GameObject _gameObject = Object.Instantiate(obj) as GameObject;
            _gameObject.SetActive(false);
            _gameObject.transform.parent = GoldBlamesRoot;
            return _gameObject.transform;
        }
    }
}
