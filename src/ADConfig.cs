/// <summary>
/// Holds the ad settings as compile-time constants: the app ID, the interstitial and rewarded
/// placement IDs, a reserved string and the ad channel.
/// </summary>
public class ADConfig
{
    public const string AppID = "YOUR_APP_ID"; //APP ID，如果为空获取不到广告
    public const string InterstitialID = "YOUR_INTERSTITIAL_PLACEMENT_ID"; //插屏广告位ID，如果为空获取不到广告
    public const string RewardedID = "YOUR_REWARDED_PLACEMENT_ID"; //激励视频广告位ID，如果为空获取不到广告
    public const string Reserved = "";
    public const LorveRo.AdChannel Channel = LorveRo.AdChannel.Vungle;
}
