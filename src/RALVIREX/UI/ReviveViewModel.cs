/*
 * Drives the revive screen. It mirrors the player's love count through the "Love" message, counts
 * down from FixedValue.MaxRemainingTime, and offers reviving, a rewarded ad, the shop, or moving
 * on to the settle screen. OnEnable resets the timer and sets the Revive config's hide rule to
 * SaveToStack; ShowSettleView sets it back to None before showing Settle. Update advances the
 * timer every frame and refreshes whether the ad button is available.
 */
using UnityEngine;
using LorveRo;
using LorveRo.Audio;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class ReviveViewModel : ViewModelBase
    {
        /// <summary>
        /// Seconds since the countdown was last reset; OnEnable and a successful rewarded ad set it
        /// back to zero.
        /// </summary>
        private float durcation;

        public PropertyBindModel<int> HaveLove = new PropertyBindModel<int>();

        public PropertyBindModel<int> RemainingTime = new PropertyBindModel<int>();

        public PropertyBindModel<float> TimeFillAmount = new PropertyBindModel<float>();

        public PropertyBindModel<bool> Enough = new PropertyBindModel<bool>();

        public PropertyBindModel<bool> AdBtn = new PropertyBindModel<bool>();

        public ReviveViewModel()
        {
        }

        public override void Awake()
        {
            LorveRo.Message.MessageCenter<object>.Instance.SubScription("Love", LoveChanged);
            HaveLove.Value = Singleton<PlayerInfo>.Instance.love;
            Enough.Value = Singleton<PlayerInfo>.Instance.love > 0;
        }

        public override void OnDestroy()
        {
            LorveRo.Message.MessageCenter<object>.Instance.UnSubScription("Love", LoveChanged);
        }

        public override void OnEnable()
        {
            Singleton<UIManager>.Instance.ShowUI(UIModule.Top);
            RemainingTime.Value = FixedValue.MaxRemainingTime;
            durcation = 0f;
            TimeFillAmount.Value = 1f;
            UIConfig uIConfig = Singleton<UIConfigManager>.Instance.GetUIConfig(UIModule.Revive.ToString());
            uIConfig.hideRule = UIHideRule.SaveToStack;
        }

        public override void Update()
        {
            // If MaxRemainingTime were 5 and durcation 2.4 at the start of a frame, RemainingTime
            // becomes 3 and the fill becomes 1 - (2.4 + deltaTime) / 5. RemainingTime is checked
            // before it is recomputed, so the settle screen is requested on a later frame that
            // starts with it at 0, including after Settle zeroes it.
            if ((int)durcation <= FixedValue.MaxRemainingTime)
            {
                if (RemainingTime.Value == 0)
                {
                    ShowSettleView();
                }
                RemainingTime.Value = FixedValue.MaxRemainingTime - (int)durcation;
                durcation += Time.deltaTime;
                TimeFillAmount.Value = 1f - durcation / FixedValue.MaxRemainingTime;
            }
            if (Singleton<AdShow>.Instance.RewardIsReady())
            {
                AdBtn.Value = true;
            }
            else
            {
                AdBtn.Value = false;
            }
        }

        public void Revive()
        {
            TDEventRevive();

            // The revive event is recorded before this check, so an attempt without love is still
            // counted.
            if (!Enough.Value)
            {
                return;
            }
            // This class updates HaveLove only in Awake and from the "Love" message, so the
            // display follows this decrement only through that message.
            Singleton<PlayerInfo>.Instance.love--;
            // The revive action uses the id one below ActionsIDRange.start and is sent through the
            // "PlayAction" message.
            CharacterAction characterAction = new CharacterAction
            {
                id = ActionsIDRange.start-1,
                type = CharacterActionType.revive
            };
            LorveRo.Message.MessageCenter<object>.Instance.Publisher("PlayAction", null, characterAction);
            Singleton<UIManager>.Instance.HideUI(UIModule.Revive);
            Singleton<UIManager>.Instance.HideUI(UIModule.Top);
        }

        private void TDEventRevive()
        {
            if (GameModel.Instance.GameType == 1)
            {
                Singleton<TDEvent>.Instance.AddEvent("关卡" + GameModel.Instance.GameChapter + "复活");
            }
            else if(GameModel.Instance.GameType == 2)
            {
                Singleton<TDEvent>.Instance.AddEvent("无尽模式复活");
            }
        }

        public void AdAdd()
        {
            if (!Singleton<AdShow>.Instance.RewardIsReady())
            {
                return;
            }
            else
            {
                Singleton<TDEvent>.Instance.AddEvent("点击看广告按钮进入奖励广告（复活界面）");
                // The callback is registered before the ad plays so that RewardCallBack receives
                // its result.
                Singleton<AdShow>.Instance.SetRewardCallBack(RewardCallBack);
                Singleton<AdShow>.Instance.RewardPlay();
            }
            
        }

        public void Close()
        {
            ShowSettleView();
        }

        public void Shop()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击进入商店（复活界面）");
            Singleton<UIManager>.Instance.ShowUI(UIModule.Shop);
            LorveRo.Message.MessageCenter<object>.Instance.Publisher("ShopShow", null, 2);
        }

        private void LoveChanged(object sender, object args)
        {
            Enough.Value = (int)args > 0;
            HaveLove.Value = (int)args;
        }

        private void ShowSettleView()
        {
            UIConfig uIConfig = Singleton<UIConfigManager>.Instance.GetUIConfig(UIModule.Revive.ToString());
            // Setting the rule back to None undoes the SaveToStack rule that OnEnable set, before
            // the screen switches to Settle.
            uIConfig.hideRule = UIHideRule.None;
            Singleton<UIManager>.Instance.ShowUI(UIModule.Settle);
            LorveRo.Message.MessageCenter<object>.Instance.Publisher("Receive", null, false);
        }

        private void RewardCallBack(int count)
        {
            // Only a count of exactly 1 restarts the countdown and grants two love; any other
            // count changes nothing.
            if (count == 1)
            {
                RemainingTime.Value = FixedValue.MaxRemainingTime;
                durcation = 0f;
                TimeFillAmount.Value = 1f;
                Singleton<PlayerInfo>.Instance.love += 2;
            }
        }

        public void Settle()
        {
            Singleton<TDEvent>.Instance.AddEvent("点击跳过复活界面按钮（复活界面）");
            // Zeroing the display lets a following Update open the settle screen while the timer
            // is still within range.
            RemainingTime.Value = 0;
        }
    }
}
