/*
 * Runs one loop grade, a level of difficulty read from the d_loop table. Init loads the row and
 * starts the first wave. Each wave is a child Wave object fed with wall data from WaveModel. When
 * a wave reports it is finished, Notification destroys it and starts the next one. In GameType 2
 * the waves are counted up to loop.time, after which FinishNotification(true) is raised, and a
 * pending award scene is loaded instead. In chapter play, walls before the saved revive point are
 * dropped and score, progress and wave count are restored. A "Receive" message restarts the wave
 * (true) or ends the grade (false).
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Config;
using LorveRo.Audio.Protocol;
using LorveRo.Message;
using LorveRo;
namespace Ralvirex{
    public class LoopGrade : MonoBehaviour {
        /// <summary>
        /// Raised with true when the grade's wave count is reached, and with false when Receive
        /// gets false.
        /// </summary>
        public UnityEngine.Events.UnityAction<bool> FinishNotification;     //  回调
        private d_loop loop; //循环表结构
        private Wave wave;   //每一波墙

        private void Start() {
            MessageCenter<System.Object>.Instance.SubScription("Receive",Receive);
        }

        private void OnDestroy() {
            MessageCenter<System.Object>.Instance.UnSubScription("Receive",Receive);
        }

        //  初始化每一波的难度
        public void Init(int grade) {
            // grade is a d_loop id, not an index. If the row is missing, nothing starts and no
            // notification is raised.
            loop = csv_table.instance().get_info<d_loop>(grade);
            if (loop == null) {
                Debug.LogError(string.Format("not find grade = {0} in d_loop",grade));
                return;
            }
            // The first wave uses reviveFlag false, so chapter play starts with Score and Process
            // at zero.
            StartWave(false);
        }

        //开始墙数据生成
        private void StartWave(bool reviveFlag) {
            // The stick flag is broadcast again at the start of every wave.
            MessageCenter<System.Object>.Instance.Publisher("DanceStickFlag",null,true);


            WaveModel wm = new WaveModel();//实例化墙数据生成器


            // Notification destroys the Wave and sets the reference to null, so each wave gets a
            // new object with the callback attached.
            if (wave == null) {
                GameObject obj = new GameObject("wave");
                obj.transform.SetParent(this.transform);
                wave = obj.AddComponent<Wave>();
                wave.FinishNotification = Notification; //墙完毕后的回调
            }
            if (GameModel.Instance.GameType == 2) {
              

                // This is checked before a wave spawns, so a grade with time 3 runs three waves
                // and the fourth call reports completion. The counter is reset so the next grade
                // counts from zero.
                if (CheckGradeIsOver()) {
                    GameModel.Instance.CurrentWaveAmount=0;
                    if(FinishNotification!=null)
                        FinishNotification(true);
                    return;
                }
               
                if (GameModel.Instance.EnterAwardScene != ScenesType.None) {
                    string scene = GameModel.Instance.EnterAwardScene.ToString();
                    // The scene name is the enum member's name. The pending value is cleared
                    // afterwards so that a later score crossing can set it again.
                    UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
                    GameModel.Instance.EnterAwardScene=ScenesType.None;
                    return;
                }

                // The second argument 0 means no walls were skipped.
                wave.Init(wm.GetWaveData(loop.degree,WallsPool.Instance.MaxDuration,GameModel.Instance.GameTime),0);//调用墙数据生成器产生墙实体
                GameModel.Instance.CurrentWaveAmount++;
            } else {//章节流程
                List<WallModel> walls = wm.GetWaveData(loop.degree, WallsPool.Instance.MaxDuration, GameModel.Instance.GameTime); //获取墙数据

     
                // The count is taken before trimming, so currWalls - lastWalls.Count is the number
                // of walls removed.
                var currWalls = walls.Count;
             
                var lastWalls=RemoveWallsBeforeRevivePoint(walls);
   
                if (!reviveFlag) {
                    GameModel.Instance.Process=0;
                    GameModel.Instance.Score=0;
                } else {
                    // This branch also runs after every completed wave, because Notification calls
                    // StartWave(true). Score is zeroed first, so SetScore's sum comes out equal to
                    // the saved score. For example, revive info "2|150|40" publishes 150.
                    GameModel.Instance.Score = 0;
                    if (GameModel.Instance.RevivePointInfo != string.Empty) {
                        GameModel.Instance.ReviveFlag = true;
                    }
                    StartCoroutine("DelayPlay");
                    MessageCenter<System.Object>.Instance.Publisher("Score",null,SetScore());
                         MessageCenter<System.Object>.Instance.Publisher("ProcessShow",null,SetProcess());
                        MessageCenter<System.Object>.Instance.Publisher("WaveAmount", null, SetWall(lastWalls.Count));   
                                                                                      
                }
                wave.Init(lastWalls,currWalls-lastWalls.Count);
            }
        }
        /// <summary>
        /// Looks up the revive time, which is field 0 of RevivePointInfo used as a 1-based index
        /// into the chapter's revive_point list. Walls scheduled more than 2.6 seconds before that
        /// time are removed, and the rest are shifted so the first starts at 0. For example, with a
        /// revive time of 30, walls at 27.0 and 28.0 become one wall at 0, because 27.0 &lt; 27.4.
        /// With no revive info the list is returned untouched.
        /// </summary>
        private List<WallModel> RemoveWallsBeforeRevivePoint(List<WallModel> walls){
            var revivePointInfo = GameModel.Instance.RevivePointInfo;
            if (revivePointInfo != string.Empty) {
                d_chapter dc = GameChapter.Instance.chapter[GameModel.Instance.GameChapter-1];
                List<string> revivePoint=new List<string>(dc.revive_point.Split('|'));
                float revive=0.0f;
                revive = float.Parse(revivePoint [int.Parse(revivePointInfo.Split('|')[0])-1]);

                for (int i = 0; i < walls.Count; i++) {
                    if (walls[i].duration < (revive - 2.6f)) {
                        walls.Remove(walls[i]);
                        // Steps back because Remove shifts the next item into the current index.
                        i--;
                    }
                }


                float firstDuration=walls[0].duration;
             foreach(WallModel item in walls){
                 item.duration -= firstDuration;
             }
            }

            return walls;
        }

        private int SetScore(){
            string[] revivePointInfo;
            int value=0;
            if (GameModel.Instance.ReviveFlag == false) {
                value = 0;
            } else if (GameModel.Instance.RevivePointInfo != string.Empty) {
                revivePointInfo = GameModel.Instance.RevivePointInfo.Split('|');
                // The published value is the current Score plus the saved score, and Score itself
                // is then set to the saved score.
                value = GameModel.Instance.Score + int.Parse(revivePointInfo[1]);
                GameModel.Instance.Score=int.Parse(revivePointInfo[1]);
            } else {
                value = 0;
            }
            return value;
        }
        private int SetProcess(){
            string[] revivePointInfo;
            int value=0;
            if (GameModel.Instance.ReviveFlag == false) {
                value = 0;
            } else if (GameModel.Instance.RevivePointInfo != string.Empty) {
                revivePointInfo = GameModel.Instance.RevivePointInfo.Split('|');
                // Unlike Score, Process is not zeroed in the revive branch, so the published value
                // includes whatever Process held before.
                value = GameModel.Instance.Process + int.Parse(revivePointInfo[2]);
                GameModel.Instance.Process=int.Parse(revivePointInfo[2]);
            } else {
                value = 0;
            }
            return value;
        }
        private int SetWall(int walls){
            // The wave count is the chapter's rhythm entry count minus the walls still to come,
            // that is, the beats already passed. This GameTime is the rhythm holder, not
            // GameModel.GameTime.
            int wavesCount=GameTime.Instance.rhythm[GameModel.Instance.GameChapter].Count-walls;
            GameModel.Instance.WaveAmount = wavesCount;
            return wavesCount;
        }

        //  判断循环层级是否结束    结束条件暂定为  小节数
        private bool CheckGradeIsOver() {
            if (GameModel.Instance.CurrentWaveAmount >= loop.time) {
                return true;
            }
            return false;
        }

        //  墙 创建完毕后的回调
        private void Notification(bool result) {
            // On failure the wave is only discarded. On success the next wave starts through the
            // revive path.
            if (result == false) {
                Destroy(wave.gameObject);
                wave = null;
                return;
            }
            Destroy(wave.gameObject);
            wave = null;
            StartWave(true);
        }

        private void Receive(System.Object sender,System.Object args) {
            if ((bool)args) {
                if (GameModel.Instance.GameType == 2) {
                    // In GameType 2 the counter is stepped back so the replayed wave is not
                    // counted twice.
                    GameModel.Instance.CurrentWaveAmount--;
                    Singleton<LorveRo.Audio.AudioManager>.Instance.PlayBGM(BgdAudioKey.BgdAudioKey2002,true);
                }
                StartWave(true);
            } else {
                // A false argument ends the grade: the counter is reset and failure is reported.
                GameModel.Instance.CurrentWaveAmount=0;
                if (FinishNotification != null) {

                    FinishNotification(false);
                }
            }
        }

        private IEnumerator DelayPlay(){
            d_chapter dc=GameChapter.Instance.chapter[GameModel.Instance.GameChapter-1];
            // The revive point is the audio position minus 2.6 seconds. The wait is 2.7 seconds
            // minus the gap to the next beat. For example, a revive point of 27.4 with the next
            // beat at 28.0 waits 2.1 seconds before the chapter music restarts. A revive point of
            // exactly 0 skips the wait.
            var revive=Singleton<LorveRo.Audio.AudioManager>.Instance.ProcessReceive()-2.6f;
            float blank=0.0f;

            if (revive != 0) {
                blank=2.7f-(TheFirstWallsTimeAfterRevivePoint(revive)-revive); 
            }

            yield return new WaitForSeconds(blank);

            var music=GameChapter.Instance.chapter[GameModel.Instance.GameChapter-1].music;
            Singleton<LorveRo.Audio.AudioManager>.Instance.PlaySortBgm(music,false);     
        }

        /// <summary>
        /// Returns the time of the beat just after revivePoint, where one entry lies before it and
        /// the next after it. If several pairs match, the last wins. If none does, the result is 0.
        /// </summary>
        private float TheFirstWallsTimeAfterRevivePoint(float revivePoint){
            List<d_rhythm> rhythms=GameTime.Instance.rhythm[GameModel.Instance.GameChapter];
            float time=0.0f;
            for(int i=0;i<rhythms.Count-1;i++){
                if (rhythms[i].time < revivePoint && rhythms[i + 1].time > revivePoint) {
                    time = rhythms[i + 1].time;
                }
            }
            return time;
        }
    }

}
