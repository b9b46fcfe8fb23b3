/*
 * Drives the chapter selection screen from a ChapterViewModel. The view subscribes to the model's
 * chapter list of progress percentages and to its score list. It fills each chapter's progress
 * label and unlocks a chapter once the one before it shows 100%. The score is the sum of all
 * entries, written to both score labels. Clicking a chapter stores it in GameModel and either
 * starts the game or calls ReturnToBy, depending on whether that chapter's lock image is still
 * active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LorveRo.UI;
using LorveRo.Message;
using Ralvirex;
using LorveRo;

namespace Ralvirex.UI
{
    public class ChapterView : ViewBase<ChapterViewModel>
    {
        [SerializeField]
        private Item[] items;

        public Text totalScore;
        public Text shadowScore;

        /// <summary>
        /// The unlocked-progress colour, (136, 255, 51) out of 255.
        /// </summary>
        public Color green = new Color(136f / 255, 1, 51f / 255);

        protected override void OnInitialize()
        {
            base.OnInitialize();

            Model = new ChapterViewModel();
        }

        protected override void OnModelChanged(ChapterViewModel oldValue, ChapterViewModel newValue)
        {
            base.OnModelChanged(oldValue, newValue);

            // Handlers move from the old model to the new one, so a replaced model no longer
            // drives this view.
            if (oldValue != null)
            {
                oldValue.chapter.OnValueChanged -= ProcessLoad;
                oldValue.score.OnValueChanged -= ScoreShow;
            }

            if (newValue != null)
            {
                newValue.chapter.OnValueChanged += ProcessLoad;
                newValue.score.OnValueChanged += ScoreShow;
            }
        }

        private void ProcessLoad(List<string> oldValue, List<string> newValue)
        {
            // newValue must have at least items.Length entries, otherwise newValue[i] throws.
            if (newValue.Count > 0)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].progress.GetComponent<Text>().text = string.Format("{0}%", newValue[i]);
                    // Item 0 has no lock update here. Example: ["100","40","0"] unlocks item 1
                    // because item 0 reads 100%, but keeps item 2 locked because item 1 reads 40%.
                    // Nothing is locked again by this method.
                    if (i > 0)
                    {
                        bool chapter_isPass = items[i - 1].progress.text.Equals("100%");//用图片的显示和隐藏作为解锁标志，过关的章节是绿色可以进入
                        if (chapter_isPass)
                        {
                            items[i].img_lock.gameObject.SetActive(false);
                            items[i].progress.GetComponent<Text>().color = green;
                            items[i].img_lock.GetComponentInParent<Image>().sprite = Resources.Load<Sprite>(string.Format("{0}{1}", PathConst.BgPath, "Uibg_mission_01"));
                        }
                    }
                }
            }
        }

        private void ScoreShow(List<string> oldValue, List<string> newValue)
        {
            int score = 0;
            foreach (var it in newValue)
            {
                
                // int.Parse throws FormatException on an entry that is not an integer.
                score += int.Parse(it); 

            }
            totalScore.text = score.ToString();
            shadowScore.text = score.ToString();
        }

        public void ChapterClick(int index)
        {
            // index is 1-based, so items[index - 1] is the clicked chapter. The chapter is stored
            // before the lock check on either branch.
            GameModel.Instance.GameChapter = index;
            bool isActive = items[index - 1].img_lock.IsActive();//上一关没有进度时img_lock处于激活状态
            if (!isActive)
            {
                Model.StartGame();
                
            }
            else
            {
                Model.ReturnToBy();
                
            }
        }

        public void BackClick()
        {
            UIManager.Instance.HideUI(UIModule.Chapter);
            UIManager.Instance.HideUI(UIModule.Top);
            UIManager.Instance.ShowUI(UIModule.MainInterface);
        }

        [System.Serializable]
        public class Item
        {
            public Text progress;
            public Image img_lock;
        }
    }
}
