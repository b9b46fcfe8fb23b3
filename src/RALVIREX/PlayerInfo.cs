/*
 * Stores the player's progress and settings in Unity PlayerPrefs, with one property or method per
 * value. Each reads or writes its own key on every access instead of keeping a copy in memory, and
 * getters return a default when the key is absent. The setters for gold, power, power limit, love,
 * music and language, and the skin purchase and wear methods, publish a message through
 * MessageCenter so listeners can refresh. Chapter progress is one '|'-separated string of
 * chapter-status-score entries that setCapter rebuilds, and owned skins are a '|'-separated ID
 * list.
 */
using LorveRo;
using LorveRo.Message;

namespace Ralvirex
{
    /// <summary>
    /// 存储打开地图数据
    /// 格式：1-0-0|2-0-0|3-0-0|4-0-0|5-0-0|6-0-0|7-0-0|8-0-0|9-0-0|10-0-0|11-0-0|12-0-0
    /// 1|0 =章节|过(1)没过(2)  | 分数
    /// </summary>
    /// 

    /// <summary>
    /// 存储用户游戏数据
    /// </summary>
    public class PlayerInfo : Singleton<PlayerInfo>
    {
        /// <summary>
        /// Each key names one PlayerPrefs entry; changing a key string loses access to values saved
        /// under the old one.
        /// </summary>
        private readonly string levelKey = "ralvirex_level"; //用户等级

        private readonly string goldKey = "ralvirex_gold"; //金币
        private readonly string throughWallAmountKey = "ralvirex_throughWallAmount";
        private readonly string skinIdKey = "ralvirex_skinId";
        private readonly string powerKey = "ralvirex_power"; //体力
        private readonly string powerLimitKey = "ralvirex_powerLimit"; //体力限制
        private readonly string powerTimeKey = "ralvirex_powerTime"; //体力恢复点
        private readonly string loveKey = "ralvirex_love"; //爱心数量
        private readonly string scoreRecordKey = "ralvirex_scoreRecord"; //生存模式记录
        private readonly string speedScoreRecordKey = "ralvirex_speedscoreRecord"; //竞速模式记录
        private readonly string musicSwitchKey = "ralvirex_musicSwitch"; //音乐
        private readonly string soundSwitchKey = "ralvirex_soundSwitch"; //音效
        private readonly string initLanguageKey = "ralvirex_initLanguageKey"; //首次安装软件时根据系统语言进行切换
        private readonly string CurLanguageKey = "ralvirex_CurLanguage";
        private readonly string HaveSkinKey = "ralvirex_HaveSkinsKey";
        private readonly string WearSkinKey = "ralvirex_WearSkinKey";
        private readonly string VibrateKey = "ralvirex_Vibrate";
        private readonly string Buy24PowerTimeKey = "ralvirex_Buy24PowerTimeKey";
        private readonly string Buy24PowerTotalTime = "ralvirex_Buy24PowerTotalTime";
        private readonly string GameCapter = "ralvirex_gameCapter";
        private readonly string CollecGoldKey = "ralvirex_collectGold";
        private readonly string RemoveAdKey="ralvirex_removeAd";
        private readonly string SceneKey="ralvirex_scene";
        /// <summary>
        /// 获取章节
        /// </summary>
        /// <returns></returns>
        public string getCapter()
        {
            // GetString returns an empty string for a missing key, which triggers the default
            // below.
            string capter = UnityEngine.PlayerPrefs.GetString(GameCapter);
            if (capter == string.Empty || capter == null)
            {
                // Example: if ChapterRange.end were 3, the default would be "1-0-0|2-0-0|3-0-0|",
                // ending with '|'.
                for (int i = 1; i <= ChapterRange.end; i++)
                {
                    capter += i + "-0-0|";
                }
            }
            // The value is written back on every call, so the default is saved on the first read.
            UnityEngine.PlayerPrefs.SetString(GameCapter, capter);
            return capter;
        }
        /// <summary>
        /// 设置章节
        /// </summary>
        /// <param name="process"></param>
        /// <param name="score"></param>
        public int setCapter(int process, int score)
        {
            int totalScore = 0;
            string game = string.Empty;
            // Trim removes the trailing '|' so that Split does not produce an empty last entry.
            var cp = getCapter().Trim('|');
            string[] arr = (cp.Split('|'));

            for (int i = 0; i < arr.Length; ++i)
            {
                var capterArr = arr[i].Split('-');
                // Each entry is chapter-status-score; the status and score are parsed as floats.
                float capterCtype = float.Parse(capterArr[1]);
                float capterCscore = float.Parse(capterArr[2]);
                // Only the entry for GameModel's current chapter changes; the chapter field is
                // compared as text.
                if (capterArr[0] == GameModel.Instance.GameChapter.ToString())
                {
                    // The stored status and score never go down, because each keeps the larger of
                    // the stored value and the new one. Example: stored "4-1-80" with process 1
                    // and score 95 becomes "4-1-95".
                    if (process > capterCtype)
                    {
                        game += GameModel.Instance.GameChapter + "-" + process;
                    }

                    else
                    {
                        game += GameModel.Instance.GameChapter + "-" + capterCtype;
                    }

                    if (score > capterCscore)
                    {
                        game += "-" + score + "|";

                        totalScore += score;
                    }
                    else
                    {
                        game += "-" + capterCscore + "|";
                        totalScore += (int) capterCscore;
                    }
                }
                else
                {
                    game += arr[i] + "|";
                    // The return value is the sum of every chapter's best score after this update.
                    // Example: "1-1-50|2-0-0|" updated for chapter 2 with process 1 and score 30
                    // becomes "1-1-50|2-1-30|" and returns 80.
                    totalScore += (int) capterCscore;
                }
            }
            // The rebuilt string keeps a trailing '|', like the default.
            UnityEngine.PlayerPrefs.SetString(GameCapter, game);
            return totalScore;
        }

