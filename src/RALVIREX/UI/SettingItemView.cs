/*
 * Shows one settings row: "HightLight" swaps the background between two sprites, and "Open"
 * switches the row's status text between two text ids.
 */
using UnityEngine;
using LorveRo.UI;
using UnityEngine.UI;

namespace Ralvirex.UI
{
    public class SettingItemView : ViewBase<SettingItemViewModel>
    {
        [SerializeField]
        private Image BgImg;
        [SerializeField]
        private Sprite HightSprite;
        [SerializeField]
        private Sprite NomalSprite;
        [SerializeField]
        private UIText OpenUIText;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.bind.Add<bool>("HightLight", HightLightOnChanged);
            this.bind.Add<bool>("Open", OpenOnChanged);
            this.Model = new SettingItemViewModel();
        }

        private void HightLightOnChanged(bool oldValue, bool newValue)
        {
            if (BgImg == null)
            {
                return;
            }
            // True uses HightSprite and false uses NomalSprite; without BgImg nothing changes.
            BgImg.sprite = newValue ? HightSprite : NomalSprite;
        }

        private void OpenOnChanged(bool oldValue, bool newValue)
        {
            if (OpenUIText == null)
            {
                return;
            }

            // An open row selects text id 1052 and a closed row selects 1053.
            int id = newValue ? 1052 : 1053;
            OpenUIText.ChangedTextId(id);
        }
    }
    
}
