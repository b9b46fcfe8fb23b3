/*
 * Owns the ad integration for the running game and maps the interstitial and rewarded ad types to
 * the placement ids of the current channel. Initialzie builds the integration (only the Vungle
 * channel creates one) and records the ids in CurrentChannel, where IsReady, Request and PlayAd
 * read them. Status events from the integration drive the game callbacks and re-request an ad 0.5
 * seconds after it plays, fails to play or expires. On Start a coroutine asks the game server for
 * a channel, sending the one saved in PlayerPrefs; a reply with error 1 reinitializes with the
 * server's channel and saves it for next time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sproto;
using SprotoType;
using System.Collections;

namespace LorveRo
{
    public class AdvertisementManage : MonoBehaviour
    {
        private AdChannel adChannel;

        /// <summary>
        /// True while UpdateAdChannel waits for the server; AdResponse and AdNetworkException clear
        /// it, which ends the coroutine's loop.
        /// </summary>
        private bool ChannelUpdating = false;

        /// <summary>
        /// Null until an Initialzie for Vungle; every public method checks it first.
        /// </summary>
        private IAdvertisement Ad;

        /// <summary>
        /// Ids that IsReady, Request, PlayAd and AdStatusEvents use; set by Initialzie only when an
        /// integration exists.
        /// </summary>
        private TChannel CurrentChannel;

        /// <summary>
        /// Game callbacks: each gets 1 for a completed play and 0 otherwise, and only the
        /// interstitial one is told about failures and skips.
        /// </summary>
        private RewardCallback RewardCB;
        private InterstitialCallBack InterstitialCB;

        private void ReadTChannel()
        {
            // Loads what WriteTChannel saved; the ids are read only when the stored channel is not
            // Unknown and set to null otherwise.
            CurrentChannel.Channel = (AdChannel)PlayerPrefs.GetInt("ADChannel", 0);
            if (CurrentChannel.Channel != AdChannel.Unknown)
            {
                CurrentChannel.AppID = PlayerPrefs.GetString("AppID", null);
                CurrentChannel.Interstitial = PlayerPrefs.GetString("Interstitial");
                CurrentChannel.Reward = PlayerPrefs.GetString("Reward");
                CurrentChannel.Reserved = PlayerPrefs.GetString("Reserved");
            }
            else
            {
                CurrentChannel.AppID = null;
                CurrentChannel.Interstitial = null;
                CurrentChannel.Reserved = null;
                CurrentChannel.Reward = null;
            }
        }

        private void WriteTChannel()
        {
            // Uses the same keys ReadTChannel reads, so the saved channel is offered to the server
            // on the next start.
            PlayerPrefs.SetInt("ADChannel", (int)CurrentChannel.Channel);
            PlayerPrefs.SetString("AppID", CurrentChannel.AppID);
            PlayerPrefs.SetString("Interstitial", CurrentChannel.Interstitial);
            PlayerPrefs.SetString("Reward", CurrentChannel.Reward);
            PlayerPrefs.SetString("Reserved", CurrentChannel.Reserved);
        }

        void Awake()
        {
            // Keeps the object, and with it the integration and callbacks, alive across scene
            // loads.
            DontDestroyOnLoad(gameObject);
        }

        void Start()
        {
            // Start runs after AdShow.Init has called Initialzie straight after AddComponent, so
            // UpdateAdChannel sees the Vungle channel as current.
            StartCoroutine(UpdateAdChannel());
        }

        /// <summary>
        /// Sets the reward callback.
        /// </summary>
        /// <param name="cb">Cb.</param>
        public void SetRewardCallback(RewardCallback cb)
        {
            RewardCB = cb;
        }

        public void SetInterstitialCallback(InterstitialCallBack cb)
        {
            InterstitialCB = cb;
        }

        /// <summary>
        /// Initialzie the specified channel, appid, interstitial, rewarded and reserved.
        /// </summary>
        /// <param name="channel">Channel.</param>
        /// <param name="appid">Appid.</param>
        /// <param name="interstitial">Interstitial.</param>
        /// <param name="rewarded">Rewarded.</param>
        /// <param name="reserved">Reserved.</param>
        public void Initialzie(AdChannel channel, String appid, String interstitial, String rewarded, String reserved)
        {
            // Recorded even for channels that create no integration.
            adChannel = channel;
            switch (channel)
            {
                case AdChannel.AdColony:
                    break;
                case AdChannel.AdMob:
                    break;
                case AdChannel.Chartboost:
                    break;
                case AdChannel.UnityAds:
                    break;
                case AdChannel.Vungle:
                    // Only Vungle creates an integration; a new one replaces the previous one, whose
                    // SDK event handlers would otherwise report each ad twice. For other channels Ad
                    // keeps its previous value.
                    if (null != this.Ad) Destroy((VungleIntegration)this.Ad);
                    this.Ad = this.gameObject.AddComponent<VungleIntegration>();
                    break;
                case AdChannel.AppLovin:
                    break;
                default:
                    Debuger.LogFormat("channel id {0} is not support. appid:{1}", channel, appid);
                    break;
            }

            // Only here are the ids stored and the integration initialized, with AdStatusEvents as
            // its status handler; for example, AdChannel.AdMob with no earlier integration leaves
            // Ad null and CurrentChannel unchanged.
            if (null != this.Ad)
            {
                this.CurrentChannel = new TChannel();
                this.CurrentChannel.AppID = appid;
                this.CurrentChannel.Channel = channel;
                this.CurrentChannel.Interstitial = interstitial;
                this.CurrentChannel.Reward = rewarded;
                this.CurrentChannel.Reserved = reserved;
                this.Ad.Initialize(appid, interstitial, rewarded, reserved, AdStatusEvents);
            }
        }

        /// <summary>
        /// Determines whether this instance is ready the specified type.
        /// </summary>
        /// <param name="type">Type.</param>
        public bool IsReady(AdType type)
        {
            // Maps the type to its stored placement id; any other type, or no integration, gives
            // false.
            if (null != this.Ad)
            {
                if (type == AdType.Interstitial)
                {
                    return this.Ad.IsReady(CurrentChannel.Interstitial);
                }
                else if (type == AdType.Rewarded)
                {
                    return this.Ad.IsReady(CurrentChannel.Reward);
                }
            }
            return false;
        }

        /// <summary>
        /// Plaies the ad.
        /// </summary>
        /// <param name="type">Type.</param>
        public void PlayAd(AdType type)
        {
            if (null != this.Ad)
            {
                if (type == AdType.Interstitial)
                {
                    this.Ad.PlayAD(CurrentChannel.Interstitial);
                }
                else if (type == AdType.Rewarded)
                {
                    this.Ad.PlayAD(CurrentChannel.Reward);
                }
            }
        }

        /// <summary>
        /// Request the specified type.
        /// </summary>
        /// <param name="type">Type.</param>
        public void Request(AdType type)
        {
            // Public overload for game code; the private string overload below is the delayed
            // re-request that AdStatusEvents runs as a coroutine, chosen by its string argument.
            if (null != this.Ad)
            {
                if (type == AdType.Interstitial)
                {
                    this.Ad.RequestAD(CurrentChannel.Interstitial);
                }
                else if (type == AdType.Rewarded)
                {
                    this.Ad.RequestAD(CurrentChannel.Reward);
                }
            }
        }

        private IEnumerator Request(string placement)
        {
            // Waits half a second before asking for the next ad; Ad is checked after the wait, and
            // a null placement is skipped.
            yield return new WaitForSeconds(0.5f);
            if (null != placement && null != Ad)
            {
                this.Ad.RequestAD(placement);
            }
        }

        /// <summary>
        /// Receives each status from the integration; param carries the placement id, which is
        /// compared with the stored ids to tell the interstitial from the reward.
        /// </summary>
        private void AdStatusEvents(ADStatus status, String param)
        {
            switch (status)
            {
                case ADStatus.InitializationFailed:
                    Debuger.LogErrorFormat("AD Initialize failed. {0}", param);
                    break;
                case ADStatus.InitializationSuccessful:
                    Debuger.LogFormat("AD Initialize successful. {0}", param);
                    break;
                case ADStatus.PlayFailed:
                    Debuger.LogErrorFormat("Play AD failed. {0}", param);
                    if(param == CurrentChannel.Interstitial && null != InterstitialCB)
                    {
                        InterstitialCB(0);
                    }
                    // A failed play still re-requests the same placement, so a later attempt can
                    // use a freshly loaded ad.
                    StartCoroutine(Request(param));
                    break;
                case ADStatus.PlaySuccessful:
                    // If both stored ids are equal, both callbacks fire for one play.
                    if (param == CurrentChannel.Reward && null != RewardCB)
                    {
                        RewardCB(1);
                    }
                    if(param == CurrentChannel.Interstitial && null != InterstitialCB)
                    {
                        InterstitialCB(1);
                    }
                    StartCoroutine(Request(param));
                    break;
                case ADStatus.PlaySkipped:
                    // A skip reports 0 for interstitials but neither calls the reward callback nor
                    // re-requests.
                    if (param == CurrentChannel.Interstitial && null != InterstitialCB)
                    {
                        InterstitialCB(0);
                    }
                    Debuger.LogFormat("play AD skipped. {0}", param);
                    break;
                case ADStatus.RequestFailed:
                    Debuger.LogFormat("Requset AD failed. {0}", param);
                    break;
                case ADStatus.RequestSuccessful:
                    Debuger.LogFormat("Request AD successful. {0}", param);
                    break;
                case ADStatus.ADExpiring:
                    Debuger.LogFormat("AD expiring. {0}", param);
                    // An expiring ad is replaced by requesting its placement again.
                    StartCoroutine(Request(param));
                    break;
                default:
                    break;
            }
        }

        private void AdResponse(SprotoRpc.RpcInfo rpc)
        {
            // Cleared first so the coroutine's loop ends whatever the reply holds.
            ChannelUpdating = false;
            Advertisement.response response = (Advertisement.response)rpc.responseObj;
            // Only error 1 applies the reply: the channel id is cast through int to AdChannel, and
            // any other value keeps the channel set by AdShow.Init.
            if (response.error == 1)
            {
                this.Initialzie((AdChannel)((int)response.channel.id), response.channel.appid, response.channel.interstitial, response.channel.rewarded, response.channel.reserved);
                // The SDK's init loads the rewarded ad; the interstitial is loaded here, as
                // Permanent.Start does for the built-in channel.
                Request(AdType.Interstitial);
                // Runs after Initialzie so the values it set in CurrentChannel are the ones saved.
                WriteTChannel();
            }
        }

        private void AdNetworkException(NetworkException exp)
        {
            // A network failure also ends the loop and leaves the current channel in use.
            ChannelUpdating = false;
            Debuger.LogWarningFormat("update ad channel failed. network error:{0}", (NetworkErrors)exp.ErrorNo);
        }

        /// <summary>
        /// Asks the game server for the ad channel, telling it the channel saved last time; the
        /// channel in use stays the built-in one until the answer comes.
        /// </summary>
        IEnumerator UpdateAdChannel()
        {
            // CurrentChannel is held in a local while ReadTChannel overwrites it; only the saved
            // channel id is taken before the local is put back.
            TChannel channel = CurrentChannel;
            ReadTChannel();
            int saved = (int)CurrentChannel.Channel;
            CurrentChannel = channel;

            NetworkClient client = NetworkManager.Instance.Client;
            // Handlers are registered before the loop below dispatches any reply.
            client.RegisterResponse(NetworkConst.ADVERTISEMENT, AdResponse);
            client.RegisterException(AdNetworkException);
            ChannelUpdating = true;
            NetworkManager.Instance.ConnectServer();
            client.Authenticate();
            bool requested = false;
            // Runs once per frame, pumping network messages, until a reply or a network error
            // clears ChannelUpdating; with neither, it keeps running.
            while (ChannelUpdating)
            {
                NetworkManager.Instance.DispatchMessage();
                if (client.Authenticated && !requested)
                {
                    // The flag makes the request go out once, on the first frame after
                    // authentication succeeds, carrying the platform, device id and saved channel.
                    requested = true;
                    client.AdRequest((int)Application.platform, SystemInfo.deviceUniqueIdentifier, saved);
                }
                yield return null;
            }
        }
    }
}
