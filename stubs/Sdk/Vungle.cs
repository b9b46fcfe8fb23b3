// Stand-in for the Vungle ads SDK (Vungle, AdFinishedEventArgs): no ads are shown. init reports the
// SDK as initialized, loadAd makes the placement playable, and playAd plays a completed view at once.
// Events are raised synchronously, inside the call that causes them.
using System;
using UnityEngine;

public class AdFinishedEventArgs
{
    public bool WasCallToActionClicked { get; set; }
    public bool IsCompletedView { get; set; }
}

public class Vungle
{
    public static event Action onInitializeEvent;
    public static event Action<string> onAdStartedEvent;
    public static event Action<string, AdFinishedEventArgs> onAdFinishedEvent;
    public static event Action<string, bool> adPlayableEvent;

    public static void init(string appId, string[] placements)
    {
        Debug.Log(string.Format("Vungle.init {0} [{1}]", appId, string.Join(",", placements)));
        onInitializeEvent?.Invoke();
    }

    public static void loadAd(string placementId)
    {
        Debug.Log("Vungle.loadAd " + placementId);
        adPlayableEvent?.Invoke(placementId, true);
    }

    public static void playAd(string placementId)
    {
        Debug.Log("Vungle.playAd " + placementId);
        onAdStartedEvent?.Invoke(placementId);
        // A played ad is used up until it is loaded again.
        adPlayableEvent?.Invoke(placementId, false);
        Debug.Log("Vungle ad finished " + placementId + " (completed view)");
        onAdFinishedEvent?.Invoke(placementId, new AdFinishedEventArgs { IsCompletedView = true });
    }
}
