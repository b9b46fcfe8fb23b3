/*
 * Starts play in the game scene. Awake subscribes to hero show/hide messages and builds the sorted
 * list of d_loop ids. InitHero either runs an appear animation with a countdown, or makes the hero
 * stand and calls StartGame at once. StartGame replaces any existing LoopGrade and runs the id at
 * GameModel.Loop. When a grade finishes, Loop advances cyclically, and on failure it resets to 0.
 * Addition applies d_addition rows to score and gold and shows the rise popups.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Config;
using LorveRo.Utils;
using LorveRo;
using LorveRo.Message;
using LorveRo.UI;
using Ralvirex.UI;
using LorveRo.Data;
using LorveRo.Audio.Protocol;
using System;
namespace Ralvirex{
    public class Scene1GameStart : SceneBaseStart {
        [SerializeField]
        private GameObject heroObj; //主角模型

        /// <summary>
        /// Loaded on the first Addition and reused afterwards.
        /// </summary>
        private Hashtable addHt;
        /// <summary>
        /// The d_loop ids in ascending order. GameModel.Loop is an index into this list.
        /// </summary>
        private List<int> loopList;
        private LoopGrade loopGrade;

        protected override void Awake() {
            base.Awake();

            MessageCenter<object>.Instance.SubScription("InitHero",InitHero);
            MessageCenter<object>.Instance.SubScription("UnInitHero",UnInitHero);

            InitLoopList();


        }

        protected override void OnDestroy() {
            base.OnDestroy();

            MessageCenter<object>.Instance.UnSubScription("InitHero",InitHero);
            MessageCenter<object>.Instance.UnSubScription("UnInitHero",UnInitHero);
        }

        private void InitHero(System.Object sender,System.Object args) {
            heroObj.gameObject.SetActive(true);

            // args false is a fresh entry: the hero appears, the countdown is shown (the negated
            // argument is true) and BGM 2001 plays. args true makes the hero stand, turns the
            // countdown off, plays BGM 2002 and starts at once.
            if ((bool)args == false) {

                CharacterAction action = new CharacterAction() {
                    id = ActionsIDRange.start - 1,
                    type = CharacterActionType.appear
            };

                MessageCenter<System.Object>.Instance.Publisher("PlayAction",null,action);
                MessageCenter<System.Object>.Instance.Publisher("AnimatorSet",null,null);

                MessageCenter<System.Object>.Instance.Publisher(MessageType.CountDownAni.ToString(),null,!(bool)args);

                Singleton<LorveRo.Audio.AudioManager>.Instance.PlayBGM(BgdAudioKey.BgdAudioKey2001,true);
            } else {
                CharacterAction action = new CharacterAction() {
                    id = ActionsIDRange.start - 1,
                    type = CharacterActionType.stand
                };

                MessageCenter<System.Object>.Instance.Publisher("PlayAction",null,action);
                MessageCenter<System.Object>.Instance.Publisher(MessageType.CountDownAni.ToString(),null,!(bool)args);

                Singleton<LorveRo.Audio.AudioManager>.Instance.PlayBGM(BgdAudioKey.BgdAudioKey2002,true);
                StartGame(null,null);
            }
        }

        private void UnInitHero(System.Object sernder,System.Object args) {
            heroObj.gameObject.SetActive(false);
            // Hiding the hero also clears the run's state.
            GameModel.Instance.ResetModel();
        }

        #region 游戏开始与加分
        protected override void StartGame(System.Object sender,System.Object args) {

            // The old grade object is destroyed so its Receive subscription and waves go with it
            // before a new one is created.
            if (loopGrade != null) {
                Destroy(loopGrade.gameObject);
                loopGrade = null;
            }
            StartLoop(GameModel.Instance.Loop);
        }

        protected override void Addition(System.Object sender,System.Object args) {
            if (addHt == null) {
                addHt = csv_table.instance().get_table<d_addition>();
            }

            int id = (int)args;
            // An unknown id logs an error and leaves score and gold unchanged.
            if (addHt.ContainsKey(id) == false) {
                Debug.LogError("addition fail ..............");
                return;
            }

            d_addition add = addHt[id] as d_addition;
            // Going through the Score setter also runs the award-scene check and publishes the new
            // score.
            GameModel.Instance.Score += add.score;
            Singleton<PlayerInfo>.Instance.gold += add.gold;

            PlayAddGold(add.gold);
            PlayAddScore(add.score);
        }

        protected override void AddWaveAmount(System.Object sender,System.Object args) {
            GameModel.Instance.WaveAmount += (int)args;
        }
        #endregion
        #region 循环

        private void InitLoopList() {
            Hashtable ht = csv_table.instance().get_table<d_loop>();
            loopList = new List<int>();
            // The table keys are unboxed as int, so d_loop ids must be integers.
            foreach (int  id in ht.Keys) {
                loopList.Add(id);
            }

            loopList.Sort();
        }

        private void StartLoop(int loopIndex) {

            if (loopGrade == null) {
                GameObject obj = new GameObject("LoopGrade");
                obj.transform.SetParent(this.transform);
                loopGrade = obj.AddComponent<LoopGrade>();
                loopGrade.FinishNotification = LoopNotification;
            }
            // loopIndex must be within loopList. LoopNotification wraps Loop so it stays in range.
            loopGrade.Init(loopList[loopIndex]);

            GameModel.Instance.OldGold = Singleton<PlayerInfo>.Instance.gold; //记录下当前的金币数，用于结束时金币的转换
        }

        private void LoopNotification(bool result) {
            if (result == true) {
                // Wraps around. With three ids, the indexes run 0, 1, 2, 0, and so on.
                if (GameModel.Instance.Loop >= loopList.Count-1) {
                    GameModel.Instance.Loop = 0;
                } else {
                    GameModel.Instance.Loop++;
                }
                StartLoop(GameModel.Instance.Loop);
            } else {
                // Failure resets to the first grade without starting a new one.
                GameModel.Instance.Loop = 0;
            }


        }
        #endregion
        public static void PlayAddScore(int score) {
            if (score <= 0)
                return;
            // Hiding before showing restarts the popup when values arrive in quick succession.
            // Zero or negative amounts show nothing.
            Singleton<UIManager>.Instance.HideUI(UIModule.UpScore);
            Singleton<UIManager>.Instance.ShowUI(UIModule.UpScore);

            CheckPointAddView cpav = Singleton<UIManager>.Instance.GetUI(UIModule.UpScore).transform.GetComponent<CheckPointAddView>();
            if (cpav == null) {
                return;
            }
            cpav.Model.Init(string.Format("+ {0}",score));

        }

        public static void PlayAddGold(int gold) {
            if (gold <= 0)
                return;
            // Follows the same hide-then-show order as PlayAddScore, for gold.
            Singleton<UIManager>.Instance.HideUI(UIModule.UpGold);
            Singleton<UIManager>.Instance.ShowUI(UIModule.UpGold);

            CheckPointAddView cpav = Singleton<UIManager>.Instance.GetUI(UIModule.UpGold).transform.GetComponent<CheckPointAddView>();
            if (cpav == null) {
                return;
            }
            cpav.Model.Init(string.Format("+ {0}",gold));
        }
    }
}
