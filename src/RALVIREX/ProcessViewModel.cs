/*
 * Feeds a segment count into FillAmount from two messages: score messages, used only when GameType
 * is 2, and ProcessShow, used only when GameType is 1. Start subscribes both and OnDestroy removes
 * the same handlers. OnEnable recomputes from the current score.
 */
using UnityEngine;
using LorveRo.Message;
using LorveRo.UI;

namespace Ralvirex
{
    public class ProcessViewModel : ViewModelBase
    {
        public readonly PropertyBindModel<int> FillAmount = new PropertyBindModel<int>();

        private const int PointsPerSegment = 3;

        private bool reviveFlag;

        public override void Start()
        {
            MessageCenter<object>.Instance.SubScription(MessageType.Score.ToString(), HandleMessage);
            MessageCenter<object>.Instance.SubScription("ProcessShow", ProcessMessage);
        }

        public override void OnEnable()
        {
            HandleMessage(null, GameModel.Instance.Score);
        }

        public override void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription(MessageType.Score.ToString(), HandleMessage);
            MessageCenter<object>.Instance.UnSubScription("ProcessShow", ProcessMessage);
        }

        private void HandleMessage(object sender, object args)
        {
            if (GameModel.Instance.GameType == 2)
            {
                if (GameModel.Instance.EnterAwardScene != ScenesType.None)
                {
                    // In an award scene the bar shows the full AwardPointScore / 3 segments.
                    FillAmount.Value = GameModel.Instance.AwardPointScore / PointsPerSegment;
                }
                else
                {
                    // The score wraps per award cycle and every three points fill one segment:
                    // AwardPointScore 30 and score 47 give 47 % 30 = 17, then 17 / 3 = 5.
                    // AwardPointScore must be nonzero, as % by zero throws.
                    int cycleScore = ((int) args) % GameModel.Instance.AwardPointScore;
                    FillAmount.Value = cycleScore / PointsPerSegment;
                }
            }
        }

        private void ProcessMessage(object sender, object args)
        {
            if (GameModel.Instance.GameType == 1)
            {
                // Integer division by 5 truncates, so Process 23 gives 4 segments.
                FillAmount.Value = GameModel.Instance.Process / 5;
            }
        }
    }
}
