// Stand-in for the Vungle ads SDK (Vungle, AdFinishedEventArgs): no ads are shown. init reports the
// SDK as initialized, loadAd makes the placement playable, and playAd plays a completed view at once.
// Events are raised synchronously, inside the call that causes them. The SDK lives as long as the app:
// handlers of components destroyed since (an earlier boot of the engine in the same process) are skipped.
using System;
using System.Linq;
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
        foreach (Action h in Live(onInitializeEvent)) h();
    }

    public static void loadAd(string placementId)
    {
        Debug.Log("Vungle.loadAd " + placementId);
        foreach (Action<string, bool> h in Live(adPlayableEvent)) h(placementId, true);
    }

    public static void playAd(string placementId)
    {
        Debug.Log("Vungle.playAd " + placementId);
        foreach (Action<string> h in Live(onAdStartedEvent)) h(placementId);
        // A played ad is used up until it is loaded again.
        foreach (Action<string, bool> h in Live(adPlayableEvent)) h(placementId, false);
        Debug.Log("Vungle ad finished " + placementId + " (completed view)");
        foreach (Action<string, AdFinishedEventArgs> h in Live(onAdFinishedEvent)) h(placementId, new AdFinishedEventArgs { IsCompletedView = true });
    }

    private static Delegate[] Live(Delegate handlers)
    {
        if (handlers == null) return new Delegate[0];
        return handlers.GetInvocationList().Where(h => !(h.Target is UnityEngine.Object o) || o != null).ToArray();
    }
}
