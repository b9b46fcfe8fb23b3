/*
 * Singleton front end for ads: Init creates one "AdManager" object carrying an AdvertisementManage
 * and initializes it with fixed Vungle ids, and the request, ready and play methods forward an
 * interstitial or rewarded AdType to it. Before Init they do nothing or return false; the two
 * callback setters have no such check and need Init first.
 */
using UnityEngine;

namespace LorveRo
{
    public class AdShow : Singleton<AdShow>
    {
        #region Ad API
        /// <summary>
        /// Created once by Init and kept for the whole run, since AdvertisementManage marks its
        /// object DontDestroyOnLoad.
        /// </summary>
        private AdvertisementManage advertisement;

        public AdShow()
        {
        }

        public void Init()
        {
            if (null == advertisement)
            {
                GameObject go = new GameObject("AdManager");
                advertisement = go.AddComponent<AdvertisementManage>();
            }
            
            // Every Init call reinitialises with the fixed Vungle ids, which replaces the
            // integration component on the same object.
            advertisement.Initialzie(AdChannel.Vungle, "YOUR_VUNGLE_APP_ID", "YOUR_VUNGLE_INTERSTITIAL_PLACEMENT_ID", "YOUR_VUNGLE_REWARD_PLACEMENT_ID", string.Empty);                                              
        }

        public void InsterstitialRequest()
        {
            if (null == advertisement)
            {
                return;
            }
            advertisement.Request(AdType.Interstitial);
        }

        /// <summary>
        /// AdvertisementManage calls this with 1 when an interstitial finishes playing and with 0
        /// when it fails or is skipped.
        /// </summary>
        public void SetInsterstitialCallBack(InterstitialCallBack cb)
        {
            advertisement.SetInterstitialCallback(cb);
        }

        public bool InterstitialIsReady()
        {
            if (null == advertisement)
            {
                return false;
            }
            return advertisement.IsReady(AdType.Interstitial);
        }

        public void InterstitialPlay()
        {
            if (null == advertisement)
            {
                return;
            }
            advertisement.PlayAd(AdType.Interstitial);
        }

        public void SetRewardCallBack(RewardCallback cb)
        {
            advertisement.SetRewardCallback(cb);
        }

        public void RewardRequest()
        {
            if (null == advertisement)
            {
                return;
            }
            advertisement.Request(AdType.Rewarded);
        }

        public bool RewardIsReady()
        {
            if (null == advertisement)
            {
                return false;
            }
            return advertisement.IsReady(AdType.Rewarded);
        }

        public void RewardPlay()
        {
            if (null == advertisement)
            {
                return;
            }
            advertisement.PlayAd(AdType.Rewarded);
        }

        #endregion
    }
}
