/*
 * The settle screen's view. OnInitialize binds each SettleViewModel property name to a handler and
 * then creates the model. Each handler writes the new value into the serialized Text, UIText and
 * GameObject fields, and most return early when their target field is unassigned. BtnHandleMessage
 * routes a button's string message to the matching model method.
 */
using UnityEngine;
using UnityEngine.UI;
using LorveRo;
using LorveRo.Audio;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public  class SettleView:ViewBase<SettleViewModel>
    {
        [SerializeField]
        private GameObject NewRecordObj;

        [SerializeField]
        private UIText ScoreTitle;

        [SerializeField]
        private UIText ShadowScoreTitle;

        [SerializeField]
        private UIText ScoreRecordTitle;

        [SerializeField]
        private UIText ShadowScoreRecordTitle;

        [SerializeField]
        private GameObject[] IsNextChapterObj;

        [SerializeField]
        private Text ScoreText;

        [SerializeField]
        private Text ProcessText;

        [SerializeField]
        private Text ScoreRecordText;

        [SerializeField]
        private Text ProcessRecordText;
        [SerializeField]
        private GameObject RemoveAdObj;

        [SerializeField]
        private Text RemoveAdPriceObj;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Each name here matches a PropertyBindModel field of SettleViewModel, with the same
            // value type.
            bind.Add<int>("Score", ScoreOnChanged);
            bind.Add<float>("Process", ProcessOnChange);
            bind.Add<int>("HistoryScoreRecord", HistoryScoreOnChanged);
            bind.Add<float>("HistoryProcessRecord", HistoryProcessOnChange);
            bind.Add<bool>("NewRecord", NewRecordOnChanged);
            bind.Add<bool>("NextChapter", NextChapterOnChange);
            bind.Add<GameMode>("Mode", ModeOnChanged);
            bind.Add<int>("RemoveAd", RemoveAdOnChanged);
            bind.Add<string>("RemoveAdPrice", RemoveAdPriceOnChanged);
            Model = new SettleViewModel();
        }

        private void ScoreOnChanged(int oldValue,int newValue)
        {
          if (ScoreText!=null)
            {
                ScoreText.text = newValue.ToString();
            }
        }

        private void ProcessOnChange(float oldValue, float newValue)
        {
            if (ProcessText != null)
            {
                // A process of 0, which the model sets for GameType 2, clears the text. A value
                // such as 57.03 is truncated and shown in grey as "(57%)".
                if (newValue == 0)
                {
                    ProcessText.text = string.Empty;
                }
                else
                {
                    ProcessText.text = "<color=#999999><size=100> (" + (int)newValue + "%)</size></color>";
                }
            }
        }

        public void HistoryScoreOnChanged(int oldValue, int newValue)
        {
            if (ScoreRecordText != null)
            {
                ScoreRecordText.text = newValue.ToString();
            }
        }

        private void HistoryProcessOnChange(float oldValue, float newValue)
        {
            if (ProcessRecordText != null)
            {
                if (newValue == 0)
                {
                    ProcessRecordText.text = string.Empty;
                }
                else
                {
                    // Uses the same format as the current process, but without the size tag.
                    ProcessRecordText.text = "<color=#999999> (" + (int)newValue + "%)</color>";
                }
            }
        }

        public void NewRecordOnChanged(bool oldValue, bool newValue)
        {
            if (NewRecordObj != null)
            {
                NewRecordObj.SetActive(newValue);
            }
        }

        public void NextChapterOnChange(bool oldValue, bool newValue)
        {
            if (IsNextChapterObj != null)
            {
                // When GameType is 1, element 0 shows when there is no next chapter and element 1
                // shows when there is one; any other type shows only element 0. The array needs at
                // least two elements.
                if (GameModel.Instance.GameType == 1)
                {
                    IsNextChapterObj[0].gameObject.SetActive(!newValue);
                    IsNextChapterObj[1].gameObject.SetActive(newValue);
                    
                }
                else
                {
                    IsNextChapterObj[0].gameObject.SetActive(true);
                    IsNextChapterObj[1].gameObject.SetActive(false);
                }
                
            }
        }

        public void ModeOnChanged(GameMode oldValue, GameMode newValue)
        {
            // Only the two main titles are checked here; the two shadow titles are set alongside
            // them without a check of their own.
            if (ScoreRecordTitle == null||ScoreTitle == null)
            {
                return;
            }

            // Speed mode switches all four titles to one pair of text ids and every other mode to
            // another pair; each shadow title takes the same id as its main title.
            if (newValue == GameMode.Speed)
            {
                ScoreTitle.ChangedTextId(1061);
                ShadowScoreTitle.ChangedTextId(1061);
                ScoreRecordTitle.ChangedTextId(1062);
                ShadowScoreRecordTitle.ChangedTextId(1062);
            }
            else
            {
                ScoreTitle.ChangedTextId(1050);
                ShadowScoreTitle.ChangedTextId(1050);
                ScoreRecordTitle.ChangedTextId(1051);
                ShadowScoreRecordTitle.ChangedTextId(1051);
            }
        }

        private void RemoveAdOnChanged(int oldValue,int newValue)
        {
            if (RemoveAdObj==null)
            {
                return;
            }
            // Only a value of 1 hides the object, and no value shows it again.
            if (newValue==1)
            {
                RemoveAdObj.SetActive(false);
            }
        }

        private void RemoveAdPriceOnChanged(string oldValue,string newValue)
        {
            if (RemoveAdObj==null)
            {
                return;
            }
            RemoveAdPriceObj.text = newValue;
        }


        public void BtnHandleMessage(string msg)
        {
            // Strings not listed are ignored; each listed string calls exactly one model method.
            switch (msg)
            {
                case "Share":
                    Model.Share();
                    break;
                case "Skin":
                    Model.ShopSkin();
                    break;
                case "Follow":
                    Model.Follow();
                    break;
                case "Ranking":
                    Model.Ranking();
                    break;
                case "MainInterface":
                    Model.GoToMainIterface();
                    break;
                case "PlayAgain":
                    Model.PlayAgain();
                    break;
                case "DeleteAd":
                    Model.DeleteAd();
                    break;
                case "NextChapter":
                    Model.GoNextChapter();
                    break;
                case "PopUpAd":
                    Model.ReMoveAd();
                    break;
            }
        }
    }
}
