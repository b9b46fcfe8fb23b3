/*
 * A character controller for the point round that plays a stand action on Awake and leaves the
 * loop, receive, death and NPC cheer and regret hooks empty, so none of them does anything here.
 */
using UnityEngine;

namespace Ralvirex.Point
{
    public class PointCharacterController : CharacterBaseController
    {
        protected override void Awake()
        {
            base.Awake();
            // The id is one below ActionsIDRange.start, so the opening stand action uses an id
            // outside the range that starts there.
            var action = new CharacterAction
            {
                id = ActionsIDRange.start - 1,
                type = CharacterActionType.stand,
            };
            PlayAction(null, action);
        }
        protected override void StartLoop()
        {

        }

        protected override void StartReceive()
        {

        }

        protected override void DieEnd()
        {

        }

        protected override void PlayNPCCheer()
        {

        }

        protected override void PlayNPCRegret()
        {

        }
    }
}
