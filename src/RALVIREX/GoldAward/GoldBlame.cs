/*
 * Runs one gold robber. Init stores the id and callback, activates the object, and starts its
 * Animator at the given speed while the child plays gold_robber_run. When Check runs, it publishes
 * Addition, plays the coin sound and reports the id through the callback. It then shows two gold
 * effects, one of them placed at the robber's position, and triggers a vibration.
 */
using UnityEngine;
using LorveRo;
using LorveRo.Message;
using LorveRo.Audio;

namespace Ralvirex.GoldAward
{
    /// <summary>
    /// A robber whose run is driven by its Animator; Check, PlayStand, End and PlaySpiderBody are
    /// private and are reached through animation events.
    /// </summary>
    public class GoldBlame : MonoBehaviour
    {
        [SerializeField]
        private Animator ChildAni;
        /// <summary>
        /// Receives the id given to Init; GoldAwardWave uses it to find and destroy this robber.
        /// </summary>
        private UnityEngine.Events.UnityAction<int> CallBack;
        private int ID;

        public void Init(int id, float speed, UnityEngine.Events.UnityAction<int> CallBack)
        {
            ID = id;
            this.CallBack = CallBack;
            gameObject.SetActive(true);
            SetAnimator(speed);
        }


        private void SetAnimator(float speed)
        {
            var animator = transform.GetComponent<Animator>();
            // Without an Animator on this object, neither the speed nor the child's run animation
            // is set.
            if (animator == null)
                return;

            animator.speed = speed;
            animator.enabled = true;

            if(ChildAni != null)
            {
                ChildAni.Play("gold_robber_run");
            }
        }

        private void Notifaction()
        {
            if(CallBack != null)
            {
                CallBack(ID);
            }
        }

        private void Check()
        {
            MessageCenter<object>.Instance.Publisher("Addition", null, null);
            AudioManager.Instance.PlayNormalAudio((int)MusicSoundID.coin);
            // The callback may destroy this object, but Unity applies Destroy at the end of the
            // frame, so transform.position below can still be read.
            Notifaction();

            var goldTrans = EffectManager.Instance.Get(EffectType.se_checkpoint_ani_gold_get);
            goldTrans.gameObject.SetActive(true);

            goldTrans = EffectManager.Instance.Get(EffectType.se_gold_robber_clear);
            goldTrans.position = this.transform.position;
            goldTrans.gameObject.SetActive(true);
            PlatformInterface.PlayVibrate(100,0.5f);
        }

        private void PlayStand()
        {

        }

        private void End()
        {

        }

        private void PlaySpiderBody()
        {

        }
    }
}
