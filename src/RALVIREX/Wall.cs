/*
 * Drives one wall obstacle and provides a pool of wall templates. Init stores the model, activates
 * the object and starts StartMove. StartMove may play a random left or right animation, then
 * attaches action and gold entities under the WallEntity bind points, based on the wall type.
 * Check compares the character's current id with model.id, reports the result through
 * CheckResultCallBack, and plays success or failure feedback. Message subscriptions are added in
 * Awake and removed in OnDestroy. WallsPool loads one inactive template per id from Resources,
 * caches it under a persistent root, and returns a fresh clone on each request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Scene;
using UnityEngine.Events;
using LorveRo;
using LorveRo.Audio;
using Random = System.Random;
using LorveRo.Message;
using LorveRo.Unity;
namespace Ralvirex
{
    public class Wall : MonoBehaviour
    {
        /// <summary>
        /// Invoked from Check with whether CharacterBaseController.currentId equals model.id,
        /// before any sound or effect plays.
        /// </summary>
        public UnityAction<bool, WallModel> CheckResultCallBack;
        /// <summary>
        /// Invoked by End just before the wall's GameObject is destroyed.
        /// </summary>
        public UnityAction EndCallBack;

        public WallModel model;

        private WallEntity _wallEntity;
        /// <summary>
        /// Looks up the sibling WallEntity on first use and caches it; while the lookup returns
        /// null, it repeats on every access.
        /// </summary>
        private WallEntity wallEntity {
            get {
                if (_wallEntity == null) {
                    _wallEntity = transform.GetComponent<WallEntity>();
                }
                return _wallEntity;
            }
        }

        /// <summary>
        /// Set by the "StopAni" message and read only once, at the start of StartMove, so a later
        /// change does not affect a wall that has already started.
        /// </summary>
        bool animate = true;

        void Awake()
        {
            // OnDestroy removes these same delegates, so the message center keeps no handlers of
            // destroyed walls.
            MessageCenter<object>.Instance.SubScription(MessageType.SpiderBody.ToString(), SpiderNetMessageHandle);
            MessageCenter<object>.Instance.SubScription("StopAni", StopAni);
        }

        void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription(MessageType.SpiderBody.ToString(), SpiderNetMessageHandle);
            MessageCenter<object>.Instance.UnSubScription("StopAni", StopAni);
        }

        public virtual void Init(WallModel model)
        {
            this.model = model;
            gameObject.SetActive(true);
            // The coroutine is started by name, so renaming StartMove breaks this call without a
            // compile error.
            StartCoroutine("StartMove");
        }

        void StopAni(object sender,object args) {
            // The payload is unboxed to bool, so a null or non-bool argument throws here.
            animate = (bool)args;
        }

        protected virtual IEnumerator StartMove()
        {
            if (animate) {
                PlayAnimation();
            }

            if (model.type == (int)WallType.Change)
            {
                // A Change wall first shows a decoy action whose id is drawn at random and differs
                // from model.id, removes the decoy after a delay, then plays the change effect.
                Transform action;
                while (true)
                {
                    // The int overload of Range excludes its upper bound, so the +1 makes
                    // WallsIDRange.end reachable; any draw equal to model.id is retried.
                    int random = UnityEngine.Random.Range(WallsIDRange.start, WallsIDRange.end + 1);
                    if (random != model.id)
                    {
                        action = SetActionEntity(random);
                        break;
                    }
                }
                // With MaxDuration 10, speed 2 and duration 3, the wait is (-3 + 10 / 2) * 0.356 =
                // 0.712 seconds.
                float approachesDuration = (-model.duration + WallsPool.Instance.MaxDuration / model.speed) * 0.356f;
                yield return new WaitForSeconds(approachesDuration);
                if (action != null)
                {
                    GameObject.Destroy(action.gameObject);
                }
                Transform changeEffect = EffectManager.Instance.Get(EffectType.se_wall_change_02);
                changeEffect.parent = this.transform;
                changeEffect.localPosition = Vector3.zero;
                changeEffect.localEulerAngles = Vector3.zero;
                changeEffect.gameObject.SetActive(true);
            }
            else if (model.type == (int)WallType.Disturb)
            {
                SetActionEntity(model.id);
            }
            else if (model.type == (int)WallType.GlodBlame)
            {
                // A gold wall attaches the gold entity with id GoldRobbersIDRange.start, whatever
                // model.id is, and then its own action.
                SetGoldEntity(GoldRobbersIDRange.start);
                SetActionEntity(model.id);
            }
            else
            {
                SetActionEntity(model.id);
            }
            yield return null;
        }

        protected virtual void PlayAnimation()
        {
            Animator ani = transform.GetComponent<Animator>();
            // Animator speed follows model.speed, so a faster wall also animates faster.
            ani.speed = model.speed;
            ani.enabled = true;
            // Range(0, 2) returns 0 or 1, giving an even choice between the "Right" and "Left"
            // states.
            int value = UnityEngine.Random.Range(0, 2);
            if (value == 0)
            {
                ani.Play("Right");
            }
            else
            {
                ani.Play("Left");
            }
        }

        protected virtual Transform SetActionEntity(int id)
        {
            // When no entity exists for the id, nothing is attached and callers receive null.
            Transform action = GetEntity(id);
            if (action == null)
            {
                return null;
            }
            // Without an ActBind, the local transform reset below applies relative to whatever
            // parent the entity already has.
            if (wallEntity.ActBind != null)
            {
                action.parent = wallEntity.ActBind;
            }
            action.name = id.ToString();
            action.localPosition = Vector3.zero;
            action.localScale = Vector3.one;
            action.localEulerAngles = Vector3.zero;
            action.gameObject.SetActive(true);
            return action;
        }

        protected virtual Transform GetEntity(int id)
        {
            // Virtual so that a subclass can supply entities from another source.
            return ActEntityPool.Instance.GetEntity(id);
        }

        protected virtual Transform SetGoldEntity(int id)
        {
            Transform gold = GoldBlamesPool.Instance.GetEntity(id);
            if (gold == null)
            {
                return null;
            }
            if (wallEntity.GoldBind != null)
            {
                gold.parent = wallEntity.GoldBind;
            }
            gold.name = string.Format("gold_{0}", id);
            gold.localPosition = Vector3.zero;
            gold.localScale = Vector3.one;
            gold.localEulerAngles = Vector3.zero;
            gold.gameObject.SetActive(true);
            return gold;
        }

        protected virtual void Check()
        {
            // When checkFlag is false, no callback, sound or effect occurs.
            if (model.checkFlag)
            {
                // For example, currentId 5 and model.id 5 count as a match, which is a successful
                // pass.
                bool matched = CharacterBaseController.currentId == model.id;
                if (CheckResultCallBack != null)
                {
                    CheckResultCallBack(matched, model);
                }
                if (matched)
                {
                    // The cross sound plays only when GameType is 2; the effect and vibration play
                    // in every game type.
                    if (GameModel.Instance.GameType == 2)
                    {
                        AudioManager.Instance.PlayNormalAudio((int)MusicSoundID.cross_wall_0);
                    }
                    Transform effect = EffectManager.Instance.Get(EffectType.se_role_hero_01_cross_wall);
                    effect.position = transform.position;
                    effect.eulerAngles = new Vector3(90, 0, 0);
                    effect.gameObject.SetActive(true);
                    PlatformInterface.PlayVibrate(100, 0.5f);
                }
                else
                {
                    // On a mismatch, the death sound plays and "DanceStickFlag" is published with
                    // false.
                    AudioManager.Instance.PlayNormalAudio((int)MusicSoundID.die);
                    MessageCenter<object>.Instance.Publisher("DanceStickFlag", null, false);
                }
            }
        }

        protected virtual void PlayStand()
        {
            // When currentId equals ActionsIDRange.start - 1, no stand action is published.
            if (CharacterBaseController.currentId == ActionsIDRange.start - 1)
            {
                return;
            }

            CharacterAction action = new CharacterAction();
            action.id = CharacterBaseController.currentId;
            action.type = CharacterActionType.stand;
            action.CrossFade = false;
            MessageCenter<object>.Instance.Publisher(MessageType.PlayAction.ToString(), null, action);
        }

        protected virtual void End()
        {
            if (EndCallBack != null)
            {
                EndCallBack();
            }

            // Unity defers Destroy to the end of the frame, so the lines after it still run.
            Destroy(gameObject);
            if (CharacterBaseController.currentId != ActionsIDRange.start - 1)
            {
                if (GameModel.Instance.GameType == 2)
                {
                    CharacterAction action = new CharacterAction();
                    action.id = ActionsIDRange.start - 1;
                    action.type = CharacterActionType.stand;
                }
            }
        }

        protected virtual void PlaySpiderBody()
        {
            if (model.type == (int)WallType.Disturb)
            {
                // Every Wall receives this message; the handler compares the payload with its own
                // GameObject, so only the publishing wall spawns a net.
                MessageCenter<object>.Instance.Publisher(MessageType.SpiderBody.ToString(), null, this.gameObject);
            }
        }

        protected virtual void Addition()
        {
            MessageCenter<object>.Instance.Publisher("Addition", null, model.type);
        }

        void SpiderNetMessageHandle(object sender,object args)
        {
            // The payload is cast to GameObject, so a publisher of SpiderBody must send the wall's
            // GameObject.
            if ((GameObject)args != this.gameObject)
            {
                return;
            }

            string assetPath = string.Format("{0}{1}" , PathConst.SpiderNet, "spider_net");
            // The prefab is loaded on each call; a missing asset makes the handler return without
            // spawning anything.
            UnityEngine.Object prefab = Resources.Load(assetPath);

            if (prefab == null)
            {
                return;
            }

            GameObject SpiderNet = GameObject.Instantiate(prefab) as GameObject;
            if (wallEntity.SpiderBind != null)
            {
                SpiderNet.transform.parent = wallEntity.SpiderBind;
            }
            SpiderNet.transform.localPosition = Vector3.zero;
            SpiderNet.transform.localEulerAngles = Vector3.zero;
            SpiderNet.SetActive(true);
        }
    }
    /// <summary>
    /// Process-wide lazy singleton that caches wall templates per id and returns clones of them.
    /// </summary>
    public class WallsPool
    {
        private static WallsPool _Instance;

        private Transform WallsRoot;

        /// <summary>
        /// Holds the inactive templates under WallsRoot; callers only ever receive clones.
        /// </summary>
        private Dictionary<int, Transform> Map = new Dictionary<int, Transform>();

        /// <summary>
        /// Read by StartMove to compute how long a Change wall shows its decoy.
        /// </summary>
        public readonly float MaxDuration = 10f;

        public WallsPool()
        {
            if (WallsRoot == null)
            {
                GameObject go = new GameObject("WallsRoot");
                // DontDestroyOnLoad keeps the root and its cached templates across scene loads, so
                // each template loads once.
                GameObject.DontDestroyOnLoad(go);
                WallsRoot = go.transform;
            }
        }

        public static WallsPool Instance {
            get {
                if (_Instance == null)
                {
                    _Instance = new WallsPool();
                }
                return _Instance;
            }
        }

        public Transform GetEntity(int id)
        {
            // A failed load is not cached, so a later request for the same id calls Resources.Load
            // again.
            if (!Map.ContainsKey(id))
            {
                Transform template = Load(id);
                if (template == null)
                {
                    return null;
                }
                Map.Add(id, template);
            }
            // The clone copies the template's inactive state, so callers must activate it.
            return GameObject.Instantiate(Map[id].gameObject).transform;
        }

        Transform Load(int id)
        {
            string assetPath = string.Format("{0}{1}", PathConst.WallsPrefab, id);

            UnityEngine.Object prefab = Resources.Load(assetPath);

            if (prefab == null)
            {
                return null;
            }

            // The template is an inactive instance rather than the raw prefab, so rocket effects
            // attached to it are copied into every clone.
            GameObject go = GameObject.Instantiate(prefab) as GameObject;
            go.SetActive(false);
            go.transform.parent = WallsRoot;
            WallEntity wallEntity = go.transform.GetComponent<WallEntity>();
            // One rocket effect is placed at each EffectBinds transform; when EffectManager
            // returns null, that bind point is left empty.
            if (wallEntity != null && wallEntity.EffectBinds != null)
            {
                for (int i = 0; i < wallEntity.EffectBinds.Length; i++)
                {
                    Transform effect = EffectManager.Instance.Get(EffectType.se_wall_rocket);
                    if (effect != null)
                    {
                        effect.parent = wallEntity.EffectBinds[i];
                        effect.localPosition = Vector3.zero;
                        effect.localEulerAngles = Vector3.zero;
                        effect.localScale = Vector3.one;
                        effect.gameObject.SetActive(true);
                    }
                }
            }

            return go.transform;
        }
    }
}
