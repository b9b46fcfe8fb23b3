/*
 * Sets up the point round's scene. Awake loads the PointMap prefab from Resources and instantiates
 * it. Start then plays looping battle music and the opening transition, which shows the score
 * start effect and publishes the DJ, lamp and viewer NPC animation messages.
 */
using UnityEngine;
using LorveRo.Audio;
using LorveRo.Message;

namespace Ralvirex.Point
{
    public class PointMain : MonoBehaviour
    {
        GameObject MapObj;


        void Awake()
        {
            if (MapObj == null)
            {
                // The path is PathConst.ScenePrefab joined directly to PointMap.
                Object resource = Resources.Load(string.Format("{0}{1}", PathConst.ScenePrefab, "PointMap"));
                MapObj = Instantiate(resource) as GameObject;
            }
        }

        void Start()
        {
            AudioManager.Instance.PlayBGM((int)MusicSoundID.bgm_battle_02, true);
            PlayTransitionsAnimation();
        }

        void PlayTransitionsAnimation()
        {
            Transform trans = EffectManager.Instance.Get(EffectType.se_checkpoint_score_start);
            trans.gameObject.SetActive(true);
            //设置DJ,路灯动作
            MessageCenter.Instance.Publisher(MessageType.PlayNPCAni_DJ.ToString(), null, NPCAnimationType.cheer);
            // Each NPC control subscribed to these types plays the Animator state named by the
            // NPCAnimationType it receives.
            MessageCenter.Instance.Publisher(MessageType.PlayNPCAni_Lamp.ToString(), null, NPCAnimationType.stand);
            MessageCenter.Instance.Publisher(MessageType.PlayNPCAni_Viewer.ToString(), null, NPCAnimationType.cheer);
        }


        void OnDestoy() { }
    }
}
