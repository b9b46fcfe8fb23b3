/*
 * Turns a Button into an on/off switch. Clicks call the model's Switch, and changes to the IsOn
 * binding move a mask by flipping its pivot between left and right while keeping it anchored at
 * zero.
 */
using UnityEngine;
using UnityEngine.UI;
using LorveRo.UI;

namespace Ralvirex.UI
{
    [RequireComponent(typeof(Button))]
    public class SwitchButtonView : ViewBase<SwitchButtonViewModle>
    {
        [SerializeField]
        private RectTransform MaskRectTrans;
        protected override void OnInitialize()
        {
            base.OnInitialize();
            bind.Add<bool>("IsOn", IsOnOnChanged);
            Model = new SwitchButtonViewModle();
            var btn = transform.GetComponent<Button>();
            if (btn != null)
            {
                btn.onClick.AddListener(BtnOnClick);
            }
        }

        private void IsOnOnChanged(bool oldValue, bool newValue)
        {
            if (MaskRectTrans == null) return;
            // Pivot x 0 with zero position puts the mask's left edge on the anchor; pivot x 1 puts
            // its right edge there.
            if (newValue)
            {
                MaskRectTrans.pivot = new Vector2(0, 0.5f);
                MaskRectTrans.anchoredPosition = Vector3.zero;
            }
            else
            {
                MaskRectTrans.pivot = new Vector2(1, 0.5f);
                MaskRectTrans.anchoredPosition = Vector3.zero;
            }
        }
        private void BtnOnClick()
        {
            Model.Switch();
        }
    }
}
