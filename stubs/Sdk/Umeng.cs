// Stand-in for the Umeng analytics SDK (namespace Umeng: Analytics, GA):
// each call is only logged.
using UnityEngine;

namespace Umeng
{
    public class Analytics
    {
        public static void Start()
        {
            Debug.Log("Analytics.Start");
        }

        public static void onPause()
        {
            Debug.Log("Analytics.onPause");
        }

        public static void onResume()
        {
            Debug.Log("Analytics.onResume");
        }

        public static void onKillProcess()
        {
            Debug.Log("Analytics.onKillProcess");
        }
    }

    public class GA : Analytics
    {
        public enum PaySource
        {
            Source21 = 21,
        }

        public static void Pay(double cash, PaySource source, string item, int amount, double price)
        {
            Debug.Log(string.Format("GA.Pay {0} {1} {2} {3} {4}", cash, source, item, amount, price));
        }
    }
}
