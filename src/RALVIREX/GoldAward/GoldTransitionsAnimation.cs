/*
 * When the gold transition animation ends, this shows the gold stand effect at the local origin
 * with a TransitionsStandEffectDestroy component added, destroys the transition's parent object
 * and publishes StartGame so that the round's waves begin.
 */
using UnityEngine;
using LorveRo.Message;

namespace Ralvirex.GoldAward
{
    public class GoldTransitionsAnimation : TransitionsAnimation
    {
        protected override void EndCallBack()
        {
            //SetEffect
            Transform trans = EffectManager.Instance.Get(EffectType.se_checkpoint_ani_gold_stand);
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            trans.localEulerAngles = Vector3.zero;
            trans.gameObject.SetActive(true);
            trans.gameObject.AddComponent<TransitionsStandEffectDestroy>();
            //Destory
            Destroy(transform.parent.gameObject);
            //开始游戏
            MessageCenter.Instance.Publisher("StartGame", null, null);
        }
    }
}
