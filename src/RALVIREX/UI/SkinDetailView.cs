/*
 * Shows a skin's details with a model created at initialization. The only button message handled
 * is "Back", which calls the model's Back; other messages are ignored.
 */
using UnityEngine;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class SkinDetailView : ViewBase<SkinDetailViewModel>
    {
        [SerializeField]
        private SkinItemView skinItemView;
        protected override void OnInitialize()
        {
            base.OnInitialize();
            Model = new SkinDetailViewModel();
        }

        public void BtnHandleMessage(string msg)
        {
            switch (msg)
            {
                case "Back":
                    Model.Back();
                    break;
                
            }
        }
    }
}