        public int SceneLoad
        {
            get
            {
                // Defaults to 1 when nothing has been saved.
                return UnityEngine.PlayerPrefs.GetInt(SceneKey,1);
            }
            set
            {
                UnityEngine.PlayerPrefs.SetInt(SceneKey,value);
            }
        }

        /// <summary>
        /// 是否去掉广告
        /// </summary>
        public int RemoveAdFlag
        {
            get
            {
                return UnityEngine.PlayerPrefs.GetInt(RemoveAdKey,0);
            }
            set
            {
                UnityEngine.PlayerPrefs.SetInt(RemoveAdKey,value);
            }
        }
        /// <summary>
        /// 用户等级
        /// </summary>
        public int level
        {
            get { return UnityEngine.PlayerPrefs.GetInt(levelKey, 0); }
            set { UnityEngine.PlayerPrefs.SetInt(levelKey, value); }
        }

        /// <summary>
        /// 金币数量
        /// </summary>
        public int gold
        {
            get { return UnityEngine.PlayerPrefs.GetInt(goldKey, 0); }
            set
            {
                UnityEngine.PlayerPrefs.SetInt(goldKey, value);
                // Listeners of "Gold" receive the new total after it has been saved.
                MessageCenter<object>.Instance.Publisher("Gold", null, value);
            }
        }

        /// <summary>
        /// 收集的金币数量
        /// </summary>
        public int collecGold
        {
            get { return UnityEngine.PlayerPrefs.GetInt(CollecGoldKey, 0); }
            set
            {
                UnityEngine.PlayerPrefs.SetInt(CollecGoldKey, value);
            }
        }

        /// <summary>
        /// 没体力时，每次可穿过墙壁的次数
        /// </summary>
        public int throughWallAmount
        {
            get { return UnityEngine.PlayerPrefs.GetInt(throughWallAmountKey, 1); }
            set { UnityEngine.PlayerPrefs.SetInt(throughWallAmountKey, value); }
        }

        /// <summary>
        /// 皮肤
        /// </summary>
        public int skinId
        {
            // Defaults to 1001 when nothing has been saved.
            get { return UnityEngine.PlayerPrefs.GetInt(skinIdKey, 1001); }
            set { UnityEngine.PlayerPrefs.SetInt(skinIdKey, value); }
        }

        /// <summary>
        /// 能量卡
        /// </summary>
        public int power
        {
            // With no saved value, power falls back to the current powerLimit, so a new player
            // starts full.
            get { return UnityEngine.PlayerPrefs.GetInt(powerKey, powerLimit); }
            set
            {
                UnityEngine.PlayerPrefs.SetInt(powerKey, value);
                MessageCenter<object>.Instance.Publisher("Power", null, value);
            }
        }

        /// <summary>
        /// 能量卡上限
        /// </summary>
        public int powerLimit
        {
            get { return UnityEngine.PlayerPrefs.GetInt(powerLimitKey, FixedValue.BasePowerLimit); }
            set
            {
                UnityEngine.PlayerPrefs.SetInt(powerLimitKey, value);
                MessageCenter<object>.Instance.Publisher("powerLimit", null, value);
            }
        }

        /// <summary>
        /// 能量卡恢复点
        /// </summary>
        public int powerTime
        {
            get { return UnityEngine.PlayerPrefs.GetInt(powerTimeKey, 0); }
            set { UnityEngine.PlayerPrefs.SetInt(powerTimeKey, value); }
        }

        /// <summary>
        /// 爱心数量
        /// </summary>
        public int love
        {
            get { return UnityEngine.PlayerPrefs.GetInt(loveKey, FixedValue.DefaultLove); }
            set
            {
                UnityEngine.PlayerPrefs.SetInt(loveKey, value);
                MessageCenter<object>.Instance.Publisher("Love", null, value);
            }
        }

        /// <summary>
        /// 生存模式记录
        /// </summary>
        public int scoreRecord
        {
            get { return UnityEngine.PlayerPrefs.GetInt(scoreRecordKey, 0); }
            set { UnityEngine.PlayerPrefs.SetInt(scoreRecordKey, value); }
        }

