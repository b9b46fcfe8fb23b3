/*
 * Shows one language entry. "Name" sets the label, "IsHightLight" swaps the image between the
 * highlight and normal sprites, and a click reports the entry's type through the model's OnClick
 * callback.
 */
using UnityEngine;
using LorveRo.UI;
using UnityEngine.UI;
using LorveRo;


namespace Ralvirex.UI
{
    public class LanguageSelectItemView : ViewBase<LanguageSelectItemViewModel>
    {
        [SerializeField]
        private Text nameText;
        [SerializeField]
        private Image img;
        [SerializeField]
        private Sprite HightSprite;
        [SerializeField]
        private Sprite NomalSprite;
        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.bind.Add<string>("Name", NameOnChanged);
            this.bind.Add<bool>("IsHightLight", HightLightOnChanged);
            this.Model = new LanguageSelectItemViewModel();
        }

        private void NameOnChanged(string oldValue, string newValue)
        {
            if (nameText != null)
            {
                nameText.text = newValue;
            }
        }

        private void HightLightOnChanged(bool oldValue, bool newValue)
        {
            if (img != null)
            {
                img.sprite = newValue ? HightSprite : NomalSprite;
                // Resizes the image to the pixel size of the sprite just assigned, so the two
                // sprites may have different sizes.
                img.SetNativeSize();
            }
        }

        public void BtnOnClick()
        {
            // OnClick is a delegate that LanguageSelectView sets to its SelectHight. If it is
            // unset, this call throws NullReferenceException.
            Model.OnClick(Model.type);
        }
    }
    
}
