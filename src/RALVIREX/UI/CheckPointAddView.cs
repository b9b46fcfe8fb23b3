/*
 * Displays the model's "Num" string in NumText, through a binding registered before the model is
 * assigned; a missing NumText makes updates a no-op.
 */
using UnityEngine;
using LorveRo.UI;
using UnityEngine.UI;
using Ralvirex;

namespace Ralvirex.UI
{
    public class CheckPointAddView : ViewBase<CheckPointAddViewModel>
    {
        [SerializeField]
        private Text NumText;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            bind.Add<string>("Num", NumValueOnChanged);

            Model = new CheckPointAddViewModel();

        }

        private void NumValueOnChanged(string oldVlaue, string newValud)
        {
            if (NumText == null)
            {
                return;
            }
            NumText.text = newValud;
        }
    }
}
