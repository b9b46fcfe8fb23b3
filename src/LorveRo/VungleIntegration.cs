/*
 * Implements the game's advertisement interface on top of the Vungle SDK's static API. Initialize
 * registers the two placement IDs as not ready, adds handlers to the SDK's static events and then
 * starts the SDK. The handlers report play results and initialization through the supplied
 * ADStatusCallback and record each placement's readiness in the placements dictionary, which
 * IsReady reads. The handlers are kept in fields so OnDestroy can remove the same delegates.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace LorveRo
{
    public class VungleIntegration : MonoBehaviour, IAdvertisement
    {
        // Dictionary of placementID, isReady
        private Dictionary<string, bool> placements = new Dictionary<string, bool>();
        /// <summary>
        /// Called from SDK events, so it must be set by Initialize before any of them fire.
        /// </summary>
        private ADStatusCallback StatusCallback;
        // The SDK's events are static: the handlers added in Initialize end with this component.
        private Action<string> adStarted;
        private Action<string, AdFinishedEventArgs> adFinished;
        private Action<string, bool> adPlayable;
        private Action initialized;

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="appID">App ID</param>
        /// <param name="interstitial">插页广告id</param>
        /// <param name="rewarded">奖励广告id</param>
        /// <param name="reserved">预留id</param>
        /// <param name="callback">回调</param>
        public void Initialize(string appID, string interstitial, string rewarded, string reserved,ADStatusCallback callback)
        {
            // Dictionary.Add throws if interstitial and rewarded are the same ID, or if Initialize
            // runs a second time on this component.
            placements.Add(interstitial, false);
            placements.Add(rewarded, false);
            this.StatusCallback = callback;

            // The SDK takes the placement IDs as an array, copied from the dictionary keys.
            var placementArrary = new string[placements.Keys.Count];
            placements.Keys.CopyTo(placementArrary, 0);

            // Each handler is stored in its field in the same expression that subscribes it, so
            // OnDestroy removes exactly that delegate.
            Vungle.onAdStartedEvent += adStarted = placementID =>
            {
                Debuger.LogFormat("Ad:{0} is starting! Pause your game animation or sound here.", placementID);
            };

            Vungle.onAdFinishedEvent += adFinished = (placementID, args) =>
            {
                // Only a completed view counts as success; any other finish reports PlayFailed.
                if (args.IsCompletedView)
                {
                    StatusCallback(ADStatus.PlaySuccessful,placementID);
                }
                else
                {
                    StatusCallback(ADStatus.PlayFailed, placementID);
                }
                Debuger.LogFormat("Ad finished, placementID:{0} was call to action clicked:{1} is completed view:{2}", placementID, args.WasCallToActionClicked, args.IsCompletedView);
            };

            Vungle.adPlayableEvent += adPlayable = (placementID, playable) =>
            {
                // For a placement not given to Initialize, the indexer adds a new entry instead of
                // throwing.
                placements[placementID] = playable;
                Debuger.LogFormat("Ad's playable state has been changed! placementID:{0}, Now:{1}", placementID, playable);
            };

            Vungle.onInitializeEvent += initialized = () =>
            {
                // As soon as the SDK reports it is ready, a rewarded ad is requested through
                // AdShow.
                StatusCallback(ADStatus.InitializationSuccessful, null);
                AdShow.Instance.RewardRequest();
            };

            // The handlers are subscribed before init, so they are in place for any event init
            // raises.
            Vungle.init(appID, placementArrary);
        }

        void OnDestroy()
        {
            Vungle.onAdStartedEvent -= adStarted;
            Vungle.onAdFinishedEvent -= adFinished;
            Vungle.adPlayableEvent -= adPlayable;
            Vungle.onInitializeEvent -= initialized;
        }

        /// <summary>
        /// 请求广告
        /// </summary>
        /// <param name="placementID">广告id</param>
        public void RequestAD(string placementID)
        {
            // Loading is asynchronous; readiness arrives later through adPlayableEvent.
            Vungle.loadAd(placementID);
        }

        /// <summary>
        /// 广告是否准备好
        /// </summary>
        /// <param name="placementID">广告id</param>
        /// <returns>准备完毕？</returns>
        public bool IsReady(string placementID)
        {
            // An ID not passed to Initialize (yet) is not ready.
            bool ready;
            return placements.TryGetValue(placementID, out ready) && ready;
        }

        /// <summary>
        /// 播放广告
        /// </summary>
        /// <param name="placementID">广告id</param>
        public void PlayAD(string placementID)
        {
            Vungle.playAd(placementID);
        }
    }
}
