/*
 * Drives a lamp NPC from PlayNPCAni_Lamp messages. The shared NPCControl handler plays the
 * requested animation, and then AfterAnimationPlay starts a lamp effect under effectBind. The
 * effect is taken from EffectManager only while effectBind has no child; after that its first
 * child is reused. PlayEnd hides that child again.
 */
using UnityEngine;
using LorveRo.Message;

namespace Ralvirex.NPC
{
    public class LampControl : NPCControl
    {
        /// <summary>
        /// The parent object for the lamp effect; while it is unset, AfterAnimationPlay shows no
        /// effect.
        /// </summary>
        [SerializeField]
        Transform effectBind;

        protected override void Awake()
        {
            base.Awake();
            MessageCenter.Instance.SubScription(MessageType.PlayNPCAni_Lamp.ToString(), MessageHandle);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            MessageCenter.Instance.UnSubScription(MessageType.PlayNPCAni_Lamp.ToString(), MessageHandle);
        }

        /// <summary>
        /// The base handler plays the animation, then AfterAnimationPlay starts the lamp effect.
        /// </summary>
        protected override void MessageHandle(object sender, object args)
        {
            base.MessageHandle(sender, args);
        }

        protected override void AfterAnimationPlay()
        {
            if (effectBind == null)
            {
                return;
            }
            Transform trans = null;
            if (effectBind.childCount <= 0)
            {
                //SetEffect
                trans = EffectManager.Instance.Get(EffectType.se_scene_lamp_start);
                trans.parent = effectBind;
                trans.localPosition = Vector3.zero;
                trans.localEulerAngles = Vector3.zero;
                trans.localScale = Vector3.one;
            }
            else {
                trans = effectBind.GetChild(0);
                // An effect that is already showing is switched off here and on again below, so it
                // goes through enabling anew.
                trans.gameObject.SetActive(false);
            }
            trans.gameObject.SetActive(true);
        }

        //设置活动销毁
        void PlayEnd() {
            // Only the first child is hidden; it stays under effectBind so that AfterAnimationPlay
            // can reuse it.
            if (effectBind.childCount > 0)
            {
                Transform trans = effectBind.GetChild(0);
                trans.gameObject.SetActive(false);
            }
        }
    }
}
