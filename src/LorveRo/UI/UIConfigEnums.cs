/*
 * Enumerations for UI behaviour: how screens hide and show, which module a screen is, and which
 * draw layer it sits on. UIModule and UILayer carry an attribute that names UIConfig and one of
 * its properties.
 */
namespace LorveRo.UI
{
    /// <summary>
    /// 隐藏UI的规则
    /// </summary>
    public enum UIHideRule
    {
        None,           //直接销毁
        SaveToStack,    //保存的容器里
    }

    /// <summary>
    /// 显示UI的规则
    /// </summary>
    public enum UIShowRule
    {
        None,       //直接显示
        HideLayer,  //隐藏其他层
    }


    /// <summary>
    /// UI配置文件
    /// </summary>
    [PropertyToEnumAttribute(typeof(UIConfig), "name")]
    public enum UIModule : int
    {
        /// <summary>
        /// Values run without gaps from 0 to 18, so there are 19 modules.
        /// </summary>
        MainInterface = 0,
        Chapter = 1,
        Top = 2,
        Get = 3,
        Setting =4,
        VoiceSetting = 5,
        LanguageSelect = 6,
        Shop = 7,
        SkinDetail = 8,
        Scene1Main =9,
        Revive = 10,
        Settle = 11,
        AdLoading = 12,
        CheckPointAdd = 13,
        UpGold = 14,
        UpScore = 15,
        Tips = 16,
        Share = 17,
        Rocker = 18,
    }

    [PropertyToEnumAttribute(typeof(UIConfig), "layer")]
    public enum UILayer : int
    {
        /// <summary>
        /// No explicit values, so the layers are numbered 0 (BackGroundLayer) through 4 (TipLayer)
        /// in declaration order.
        /// </summary>
        BackGroundLayer,    //背景层  
        NormalLayer,        //主界面界面
        TopLayer,           //小弹窗界面
        PopLayer,           //弹窗界面
        TipLayer,           //提示层
    }
}
