/*
 * One moving wall in a point wave. Init stores the wave's callbacks, attaches an action model from
 * ActEntityPool under the WallEntity's ActBind, activates the object and sets its Animator speed.
 * Check compares the character's current action id with ActID, plays hit or miss feedback,
 * publishes Addition on a hit and reports to the wave. End reports the wall's index and destroys
 * the wall. PlayStand publishes a stand action for the current action id.
 */
using UnityEngine;
using LorveRo.Audio;
using LorveRo.Message;

namespace Ralvirex.Point
{
    public class PointWall : MonoBehaviour
    {
        UnityEngine.Events.UnityAction<bool, int> CheckResultCallBack;
        UnityEngine.Events.UnityAction<int> EndCallBack;
        int ID;
        int ActID;

        /// <summary>
        /// When this is false, Check returns at once, with neither feedback nor a report to the
        /// wave.
        /// </summary>
        public bool CheckFlag { get; set; }

        WallEntity _wallEntity;
        WallEntity wallEntity {

            get {
                // The WallEntity is looked up once and then cached.
                if (_wallEntity == null)
                {
                    _wallEntity = transform.GetComponent<WallEntity>();
                }
                return _wallEntity;
            }
        }

        public void Init(int id, int ActID, float speed, UnityEngine.Events.UnityAction<bool, int> CheckResultCallBack, UnityEngine.Events.UnityAction<int> EndCallBack, bool CheckFlag = true)
        {
            this.ID = id;
            this.ActID = ActID;
            this.CheckResultCallBack = CheckResultCallBack;
            this.EndCallBack = EndCallBack;
            this.CheckFlag = CheckFlag;
            // The model is attached before activation, so it is already in place when the wall
            // first shows.
            SetActionEntity(ActID);
            gameObject.SetActive(true);
            SetAnimator(speed);
        }

        void SetAnimator(float speed) {
            Animator animator = transform.GetComponent<Animator>();
            if (animator == null)
            {
                return;
            }
            // The Animator is enabled with this playback speed, which PointAwardWave passes as
            // MaxDuration / checkpoint speed.
            animator.speed = speed;
            animator.enabled = true;
        }

        Transform SetActionEntity(int id) {
            Transform trans = GetEntity(id);
            if (trans == null)
            {
                return null;
            }
            // Without an ActBind the model keeps its current parent but still gets the local
            // position, scale and rotation set below.
            if (wallEntity.ActBind != null)
            {
                trans.parent = wallEntity.ActBind;
            }
            trans.name = id.ToString();
            trans.localPosition = Vector3.zero;
            trans.localScale = Vector3.one;
            trans.localEulerAngles = Vector3.zero;
            trans.gameObject.SetActive(true);
            return trans;
        }

        Transform GetEntity(int id) {
            return ActEntityPool.Instance.GetEntity(id);
        }

        //播放站住,判定
        void Check()
        {
            if (!CheckFlag)
            {
                return;
            }
            // The wall counts as passed only if the character's currentId equals ActID at the
            // moment Check runs.
            bool result = CharacterBaseController.currentId == ActID;

            if (result)
            {
                AudioManager.Instance.PlayNormalAudio((int)MusicSoundID.cross_wall_0);
                // Published once for each passed wall.
                MessageCenter.Instance.Publisher("Addition", null, null);
                Transform trans = EffectManager.Instance.Get(EffectType.se_checkpoint_ani_score_get);
                trans.gameObject.SetActive(true);

                trans = EffectManager.Instance.Get(EffectType.se_role_hero_01_cross_wall);
                trans.position = transform.position;
                trans.eulerAngles = new Vector3(90, 0, 0);
                trans.gameObject.SetActive(true);
                PlatformInterface.PlayVibrate(100,0.5f);
            }
            else
            {
                AudioManager.Instance.PlayNormalAudio((int)MusicSoundID.die);
            }

            if (CheckResultCallBack != null)
            {
                // On false the wave destroys every other wall and ends; this wall is left to its
                // own End.
                CheckResultCallBack(result, ID);
            }
        }

        void PlayStand()
        {
            CharacterAction action = new CharacterAction
            {
                id = CharacterBaseController.currentId,
                type = CharacterActionType.stand,
                CrossFade = false,
            };
            MessageCenter.Instance.Publisher(MessageType.PlayAction.ToString(), null, action);
        }

        void End()
        {
            if (EndCallBack != null)
            {
                // ID is the spawn index, so the wave removes this wall from its map, and it
                // reports success once the map is empty after the last spawn.
                EndCallBack(ID);
            }
            Destroy(gameObject);
        }


        #region 蜘蛛身体蠕动
        protected virtual void PlaySpiderBody()
        {
        }
        #endregion
    }
}
