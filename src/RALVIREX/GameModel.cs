/*
 * Holds the state of the current run in one lazily created instance. This state covers score, wave
 * counts, loop index, elapsed time, revive data, chapter data and purchase fields. The setters for
 * Score, WaveAmount, ReviveFlag and Process each publish a message named after the value, so the
 * UI follows every change. Each Score change also checks whether a multiple of the award interval
 * was crossed and, if so, records an award scene for LoopGrade to load. ResetModel clears the
 * per-run values, but Mode, GameType, the chapter fields and CurrentWaveAmount are left as they
 * are.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LorveRo;
using LorveRo.Message;
using Config;
namespace Ralvirex{
    /// <summary>
    /// Game model.
    /// </summary>
    public class GameModel {

        /// <summary>
        /// Created on first access through Instance. Every caller shares this one object.
        /// </summary>
        private static GameModel _Instance;
        private int awardPointScore; //决定分数到多少需要去到加分s场景 

        private GameMode _Mode;
        
        private int _Score = 0;
        
        private int _WaveAmount = 0;
        
        private int _Loop = 0;
        
        private int _CurrentWaveAmount = 0;  //记录当前小节的墙

        private float _StartTime;

        private ScenesType _MainScene=ScenesType.SceneMain;

        public GameModel() {
            ResetModel();
            // The award interval is read from checkpoint row 1001 once, when the instance is
            // built.
            d_checkpoint dc=csv_table.instance().get_info<d_checkpoint>(1001);

            awardPointScore = dc == null ? 100 : dc.score_interval; //没有值的时候，设置为100块加分

        }

        public static GameModel Instance{
            get {
                if (_Instance == null) {
                    _Instance = new GameModel();
                }
                return _Instance;
            }
        }

        public int AwardPointScore{
            get{ return awardPointScore; }
        }

        public void ResetModel() {
            // EnterAwardScene is cleared first so a pending award scene from the last run is
            // dropped. The Score = 0 below never sets it, because SetEnterAwardScene returns at
            // once for zero.
            EnterAwardScene = ScenesType.None;
            Score = 0;
            Loop = 0;
            WaveAmount = 0;
            // StartTime is the zero point for GameTime, so it is moved to the current time on
            // every reset.
            StartTime = Time.time;
            PauseTime = 0;
            ResuseTime = 0;
            Process=0;
            _revivePointInfo=string.Empty;
            ReviveFlag=false;

        }



        public ScenesType MainScene{
            get{
                return  _MainScene;
            }

            set{
                _MainScene=value;
            }
        }

        
        public GameMode Mode {
            get {
                return _Mode;
            }
            set {
                _Mode = value;
            }
        }
        
        public int Score {
            get {
                return _Score;
            }
            set {
                // The award check needs the old value, so it runs before _Score is overwritten.
                SetEnterAwardScene(_Score,value);
                _Score = value;

                MessageCenter<System.Object>.Instance.Publisher("Score",null,value);

            }
        }
        
        public int WaveAmount {
            get {
                return _WaveAmount;
            }
            set {
                _WaveAmount = value;
                MessageCenter<System.Object>.Instance.Publisher("WaveAmount",null, value);
            }
        }
        
        public int Loop {
            get {
                return _Loop;
            }
            set {
                _Loop = value;
            }
        }

        public int CurrentWaveAmount {
            get {
                return _CurrentWaveAmount;
            }
            set {
                _CurrentWaveAmount = value;
            }
        }

        public float StartTime {
            set {
                _StartTime = value;
            }
        }

        public float GameTime {
            get {
                // Elapsed time since StartTime, minus one pause span. For example, a start at 10,
                // a pause at 30, a resume at 40 and a current time of 70 give 70 - 10 - 10 = 50.
                // Only the last stored pause/resume pair is subtracted.
                return Time.time - _StartTime-(ResuseTime-PauseTime);
            }
        }

        public float PauseTime { get; set; }

        public float ResuseTime { get; set; }

        /// <summary>
        /// 进入加分的场景
        /// </summary>
        public ScenesType EnterAwardScene {
            get;
            set;
        }

        /// <summary>
        /// Scans each score from oldValue+1 to newValue for a multiple of awardPointScore. With an
        /// interval of 100, going from 95 to 105 reaches 100, so the result is Scene1Point. Going
        /// from 101 to 150 finds no multiple and leaves None. The scan is skipped when newValue is
        /// 0 or an award scene is already pending, so a pending scene is kept until someone clears
        /// it.
        /// </summary>
        private void SetEnterAwardScene(int oldValue,int newValue){
            
            if (newValue == 0 || EnterAwardScene != ScenesType.None) {
                return;
            }

            int  remainder=-1;

            // If the score does not rise, this loop does not run and remainder stays -1, which
            // maps to None.
            for (int i = oldValue + 1; i <= newValue; i++) {
                remainder = i % awardPointScore;

                if (remainder == 0) {
                    break;
                }
            }

            ScenesType type=ScenesType.None;  //进入加分场景的类型

            if (remainder == 0) {
                type=ScenesType.Scene1Point;
            } 

            EnterAwardScene=type;

        }

        private int _gameType; 
        
        /// <summary>
        /// Other classes in this document compare this value with 1 (chapter music) and 2 (the
        /// counted endless loop in LoopGrade).
        /// </summary>
        public int GameType{
            get { return _gameType; }
            set { _gameType = value; }
        }

        #region 复活重生，进度和得分继承
        private bool _reviveFlag; //复活标志
        public bool ReviveFlag{
            get{ return _reviveFlag; }
            set{
                _reviveFlag=value;
                // The message is published even when the value does not change.
                MessageCenter<System.Object>.Instance.Publisher("IsReviveFlag",null,value);
            }
        }

        /// <summary>
        /// A pipe-separated record read by LoopGrade. Field 0 is a 1-based index into the chapter's
        /// revive points, field 1 is the score and field 2 is the progress. An empty string means
        /// there is no revive point.
        /// </summary>
        private string _revivePointInfo = string.Empty;
        public string RevivePointInfo{
            get{ return _revivePointInfo; } 
            set{ _revivePointInfo = value; }
        }
        private List<int> _reviveWalls; //复活后前4次的墙数据
        public List<int> ReviveWalls { get { return _reviveWalls; } set { _reviveWalls = value; } }
        #endregion

        #region 章节信息
        private int _process; //记录章节的进度值
        public int Process{
            get{ return _process; }
            set{
                _process=value;
                // Every assignment, including the reset to 0, sends ProcessShow to the UI.
                MessageCenter<System.Object>.Instance.Publisher("ProcessShow",null,value);
            }
        }

        private List<int> _EndlessSkins; //无尽模式的皮肤
        public List<int> EndlessSkins{
            get{ return _EndlessSkins; }
            set{ _EndlessSkins = value; }
        }

        //炫彩章节的信息
        private Dictionary<string, List<string>> _chapterInfo;
        public Dictionary<string, List<string>> ChapterInfo{
            get{ return _chapterInfo; }
            set{ _chapterInfo = value; }
        }

        private int _totalScore; //章节游戏的总积分
        public int TotalScore{
            get{ return _totalScore; }
            set{ _totalScore = value; }
        }

        /// <summary>
        /// Chapters are 1-based. They are used as index minus one into the chapter list, but as the
        /// key itself into the rhythm dictionary.
        /// </summary>
        public int GameChapter{
            get { return _gameChapter; }
            set { _gameChapter = value; }
        }

        private int _gameChapter=1; //章节游戏的章节

        private int _gameTheme; 
        public int GameTheme{
            get { return _gameTheme; }
            set { _gameTheme = value; }
        }

        private Dictionary<int,List<d_rhythm>> _section;
        public Dictionary<int, List<d_rhythm>> Section{
            get { return _section; }
            set { _section = value; }
        }
        private int _oldGold;
        /// <summary>
        /// Scene1GameStart stores the player's gold here at each loop start, so the gold earned can
        /// be worked out later.
        /// </summary>
        public int OldGold{
            get{ return _oldGold; }
            set{ _oldGold = value; }
        }
        #endregion


        #region 支付信息
        private string _orderId;//IOS平台的关键字
        public string OrderId{
            get{ return _orderId; }
            set { _orderId = value; }
        }

        private string _products;
        public string Products{
            get{ return _products; }
            set { _products = value; }
        }

        #endregion

    }

}
