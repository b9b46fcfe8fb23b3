/*
 * A shark NPC driven by PlayNPCAni_Shark messages through the shared NPCControl handler, with no
 * extra step after the animation. PlayEffect shows a shark effect under EffectBind: it takes one
 * from EffectManager while the bind has no child and otherwise reuses the first child. End
 * restarts the Play coroutine, which waits OffestTime seconds and then returns the Animator to the
 * stand state.
 */
using System.Collections;
using UnityEngine;
using LorveRo;
using LorveRo.Audio;
using LorveRo.Message;

namespace Ralvirex.NPC
{
    public class SharkControl : NPCControl
    {
        [SerializeField]
        Transform EffectBind;
        [SerializeField]
        float OffestTime = 3;

        protected override void Awake()
        {
            base.Awake();
            MessageCenter.Instance.SubScription(MessageType.PlayNPCAni_Shark.ToString(), MessageHandle);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            MessageCenter.Instance.UnSubScription(MessageType.PlayNPCAni_Shark.ToString(), MessageHandle);
        }

        protected override void MessageHandle(object sender, object args)
        {
            base.MessageHandle(sender, args);
        }

        protected override void AfterAnimationPlay()
        {
        }

        //Execute
        void PlayEffect()
        {
            if (EffectBind == null)
            {
                return;
            }
            Transform trans = null;
            if (EffectBind.childCount <= 0)
            {
                //SetEffect
                trans = EffectManager.Instance.Get(EffectType.se_scene_shark_01);
                trans.parent = EffectBind;
                trans.localPosition = Vector3.zero;
                trans.localEulerAngles = Vector3.zero;
                trans.localScale = Vector3.one;
            }
            else
            {
                trans = EffectBind.GetChild(0);
                // The reused effect is switched off here so that the activation below enables it
                // anew.
                trans.gameObject.SetActive(false);
            }
            trans.gameObject.SetActive(true);
        }

        void End() {
            // Stopping first means that repeated End calls restart the delay instead of running
            // several timers at once.
            StopCoroutine("Play");
            StartCoroutine("Play");
        }

        IEnumerator Play()
        {
            if (ani == null)
            {
                yield return null;
            }
            yield return new WaitForSeconds(OffestTime);
            ani.Play(NPCAnimationType.stand.ToString(), 0, 0);
            yield return null;
        }
    }
}
