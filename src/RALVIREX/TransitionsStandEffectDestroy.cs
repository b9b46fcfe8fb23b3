/*
 * Destroys this object 0.8 seconds after a TransitionsStandEffectDestroy message arrives; the
 * subscription lasts from Awake to OnDestroy.
 */
using UnityEngine;
using System.Collections;
using LorveRo.Message;

namespace Ralvirex
{
	public class TransitionsStandEffectDestroy :MonoBehaviour {

        private void Awake()
        {
            MessageCenter<object>.Instance.SubScription(MessageType.TransitionsStandEffectDestroy.ToString(), MessageHandle);
        }

        private void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription(MessageType.TransitionsStandEffectDestroy.ToString(), MessageHandle);
        }

        protected void MessageHandle(object sender, object args)
        {
            
            // A second message within the delay starts a second timer. Destroying the object stops
            // whichever timer is still running.
            StartCoroutine("DoDestroy");
        }

        IEnumerator DoDestroy()
        {
            yield return new WaitForSeconds(0.8f);
            Destroy(this.gameObject);
        }
    }
}
