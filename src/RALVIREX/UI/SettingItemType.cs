/*
 * Setting entries: None is -1, Follow is 0, then Music 1 through Restore 7.
 */
namespace Ralvirex.UI
{
    public enum SettingItemType
    {
        None = -1,
        Follow = 0,
        Music,
        Sound, 
        Vibrate,
        Language,
        ADS,
        Privacy,
        Restore,
    }
}
