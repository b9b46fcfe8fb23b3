/*
 * When the point transition animation ends, this shows the score stand effect with a
 * TransitionsStandEffectDestroy component added, destroys the transition's parent object and
 * publishes StartGame to begin the waves.
 */
using UnityEngine;
using LorveRo.Message;

namespace Ralvirex.Point
{
    public class PointTransitionsAnimation : TransitionsAnimation
    {
        protected override void EndCallBack()
        {
            Transform trans = EffectManager.Instance.Get(EffectType.se_checkpoint_ani_score_stand);
            trans.gameObject.SetActive(true);
            trans.gameObject.AddComponent<TransitionsStandEffectDestroy>();
            Destroy(transform.parent.gameObject);
            //开始游戏
            MessageCenter.Instance.Publisher("StartGame", null, null);
        }
    }
}
