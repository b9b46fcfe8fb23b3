/*
 * Two views work together here. GetView shows a title and drives three GetItemView children, and
 * each GetItemView mirrors its model's icon, description, price, ad marker and button state onto
 * Unity UI widgets. When one of GetView's three id properties changes, the matching child gets
 * GetView's model as its parent, is initialized with the new id and is switched on. Clicks go to
 * the models: a child's button calls Get on its own model, and the "Back" message calls Back on
 * the parent model.
 */
using UnityEngine;
using LorveRo.UI;
using UnityEngine.UI;
using LorveRo.Message;
using LorveRo;

namespace Ralvirex.UI
{
    public class GetItemView : ViewBase<GetItemViewModel>
    {
        [SerializeField]
        private Image _IconImg;
        [SerializeField]
        private Text _DesTxt;
        [SerializeField]
        private Text PriceTxt;
        [SerializeField]
        private GameObject ImgAdObj;
        [SerializeField]
        private Button BtnGet;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.bind.Add<Sprite>("Icon", IconOnChanged);
            this.bind.Add<string>("Des", DesOnChanged);
            this.bind.Add<string>("Price", PriceOnChanged);
            this.bind.Add<bool>("Ad", AdOnChanged);
            // The Get button's interactable flag follows "BtnGetEnable". Every handler in this
            // class skips its update when its widget is not assigned.
            this.bind.Add<bool>("BtnGetEnable", BtnGetOnChanged);
            this.Model = new GetItemViewModel();
        }

        private void IconOnChanged(Sprite oldValue, Sprite newValue)
        {
            if (_IconImg != null)
            {
                _IconImg.sprite = newValue;
            }
        }

        private void DesOnChanged(string oldValue, string newValue)
        {
            if (_DesTxt != null)
            {
                _DesTxt.text = newValue;
            }
        }

        private void PriceOnChanged(string oldValue, string newValue)
        {
            if (PriceTxt != null)
            {
                PriceTxt.text = newValue;
            }
        }

        private void AdOnChanged(bool oldValue, bool newValue)
        {
            if (ImgAdObj != null)
            {
                ImgAdObj.SetActive(newValue);
            }
        }

        private void BtnGetOnChanged(bool oldValue, bool newValue)
        {
            if (BtnGet == null)
            {
                return;
            }

            BtnGet.interactable = newValue;
        }

        /// <summary>
        /// Forwards the click to this child's own model, which the parent view linked to its own
        /// model through ParentViewModel.
        /// </summary>
        public void BtnOnClick()
        {
            this.Model.Get();
        }
    }
    public class GetView : ViewBase<GetViewModel>
    {
        [SerializeField]
        private Text _TitleTxt;
        [SerializeField]
        private GetItemView View1;
        [SerializeField]
        private GetItemView View2;
        [SerializeField]
        private GetItemView View3;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.bind.Add<string>("Title", TitleOnChanged);
            this.bind.Add<int>("view1ID", View1OnChanged);
            this.bind.Add<int>("View2ID", View2OnChanged);
            this.bind.Add<int>("View3ID", View3OnChanged);
            this.Model = new GetViewModel();
        }

        private void TitleOnChanged(string oldValue, string newValue)
        {
            if (_TitleTxt != null)
            {
                _TitleTxt.text = newValue;
            }
        }

        private void View1OnChanged(int oldValue, int newValue)
        {
            if (View1 != null)
            {
                // The parent model is attached before Init runs with the id, and the child is
                // activated only after it has been initialized.
                View1.Model.ParentViewModel = Model;
                View1.Model.Init(newValue);
                View1.gameObject.SetActive(true);
            }
        }
        private void View2OnChanged(int oldValue, int newValue)
        {
            if (View2 != null)
            {
                View2.Model.ParentViewModel = Model;
                View2.Model.Init(newValue);
                View2.gameObject.SetActive(true);
            }
        }
        private void View3OnChanged(int oldValue, int newValue)
        {
            if (View3 != null)
            {
                View3.Model.ParentViewModel = Model;
                View3.Model.Init(newValue);
                View3.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// Only "Back" is handled; any other message is ignored.
        /// </summary>
        public void BtnHandleMessage(string msg)
        {
            switch (msg)
            {
                case "Back":
                    this.Model.Back();
                    break;
                default:
                    break;
            }
        }
    }
}
