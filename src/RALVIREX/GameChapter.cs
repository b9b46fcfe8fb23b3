/*
 * Keeps every chapter row of the csv table in a list sorted by ascending id. The list is built
 * once, when the lazily created singleton is first used. The constructor loads first and sorts
 * second, so callers that index the list by chapter number minus one, as DanceStick and WaveModel
 * do, get rows in id order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Config;

namespace Ralvirex
{
    /// <summary>
    /// 章节类
    /// </summary>
    public class GameChapter
    {
        private static GameChapter _instance;

        #region 单例
        public static GameChapter Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new GameChapter();
                }
                return _instance;
            }
        }
        #endregion

        public GameChapter()
        {
            Chapter();
            Sort();
        }

        /// <summary>
        /// 章节表
        /// </summary>
        public List<d_chapter> chapter = new List<d_chapter>();

        #region 得到章节
        public void Chapter()
        {
            // A null table leaves the list empty, and rows already in the list are skipped.
            Hashtable ht = csv_table.instance().get_table<d_chapter>();
            if (ht != null)
            {
                foreach (d_chapter info in ht.Values)
                {
                    if (!chapter.Contains(info))
                    {
                        chapter.Add(info);
                    }
                }
            }
        }
        #endregion

        #region 排序
        public void Sort()
        {
            // Exchange sort: each outer pass puts the smallest remaining id at position i. For
            // example, ids 3, 1, 2 become 1, 3, 2 and then 1, 2, 3.
            for (int i = 0; i < chapter.Count; i++)
            {
                for (int j = i + 1; j < chapter.Count; j++)
                {
                    if (chapter[i].id > chapter[j].id)
                    {
                        d_chapter tempData = chapter[j];
                        chapter[j] = chapter[i];
                        chapter[i] = tempData;
                    }
                }
            }
        }
        #endregion
    }
}
