/*
 * Backs the settings panel: language selection, restore purchases, an external link and the
 * remove-ads state. Each time the panel is enabled, RemoveAd is reloaded from
 * PlayerInfo.RemoveAdFlag. A "RemoveAd" message overwrites both the binding and the saved flag.
 * Enabling the panel also shows the top bar.
 */
using UnityEngine;
using LorveRo;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class SettingViewModel : ViewModelBase
    {

        public readonly PropertyBindModel<SettingItemType> HightIndex = new PropertyBindModel<SettingItemType>();
        public readonly PropertyBindModel<int> RemoveAd = new PropertyBindModel<int>();
        public readonly PropertyBindModel<string> RemoveAdPrice = new PropertyBindModel<string>();
        public SettingViewModel()
        {
        }


        public override void Awake()
        {
            HightIndex.Value = SettingItemType.None;
            MessageCenter<object>.Instance.SubScription("RemoveAd", RemoveAdHandle);
            // Set to 0 here; OnEnable then replaces it with the stored flag.
            RemoveAd.Value = 0;
            RAPrice();
        }

        public override void OnEnable()
        {
            Singleton<UIManager>.Instance.ShowUI(UIModule.Top);
            RAShow();
        }
        public override void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("RemoveAd", RemoveAdHandle);
        }

        public void Back()
        {
            Singleton<UIManager>.Instance.HideUI(UIModule.Setting);
        }
        public void Follow()
        {
            Leaderboards.WeiBoUrl();
        }
        public void Music()
        {
        }
        public void Sound()
        {
        }
        public void Vibrate()
        {
        }
        public void Language()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击语言切换（设置界面）");
            Singleton<UIManager>.Instance.ShowUI(UIModule.LanguageSelect);
            UIBase ui = Singleton<UIManager>.Instance.GetUI(UIModule.LanguageSelect);
            // Set after ShowUI so that GetUI returns the panel instance just shown; marks that
            // language panel with IsHideDestroy.
            ui.IsHideDestroy = true;
        }
        public void ADS()
        {
        }

        public void Privacy()
        {
        }
        public void Restore()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击恢复购买（设置界面）");
            Payment.ReturnToBy();
        }

        private void RemoveAdHandle(object sender, object args)
        {
            // The payload must be a boxed int. It goes to both the binding and PlayerInfo, so
            // later OnEnable calls read the same value.
            RemoveAd.Value = (int)args;
            PlayerInfo.Instance.RemoveAdFlag = (int)args;
        }
        public void ReMoveAd()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击移除弹窗广告（设置界面）");
        }


        private void RAShow()
        {
            RemoveAd.Value = PlayerInfo.Instance.RemoveAdFlag;
        }
        /// <summary>
        /// 去广告价格 测试
        /// </summary>
        private void RAPrice()
        {
        }
    }

}
