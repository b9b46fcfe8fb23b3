/*
 * Plays the spider's tail animation when a SpiderBody message arrives and stores the GameObject
 * sent with it as Mark. PlayNetAni then publishes SpiderNet with that Mark, so the net message
 * carries the object from the latest SpiderBody message.
 */
using UnityEngine;
using LorveRo.Audio;
using LorveRo.Message;

namespace Ralvirex.NPC
{
    //控制蜘蛛身体其他动作
    public class SpiderControl : MonoBehaviour
    {
        //尾巴动画
        [SerializeField]
        Animator TailAnimator;

        GameObject Mark;

        void Awake()
        {
            MessageCenter.Instance.SubScription(MessageType.SpiderBody.ToString(), MessageHandle);
        }

        void OnDestroy()
        {
            MessageCenter.Instance.UnSubScription(MessageType.SpiderBody.ToString(), MessageHandle);
        }

        #region Animation Event
        void PlayNetAni()
        {
            MessageCenter.Instance.Publisher(MessageType.SpiderNet.ToString(), null, Mark);
        }
        #endregion

        void MessageHandle(object sender, object args)
        {
            if (TailAnimator == null)
            {
                return;
            }
            // args must be a GameObject or null; any other type throws on this cast.
            Mark = (GameObject)args;
            // Switching the tail object off and on before Play makes Take_001 restart on an object
            // that has just been re-enabled.
            TailAnimator.gameObject.SetActive(false);
            TailAnimator.gameObject.SetActive(true);
            if (!TailAnimator.enabled)
            {
                TailAnimator.enabled = true;
            }
            TailAnimator.Play("Take_001", 0, 0);
        }
    }
}
