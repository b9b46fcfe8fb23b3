/*
 * Drives the ad test screen for one chosen platform: Initialize looks up the platform's ids and
 * creates an integration component, which only Vungle does, and the buttons then call initialize,
 * request and play on it with the interstitial or reward id. Start finds the child objects,
 * registers the button listeners and then fills the platform table, so Initialize must not run
 * before Start. Update enables each play button only while its ad is ready. Back destroys the
 * integration, clears advertisement so the handlers and Update go idle, and switches back to the
 * platform list.
 */
using UnityEngine;
using System.Collections.Generic;
using LorveRo;
using UnityEngine.UI;

public class ADShowTest : MonoBehaviour {

    /// <summary>
    /// Groups the four ids of one platform; only the Chartboost entry passes a non-null reserved
    /// value.
    /// </summary>
    private class ADDesc
    {
        public string appID;          // app id
        public string interstitialID; // interstitial id
        public string rewardID;       // reward id
        public string reserved;       // reserved argument

        public ADDesc(string appID, string interstitialID, string rewardID, string reserved)
        {
            this.appID = appID;
            this.interstitialID = interstitialID;
            this.rewardID = rewardID;
            this.reserved = reserved;
        }
    }

    /// <summary>
    /// Integration for the platform picked last; null until Vungle is picked and null again after
    /// Back, and every handler and Update check it before use.
    /// </summary>
    private IAdvertisement      advertisement;
    private GameObject          goPlatform;             // platform

    private GameObject          goADShow;
    private GameObject          goInitialize;           // button initialize
    private GameObject          goLoadInterstitial;     // button load interstitial
    private GameObject          goPlayInterstitial;     // button play interstitial
    private GameObject          goLoadReward;           // button load reward
    private GameObject          goPlayReward;           // button play reward
    private GameObject          goBack;                 // button back

    private Text                statusText;             // status info

    /// <summary>
    /// Ids of the current platform, copied from its ADDesc in Initialize; they keep the previous
    /// platform's values whenever Initialize copies nothing.
    /// </summary>
    private string              appID;
    private string              interstitialID;
    private string              rewardID;
    private string              reserve;

    /// <summary>
    /// Keys must match the names ADTest passes to Initialize and the switch cases in Initialize, or
    /// the lookup finds no entry.
    /// </summary>
    private Dictionary<string, ADDesc> platforms;
    // init platforms, include platform name, app id, interstitial id, reward id
    private void InitPlatforms()
    {
        platforms = new Dictionary<string, ADDesc>();
        platforms.Add("ADColony", new ADDesc("YOUR_ADCOLONY_APP_ID", "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID", "YOUR_ADCOLONY_REWARD_ZONE_ID", null));
        platforms.Add("AdMob", new ADDesc("YOUR_ADMOB_APP_ID", "YOUR_ADMOB_INTERSTITIAL_UNIT_ID", "YOUR_ADMOB_REWARD_UNIT_ID", null));
        platforms.Add("Chartboost", new ADDesc("YOUR_CHARTBOOST_APP_ID", "interstitial", "reward", "YOUR_CHARTBOOST_APP_SIGNATURE"));
        platforms.Add("Facebook", new ADDesc("Appid", "interstitial", "reward", null));
        platforms.Add("UnityAds", new ADDesc("YOUR_UNITYADS_GAME_ID", "video", "rewardedVideo", null));
        platforms.Add("Vungle", new ADDesc("YOUR_VUNGLE_APP_ID", "YOUR_VUNGLE_INTERSTITIAL_PLACEMENT_ID", "YOUR_VUNGLE_REWARD_PLACEMENT_ID", null));
    }

    /// <summary>
    /// Statuses the callback.
    /// </summary>
    /// <param name="status">Status.</param>
    /// <param name="param">Parameter.</param>
    private void StatusCallback(ADStatus status, string param)
    {
    }

