/*
 * Builds the list of walls for one wave. For GameType 2, it rolls the wall count, speed, move ids
 * and types from the d_grade row for the given degree and spaces the walls by random gaps.
 * Otherwise, it copies the current chapter's time-sorted rhythm rows and marks walls that come
 * just before a revive point. Move ids for the random branch come from GameModel.EndlessSkins,
 * which DanceStick fills, and never repeat back to back within one WaveModel.
 */
using Config;
using LorveRo.Message;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvirex
{
    public class WaveModel
    {
        /// <summary>
        /// Endless模式记录播放动作的ID
        /// </summary>
        private int lastActionId;
        
        /// <summary>
        /// 获取一波数据
        /// </summary>
        /// <param name="degree"></param>
        /// <returns></returns>
        public List<WallModel> GetWaveData(int degree, float MaxDuration = 5f, float gameTime = 0f)
        {
            // 获取该轮的配置
            d_grade grade = csv_table.instance().get_info<d_grade>(degree);

            // A missing grade row returns null before either branch runs, including the chapter
            // branch, which reads no grade fields.
            if (grade == null)
                return null;

            List<WallModel> data = new List<WallModel>();

            // wall_num and duration are "min|max" pairs. For example, wall_num "3|5" gives 3 to 5
            // walls, because integer Random.Range excludes its maximum and the +1 includes 5.
            string[] numArray = grade.wall_num.Split(new char[] { '|' });
            string[] durationArray = grade.duration.Split(new char[] { '|' });

            if(GameModel.Instance.GameType == 2)
            {
                /// 本轮墙体数量
                var wallCount = Random.Range(int.Parse(numArray[0]), int.Parse(numArray[1]) + 1);

                /// 当前墙体速度
                var speed = CalcSpeed(MaxDuration, gameTime);

                for (int i = 0; i < wallCount; i++)
                {
                    WallModel model = new WallModel();
                    model.id = RandomActionsID();

                    if (i >= 1)
                    {
                        // durations are cumulative start times, with the first wall at 0. Float
                        // Random.Range includes both ends. For example, a pick of 1.5 with a
                        // MaxDuration of 10 and a speed of 2 adds a gap of 7.5.
                        var dur = Random.Range(float.Parse(durationArray[0]), float.Parse(durationArray[1])) * (WallsPool.Instance.MaxDuration / speed);
                        model.duration = data[i - 1].duration + dur;
                    }
                    else
                    {
                        model.duration = 0;
                    }

                    // Each wall draws its own type, while all walls of the wave share one speed.
                    model.type = GetWallType(grade);
                    model.speed = speed;

                    data.Add(model);
                }
            }
            else
            {
                // The chapter row is read at index GameChapter - 1, while rhythm is keyed by
                // GameChapter itself. Both lookups therefore expect chapter ids to run 1 to n in
                // order, and a missing rhythm key throws.
                d_chapter chapter = GameChapter.Instance.chapter[GameModel.Instance.GameChapter - 1];
                // revive_point is a '|' list of times. Empty entries are dropped, so an empty
                // field yields no revive points.
                List<string> revivePointArray = new List<string>(chapter.revive_point.Split(new char[] { '|' }, System.StringSplitOptions.RemoveEmptyEntries));               
                var speed = GameChapter.Instance.chapter[GameModel.Instance.GameChapter - 1].move_rate;
                var wallInfoArray = GameTime.Instance.rhythm[GameModel.Instance.GameChapter];
                
                for (int i = 0; i < wallInfoArray.Count; i++)
                {
                    WallModel model = new WallModel();

                    model.id = wallInfoArray[i].action;
                    model.duration = wallInfoArray[i].time;
                    string[] type = wallInfoArray[i].wall_type.Split(new char[] { '|' });
                    // wall_type lists candidate types, and one is picked at random for each wall.
                    model.type = int.Parse(type[Random.Range(0, type.Length)]);
                    model.speed = speed;

                    data.Add(model);
                }

                /// 判断是否为复活点
                for(int i = 0; i < data.Count; i ++)
                {
                    // Once every revive point has been matched, the scan stops.
                    if(revivePointArray.Count > 0)
                    {
                        for (int j = 0; j < revivePointArray.Count; j++)
                        {
                            // A wall becomes a revive point when a revive time minus 2.6 falls
                            // strictly between its start and the next wall's start. For example,
                            // revive 20 gives 17.4, so walls at 15 and 18 mark the wall at 15. The
                            // last wall has no successor and is never marked. A matched point is
                            // removed so it marks only one wall.
                            if (i + 1 < data.Count && data[i].duration < float.Parse(revivePointArray[j]) - 2.6f && data[i + 1].duration > float.Parse(revivePointArray[j]) - 2.6f)
                            {
                                data[i].isRevivePoint = true;
                                revivePointArray.Remove(revivePointArray[j]);
                            }
                        }
                    }
                    else
                    {
                        break;
                    }
                }               
            }
            return data;
        }

        /// <summary>
        /// 得到墙体类型
        /// </summary>
        /// <param name="grade"></param>
        public virtual int GetWallType(d_grade grade)
        {
            // Picks a random library id from wall_library, then a random type from that library's
            // wall_type list. When the library row is missing, it falls back to WallType.Normal.
            string[] wallLibraryArray = grade.wall_library.Split(new char[] { '|' });
            int index = Random.Range(0, wallLibraryArray.Length);
            index = index >= wallLibraryArray.Length ? wallLibraryArray.Length - 1 : index;
            d_wall_library wall = csv_table.instance().get_info<d_wall_library>(int.Parse(wallLibraryArray[index]));
            if (wall == null)
            {
                Debug.LogError("find wall type is error ....");
                return (int)WallType.Normal;
            }

            string[] array = wall.wall_type.Split(new char[] { '|' });
            index = Random.Range(0, array.Length);
            return int.Parse(array[index]);
        }

        /// <summary>
        /// 根据轮数设定速度
        /// </summary>
        /// <returns></returns>
        protected float CalcSpeed(float MaxDuration, float gameTime)
        {
            var RATE = 0.5f;
            var INTERVAL = 45;
            var MIN_SPEED = 6.5f;
            var ONE_WAVE_DUR = MaxDuration;
            var GAME_TIME = gameTime;
            var WAVE_COUNT = 3;

            if (GameModel.Instance.Mode == GameMode.Speed)
            {
                WAVE_COUNT = 0;
                MIN_SPEED = 8f;
            }

            // times counts whole 45-second intervals, capped at 3, or at 0 in Speed mode. The
            // result is MaxDuration / (MaxDuration - MIN_SPEED - 0.5*times). For example,
            // MaxDuration 10 at gameTime 100 gives times 2 and 10 / 2.5 = 4. In Speed mode the
            // result is 10 / (10 - 8) = 5 at any time. MaxDuration must exceed MIN_SPEED plus the
            // subtracted rate to keep the divisor positive.
            var times = (int)(GAME_TIME / INTERVAL);
            times = times > WAVE_COUNT ? WAVE_COUNT : times;

            var speed = ONE_WAVE_DUR - MIN_SPEED - times * RATE;
            return ONE_WAVE_DUR / speed;
        }

        /// <summary>
        /// 个性化设置随机动作id
        /// </summary>
        /// <returns></returns>
        protected int RandomActionsID()
        {
            // lastActionId starts at 0 for each WaveModel, so the first draw can be any of the
            // four moves.
            int id = 0;
            while(true)
            {
                // EndlessSkins must hold at least four entries. If all four equal lastActionId, the loop
                // never ends.
                id = GameModel.Instance.EndlessSkins[Random.Range(0, 4)];

                if (id != lastActionId)
                {
                    lastActionId = id;
                    break;
                }
            }
            
            return id;
        }
    }
}
