/*
 * Backs the main menu: mode toggles, navigation to settings, shop, leaderboard and achievements,
 * and entry into adventure or endless play. Adventure parses the saved chapter string into
 * GameModel.ChapterInfo before it shows the chapter screen and publishes "ChapterLoad", so the
 * chapter screen reads data prepared here. Endless sets GameType 2 and reuses StartGame. A
 * "MusicSwitch" message starts or stops background music.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LorveRo.Audio;
using LorveRo.Audio.Protocol;
using LorveRo.Message;
using LorveRo.UI;
using LorveRo;
namespace Ralvirex.UI
{
    public class MainInterfaceViewModel : ViewModelBase
    {

        public readonly PropertyBindModel<GameMode> Mode = new PropertyBindModel<GameMode>();
        /// <summary>
        /// These objects are reused: ChapterInfoDeal clears and refills the same instances, so
        /// GameModel holds the same dictionary object after every call.
        /// </summary>
        private Dictionary<string, List<string>> info = new Dictionary<string, List<string>>();
        private List<string> chapterInfo = new List<string>();
        private List<string> scoreInfo = new List<string>();
        public MainInterfaceViewModel()
        {

        }
        public override void Awake()
        {
            Singleton<TDEvent>.Instance.AddEvent("从Loading进入游戏");
            MessageCenter<object>.Instance.SubScription("MusicSwitch", MusicSwitch);
        }

        public override void OnEnable()
        {
            Singleton<UIManager>.Instance.HideUI(UIModule.Top);
        }
        public override void Start()
        {
            Mode.Value = GameModel.Instance.Mode;
        }

        public override void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("MusicSwitch", MusicSwitch);
        }

        private void MusicSwitch(object sender, object args)
        {
            // The payload must be a boxed int. A value of 1 plays the background track, and any
            // other value stops it.
            if ((int)args == 1)
            {
                Singleton<AudioManager>.Instance.PlayBGM(BgdAudioKey.BgdAudioKey1001, true);
            }
            else
            {
                Singleton<AudioManager>.Instance.StopBGM();
            }
        }

        public void StartGame()
        {
            Singleton<UIManager>.Instance.HideUI(UIModule.MainInterface);
            Singleton<UIManager>.Instance.ClearStack();
            // The model is reset before the start messages go out, so their listeners see fresh
            // state.
            GameModel.Instance.ResetModel();
            MessageCenter<object>.Instance.Publisher(MessageType.MainInterfaceAni.ToString(), null, 0);
            MessageCenter<object>.Instance.Publisher(MessageType.StartActonsIndicate.ToString(), null, null);
        }
        public void Setting()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击进入设置（主界面）");
            Singleton<UIManager>.Instance.ShowUI(UIModule.Setting);
        }
        public void Shop()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击进入商店（主界面）");
            Singleton<UIManager>.Instance.ShowUI(UIModule.Shop);
            MessageCenter<object>.Instance.Publisher("ShopShow", null, 0);
        }
        public void Speed()
        {
            // Sets both the shared model and the bound property, so the view updates immediately
            // instead of waiting for the next Start.
            GameModel.Instance.Mode = GameMode.Speed;
            Mode.Value = GameMode.Speed;
        }
        public void Classic()
        {
            GameModel.Instance.Mode = GameMode.Classic;
            Mode.Value = GameMode.Classic;
        }
        public void Ranking()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击进入排行榜（主界面）");
            Leaderboards.ShowLeaderBoard();
        }
        public void Adventure()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击进入闯关模式（主界面）");
            ChapterInfoDeal();
            // GameType 1 marks adventure mode; ShareView checks this value to choose between the
            // adventure and endless panels.
            GameModel.Instance.GameType = 1;
            Singleton<UIManager>.Instance.HideUI(UIModule.MainInterface);
            Singleton<UIManager>.Instance.ShowUI(UIModule.Chapter);
            Singleton<UIManager>.Instance.ShowUI(UIModule.Top);
            // Published after the chapter screen is shown, and ChapterViewModel subscribes to this
            // message.
            MessageCenter<object>.Instance.Publisher("ChapterLoad", null, null);
        }

        private void ChapterInfoDeal()
        {
            // Clearing info is required: without it, Dictionary.Add would throw on the second
            // entry into adventure mode.
            info.Clear();
            scoreInfo.Clear();
            chapterInfo.Clear();
            // The saved string holds '|'-separated records of '-'-separated fields. For example,
            // "|1-3-80|2-1-40|" trims to two records, giving progress ["3","1"] and scores
            // ["80","40"]. Field 0 is ignored, and each record needs three fields or the indexing
            // throws; an empty string yields one empty record, which also throws.
            string[] chapters = PlayerInfo.Instance.getCapter().Trim('|').Split('|');
            for (int i = 0; i < chapters.Length; i++)
            {
                string[] fields = chapters[i].Split('-');
                chapterInfo.Add(fields[1]);
                scoreInfo.Add(fields[2]);
            }
            info.Add("processInfo", chapterInfo);
            info.Add("scoreInfo", scoreInfo);
            GameModel.Instance.ChapterInfo = info;
        }
        public void Endless()//通过无尽模式按钮直接进入游戏场景，属于特殊情况，需单独判断，GameType == 2为无尽模式
        {
            Singleton<TDEvent>.Instance.AddEvent("点击进入无尽模式（主界面）");
            GameModel.Instance.GameType = 2;
            StartGame();
            // Sent after StartGame, with payload 2 where the chapter screen sends 1.
            MessageCenter<object>.Instance.Publisher("StickSet", null, 2);
        }

        public void AchieveShow()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击进入成就（主界面）");
            AchieveBoard.AchieveShow();
        }
    }

}
