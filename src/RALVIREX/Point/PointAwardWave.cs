/*
 * Runs one wave of point walls. Init stores the count, the Animator speed and the spawn interval,
 * resets the wave state and starts Execute. Execute picks one wall prefab and one correct action
 * for the whole wave, announces the action with a CorrectId message and spawns the walls Interval
 * seconds apart. Each PointWall reports its check to CheckResultCallBack and its end to
 * EndCallBack. A miss destroys the other walls and reports false; success is reported once every
 * wall has spawned and ended.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LorveRo.Message;

namespace Ralvirex.Point
{
    public class PointAwardWave : MonoBehaviour
    {
        /// <summary>
        /// CheckResultCallBack sets this to null after a miss, so a later Init reports nothing
        /// unless the callback is set again.
        /// </summary>
        public UnityEngine.Events.UnityAction<bool> CallBack;

        int Amount;
        float MoveSpeed;
        float Interval;

        /// <summary>
        /// Walls still alive, keyed by spawn index; the indices restart at 0 on each Init.
        /// </summary>
        Dictionary<int, GameObject> Map = new Dictionary<int, GameObject>();
        bool AllSpawned;

        public void Init(int amount, float speed, float interval) {
            Amount = amount;
            MoveSpeed = speed;
            Interval = interval;
            Map.Clear();
            AllSpawned = false;
            StartCoroutine("Execute");
        }

        IEnumerator Execute() {
            // The + 1 includes WallsIDRange.end, because the int form of Random.Range excludes its
            // upper bound.
            int entityId = Random.Range(WallsIDRange.start, WallsIDRange.end + 1);
            //传正确数据
            int ActID = GameModel.Instance.EndlessSkins[Random.Range(0, 4)];
            ActionsData data = new ActionsData();
            // The time sent with CorrectId is a wall's travel time: MoveSpeed is the walls' Animator
            // speed, for example 10 / 5 gives 2.
            data.time = WallsPool.Instance.MaxDuration / MoveSpeed;
            // The correct action comes from one of the first four EndlessSkins entries, index 0 to
            // 3.
            data.id = ActID;
            MessageCenter.Instance.Publisher("CorrectId", null, data);

            for (int i = 0; i < Amount; ++i)
            {
                Transform trans = InstantiateEntity(entityId);
                PointWall wall = trans.gameObject.AddComponent<PointWall>();
                Map.Add(i, trans.gameObject);
                wall.Init(i, ActID, MoveSpeed, CheckResultCallBack, EndCallBack, true);

                // There is no wait after the last wall, so AllSpawned is set as soon as that wall
                // is placed.
                if (i != Amount - 1)
                {
                    yield return new WaitForSeconds(Interval);
                }
            }
            AllSpawned = true;
            yield return null;
        }

        Transform InstantiateEntity(int entityID)
        {
            //渲染模型
            Transform trans = WallsPool.Instance.GetEntity(entityID);
            if (trans == null)
            {
                return null;
            }
            trans.SetParent(transform);
            trans.name = entityID.ToString();
            // Each new wall is placed at local position (1000, 1000, 1000) before PointWall.Init
            // activates it.
            trans.localPosition = Vector3.one * 1000;
            return trans;
        }

        void CheckResultCallBack(bool result, int id)
        {
            if (!result)
            {
                // The missed wall, matched by id, is not destroyed here; it destroys itself in its
                // own End.
                foreach (var map in Map)
                {
                    if (map.Key != id)
                    {
                        Destroy(map.Value);
                    }
                }
                Notification(false);
                // The round ends on a miss: no more walls, and no second report from the missed wall's End.
                StopCoroutine("Execute");
                CallBack = null;
                return;
            }
        }

        void EndCallBack(int id)
        {
            if (Map.ContainsKey(id))
            {
                Map.Remove(id);
            }

            // Success is only reported once the last wall has spawned and all walls have called End
            // and left the map.
            if (Map.Count == 0 && AllSpawned)
            {
                // For example, with 3 walls the first two ends leave the map non-empty, and
                // success is reported on the third end, after AllSpawned is set.
                Notification(true);
            }
        }

        //通知当前波都出完了
        void Notification(bool result)
        {
            if (CallBack != null)
            {
                CallBack(result);
            }
        }
    }
}
