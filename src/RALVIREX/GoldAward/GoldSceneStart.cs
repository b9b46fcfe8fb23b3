/*
 * Runs the gold round. Awake reads checkpoint row 0 from the CSV table. The StartGame handler
 * starts waves of walls through a GoldAwardWave child, and each wave's callback either starts
 * another wave or, after wave_num waves, runs End. Each Addition adds the checkpoint's wall gold
 * times a rolled multiplier to TotalAddition and shows it at once, but PlayerInfo.gold only
 * receives the total in End. GameModel's PauseTime and ResuseTime are updated in Awake and
 * OnDestroy so that time spent in rounds carries over.
 */
using System.Collections;
using UnityEngine;
using LorveRo.Message;
using Config;

namespace Ralvirex.GoldAward
{
    public class GoldSceneStart : SceneBaseStart
    {
        d_checkpoint CsvChekPoint;

        GoldAwardWave goldAwardWave;
        int WaveAmount;//波数
        int TotalAddition;

        protected override void Awake()
        {
            base.Awake();
            WaveAmount = 0;
            CsvChekPoint = csv_table.instance().get_info<d_checkpoint>(0);
            // Earlier rounds' time is carried over, so ResuseTime - PauseTime stays the whole time spent in rounds.
            GameModel.Instance.PauseTime = Time.time - (GameModel.Instance.ResuseTime - GameModel.Instance.PauseTime);
        }

        protected override void Start()
        {
            StartCoroutine("StickSet");
        }

        IEnumerator StickSet() {
            // The messages are published at the end of the first frame, after every Start in that
            // frame has run.
            yield return new WaitForEndOfFrame();
            MessageCenter.Instance.Publisher("StickSet", null, 2);
            MessageCenter.Instance.Publisher("DanceStickFlag", null, true);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // This end time is read by the next round's Awake. For example, with PauseTime 0, a
            // first round that ends at 30 and a second round that starts at 50, the second round
            // gets PauseTime 50 - 30 = 20, so the 30 seconds already spent are still counted.
            GameModel.Instance.ResuseTime = Time.time;
        }

        protected override void StartGame(object sender, object args)
        {
            StartWave();
        }

        protected override void Addition(object sender, object args)
        {
            // The addition row is chosen by the checkpoint's wall_type; when there is no such row,
            // the message adds nothing.
            d_addition addCSV = csv_table.instance().get_info<d_addition>(CsvChekPoint.wall_type);
            if (addCSV == null)
            {
                return;
            }
            // Each passed wall rolls its own multiplier; with gold 5 and gold_up 2|4, a wall adds
            // 10, 15 or 20.
            var addGoldValue = addCSV.gold * GetGoldUpMultiple();
            TotalAddition += addGoldValue;
            // The amount is shown right away, but the player's gold only changes in End.
            Scene1GameStart.PlayAddGold(addGoldValue);
        }

        void StartWave()
        {
            if (CsvChekPoint == null)
            {
                return;
            }
            // The wave object is created once and reused, so later waves only call Init again.
            if (goldAwardWave == null)
            {
                GameObject go = new GameObject("goldAwardWave");
                go.transform.SetParent(transform);
                goldAwardWave = go.AddComponent<GoldAwardWave>();
                goldAwardWave.CallBack = WaveNotification;
            }
            // The second argument is MaxDuration divided by the checkpoint speed; for example, 10
            // / 2 gives 5.
            goldAwardWave.Init(GetEntityAmount(), (GoldBlamesPool.Instance.MaxDuration) / CsvChekPoint.speed, CsvChekPoint.duration);
        }

        int GetEntityAmount()
        {
            if (CsvChekPoint == null) {
                return 0;
            }
            // wall_num holds min|max with both ends included: 3|5 gives 3, 4 or 5, because the int
            // form of Random.Range excludes its upper bound. A value without | throws when
            // walls[1] is read.
            string[] walls = CsvChekPoint.wall_num.Split('|');
            return UnityEngine.Random.Range(int.Parse(walls[0]), int.Parse(walls[1]) + 1);
        }

        int GetGoldUpMultiple()
        {
            // One value is a fixed multiplier and two values are an inclusive random range; any
            // other count returns 0, and then the wall adds no gold.
            string[] updates = CsvChekPoint.gold_up.Split('|');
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
        void WaveNotification()
        {
            WaveAmount += 1;
            // WaveAmount counts finished waves. With wave_num 3, the callbacks after waves 1 and 2
            // start new waves and the third runs End; with wave_num 1 or less, the round ends
            // after the first wave.
            if (WaveAmount <= CsvChekPoint.wave_num - 1)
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
            // End plays the bomb effect, pays the gold collected over all waves 2.5 s later, and
            // shows the over effect 0.5 s after that.
            MessageCenter.Instance.Publisher(MessageType.TransitionsStandEffectDestroy.ToString(), null, null);
            Transform trans = EffectManager.Instance.Get(EffectType.se_checkpoint_gold_bomb);
            trans.gameObject.SetActive(true);
            yield return new WaitForSeconds(2.5f);
            PlayerInfo.Instance.gold += TotalAddition;
            yield return new WaitForSeconds(0.5f);
            trans = EffectManager.Instance.Get(EffectType.se_checkpoint_gold_over);
            trans.gameObject.SetActive(true);
        }
    }
}
