/*
 * The base class for NPC animation controls. Subclasses subscribe MessageHandle to their own
 * message type. The handler unboxes args as an NPCAnimationType, plays the Animator state with
 * that name from its start on layer 0, re-enables the Animator if a stop had disabled it, and then
 * calls AfterAnimationPlay.
 */
using UnityEngine;
using LorveRo.Message;

namespace Ralvirex.NPC
{
    public abstract class NPCControl : MonoBehaviour
    {
        protected Animator ani;

        protected virtual void Awake()
        {
            // ani stays null when this object has no Animator; MessageHandle then plays nothing
            // but still calls AfterAnimationPlay, even for stop.
            ani = transform.GetComponent<Animator>();
        }
        
        protected virtual void OnDestroy() { }

        protected virtual void MessageHandle(object sender, object args)
        {
            NPCAnimationType type = (NPCAnimationType)args;
            if (ani != null)
            {
                // stop freezes the Animator and returns early, so AfterAnimationPlay is not run.
                if (type == NPCAnimationType.stop)
                {
                    ani.enabled = false;
                    return;
                }
                if (!ani.enabled)
                {
                    ani.enabled = true;
                }
                ani.Play(type.ToString(), 0, 0);
            }
            AfterAnimationPlay();
        }

        protected virtual void AfterAnimationPlay() { }
    }
}
