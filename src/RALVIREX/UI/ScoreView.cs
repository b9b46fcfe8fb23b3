/*
 * Shows the game score with the shared number view. The model sends GameModel.Instance.Score once
 * in Awake, then passes each "Score" message to Notifaction until OnDestroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.UI;
using LorveRo.Audio;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex.UI
{
    public class ScoreView:NumbersView<ScoreViewModel>
    {
        protected override void OnInitialize()
        {
            base.OnInitialize();
            Model = new ScoreViewModel();
        }
    }

    public class ScoreViewModel: NumbersViewModel
    {
        public override void Awake()
        {
            Notifaction(null, GameModel.Instance.Score);
            MessageCenter<object>.Instance.SubScription("Score", Notifaction);
        }
        public override void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("Score", Notifaction);
        }
    }
}
