/*
 * Shows a list of ad platforms and, on a click, switches to the ad test screen for that platform.
 * Start makes the platform panel visible and the ad panel hidden, adds an ADShowTest to the same
 * object, which finds the same two child panels, and wires one button per platform. Each button
 * passes its fixed name through ActiveADShow to ADShowTest.Initialize; ADShowTest's Back button
 * switches the panels back.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// AD converge test.
/// 1 Initialze AD system       
/// 2 Preload                   Request AD
/// 3 Request interstitial
/// 4 Request reward
/// 5 play AD:Interstitial/Reward
/// 6 Test AD Failed
/// </summary>
/// 
public class ADTest : MonoBehaviour {

    private GameObject goPlatform;          // canvas platform

    private GameObject goADShow;            // canvas ad show

    private GameObject goAdColony;          // button
    private GameObject goAdMob;
    private GameObject goChartboost;
    private GameObject goFacebook;
    private GameObject goUnityAds;
    private GameObject goVungle;

    /// <summary>
    /// Created in Start; its own Start runs later, before its first Update, and fills the platform
    /// table that Initialize reads.
    /// </summary>
    private ADShowTest  adShowTest;

    // Use this for initialization
    void Start () {
        goPlatform = transform.Find("Platforms").gameObject;
        goADShow = transform.Find("ADShow").gameObject;

        goPlatform.SetActive(true);
        goADShow.SetActive(false);

        adShowTest = gameObject.AddComponent<ADShowTest>();

        goAdColony = goPlatform.transform.Find("ADColony").gameObject;
        goAdMob = goPlatform.transform.Find("AdMob").gameObject;
        goChartboost = goPlatform.transform.Find("Chartboost").gameObject;
        goFacebook = goPlatform.transform.Find("Facebook").gameObject;
        goUnityAds = goPlatform.transform.Find("UnityAds").gameObject;
        goVungle = goPlatform.transform.Find("Vungle").gameObject;

        goAdColony.GetComponent<Button>().onClick.AddListener(OnBtnADColonyClick);
        goAdMob.GetComponent<Button>().onClick.AddListener(OnBtnAdMobClick);
        goChartboost.GetComponent<Button>().onClick.AddListener(OnBtnChartboostClick);
        goFacebook.GetComponent<Button>().onClick.AddListener(OnBtnFacebookClick);
        goUnityAds.GetComponent<Button>().onClick.AddListener(OnBtnUnityAdsClick);
        goVungle.GetComponent<Button>().onClick.AddListener(OnBtnVungleClick);
    }

    /// <summary>
    /// Hides the list, initializes, then shows the ad panel, so the status text and integration are
    /// already set when the panel appears.
    /// </summary>
    private void ActiveADShow(string name)
    {
        goPlatform.SetActive(false);
        adShowTest.Initialize(name);
        goADShow.SetActive(true);
    }

    private void OnBtnADColonyClick()
    {
        ActiveADShow("ADColony");
    }

    private void OnBtnAdMobClick()
    {
        ActiveADShow("AdMob");
    }

    private void OnBtnChartboostClick()
    {
        ActiveADShow("Chartboost");
    }

    private void OnBtnFacebookClick()
    {
        ActiveADShow("Facebook");
    }

    private void OnBtnUnityAdsClick()
    {
        ActiveADShow("UnityAds");
    }

    private void OnBtnVungleClick()
    {
        ActiveADShow("Vungle");
    }
}
