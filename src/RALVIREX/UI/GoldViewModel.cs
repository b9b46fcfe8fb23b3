/*
 * Keeps the digit display in step with gold. Awake pushes the current PlayerInfo gold through
 * Notifaction, and every later Gold message's int argument takes the same path until OnDestroy
 * unsubscribes.
 */
using LorveRo;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class GoldViewModel : NumbersViewModel
    {
        public override void Awake()
        {
            Notifaction(null, Singleton<PlayerInfo>.Instance.gold);

            MessageCenter<object>.Instance.SubScription("Gold",
                Notifaction);
        }


        public override void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("Gold",
                Notifaction);
        }
    }
}
