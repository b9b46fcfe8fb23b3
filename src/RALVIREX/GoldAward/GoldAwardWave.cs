using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Ralvirex.GoldAward
{
    /// <summary>
    /// Spawns Amount robbers Interval seconds apart and fires CallBack after every robber has been
    /// spawned and has reported its end.
    /// </summary>
    public class GoldAwardWave : MonoBehaviour
    {
        public UnityEngine.Events.UnityAction CallBack;
        private int Amount;
        private float MoveSpeed;
        private float Interval;
        private Dictionary<int, GameObject> Map = new Dictionary<int, GameObject>();
        private bool AllSpawned;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="amount"></param>
        /// <param name="speed"></param>
        /// <param name="interval"></param>
        public void Init(int amount, float speed, float interval)
        {
            Amount = amount;
            MoveSpeed = speed;
            Interval = interval;

            // Clearing drops references from any earlier run; it does not destroy them.
            Map.Clear();
            AllSpawned = false;
            StartCoroutine("Execute");
        }

        /// <summary>
        /// 执行
        /// </summary>
        /// <returns></returns>
        IEnumerator Execute()
        {
            for (int i = 0; i < Amount; i++)
            {
                // A missing prefab returns null, and the GetComponent on the next line throws.
                var trans = InstantiateEntity();
                var goldBlame = trans.GetComponent<GoldBlame>();
                // Map keys are spawn indexes 0..Amount-1, which robbers hand back through
                // EntityEndNotification.
                Map.Add(i, trans.gameObject);
                goldBlame.Init(i, MoveSpeed, EntityEndNotification);

                // No wait after the last spawn.
                if (i != Amount - 1)
                {
                    yield return new WaitForSeconds(Interval);
                }
            }
            AllSpawned = true;
            yield return null;
        }

        /// <summary>
        /// 产生意件
        /// </summary>
        /// <returns></returns>
        Transform InstantiateEntity()
        {
            var id = GoldRobbersIDRange.start;
            var robber = GoldRobbersPool.Instance.GetEntity(id);
            if (robber == null)
                return null;

            robber.SetParent(this.transform);
            robber.name = id.ToString();
            // Parked far off-screen until the animation moves it.
            robber.position = Vector3.one * 1000;

            return robber;
        }

        /// <summary>
        /// 动画播放完成通知
        /// </summary>
        /// <param name="id"></param>
        void EntityEndNotification(int id)
        {
            if(Map.ContainsKey(id))
            {
                Destroy(Map[id]);
                Map.Remove(id);
            }

            // Reported only after the last spawn, so robbers that end before the next spawn do not
            // end the wave early.
            if (Map.Count == 0 && AllSpawned)
                Notification();
        }

        /// <summary>
        /// 通知结束
        /// </summary>
        void Notification()
        {
            if(CallBack != null)
            {
                CallBack();
            }
        }
    }
}
