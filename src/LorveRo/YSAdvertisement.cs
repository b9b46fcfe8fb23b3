namespace LorveRo
{
    /// <summary>
    /// 广告状态
    /// </summary>
    public enum ADStatus : int
    {
        /// <summary>
        /// 平台初始化成功
        /// </summary>
        InitializationSuccessful,
        /// <summary>
        /// 平台初始化失败
        /// </summary>
        InitializationFailed,
        /// <summary>
        /// 请求成功
        /// </summary>
        RequestSuccessful,
        /// <summary>
        /// 请求失败
        /// </summary>
        RequestFailed,
        /// <summary>
        /// 播放成功
        /// </summary>
        PlaySuccessful,
        /// <summary>
        /// 播放失败
        /// </summary>
        PlayFailed,
        /// <summary>
        /// 播放跳过
        /// </summary>
        PlaySkipped,
        /// <summary>
        /// 广告失效
        /// </summary>
        ADExpiring,

    }

    /// <summary>
    /// 广告渠道
    /// </summary>
    public enum AdChannel :int
    {
        /// <summary>
        /// Unknown is zero, so a default TChannel has Channel set to Unknown.
        /// </summary>
        Unknown = 0,
        UnityAds = 1,   //UnityAds
        AdMob = 2,      //Admob
        Chartboost = 3, //Chartboost
        AdColony = 4,   //AdColony
        Facebook = 5,   //Facebook
        Vungle = 6,     //Vungle
        AppLovin = 7,     //AppLovin
    }

    /// <summary>
    /// 广告类型
    /// </summary>
    public enum AdType : int
    {
        /// <summary>
        /// Implicit values: Interstitial is 0 and Rewarded is 1; append new types after these.
        /// </summary>
        Interstitial,
        Rewarded,

    }
    /// <summary>
    /// 广告状态返回回调
    /// </summary>
    /// <param name="status">广告状态</param>
    public delegate void ADStatusCallback(ADStatus status, string arg);


    /// <summary>
    /// 广告中介接口
    /// </summary>
    public interface IAdvertisement
    {
        /// <summary>
        /// 初始化广告渠道
        /// </summary>
        /// <param name="appID">对应渠道的appID</param>
        void Initialize(string appID, string interstitial,
            string rewarded,  string reserved,  ADStatusCallback callback);

        /// <summary>
        /// 广告请求
        /// </summary>
        /// <param name="placementID">对应渠道下分类广告的ID</param>
        void RequestAD(string placementID);

        /// <summary>
        /// 返回当前placementID的广告是否准备完毕
        /// </summary>
        /// <param name="placementID">对应渠道下分类广告的ID</param>
        bool IsReady(string placementID);

        /// <summary>
        /// 播放placementID的广告
        /// </summary>
        /// <param name="placementID">对应渠道下分类广告的ID</param>
        void PlayAD(string placementID);
    }

    /// <summary>
    /// 渠道平台结构定义
    /// </summary>
    public struct TChannel
    {
        /// <summary>
        /// A struct, so assigning or passing a TChannel copies all five fields.
        /// </summary>
        public AdChannel Channel;     //广告渠道
        /// <summary>
        /// AppID, Interstitial, Reward and Reserved line up with Initialize's four string
        /// parameters in order.
        /// </summary>
        public string AppID;             //分配的AppID
        public string Interstitial;       //插屏ID
        public string Reward;               //激励视频ID
        public string Reserved;            //预留ID

    }


    /// <summary>
    /// Not assignable to RewardCallback despite the same signature, because delegate types differ.
    /// </summary>
    public delegate void InterstitialCallBack(int count);




    /// <summary>
    /// A separate type from InterstitialCallBack, so the compiler rejects a handler of the other
    /// type.
    /// </summary>
    public delegate void RewardCallback(int count);
}
