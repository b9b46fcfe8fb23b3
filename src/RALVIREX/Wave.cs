/*
 * Runs one wave of walls. Init stores the wave's WallModel list, destroys the previous wave's
 * children and starts a coroutine that spawns each wall from WallsPool on its schedule and
 * attaches a Wall component to it. Each Wall reports back through WallCheckCallBack when its
 * result is known and through WallEndCallBack when it ends. Checked walls are removed from model,
 * so model holds the walls still pending, and SendMessage announces the first of them. A miss
 * stops the music, plays the die action and reports failure. A finished wave opens the Settle
 * screen in game type 1 and reports success otherwise.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LorveRo;
using UnityEngine;
using UnityEngine.Events;
using Config;
using LorveRo.Message;
using LorveRo.UI;
using LorveRo.Audio;

namespace Ralvirex
{
    public class Wave : MonoBehaviour
    {
        //一波墙结束的回调函数
        public UnityAction<bool> FinishNotification;
        /// <summary>
        /// 当前波所有墙
        /// </summary>
        List<WallModel> model;
        /// <summary>
        /// 是否成功
        /// </summary>
        bool result;
        /// <summary>
        /// 总数
        /// </summary>
        int totalWallCount;
        /// <summary>
        /// 复活点
        /// </summary>
        int revivePointIndex;
        /// <summary>
        /// 墙数据
        /// </summary>
        List<d_rhythm> wallList;
        void Start()
        {
            // This is the wall count of the whole current chapter, used as the progress
            // denominator.
            totalWallCount = GameTime.Instance.rhythm[GameModel.Instance.GameChapter].Count;
        }
        /// <summary>
        /// 初始化当前波有几面墙，每个墙的数据
        /// </summary>
        /// <param name="model">墙的数据</param>
        /// <param name="offset">就是间隙时间</param>
        public void Init(List<WallModel> model, int offset)
        {
            this.model = model;
            // Clearing wallList makes ChapterModelWallsID reload the chapter data on first use.
            this.wallList = null;
            this.ClearChild();
             // The coroutine is started by name with offset as its argument.
             StartCoroutine("InstantateWall", offset);
           this.SendMessage();
        }

        IEnumerator InstantateWall(int offset)
        {

            //将波数据转到List里，方便取
            List<WallModel> list = new List<WallModel>();
            // The coroutine iterates over a copy because WallCheckCallBack removes entries from
            // model while spawning still goes on.
            for (int i = 0; i < model.Count; i++)
            {
                list.Add(model[i]);
            }

            float time = 0;
            float deltaTime = 0;
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    // The wait is the gap between consecutive duration values minus the previous
                    // wait's overshoot. With durations 1.0, 1.5 and 2.2, the first wait is 0 and
                    // the second is 0.5. If that second wait really took 0.52, deltaTime is 0.02
                    // and the third wait is 0.68.
                    time = list[i].duration - list[i - 1].duration - deltaTime;
                }
                float firstTime = Time.time;
                yield return new WaitForSeconds(time);
                float lastTime = Time.time;
                // deltaTime is the time that WaitForSeconds overran, carried into the next gap.
                deltaTime = lastTime - firstTime - time;

                Transform trans = RandomWallEntity(i, offset);//得到当前填充墙
                // A fresh Wall component is added to every spawned wall, and both callbacks are
                // set before Init.
                Wall handle = trans.gameObject.AddComponent<Wall>();

                //墙结束的回调
                handle.EndCallBack = WallEndCallBack;
                //墙检测按钮是否正确的回调
                handle.CheckResultCallBack = WallCheckCallBack;

                handle.Init(list[i]);
            }
        }

        /// <summary>
        /// 根据跑酷还是舞蹈填充墙
        /// </summary>
        /// <param name="i">当前谱面进度总数</param>
        /// <param name="offset">墙间隔偏移</param>
        private Transform RandomWallEntity(int i, int offset)
        {
            int wallId = 0;
            // In game type 2 the wall is random. Range is max-exclusive for ints, so the + 1 makes
            // end inclusive. Other types read the chart at index i + offset.
            if (GameModel.Instance.GameType == 2)
            {
                //如果是舞蹈模式，随机出墙
                wallId = UnityEngine.Random.Range(WallsIDRange.start, WallsIDRange.end + 1);
            }
            else
            {
                //跑酷模式是谱面
                wallId = ChapterModelWallsID(i + offset);
            }
            //从对象池取
            Transform trans = WallsPool.Instance.GetEntity(wallId);

            if (trans == null)
            {
                return null;
            }
            trans.SetParent(this.transform);
            trans.name = wallId.ToString();
            // The wall is parked at (1000, 1000, 1000) before Init is called on it.
            trans.position = Vector3.one * 1000f;
            return trans;

        }

        int ChapterModelWallsID(int i)
        {
            if (this.wallList == null)
            {
                this.wallList = GameTime.Instance.rhythm[GameModel.Instance.GameChapter];
            }
            // i + offset must be a valid index into the chapter's rhythm list.
            return this.wallList[i].wall;
        }


        void WallCheckCallBack(bool result, WallModel wallModel)
        {
            this.result = result;
            // model is the caller's list reference, so this removal also shrinks the caller's
            // list.
            model.Remove(wallModel);
            if (!result)//猜不对
            {
                Singleton<AudioManager>.Instance.StopBGM();
                CharacterAction data = new CharacterAction();
                // A die action is published with an id one below ActionsIDRange.start.
                data.id = ActionsIDRange.start - 1;
                data.type = CharacterActionType.die;
                MessageCenter<object>.Instance.Publisher(MessageType.PlayAction.ToString(), null, data);
                this.FinishNotification(result);
                MessageCenter<object>.Instance.Publisher("StopAni", null, false);
            }
            else//猜对了
            {
                //计算进度条数值
                int process = (int)(((double)this.totalWallCount - (double)model.Count) / this.totalWallCount * 100d);
                GameModel.Instance.Process = process;
                //发送消息
                MessageCenter<object>.Instance.Publisher("AddWaveAmount", null, 1);

                MessageCenter<object>.Instance.Publisher(MessageType.Addition.ToString(), null, wallModel.type);
                // Revive points are recorded only in game type 1.
                if (GameModel.Instance.GameType == 1 && wallModel.isRevivePoint)
                {
                    if (!GameModel.Instance.ReviveFlag)
                    {
                        //给第一个复活点赋值，每到一个复活点，就把已经走过的墙的得分和现在正确进度赋值好
                        revivePointIndex++;
                        // The saved text is "index|score|progress", and only its first field is
                        // read back below.
                        GameModel.Instance.RevivePointInfo = revivePointIndex + "|" + GameModel.Instance.Score + "|" + process;
                    }
                    else
                    {
                        // After a revive, the count continues from the saved index plus one
                        // instead of the local counter.
                        if (GameModel.Instance.RevivePointInfo != string.Empty)
                        {
                            string[] savedInfo = GameModel.Instance.RevivePointInfo.Split('|');
                            //赋值复活点，准备下次跑的时候复活
                            revivePointIndex = int.Parse(savedInfo[0]) + 1;
                            GameModel.Instance.RevivePointInfo = revivePointIndex + "|" + GameModel.Instance.Score + "|" + process;
                        }
                    }
                }
                // This announces the next pending wall now that the checked one has been removed.
                this.SendMessage();
            }
        }

        void WallEndCallBack()
        {
            // The wave ends only when every wall has been checked and the last check was a hit. A
            // miss has already reported through FinishNotification.
            if (model.Count <= 0 && this.result)
            {
                //第一场中检测成功调用
                if (GameModel.Instance.GameType == 1)
                {
                    GameModel.Instance.Process = 100;
                    MessageCenter<object>.Instance.Publisher("DanceStickFlag", null, false);
                    Singleton<UIManager>.Instance.ShowUI(UIModule.Settle);
                }
                else
                {
                    this.FinishNotification(this.result);
                }
            }
        }


        private void ClearChild()
        {
            for (int i = 0; i < this.transform.childCount; i++)
            {
                UnityEngine.Object.Destroy(this.transform.GetChild(i).gameObject);
            }
        }

        /// <summary>
        /// Marks the first pending wall for checking and publishes its id with a time of
        /// MaxDuration divided by its speed, so MaxDuration 10 and speed 5 give 2. Nothing is sent
        /// when model is null or empty.
        /// </summary>
        void SendMessage()
        {
//算出墙完整通过的时间
            if (this.model != null && this.model.Count > 0)
            {
                //跑酷棒子检测
                this.model[0].checkFlag = true;
                ActionsData data = new ActionsData();
                data.time = WallsPool.Instance.MaxDuration / this.model[0].speed;
                data.id = this.model[0].id;
                MessageCenter<object>.Instance.Publisher("CorrectId", null, data);
            }
        }
    }
}
