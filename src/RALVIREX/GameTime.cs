/*
 * Groups the rhythm rows of the csv table by chapter id and sorts each group by ascending time.
 * This happens once, when the singleton is first used. WaveModel reads rhythm[GameChapter] to
 * place a chapter's walls in time order.
 */
using Config;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ralvirex
{
    public class GameTime
    {
        /// <summary>
        /// 存储节奏点的Map
        /// </summary>
        public Dictionary<int, List<d_rhythm>> rhythm = new Dictionary<int, List<d_rhythm>>();

        private static GameTime _instance;
        public static GameTime Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameTime();
                }
                return _instance;
            }
        }

        public GameTime()
        {
            Rhythm();
            SortRhytem(rhythm);
        }

        /// <summary>
        /// 得到节奏
        /// </summary>
        private void Rhythm()
        {
            // Hashtable enumeration order is not defined, so rows arrive in any order; only the
            // sort afterwards orders them within a chapter.
            Hashtable ht = csv_table.instance().get_table<d_rhythm>();
            if (ht != null)
            {
                foreach(DictionaryEntry de in ht)
                {
                    d_rhythm info = (d_rhythm)de.Value;
                    // The first row of a chapter creates its list. Later rows for that chapter are
                    // appended unless already present.
                    if(!rhythm.ContainsKey(info.chapter_id))
                    {
                        List<d_rhythm> _rhythmInfo = new List<d_rhythm>();
                        rhythm.Add(info.chapter_id, _rhythmInfo);
                        _rhythmInfo.Add(info);
                    }
                    else
                    {
                        List<d_rhythm> _rhytemInfo = rhythm[info.chapter_id];
                        if (!_rhytemInfo.Contains(info))
                        {
                            _rhytemInfo.Add(info);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 节奏按时间排序
        /// </summary>
        /// <param name="rhythm"></param>
        public void SortRhytem(Dictionary<int, List<d_rhythm>> rhythm)
        {
            // Sorts each chapter's list in place. For example, times 5, 2, 8 become 2, 5, 8 after
            // the first pass swaps 5 and 2.
            foreach(int chapterId in rhythm.Keys)
            {
                for (int i = 0; i < rhythm[chapterId].Count; i++)
                {
                    for (int j = i + 1; j < rhythm[chapterId].Count; j++)
                    {
                        if (rhythm[chapterId][j].time < rhythm[chapterId][i].time)
                        {
                            d_rhythm tempData = rhythm[chapterId][j];
                            rhythm[chapterId][j] = rhythm[chapterId][i];
                            rhythm[chapterId][i] = tempData;
                        }
                    }
                }
            }
        }
    }
}
