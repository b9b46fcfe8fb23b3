/*
 * Base class for character controllers that play actions. Awake subscribes to "PlayAction", caches
 * the Animator and the first SkinnedMeshRenderer, and finds the Bone04 child to attach the stand
 * effect to. Each PlayAction call records the action id in static fields that every instance
 * shares, then crossfades to or plays the matching state. OnDestroy removes the subscription.
 * Subclasses supply the loop, receive, death and crowd-reaction hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LorveRo.Message;
using Config;


namespace Ralvirex
{
    public  abstract class CharacterBaseController : MonoBehaviour
    {

        protected  string EffectBindName = "Bone04";

        protected Transform Bone04EffectBind;

        protected SkinnedMeshRenderer SkinRenderer;

        protected Animator animator;

        /// <summary>
        /// Static, so with several controllers the last action handled wins.
        /// </summary>
        public static int currentId;
        public static int UpWallID = 0;

        /// <summary>
        /// Static; holds the position of whichever controller ran Start last.
        /// </summary>
        public static Vector3 Pos;
       
        public List<d_chapter> chapter;

        protected CharacterBaseController()
        {
          
        }

        protected virtual void Awake()
        {
            chapter = GameChapter.Instance.chapter;
            // Paired with the unsubscribe in OnDestroy; subclasses that override Awake or
            // OnDestroy must call the base method to keep the pair.
            MessageCenter<System.Object>.Instance.SubScription("PlayAction", PlayAction);
            animator = transform.GetComponent<Animator>();
            SkinRenderer = transform.GetComponentInChildren<SkinnedMeshRenderer>();
            // The bind bone must be found before AddEffect, which only attaches the effect when
            // the bone exists.
            InitBindTransform();
            AddEffect();
        }

        protected virtual void Start() {
            Pos = transform.position;
        }

        protected virtual void OnDestroy(){
            MessageCenter<System.Object>.Instance.UnSubScription("PlayAction", PlayAction);
        }

        protected virtual void InitBindTransform(){
            //先查找出效果绑定节点
	        Bone04EffectBind = Util.FindChildByName(transform,EffectBindName);
        }
        
        protected virtual void PlayAction(object sender, object args)
        {
            
            // A null args reaches the check below; args of any type other than CharacterAction
            // makes the cast throw.
            CharacterAction action = (CharacterAction)args;
            
            if (action == null)
            {
                return;
            }

            if (action.id != ActionsIDRange.start-1)//动作1为网格衔接，不做保存
            {
                UpWallID =action.id;
            }
            currentId = action.id;
            if (animator != null)
            {
                if (action.CrossFade)
                {
                    // The 0.2 is a normalized transition time, a fraction of the state's length
                    // rather than seconds.
                    animator.CrossFade(action.StateName, 0.2f);
                }
                else
                {
                    // Restarts the state from time 0 on layer 0 with no blend.
                    animator.Play(action.StateName, 0, 0);
                }
                
            } 
        }

        protected abstract void StartLoop();

        protected abstract void StartReceive();

        protected abstract void DieEnd();

        protected abstract void PlayNPCCheer();
        protected abstract void PlayNPCRegret();
        
        protected virtual void AddEffect()
        {
            if (Bone04EffectBind != null)
            {
                Transform fx=EffectManager.Instance.Get(EffectType.se_role_hero_01_stand);
                if (fx != null)
                {                  
                    fx.parent = Bone04EffectBind;
                    fx.localPosition = Vector3.zero;
                    fx.localEulerAngles = Vector3.zero;
                    fx.localScale = Vector3.one;
                    fx.gameObject.SetActive(true);
                }
            }       
        }


        public virtual void ChangeSkinTexture(Texture texture) {
            if (SkinRenderer == null) {
                return;
            }
            // Writes to this renderer's own material copy, so other characters sharing the
            // material are not changed.
            SkinRenderer.materials[0].SetTexture("_MainTex", texture);
        }
    
    }
}
