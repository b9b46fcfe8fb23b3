/*
 * Detail panel model: enabling it shows the Top bar. Back hides the panel and publishes ShopShow
 * with 0, which ShopViewModel writes into toggles.
 */
using LorveRo;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class SkinDetailViewModel : ViewModelBase
    {
        public override void OnEnable()
        {
            Singleton<UIManager>.Instance.ShowUI(UIModule.Top);
        }

        public void Back()
        {
            Singleton<UIManager>.Instance.HideUI(UIModule.SkinDetail);
            LorveRo.Message.MessageCenter<object>.Instance.Publisher("ShopShow", null, 0);
        }
    }
}
