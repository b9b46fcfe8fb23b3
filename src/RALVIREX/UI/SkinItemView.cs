using UnityEngine;
using UnityEngine.UI;
using LorveRo.UI;

namespace Ralvirex.UI
{
    /// <summary>
    /// Renders one skin entry from SkinItemViewModel bindings: the icon, the localized name, and
    /// either a buy button or a wear button. Ownership decides which button is visible. The cost
    /// binding picks which of the buy button's first two children shows the price, based on
    /// currency type. Wear status swaps the wear button's visible child and its sprite. Button
    /// clicks arrive as strings and are routed to Buy, Wear or Show on the model.
    /// </summary>
    public class SkinItemView : ViewBase<SkinItemViewModel>
    {
        //拥有状态下按钮
        [SerializeField]
        private Sprite WearIcon;
        [SerializeField]
        private Sprite HaveWearIcon;

        [SerializeField]
        private Image Icon;
        [SerializeField]
        private Text NameText;
        [SerializeField]
        private GameObject BuyBtnObj;
        [SerializeField]
        private GameObject WearBtnObj;


        protected override void OnInitialize()
        {
            base.OnInitialize();
            bind.Add<Sprite>("Icon", IconOnChanged);
            bind.Add<int>("NameID", NameOnChanged);
            bind.Add<bool>("IsHave", IsHaveOnChanged);
            bind.Add<ItemCost>("CostItem", CostItemOnChanged);
            bind.Add<bool>("WearStatus", WearstatusOnChanged);
            Model = new SkinItemViewModel();
        }

        private void IconOnChanged(Sprite oldValue, Sprite newValue)
        {
            if (Icon != null)
            {
                Icon.sprite = newValue;
            }
        }

        private void NameOnChanged(int oldValue, int newValue)
        {
            if (NameText != null)
            {
                // The name is applied through the UIText component by text id; a Text with no
                // UIText is left unchanged.
                var uiText = NameText.transform.GetComponent<UIText>();
                if (uiText != null)
                {
                    uiText.ChangedTextId(newValue);
                }
            }
        }

        private void IsHaveOnChanged(bool oldValue, bool newValue)
        {
            if (WearBtnObj != null)
            {
                WearBtnObj.SetActive(newValue);
                var image = WearBtnObj.GetComponent<Image>();
                // This always resets to WearIcon; a later WearStatus change sets the final sprite.
                image.sprite = WearIcon;
            }
            if (BuyBtnObj != null)
            {
                BuyBtnObj.SetActive(!newValue);
            }
        }

        private void CostItemOnChanged(ItemCost oldValue, ItemCost newValue)
        {
            if (BuyBtnObj == null) return;
            Transform payTrans=null;
            Transform adTrans=null;
            string cost=null;
            // Game currency puts the price on child 0 and hides child 1; any other currency uses
            // child 1 and hides child 0. Both branches set the same cost string.
            if (newValue.type==CurrencyType.Game)
            {
                payTrans = BuyBtnObj.transform.GetChild(0);
                adTrans = BuyBtnObj.transform.GetChild(1);
                cost = newValue.price;
            }
            else
            {
                payTrans = BuyBtnObj.transform.GetChild(1);
                adTrans = BuyBtnObj.transform.GetChild(0);
                cost = newValue.price;
            }
            payTrans.gameObject.SetActive(true);
            adTrans.gameObject.SetActive(false);
            // The price goes into the first Text found under the chosen child.
            payTrans.GetComponentInChildren<Text>().text = cost;
        }

        private void WearstatusOnChanged(bool oldValue, bool newValue)
        {
            if (WearBtnObj == null) return;
            // true shows child 0 with HaveWearIcon; false shows child 1 with WearIcon.
            if (newValue)
            {
                WearBtnObj.transform.GetChild(0).gameObject.SetActive(true);
                WearBtnObj.transform.GetChild(1).gameObject.SetActive(false);
            }
            else
            {
                WearBtnObj.transform.GetChild(1).gameObject.SetActive(true);
                WearBtnObj.transform.GetChild(0).gameObject.SetActive(false);
            }
            var image = WearBtnObj.GetComponent<Image>();
            image.sprite = newValue ? HaveWearIcon : WearIcon;
        }
        public void BtnHandleMessage(string msg)
        {
            // Unrecognized messages are ignored.
            switch (msg)
            {
                case "Buy":
                    Model.Buy();
                    break;
                case "Wear":
                    Model.Wear();
                    break;
                case "Show":
                    Model.Show();
                    break;
                default:
                    break;
            }
        }
       
    }
}
