using UnityEngine;

public class UmengManager : MonoBehaviour
{
    void Awake()
    {
        // Kept across scene loads so pause, resume and quit still reach analytics.
        DontDestroyOnLoad(gameObject);
    } 

    void OnApplicationPause(bool isPause)
    {
        if (isPause)
        {
            Ralvirex.Analytics.onPause();
        }
        else
        {
            Ralvirex.Analytics.onResume();
        }
    }

    void  OnApplicationQuit()
    {
        Ralvirex.Analytics.onKillProcess();
    }
}
