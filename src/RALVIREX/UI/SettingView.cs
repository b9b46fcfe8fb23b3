/*
 * Runs the settings screen. It highlights one row at a time from the model's "HightIndex", hides
 * the remove-ads object once "RemoveAd" reports 1, and turns button messages into model calls. For
 * the music, sound and vibrate buttons it flips the matching switch on the PlayerInfo singleton,
 * updates that row's open state, and then notifies the model. ChildsView rows 1, 2 and 3 are tied
 * to music, sound and vibrate.
 */
using System.Collections.Generic;
using UnityEngine;
using LorveRo.UI;
using LorveRo;
using LorveRo.Message;

namespace Ralvirex.UI
{
    public class SettingView : ViewBase<SettingViewModel>
    {
        [SerializeField]
        private List<SettingItemView> ChildsView;
        [SerializeField]
        private GameObject RemoveAdObj;


        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.bind.Add<SettingItemType>("HightIndex", HightIndexOnChanged);
            this.bind.Add<int>("RemoveAd", RemoveAdOnChanged);
            this.Model = new SettingViewModel();
            // Seeds the three toggle rows from the stored switches, treating any value of 1 or
            // more as on. ChildsView needs at least four entries or this indexing throws.
            ChildsView[1].Model.Open.Value = Singleton<PlayerInfo>.Instance.musicSwitch >= 1;
            ChildsView[2].Model.Open.Value = Singleton<PlayerInfo>.Instance.soundSwitch >= 1;
            ChildsView[3].Model.Open.Value = Singleton<PlayerInfo>.Instance.vibrateSwitch >= 1;
        }

        private void HightIndexOnChanged(SettingItemType oldValue, SettingItemType newValue)
        {
            if (ChildsView == null)
            {
                return;
            }

            // The enum value is used directly as a list index and checked against the list bounds,
            // so a value with no row is skipped instead of throwing.
            if ((int)oldValue < ChildsView.Count && (int)oldValue >= 0)
            {
                ChildsView[(int)oldValue].Model.HightLight.Value = false;
            }

            if ((int)newValue < ChildsView.Count && (int)newValue >= 0)
            {
                ChildsView[(int)newValue].Model.HightLight.Value = true;
            }
        }

        private void RemoveAdOnChanged(int oldValue, int newValue)
        {
            if (RemoveAdObj == null)
            {
                return;
            }

            // Only the value 1 hides the object. Other values leave its current state alone, so
            // this handler never shows it again.
            if (newValue == 1)
            {
                RemoveAdObj.SetActive(false);
            }
        }

        public void BtnHandleMessage(string msg)
        {
            switch (msg)
            {
                case "Follow":
                    this.Model.Follow();
                    break;
                case "Music":
                    // Any value of 1 or more becomes 0 and anything lower becomes 1, so 2 turns
                    // into 0 and 0 into 1. The row and then the model see the new value.
                    Singleton<PlayerInfo>.Instance.musicSwitch = Singleton<PlayerInfo>.Instance.musicSwitch >= 1 ? 0 : 1;
                    ChildsView[1].Model.Open.Value = Singleton<PlayerInfo>.Instance.musicSwitch >= 1;
                    this.Model.Music();
                    break;
                case "Sound":
                    Singleton<PlayerInfo>.Instance.soundSwitch = Singleton<PlayerInfo>.Instance.soundSwitch >= 1 ? 0 : 1;
                    ChildsView[2].Model.Open.Value = Singleton<PlayerInfo>.Instance.soundSwitch >= 1;
                    this.Model.Sound();
                    break;
                case "Vibrate":
                    Singleton<PlayerInfo>.Instance.vibrateSwitch = Singleton<PlayerInfo>.Instance.vibrateSwitch >= 1 ? 0 : 1;
                    ChildsView[3].Model.Open.Value = Singleton<PlayerInfo>.Instance.vibrateSwitch >= 1;
                    this.Model.Vibrate();
                    break;
                case "Language":
                    this.Model.Language();
                    break;
                case "ADS":
                    this.Model.ADS();
                    break;
                case "Privacy":
                    this.Model.Privacy();
                    break;
                case "Restore":
                    this.Model.Restore();
                    break;
                case "Back":
                    this.Model.Back();
                    break;
                case "PopUpAd":
                    this.Model.ReMoveAd();
                    break;
                default:
                    break;
            }
        }
    }
}
