/*
 * Caches one inactive template per number prefab under a NumbersRoot object that survives scene
 * loads, and returns a fresh clone on each request. Templates load from Resources on first use,
 * and the singleton keeps the cache for the whole run.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace Ralvirex
{
    public class NumbersPool
    {
        private static NumbersPool _Instance;
        private Transform NumbersRoot;
        private Dictionary<int, Transform> Map = new Dictionary<int, Transform>();

        public NumbersPool()
        {
            if (NumbersRoot == null)
            {
                var root = new GameObject("NumbersRoot");
                GameObject.DontDestroyOnLoad(root);
                NumbersRoot = root.transform;
            }
        }

        public static NumbersPool Instance
        {
            get
            {
                if (_Instance == null)
                {
                    _Instance = new NumbersPool();
                }

                return _Instance;
            }
        }

        public Transform GetNumberEntity(int number)
        {
            Transform targetTrans;
            // A missing key leaves targetTrans null and triggers a load. If that load fails too,
            // the caller gets null.
            Map.TryGetValue(number, out targetTrans);

            if(targetTrans == null)
            {
                targetTrans = AddEntityToPool(number);
            }

            if (targetTrans == null)
                return null;

            // The clone has no parent and starts inactive like its template, so the caller must
            // place and activate it.
            var numberObj = GameObject.Instantiate(targetTrans.gameObject);
            return numberObj.transform;
        }

        private Transform AddEntityToPool(int number)
        {
            // The path is PathConst.NumbersPrefab followed by the number in plain decimal; for
            // example, 7 gives the prefix plus "7".
            UnityEngine.Object obj = Resources.Load(string.Format("{0}{1}", PathConst.NumbersPrefab, number));

            if (obj == null)
                return null;

            GameObject _gameObject = UnityEngine.Object.Instantiate(obj) as GameObject;
            _gameObject.name = number.ToString();
            _gameObject.transform.parent = NumbersRoot;
            _gameObject.transform.localPosition = Vector3.zero;
            // Deactivated so the template itself never appears in the scene.
            _gameObject.SetActive(false);
            Map.Add(number, _gameObject.transform);

            return _gameObject.transform;
        }
    }
}
