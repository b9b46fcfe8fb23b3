/*
 * Sends PlayNPCAni_DJ messages to the shared NPCControl handler, subscribing in Awake and
 * unsubscribing in OnDestroy. The message's args must be a boxed NPCAnimationType, and nothing
 * extra runs after the animation plays.
 */
using UnityEngine;
using LorveRo.Message;

namespace Ralvirex.NPC
{
    public class DJControl : NPCControl 
    {
        protected override void Awake()
        {
            base.Awake();
            MessageCenter.Instance.SubScription(MessageType.PlayNPCAni_DJ.ToString(), MessageHandle);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            MessageCenter.Instance.UnSubScription(MessageType.PlayNPCAni_DJ.ToString(), MessageHandle);
        }

        protected override void MessageHandle(object sender, object args)
        {
            base.MessageHandle(sender, args);
        }

        protected override void AfterAnimationPlay()
        {
        }
    }
}
