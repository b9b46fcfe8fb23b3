using UnityEngine;

/// <summary>
/// Platform hooks for native features.
/// </summary>
public static class PlatformInterface
{
    /// <summary>
    /// 触发振动
    /// </summary>
    /// <param name="time"></param>
    /// <param name="intensity"></param>
    public static void PlayVibrate(float time, float intensity)
    {
        if (Ralvirex.PlayerInfo.Instance.vibrateSwitch >= 1) Handheld.Vibrate();
    }
}
