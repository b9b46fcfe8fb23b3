/*
 * Runs the point round from checkpoint row 1001. The StartGame handler starts a PointAwardWave,
 * and WaveNotification starts another wave only after a successful wave and while fewer than
 * wave_num waves have finished; otherwise it runs End. Each Addition adds the wall score times a
 * rolled multiplier to TotalAddition, reopens the CheckPointAdd view with that multiplier and
 * plays the added score. GameModel.Score only receives the total in End. PauseTime and ResuseTime
 * carry round time over as in the other rounds.
 */
using System.Collections;
using UnityEngine;
using LorveRo.Message;
using Config;

namespace Ralvirex.Point
{
    public class PointSceneStart : SceneBaseStart
    {
        d_checkpoint CsvCheckPoint;

        PointAwardWave pointAwardWave;
        int WaveAmount;//波数
        int TotalAddition;

        protected override void Awake()
        {
            base.Awake();
            WaveAmount = 0;
            CsvCheckPoint = csv_table.instance().get_info<d_checkpoint>(1001);
            // Earlier rounds' time is carried over, so ResuseTime - PauseTime stays the whole time spent in rounds.
            GameModel.Instance.PauseTime = Time.time - (GameModel.Instance.ResuseTime - GameModel.Instance.PauseTime);
        }

        protected override void Start()
        {
            StartCoroutine("StickSet");
        }

        IEnumerator StickSet()
        {
            yield return new WaitForEndOfFrame();
            // Published at the end of the first frame, after every Start in that frame has run.
            MessageCenter.Instance.Publisher("StickSet", null, 2);
            MessageCenter.Instance.Publisher("DanceStickFlag", null, true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Records the end time, which the next round's Awake uses to keep the time already
            // spent in rounds.
            GameModel.Instance.ResuseTime = Time.time;
        }

        protected override void StartGame(object sender, object args)
        {
            StartWave();
        }

        protected override void Addition(object sender, object args)
        {
            // The addition row is chosen by the checkpoint's wall_type; without a row, nothing is
            // added or shown.
            d_addition addCSV = csv_table.instance().get_info<d_addition>(CsvCheckPoint.wall_type);
            if (addCSV == null)
            {
                return;
            }
            var UpMultiple = GetScoreUpMultiple();
            var addScoreValue = addCSV.score * UpMultiple;
            TotalAddition += addScoreValue;

            // Hiding before showing reopens CheckPointAdd, so each passed wall shows it again with
            // its own multiplier.
            LorveRo.Singleton<LorveRo.UI.UIManager>.Instance.HideUI(LorveRo.UI.UIModule.CheckPointAdd);
            LorveRo.Singleton<LorveRo.UI.UIManager>.Instance.ShowUI(LorveRo.UI.UIModule.CheckPointAdd);
            UI.CheckPointAddView view = LorveRo.Singleton<LorveRo.UI.UIManager>.Instance.GetUI(LorveRo.UI.UIModule.CheckPointAdd).transform.GetComponent<UI.CheckPointAddView>();
            // For a multiplier of 3 the view text is x 3.
            view.Model.Init(string.Format("x {0}", UpMultiple));
            Scene1GameStart.PlayAddScore(addScoreValue);
        }

        void StartWave()
        {
            if (CsvCheckPoint == null)
            {
                return;
            }
            if (pointAwardWave == null)
            {
                GameObject go = new GameObject("pointAwardWave");
                go.transform.SetParent(transform);
                pointAwardWave = go.AddComponent<PointAwardWave>();
                pointAwardWave.CallBack = WaveNotification;
            }
            // PointAwardWave uses the second argument as the walls' Animator speed, MaxDuration
            // divided by the checkpoint speed, and uses duration as the seconds between spawns.
            pointAwardWave.Init(GetEntityAmount(), WallsPool.Instance.MaxDuration / CsvCheckPoint.speed, CsvCheckPoint.duration);
        }

        int GetEntityAmount()
        {
            if (CsvCheckPoint == null)
            {
                return 0;
            }
            // wall_num holds min|max with both ends included: 2|4 gives 2, 3 or 4.
            string[] walls = CsvCheckPoint.wall_num.Split('|');
            return UnityEngine.Random.Range(int.Parse(walls[0]), int.Parse(walls[1]) + 1);
        }


        int GetScoreUpMultiple()
        {
            // One value is a fixed multiplier and two values are an inclusive random range; any
            // other count gives 0, so the wall adds no score and the view shows x 0.
            string[] updates = CsvCheckPoint.score_up.Split('|');
            if (updates.Length == 1)
            {
                return int.Parse(updates[0]);
            }
            else if (updates.Length == 2)
            {
                return UnityEngine.Random.Range(int.Parse(updates[0]), int.Parse(updates[1]) + 1);
            }
            return 0;
        }

        //波回调
        void WaveNotification(bool result)
        {
            WaveAmount += 1;
            // With wave_num 3, success after waves 1 and 2 starts the next wave and the third ends
            // the round; a false result ends the round at once.
            if (WaveAmount <= CsvCheckPoint.wave_num - 1 && result)
            {
                StartWave();
            }
            else
            {
                StartCoroutine("End");
            }
        }

        IEnumerator End()
        {
            MessageCenter.Instance.Publisher(MessageType.TransitionsStandEffectDestroy.ToString(), null, null);
            Transform trans = EffectManager.Instance.Get(EffectType.se_checkpoint_score_bomb);
            trans.gameObject.SetActive(true);
            yield return new WaitForSeconds(2);
            // With no score earned, the 0.8 s pause is skipped and the over effect follows the
            // bomb effect after 2 s.
            if (TotalAddition != 0)
            {
                GameModel.Instance.Score += TotalAddition;
                yield return new WaitForSeconds(0.8f);
            }
            trans = EffectManager.Instance.Get(EffectType.se_checkpoint_score_over);
            trans.gameObject.SetActive(true);
        }
    }
}
