/*
 * Forwards Unity application pause, resume and quit events to Umeng analytics.
 */
using UnityEngine;

public class UmengManager : MonoBehaviour
{
    void Awake()
    {
        // The object survives scene loads, so the pause and quit hooks keep firing.
        DontDestroyOnLoad(gameObject);
    } 

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Umeng.Analytics.onPause();
        }
        else
        {
            Umeng.Analytics.onResume();
        }
    }

    void  OnApplicationQuit()
    {
        Umeng.Analytics.onKillProcess();
    }
}