        /// <summary>
        /// 竞速模式记录
        /// </summary>
        public int speedScoreRecord
        {
            get { return UnityEngine.PlayerPrefs.GetInt(speedScoreRecordKey, 0); }
            set { UnityEngine.PlayerPrefs.SetInt(speedScoreRecordKey, value); }
        }
        /// <summary>
        /// 音乐开关
        /// </summary>
        public int musicSwitch
        {
            get { return UnityEngine.PlayerPrefs.GetInt(musicSwitchKey, 1); }
            set
            {
                UnityEngine.PlayerPrefs.SetInt(musicSwitchKey, value);
                MessageCenter<object>.Instance.Publisher("MusicSwitch", null, value);
            }
        }

        /// <summary>
        /// 音效开关
        /// </summary>
        public int soundSwitch
        {
            get { return UnityEngine.PlayerPrefs.GetInt(soundSwitchKey, 1); }
            set { UnityEngine.PlayerPrefs.SetInt(soundSwitchKey, value); }
        }

        /// <summary>
        /// 振动
        /// </summary>
        public int vibrateSwitch
        {
            get { return UnityEngine.PlayerPrefs.GetInt(VibrateKey, 1); }
            set { UnityEngine.PlayerPrefs.SetInt(VibrateKey, value); }
        }

        /// <summary>
        /// 当前语言
        /// </summary>
        public int CurLanguage
        {
            get { return UnityEngine.PlayerPrefs.GetInt(CurLanguageKey, (int)LanguageType.EN); }
            set
            {
                // Saving and publishing happen only when the value changes, so setting the same
                // language again notifies no one.
                if (value != UnityEngine.PlayerPrefs.GetInt(CurLanguageKey, (int)LanguageType.EN))
                {
                    UnityEngine.PlayerPrefs.SetInt(CurLanguageKey, value);
                    MessageCenter<UIText>.Instance.Publisher("Language", null, value);
                }
            }
        }

        /// <summary>
        /// 是否初始化语言（是第一次进游戏）
        /// </summary>
        public int initLanguage
        {
            get { return UnityEngine.PlayerPrefs.GetInt(initLanguageKey, 0); }
            set { UnityEngine.PlayerPrefs.SetInt(initLanguageKey, value); }
        }

        /// <summary>
        /// 拥有的皮肤ID集合
        /// </summary>
        /// <returns></returns>
        public string HaveSkins()
        {
            var str = UnityEngine.PlayerPrefs.GetString(HaveSkinKey);
            // With no saved list, FixedValue.DefaultSkins is returned. It is not written until
            // AddSkin saves a list.
            if (str == string.Empty)
            {
                str = FixedValue.DefaultSkins;
            }

            return str;
        }

        /// <summary>
        /// 判断是否拥有皮肤
        /// </summary>
        /// <param name="skinId">皮肤ID</param>
        /// <returns></returns>
        public bool SkinIsHave(int skinId)
        {
            var str = HaveSkins();
            if (str == null)
            {
                return false;
            }

            // Tests the saved list text for the ID's text form.
            return str.Contains(skinId.ToString());
        }

        /// <summary>
        /// 购买皮肤
        /// </summary>
        /// <param name="skinId">皮肤ID</param>
        public void AddSkin(int skinId)
        {
            var str = HaveSkins();
            if (str == null)
            {
                UnityEngine.PlayerPrefs.SetString(HaveSkinKey, skinId.ToString());
            }
            else
            {
                // Appends to the current list, including the defaults if nothing was saved yet.
                // Example: a list of "1001" plus skin 1005 saves "1001|1005".
                str += "|" + skinId;
                UnityEngine.PlayerPrefs.SetString(HaveSkinKey, str);
            }

            MessageCenter<object>.Instance.Publisher("BuySkin", null, skinId);
            // The achievement check runs after saving, so the new skin is counted.
            SkinAchieve();
        }

        private void SkinAchieve()
        {
            // The count is the number of '|'-separated entries. Example: "1001|1005|1007" counts
            // 3, and GameCenterManager unlocks the skin achievement at 7.
            AchieveBoard.SkinCollectAchieve(1, HaveSkins().Split('|').Length);
        }

        /// <summary>
        /// 获取当前佩戴的皮肤Id
        /// </summary>
        /// <returns></returns>
        public int GetWearSkinID()
        {
            return UnityEngine.PlayerPrefs.GetInt(WearSkinKey, FixedValue.DefaultWearSkin);
        }

        /// <summary>
        /// 设置当前皮肤Id
        /// </summary>
        /// <returns></returns>
        public void SetWearSkinID(int skinId)
        {
            UnityEngine.PlayerPrefs.SetInt(WearSkinKey, skinId);
            MessageCenter<object>.Instance.Publisher("WearSkin",null,skinId);
        }
    }
}
