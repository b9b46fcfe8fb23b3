/*
 * A thin layer over Unity's Social API for leaderboards and achievements. Score reporting and the
 * leaderboard and achievement screens first check whether the local user is authenticated. If not,
 * they authenticate and carry out the request only on success. Achievement unlocks report progress
 * directly without that check.
 */
using UnityEngine;
using LorveRo;

namespace RALVIREX
{
    public class GameCenterManager : Singleton<GameCenterManager>
    {
        /// <summary>
        /// UnLockStepAchieve acts only on this achievement ID.
        /// </summary>
        private string skinId = "GOOGLE_ACHIEVEMENT_SKIN_COLLECT";

        /// <summary>
        /// 授权
        /// </summary>
        /// <param name="Callback"></param>
        public void Authorization(System.Action<bool> Callback = null)
        {
            Social.localUser.Authenticate(Callback);
        }

        /// <summary>
        /// 上传分数
        /// </summary>
        /// <param name="leaderboardId">排行榜ID</param>
        /// <param name="score">分数</param>
        public void ReportScore(string leaderboardId, long score)
        {
            if (!Social.localUser.authenticated)
            {
                // The request is repeated inside the callback, so it runs only once authentication
                // succeeds; a failure is only logged.
                Authorization((bool success) =>
                {
                    if (success)
                    {
                        Social.ReportScore(
                            score,
                            leaderboardId,
                            ReportScoreListen);
                    }
                    else
                    {
                        Debug.Log("Authenticate is Fail .....");
                    }
                });
            }
            else
            {
                Social.ReportScore(
                    score,
                    leaderboardId,
                    ReportScoreListen);
            }
        }

        private void ReportScoreListen(bool result)
        {
        }

        /// <summary>
        /// 显示排行榜
        /// </summary>
        public void ShowLeaderboard()
        {
            if (!Social.localUser.authenticated)
            {
                Authorization((bool success) =>
                {
                    if (success)
                    {
                        Social.ShowLeaderboardUI();
                    }
                    else
                    {
                        Debug.Log("Authenticate is Fail .....");
                    }
                });
            }
            else
            {
                Social.ShowLeaderboardUI();
            }
        }

        /// <summary>
        /// 显示成就
        /// </summary>
        public void ShowAchieve()
        {
            if (!Social.localUser.authenticated)
            {
                Authorization((bool success) =>
                {
                    if (success)
                    {
                        Social.ShowAchievementsUI();
                    }
                    else
                    {
                        Debug.Log("Authenticate is Fail .....");
                    }
                });
            }
            else
            {
                Social.ShowAchievementsUI();
            }
        }

        /// <summary>
        /// 解锁成就
        /// </summary>
        /// <param name="id"></param>
        public void UnLockAchieve(string id)
        {
            // Progress 100 marks the achievement as fully earned.
            Social.ReportProgress(id, 100, ReportProgressListen);
        }

        /// <summary>
        /// 解锁成就步骤，需要满足AchiveID才能解锁
        /// </summary>
        /// <param name="id"></param>
        public void UnLockStepAchieve(string id, long count)
        {
            // Any other ID, or a count below 7, reports nothing. Example: owning 6 skins reports
            // nothing, and owning 7 unlocks the achievement.
            if (id == skinId && count >= 7)
            {
                Social.ReportProgress(id, 100, ReportProgressListen);
            }
        }

        private void ReportProgressListen(bool result)
        {
        }
    }
}
