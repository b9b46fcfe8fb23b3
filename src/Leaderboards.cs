/*
 * Each method gets the current Unity Android activity through UnityPlayer's static currentActivity
 * field and calls a Java method of that name on it, for leaderboard display, score submission and
 * opening two external pages. The using blocks dispose both Java references after each call.
 */
using UnityEngine;
using Ralvirex;
public class Leaderboards {
	public static void ShowLeaderBoard()
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				currentActivity.Call("showLeaderboard");

			}
		}
	}

	public static void CommintScore(long score)
	{
		using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject currentActivity = cls.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				// The Java method name must match the activity's method exactly, spelling
				// included. The game type is sent as a second argument next to the score.
				currentActivity.Call("CommintScore", score, GameModel.Instance.GameType);
			}
		}
	}

    public static void GooglePlayUrl()
    {
        using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = cls.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("GooglePlayUrl");
            }
        }
    }

    public static void WeiBoUrl()
    {
        using (AndroidJavaClass cls = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject currentActivity = cls.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                currentActivity.Call("WeiBoUrl");
            }
        }
    }

}
