/*
 * Shows or hides this object whenever a CountDownAni message arrives. When it is shown, the
 * Countdown animation restarts from its first frame on layer 0. Awake caches the Animator and
 * subscribes, and OnDestroy unsubscribes so the handler does not outlive the object.
 */
using Config;
using UnityEngine;

namespace Ralvirex
{
    public class CountDownController : MonoBehaviour
    {
        private Animator animator;

        public void Awake()
        {
            animator = this.transform.GetComponent < Animator > ();
            LorveRo.Message.MessageCenter<object>.Instance.SubScription(MessageType.CountDownAni.ToString(), PlayCountDownHandleMessage);
        }

        public void OnDestroy()
        {
            LorveRo.Message.MessageCenter<object>.Instance.UnSubScription(MessageType.CountDownAni.ToString(), PlayCountDownHandleMessage);
        }

        private void PlayCountDownHandleMessage(object sender,object args)
        {         
           
            // args must be a boxed bool: true shows the object and restarts the animation, false
            // only hides it.
            this.transform.gameObject.SetActive((bool)args);
            if ((bool)args == true)
            {
                animator.Play("Countdown",0,0f);
            }                 
        }

        public void StopCountDownAni()
        {
            animator.gameObject.SetActive(false);
        }
    }
}
