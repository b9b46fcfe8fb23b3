/*
 * Top bar model: Awake seeds Love from PlayerInfo and subscribes to Love messages, whose int
 * argument replaces it until OnDestroy. AddLove opens the Get panel, then publishes GetInit with
 * TopType.Love, the same message ShopViewModel.Heart sends.
 */
using LorveRo;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class TopViewModel : ViewModelBase
    {
        public PropertyBindModel<int> Love = new PropertyBindModel<int>();

        public override void Awake()
        {
            MessageCenter<object>.Instance.SubScription("Love", LoveMessageHandle);

            Love.Value = Singleton<PlayerInfo>.Instance.love;
        }

        public override void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("Love", LoveMessageHandle);
        }


        private void LoveMessageHandle(object sender, object args)
        {
            Love.Value = (int) args;
        }

        public void AddLove()
        {
            Singleton<UIManager>.Instance.ShowUI(UIModule.Get);
            MessageCenter<object>.Instance.Publisher("GetInit", this,
                TopType.Love);
        }
    }
}
