/*
 * Computes what the settle screen shows after a run and handles its buttons. OnEnable branches on
 * GameModel.Instance.GameType. Type 2 compares the score with PlayerInfo.scoreRecord and stores a
 * higher score. Other types read the chapter's stored score and process from ChapterInfo, save the
 * new result through PlayerInfo.setCapter, and flag a new record if either value beats the stored
 * one. Process values carry the chapter number divided by 100 on top of the percentage. Button
 * handlers record an event, then show other screens or publish the messages that restart play.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LorveRo;
using LorveRo.Audio;
using LorveRo.Audio.Protocol;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class SettleViewModel:ViewModelBase
    {
        public PropertyBindModel<int> Score = new PropertyBindModel<int>();

        public PropertyBindModel<float> Process = new PropertyBindModel<float>();

        public PropertyBindModel<int> HistoryScoreRecord = new PropertyBindModel<int>();

        public PropertyBindModel<float> HistoryProcessRecord = new PropertyBindModel<float>();

        //是否打破记录
        public PropertyBindModel<bool> NewRecord = new PropertyBindModel<bool>();

        //游戏模式
        public PropertyBindModel<GameMode> Mode = new PropertyBindModel<GameMode>();

        //是否存在下一章节
        public PropertyBindModel<bool> NextChapter = new PropertyBindModel<bool>();

        //是否去广告
        public readonly PropertyBindModel<int> RemoveAd = new PropertyBindModel<int>();

        public readonly PropertyBindModel<string> RemoveAdPrice = new PropertyBindModel<string>();

        public SettleViewModel()
        {
        }

        public override void Awake()
        {
            MessageCenter<object>.Instance.SubScription("RemoveAd", RemoveAdHandle);
            RAPrice();
        }

        public override void OnEnable()
        {
            RAShow();
            Singleton<UIManager>.Instance.ShowUI(UIModule.Top);
            UIConfig uIConfig = Singleton<UIConfigManager>.Instance.GetUIConfig(UIModule.Settle.ToString());
            // SaveToStack is set each time the screen opens, and SetUIRoleNone resets it to None
            // before leaving for the main screen, a replay or the next chapter.
            uIConfig.hideRule = UIHideRule.SaveToStack;
            if (GameModel.Instance.GameType == 2)
            {
                Score.Value = GameModel.Instance.Score;
                ScoreAchieve(Score.Value);
                Process.Value = 0;
                HistoryProcessRecord.Value = 0;
                // The stored record is read before the comparison, so HistoryScoreRecord shows the
                // old best even when this score replaces it.
                HistoryScoreRecord.Value = Singleton<PlayerInfo>.Instance.scoreRecord;
                NextChapter.Value = false;
                if (Score.Value > HistoryScoreRecord.Value)
                {
                    NewRecord.Value = true;
                    Singleton<PlayerInfo>.Instance.scoreRecord = Score.Value;
                }
                else
                {
                    NewRecord.Value = false;
                }
            }
            else
            {
                // GameChapter is treated as 1-based while the ChapterInfo lists start at 0, so
                // chapter 3 reads element 2; each stored string must parse as a number.
                HistoryScoreRecord.Value = int.Parse(GameModel.Instance.ChapterInfo["scoreInfo"][GameModel.Instance.GameChapter - 1]);
                // The stored process gets the same chapter offset as SetProcess, so both sides of
                // the comparison use one scale. For example, chapter 3 with a stored 80 becomes
                // 80.03.
                HistoryProcessRecord.Value = float.Parse(GameModel.Instance.ChapterInfo["processInfo"][GameModel.Instance.GameChapter - 1]) + GameModel.Instance.GameChapter / 100f;
                SetScore();
                SetProcess();
                ShowNextChapterBtn();
                // The raw GameModel.Process, without the offset, must equal exactly 100.
                if (GameModel.Instance.Process == 100)
                {
                    Singleton<TDEvent>.Instance.AddEvent("关卡" + GameModel.Instance.GameChapter + "完成100%");
                }
                // The process is truncated before it is stored, so 57.03 is saved as 57.
                int GameCapterGrade = StorageCapter((int)Process.Value, Score.Value);

                // A higher score or a higher process is enough. In chapter 3, a process of 57.03
                // against 80.03 with a score of 1200 against 900 still sets NewRecord.
                if (Score.Value > HistoryScoreRecord.Value || Process.Value > HistoryProcessRecord.Value)
                {
                    NewRecord.Value = true;
                }
                else
                {
                    NewRecord.Value = false;
                }
            }
        }
        public override void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("RemoveAd", RemoveAdHandle);
        }

        private void ShowNextChapterBtn()
        {
            if(GameModel.Instance.GameChapter < ChapterRange.end)
            {
                // The int cast drops the chapter offset, so 100.03 counts as 100. Any chapter
                // below ChapterRange.end offers the next chapter once this run or the stored
                // record reached 100.
                if ((int)HistoryProcessRecord.Value == 100 || (int)Process.Value==100)
                {
                    NextChapter.Value = true;
                }
                else
                {
                    NextChapter.Value = false;
                }
            }
            else
            {
                NextChapter.Value = false;
            }

        }

        private void ScoreAchieve(int score)
        {
            // The two checks are independent: a score of 1200 triggers both achievements, 501
            // triggers only the first, and exactly 500 triggers neither.
            if (score > 500)
            {
                AchieveBoard.Endless500Achieve();
            }
            if (score > 1000)
            {
                AchieveBoard.Endless1000Achieve();
            }
        }

        private void SetScore()
        {
            Score.Value = GameModel.Instance.Score;
        }

        private void SetProcess()
        {
            float process = GameModel.Instance.Process;
            // The integer chapter is divided by 100f, so chapter 12 with a process of 45 gives
            // 45.12.
            float capter = GameModel.Instance.GameChapter / 100f;
            Process.Value = process + capter;
        }


        private int StorageCapter(int process,int score)
        {
            return Singleton<PlayerInfo>.Instance.setCapter(process, score);
        }

        public void Share()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击分享（结算界面）");
            Singleton<UIManager>.Instance.ShowUI(UIModule.Share);
            UIBase uIBase = Singleton<UIManager>.Instance.GetUI(UIModule.Share);
            ShareView shareView = uIBase.transform.GetComponent<ShareView>();
            if (shareView != null)
            {
                // GameType 2 passes only the score; other types pass the chapter, the score and
                // the raw process as strings, in that order.
                if (GameModel.Instance.GameType == 2)
                {
                    shareView.Model.Init(Score.Value.ToString());
                }
                else
                {
                    List<string> shareInfo = new List<string>();
                    shareInfo.Add(GameModel.Instance.GameChapter.ToString());
                    shareInfo.Add(Score.Value.ToString());
                    shareInfo.Add(GameModel.Instance.Process.ToString());
                    shareView.Model.InitChapter(shareInfo);
                }
            }
        }

        public void Ranking()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击排行榜（结算界面）");
            Leaderboards.ShowLeaderBoard();
        }

        public void Praise()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击评价（结算界面）");
        }

        public void Follow()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击关注（结算界面）");
            Leaderboards.WeiBoUrl();
        }

        public void ShopSkin()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击商店（结算界面）");
            Singleton<UIManager>.Instance.ShowUI(UIModule.Shop);
            MessageCenter<object>.Instance.Publisher("ShopShow", null, 0);
        }

        public void GoToMainIterface()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击返回主界面（结算界面）");
            MessageCenter<object>.Instance.Publisher("UnInitHero", null, null);
            MessageCenter<object>.Instance.Publisher(MessageType.MainInterfaceAni.ToString(),null,1);
            SetUIRoleNone();
            Singleton<UIManager>.Instance.ShowUI(UIModule.MainInterface);
           
           
        }

        public void PlayAgain()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击再来一局（结算界面）");
            EventPlayAgain();
            Singleton<AudioManager>.Instance.PlayBGM(BgdAudioKey.BgdAudioKey2001, true);
            SetUIRoleNone();

            Singleton<UIManager>.Instance.HideUI(UIModule.Settle);
            Singleton<UIManager>.Instance.HideUI(UIModule.Top);
            CharacterAction characterAction = new CharacterAction()
            {
                id = 100,
                type = CharacterActionType.appear
            };
            // The model is reset before PlayAction and the countdown are published, so handlers of
            // those messages see the reset state. PlayAgain differs from StartGame in that it
            // leaves the chapter unchanged, sends no "StickSet", and starts the BGM both before
            // and after these messages.
            GameModel.Instance.ResetModel();

            MessageCenter<object>.Instance.Publisher("PlayAction", null, characterAction);
            MessageCenter<object>.Instance.Publisher(MessageType.CountDownAni.ToString(), null, true);
            Singleton<AudioManager>.Instance.PlayNormalAudio(NormalAudioKey.NormalAudioKey4010);
            MessageCenter<object>.Instance.Publisher("AnimatorSet", null, null);
          Singleton<AudioManager>.Instance.PlayBGM(BgdAudioKey.BgdAudioKey2001, true);

        }

        private void EventPlayAgain()
        {
            if (GameModel.Instance.GameType == 1)
            {
                Singleton<TDEvent>.Instance.AddEvent("进入关卡" + GameModel.Instance.GameChapter);
            }else if (GameModel.Instance.GameType == 2)
            {
                Singleton<TDEvent>.Instance.AddEvent("点击进入无尽模式（结算界面）");
            }
        }

        public void DeleteAd()
        {
        }

        public void GoNextChapter()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击下一关（结算界面）");
            // The chapter is advanced before StartGame, so its event and the reset run both use
            // the new chapter.
            GameModel.Instance.GameChapter++;
            StartGame();
        }

        private void StartGame()
        {
            Singleton<TDEvent>.Instance.AddEvent("进入关卡" + GameModel.Instance.GameChapter);
            // "StickSet" with 1 is published before the screens are hidden and the model is reset.
            MessageCenter<object>.Instance.Publisher("StickSet", null, 1);
            SetUIRoleNone();
            Singleton<UIManager>.Instance.HideUI(UIModule.Settle);
            Singleton<UIManager>.Instance.HideUI(UIModule.Top);
            Singleton<AudioManager>.Instance.PlayBGM(BgdAudioKey.BgdAudioKey2001, true);
            CharacterAction characterAction = new CharacterAction()
            {
                id = 100,
                type = CharacterActionType.appear
            };
            GameModel.Instance.ResetModel();

            MessageCenter<object>.Instance.Publisher("PlayAction", null, characterAction);
            MessageCenter<object>.Instance.Publisher(MessageType.CountDownAni.ToString(), null, true);
            Singleton<AudioManager>.Instance.PlayNormalAudio(NormalAudioKey.NormalAudioKey4010);
            MessageCenter<object>.Instance.Publisher("AnimatorSet", null, null);
        }

        private void SetUIRoleNone()
        {
            UIConfig uIConfig = Singleton<UIConfigManager>.Instance.GetUIConfig(UIModule.Settle.ToString());
            // Undoes the SaveToStack rule that OnEnable set, so Settle is hidden with hideRule
            // None.
            uIConfig.hideRule = UIHideRule.None;
        }


        /// <summary>
        /// 移除广告handle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        private void RemoveAdHandle(object sender,object args)
        {
            // args must be a boxed int. The same value goes to the bound property and to
            // PlayerInfo, so RAShow restores it on the next OnEnable.
            RemoveAd.Value = (int)args;
            Singleton<PlayerInfo>.Instance.RemoveAdFlag = (int)args;
        }


        /// <summary>
        /// 移除广告按钮handle
        /// </summary>
        public void ReMoveAd()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击移除弹窗广告（设置界面）");
        }

        /// <summary>
        /// 刷新移除广告开关状态
        /// </summary>
        private void RAShow()
        {
            // Reads the flag back each time the screen opens.
            RemoveAd.Value = Singleton<PlayerInfo>.Instance.RemoveAdFlag;
        }

        private void RAPrice()
        {
        }


    }
}
