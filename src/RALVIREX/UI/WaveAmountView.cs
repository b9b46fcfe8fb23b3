/*
 * Shows the wave count with the shared number view. The model sends GameModel.Instance.WaveAmount
 * once in Awake, then passes each "WaveAmount" message to Notifaction until OnDestroy
 * unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using LorveRo.Audio;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class WaveAmountView : NumbersView<WaveAmountViewModel>
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();
            Model = new WaveAmountViewModel();
        }
    }

    public class WaveAmountViewModel : NumbersViewModel
    {
        public override void Awake()
        {
            Notifaction(null, GameModel.Instance.WaveAmount);
            MessageCenter<object>.Instance.SubScription("WaveAmount", Notifaction);
        }
        public override void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("WaveAmount", Notifaction);
        }
    }
}
