/*
 * Sets up the gold round's scene. Awake loads the GoldMap prefab from Resources and instantiates
 * it. Start then plays looping battle music and the opening transition, which shows the gold start
 * effect and publishes messages that open the box and set the DJ, lamp and viewer NPC animations.
 */
using UnityEngine;
using LorveRo.Audio;
using LorveRo.Message;

namespace Ralvirex.GoldAward
{
    public class GoldMain : MonoBehaviour
    {
        GameObject MapObj;
        void Awake() {
            if (MapObj == null) {
                // The path is PathConst.ScenePrefab joined directly to GoldMap, so the prefix must
                // carry any separator it needs.
                Object resource = Resources.Load(string.Format("{0}{1}", PathConst.ScenePrefab, "GoldMap"));
                MapObj = Instantiate(resource) as GameObject;
            }
        }

        void Start() {
            AudioManager.Instance.PlayBGM((int)MusicSoundID.bgm_battle_02, true);
            PlayTransitionsAnimation();
        }

        void PlayTransitionsAnimation()
        {
            Transform trans = EffectManager.Instance.Get(EffectType.se_checkpoint_gold_start);
            trans.gameObject.SetActive(true);
            //设置宝箱开
            MessageCenter.Instance.Publisher(MessageType.UnLockBoxClick.ToString(), null, null);
            //设置DJ,路灯动作
            MessageCenter.Instance.Publisher(MessageType.PlayNPCAni_DJ.ToString(), null, NPCAnimationType.cheer);
            // Each NPC control subscribed to these message types unboxes the NPCAnimationType and
            // plays the Animator state with that name.
            MessageCenter.Instance.Publisher(MessageType.PlayNPCAni_Lamp.ToString(), null, NPCAnimationType.stand);
            MessageCenter.Instance.Publisher(MessageType.PlayNPCAni_Viewer.ToString(), null, NPCAnimationType.cheer);
        }


        void OnDestoy() { }
    }
}
