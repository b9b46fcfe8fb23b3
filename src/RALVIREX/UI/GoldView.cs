/*
 * Shows the player's gold as rolling digits by pairing NumbersView with a new GoldViewModel.
 */
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class GoldView : NumbersView<GoldViewModel>
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();
            Model = new GoldViewModel();
        }
    }
}
