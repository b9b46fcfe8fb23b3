/*
 * Shows the player a set of action choices and turns a click on one into a character action. A
 * "CorrectId" message carrying ActionsData starts a round: clicks are disabled, a random indicator
 * animation plays with its speed set from the data's time, and each renderer gets an action icon.
 * One icon is the correct id and the others are distinct random ids. Clicks are enabled again by
 * AniPlayEnd or the UnLockBoxClick message. A click raycasts from the main camera, maps the hit
 * object to its slot and publishes "PlayAction" with that slot's id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LorveRo.Message;
using LorveRo;
using Config;
using Ralvirex;
using LorveRo.Audio;



namespace Ralvirex
{
    /// <summary>
    /// Payload of the "CorrectId" message: time sets the animation speed and id is the action
    /// placed among the choices.
    /// </summary>
    public class ActionsData
    {
        public float time;
        public int id;
    }

    /// <summary>
    /// 动作提示脚本
    /// </summary>
    public class ActionsIndicate : MonoBehaviour
    {

        [SerializeField]
        private MeshRenderer[] meshRenderers;//提示正确动作的网格渲染器

        [SerializeField]
        private List<GameObject> actionGo;

        Dictionary<int, Texture> TexturePool = new Dictionary<int, Texture>();

        private List<int> ActionIds;

        [SerializeField]
        private Animator animator;
        private bool ClickFlag=false;

        private d_chapter chapter;

        /// <summary>
        /// Seeds the choice list with 101–104, which is used until the first refresh replaces it.
        /// </summary>
        public ActionsIndicate()
        {
            
            List<int> _ActionIds = new List<int>();
            _ActionIds.Add(101);
            _ActionIds.Add(102);
            _ActionIds.Add(103);
            _ActionIds.Add(104);
            ActionIds = _ActionIds;
        }

        void Awake()
        {
            MessageCenter<System.Object>.Instance.SubScription("CorrectId", RefreshActions);
            MessageCenter<System.Object>.Instance.SubScription(MessageType.StartActonsIndicate.ToString(), StartAppearAnimator);
            MessageCenter<System.Object>.Instance.SubScription(MessageType.UnLockBoxClick.ToString(), UnLcokBoxClickMessageHandel);
        }

        void OnDestroy()
        {
            MessageCenter<System.Object>.Instance.UnSubScription("CorrectId", RefreshActions);
            MessageCenter<System.Object>.Instance.UnSubScription(MessageType.StartActonsIndicate.ToString(), StartAppearAnimator);
            MessageCenter<System.Object>.Instance.UnSubScription(MessageType.UnLockBoxClick.ToString(), UnLcokBoxClickMessageHandel);
        }

        void Update()
        {
            // ClickFlag gates input, so clicks during the show animation are ignored.
            if (Input.GetMouseButtonDown(0) && ClickFlag)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit _hit;

                if (Physics.Raycast(ray, out _hit))
                {
                    // Any collider can be hit; ExecuteAction ignores objects that are not in
                    // actionGo.
                    ExecuteAction(_hit.collider.gameObject);
                }               
            }
        }

        void StartAppearAnimator(object sender, object args) {            
            animator.speed = 1;
            animator.Play("action_indicate_00", 0, 0);
        }

        void RefreshActions(object sender, object args)
        {
            // Clicks stay off even when args is null, until AniPlayEnd or the unlock message turns
            // them on.
            ClickFlag = false;

            if (args == null)
            {
                return;
            }

           
            ActionsData data = (ActionsData)args;

            PlayAnimation(data.time);

            List<Texture> signs = GetActionsTexture(data.id);
           
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                // The icon goes on each renderer's second material; signs has one texture per
                // renderer, in slot order.
                meshRenderers[i].materials[1].SetTexture("_MainTex", signs[i]);
            }
            
        }

        void PlayAnimation(float speed)
        {
            // The integer Range excludes its upper bound, so this picks 1 to 3, giving
            // "action_indicate_01" to "action_indicate_03".
            int randomValue = UnityEngine.Random.Range(1,4);
            string stateName = string.Format("action_indicate_{0}", randomValue.ToString("D2"));
            if (animator != null)
            {
                // The speed is 13.635 divided by time, e.g. a time of 6.8175 plays at speed 2; a
                // time of zero would give an infinite speed.
                animator.speed = (13.635f / speed);
                animator.Play(stateName, 0, 0);
            }
        }

        private List<Texture> GetActionsTexture(int CorrectId)
        {            
            ActionIds.Clear();
            // Runs Length - 1 times, e.g. 3 distractors for 4 renderers; the range must hold at
            // least that many ids other than the correct one, or the inner loop never ends.
            for (int i = meshRenderers.Length - 1; i > 0; i--)
            {
                while (true)
                {
                    int rvalue = UnityEngine.Random.Range(ActionsIDRange.start, ActionsIDRange.end);
                    if (!(ActionIds.Contains(rvalue)) && rvalue != CorrectId)
                    {
                        ActionIds.Add(rvalue);
                        break;
                    }
                }
            }
            // The slot ranges from 0 to Length - 1, so the correct id can land in any position,
            // including first and last.
            int correctSlot = UnityEngine.Random.Range(0, meshRenderers.Length);
            ActionIds.Insert(correctSlot, CorrectId);


            List<Texture> list = new List<Texture>();
            for (int k = 0; k < ActionIds.Count; k++) {
                Texture texture = GetTextureInPool(ActionIds[k]);
                list.Add(texture);
            }

            return list;
        }

        private Texture GetTextureInPool(int id) {

            Texture Resulttexture;
            // TryGetValue leaves the result null when the id has not been loaded yet.
            TexturePool.TryGetValue(id, out Resulttexture);

            if (Resulttexture == null)
            {
                Resulttexture = AddTextureToPool(id);
            }

            return Resulttexture;
        }

        private Texture AddTextureToPool(int id)
        {
            Texture Resulttexture = Resources.Load<Texture>(string.Format("{0}{1}",PathConst.ActionTexture, id));

            if (Resulttexture == null)
            {
                // A missing texture is not cached and comes back as null, which is then set on the
                // material.
                return null;
            }
            TexturePool.Add(id, Resulttexture);
            return Resulttexture;
        }

        private void ExecuteAction(GameObject go)
        {
            AudioManager.Instance.PlayNormalAudio((int)MusicSoundID.btn_battle_01);

            // The clicked object's position in actionGo picks the id from the same position in
            // ActionIds, so actionGo must be ordered like meshRenderers.
            int index = actionGo.FindIndex((a) => { return a == go; });
            if (index < 0 || index >= ActionIds.Count)
            {
                return;
            }

            CharacterAction actionMsg = new CharacterAction();
            actionMsg.id = ActionIds[index];
            actionMsg.type = CharacterActionType.free_pose;
            // CharacterBaseController.PlayAction subscribes to this message and plays the matching
            // animator state.
            MessageCenter<System.Object>.Instance.Publisher("PlayAction", null, actionMsg);

            Animator anim = go.GetComponent<Animator>();
            if (anim != null)
            {
                anim.Play("Click", 0, 0);
            }
            
        }
        /// <summary>
        /// Called from an animation event once the choices are shown.
        /// </summary>
        private void AniPlayEnd() {
            ClickFlag = true;
        }

        private void PlaySWitchEffct() {
            Transform effect = EffectManager.Instance.Get(EffectType.se_scene_actbtn_switch);
            effect.gameObject.SetActive(true);
        }

        private void UnLcokBoxClickMessageHandel(object sender, object args) {
            ClickFlag = true;
        }

    }
}