    public void Initialize(string platform)
    {
        // The status line shows only which platform was chosen; StatusCallback writes nothing to
        // it.
        this.statusText.text = string.Format("Start Test platform : {0} ", platform);
        ADDesc desc = null;
        // For an unknown name TryGetValue leaves desc null, so no ids are copied below.
        platforms.TryGetValue(platform, out desc);
        switch (platform)
        {
            case "ADColony":

                break;
            case "AdMob":

                break;
            case "Chartboost":

                break;
            case "Facebook":

                break;
            case "UnityAds":
                
                break;
            case "Vungle":
                // Each Vungle selection adds a component to goADShow; Back destroys it.
                this.advertisement = goADShow.AddComponent<VungleIntegration>();
                break;
        };
        // Both checks are needed: for example, picking AdMob leaves advertisement null, so the
        // screen opens with every button doing nothing and Update leaving the play buttons as they
        // were.
        if (null != advertisement && null != desc)
        {
            appID = desc.appID;
            interstitialID = desc.interstitialID;
            rewardID = desc.rewardID;
            reserve = desc.reserved;
        }
    }

    // Use this for initialization
    void Start () {
        // Transform.Find returns null for a missing child, so a renamed child makes .gameObject
        // throw here and the rest of Start does not run.
        goPlatform = transform.Find("Platforms").gameObject;

        goADShow = transform.Find("ADShow").gameObject;
        goInitialize = goADShow.transform.Find("Initialize").gameObject;
        goLoadInterstitial = goADShow.transform.Find("LoadInterstitial").gameObject;
        goPlayInterstitial = goADShow.transform.Find("PlayInterstitial").gameObject;
        goLoadReward = goADShow.transform.Find("LoadReward").gameObject;
        goPlayReward = goADShow.transform.Find("PlayReward").gameObject;
        goBack = goADShow.transform.Find("Back").gameObject;

        statusText = goADShow.transform.Find("Status").GetComponent<Text>();

        this.RegisterBtnEvents();

        // Runs last in Start; Initialize reads the table this builds.
        this.InitPlatforms();
    }
	
	// Update is called once per frame
	void Update () {
        if (null != advertisement)
        {
            // Polled every frame; while advertisement is null the buttons keep whatever
            // interactable state they had last.
            goPlayInterstitial.GetComponent<Button>().interactable = advertisement.IsReady(this.interstitialID);
            goPlayReward.GetComponent<Button>().interactable = advertisement.IsReady(this.rewardID);
        }
        
	}

    /// <summary>
    /// Each button is wired once, from Start; a second call would add a second listener and repeat
    /// every action per click.
    /// </summary>
    private void RegisterBtnEvents()
    {
        goInitialize.GetComponent<Button>().onClick.AddListener(OnBtnInitializeClick);
        goLoadInterstitial.GetComponent<Button>().onClick.AddListener(OnBtnLoadInterstitialClick);
        goPlayInterstitial.GetComponent<Button>().onClick.AddListener(OnBtnPlayInterstitialClick);
        goLoadReward.GetComponent<Button>().onClick.AddListener(OnBtnLoadRewardClick);
        goPlayReward.GetComponent<Button>().onClick.AddListener(OnBtnPlayRewardClick);
        goBack.GetComponent<Button>().onClick.AddListener(OnBackClick);
    }

    /// <summary>
    /// These handlers do nothing until Initialize(platform) has set advertisement, which only
    /// Vungle does.
    /// </summary>
    private void OnBtnInitializeClick()
    {
        // Passes StatusCallback, so status reports from the integration are ignored on this
        // screen.
        if (null != advertisement)
            this.advertisement.Initialize(this.appID, this.interstitialID, this.rewardID, this.reserve, StatusCallback);
    }

    private void OnBtnLoadInterstitialClick()
    {
        if (null != advertisement)
            this.advertisement.RequestAD(this.interstitialID);
    }

    private void OnBtnPlayInterstitialClick()
    {
        if (null != advertisement)
            this.advertisement.PlayAD(this.interstitialID);
    }

    private void OnBtnLoadRewardClick()
    {
        if (null != advertisement)
            this.advertisement.RequestAD(this.rewardID);
    }

    private void OnBtnPlayRewardClick()
    {
        if (null != advertisement)
            this.advertisement.PlayAD(this.rewardID);
    }

    private void OnBackClick()
    {
        // The cast holds because Initialize only ever assigns a VungleIntegration; Destroy removes
        // the component from goADShow at the end of the frame.
        if (null != advertisement)
            Destroy((VungleIntegration)advertisement);
        // Cleared at once so Update and the handlers stop using the destroyed component.
        this.advertisement = null;
        goADShow.SetActive(false);
        goPlatform.SetActive(true);
    }
}
