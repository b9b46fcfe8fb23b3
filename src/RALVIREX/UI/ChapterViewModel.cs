/*
 * Fills two bindable string lists with chapter progress and scores when a "ChapterLoad" message
 * arrives, and starts a level from the chapter screen. Both lists are copied from
 * GameModel.ChapterInfo, which MainInterfaceViewModel builds just before it publishes that
 * message. The handler only runs while the subscription made in Awake is in place, and OnDestroy
 * removes it.
 */
using System.Collections.Generic;
using Ralvirex;
using LorveRo;
using LorveRo.Message;
using LorveRo.UI;
using UnityEngine;

namespace Ralvirex.UI
{
    public class ChapterViewModel : ViewModelBase
    {

        public readonly DynList<string> chapter = new DynList<string>();
        public readonly DynList<string> score = new DynList<string>();
        public override void Awake()
        {
            MessageCenter<object>.Instance.SubScription("ChapterLoad", ChapterInfoDeal);
        }

        public override void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("ChapterLoad", ChapterInfoDeal);
        }

        /// <summary>
        /// Reads the "processInfo" and "scoreInfo" keys; the dictionary indexer throws if either
        /// key is absent. Each list is copied into a new List before it is assigned to Value.
        /// </summary>
        private void ChapterInfoDeal(object sender, object args)
        {
            var info = GameModel.Instance.ChapterInfo;
            var progress = new List<string>();
            foreach (var item in info["processInfo"])
            {
                progress.Add(item);
            }
            chapter.Value = progress;

            var scores = new List<string>();
            foreach (var item in info["scoreInfo"])
            {
                scores.Add(item);
            }
            score.Value = scores;
        }
        /// <summary>
        /// Logs an event with the chapter number, hides the chapter and top panels, clears the UI
        /// stack, resets the model, then publishes three messages. The "StickSet" payload here is
        /// 1, while the endless path in MainInterfaceViewModel sends 2.
        /// </summary>
        public void StartGame()
        {
            Singleton<TDEvent>.Instance.AddEvent("进入关卡"+ GameModel.Instance.GameChapter,null,null);
            Singleton<UIManager>.Instance.HideUI(UIModule.Chapter);
            Singleton<UIManager>.Instance.HideUI(UIModule.Top);
            Singleton<UIManager>.Instance.ClearStack();
            GameModel.Instance.ResetModel();
            MessageCenter<object>.Instance.Publisher(MessageType.MainInterfaceAni.ToString(), null, 0);
            MessageCenter<object>.Instance.Publisher(MessageType.StartActonsIndicate.ToString(), null, null);
            MessageCenter<object>.Instance.Publisher("StickSet", null, 1);
        }
        public void ReturnToBy()
        {
            Tips.Show(1067);
        }
    }
}
