/*
 * Lets the player pick dance moves by dragging over a grid of stick pads. While input is enabled,
 * each frame a ray from the mouse finds a pad collider. The pad is highlighted and lowered, and a
 * PlayAction message is published with the move id read from the pad's texture name. Releasing the
 * button or disabling input restores the last pad. The StickSet message decides which pads are
 * active and which move textures they show, taken either from a chapter's use_act list or from
 * four random moves kept in GameModel.EndlessSkins. Textures are loaded once and cached by id.
 */
using Ralvirex;
using Config;
using System.Collections.Generic;
using UnityEngine;
using LorveRo.Message;
using LorveRo;
using LorveRo.Audio;

namespace Ralvirex
{
    public class DanceStick : MonoBehaviour
    {
        /// <summary>
        /// Gates the mouse polling in Update and is set only by ChangeFlag.
        /// </summary>
        private bool ClickFlag = false;
        [SerializeField]
        private MeshRenderer[] meshRenderers;
        private Animator animator;
        private string[] skins;

        /// <summary>
        /// 高亮颜色
        /// </summary>
        [SerializeField]
        private Color HightColor;
        /// <summary>
        /// 正常颜色
        /// </summary>
        [SerializeField]
        private Color NomalColor;
        /// <summary>
        /// 原始颜色
        /// </summary>
        [SerializeField]
        private Color OriginColor;
        [SerializeField]
        private Color TextureHightColor;

        /// <summary>
        /// Endless模式记录播放动作ID
        /// </summary>
        private int oldActId;
        /// <summary>
        /// 做出动作滑动过程 此动作的GameObject
        /// </summary>
        private GameObject last = null;

        /// <summary>
        /// 贴图池
        /// </summary>
        private Dictionary<int, Texture> TexturePool = new Dictionary<int, Texture>();

        /// <summary>
        /// Subtracted from a pad when it becomes the current one and added back when it stops being
        /// current, so a pad sits 0.01 lower only while it is selected.
        /// </summary>
        private Vector3 pos = new Vector3(0, 0.01f, 0);

        void Awake()
        {
            MessageCenter<object>.Instance.SubScription("DanceStickFlag", ChangeFlag);
            MessageCenter<object>.Instance.SubScription("StickSet", StickSet);
            MessageCenter<object>.Instance.SubScription("AnimatorSet", AnimatorSet);
            animator = gameObject.GetComponent<Animator>();
        }

        void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("DanceStickFlag", ChangeFlag);
            MessageCenter<object>.Instance.UnSubScription("StickSet", StickSet);
            MessageCenter<object>.Instance.UnSubScription("AnimatorSet", AnimatorSet);
        }

        /// <summary>
        /// 个性化设置舞棒动作
        /// </summary>
        /// <param name="obj"></param>
        private void StickSet(object sender, object args)
        {
            // Every pad is reset to the original colour, with no texture and an enabled collider,
            // before either layout is applied. Without this, pads from a previous layout would
            // keep their disabled or textured state.
            foreach(var t in meshRenderers)
            {
                t.materials[0].SetColor("_Color",OriginColor);
                t.materials[1].SetTexture("_MainTex", null);
                t.materials[1].SetColor("_Color",OriginColor);
                t.materials[2].SetColor("_Color",OriginColor);
                t.GetComponentInParent<BoxCollider>().enabled = true;
            }

            // args must be a boxed int. 1 applies the chapter layout and 2 the endless layout; any
            // other value leaves the pads in their reset state.
            if ((int)args == 1)
            {
                // GameChapter is 1-based while the list index is 0-based, so chapter 3 reads
                // chapter[2]. Entry i maps to pad i. For example, "0|12|0|15" disables the
                // colliders of pads 0 and 2 and colours pads 1 and 3 normal. The list must not be
                // longer than meshRenderers.
                skins = GameChapter.Instance.chapter[GameModel.Instance.GameChapter - 1].use_act.Split(new char[] { '|' });
                for (int i = 0; i < skins.Length; i++)
                {
                    if (skins[i] == "0")
                    {
                        meshRenderers[i].GetComponentInParent<BoxCollider>().enabled = false;
                    }
                    else
                    {
                        SetNomalColor(meshRenderers[i]);
                    }
                }

                ChallengeSkins();
            }
            else if ((int)args == 2)
            {
                // The endless layout works in pairs: the even pads 0, 2, 4 and 6 lose their
                // colliders, and the odd pads 1, 3, 5 and 7 are coloured and later receive the
                // four moves. This needs at least eight renderers.
                for (int i = 0; i < 4; i++)
                {
                    meshRenderers[i * 2].GetComponentInParent<BoxCollider>().enabled = false;
                    SetNomalColor(meshRenderers[i * 2 + 1]);
                }

                // A run starts with score 0 and rolls new skins; a bonus scene or the return from
                // one reuses the stored ones.
                if (GameModel.Instance.Score == 0)
                {
                    EndlessSkins();
                }
                else
                {
                    SetEndlessSkins();
                }
            }
        }

        /// <summary>
        /// 播放开始对位动画
        /// </summary>
        private void AnimatorSet(object sender, object args)
        {
            animator.Play("Start_show",0,0f);
        }

        /// <summary>
        /// Mouse polling happens once a frame, so no down or up is missed.
        /// </summary>
        void Update()
        {
            if(ClickFlag)
            {
                // Down, held and up are checked separately. In the frame the button goes down,
                // both MouseDown and MouseMove run PlayAct, but the second call sees the same move
                // id and only repeats the highlight.
                if (Input.GetMouseButtonDown(0))
                    MouseDown();

                if (Input.GetMouseButton(0))
                    MouseMove();

                if (Input.GetMouseButtonUp(0))
                    MouseUp();
            }
        }

        /// <summary>
        /// 鼠标摁下
        /// </summary>
        private void MouseDown()
        {
            PlayAct();
        }

        /// <summary>
        /// 鼠标滑动
        /// </summary>
        private void MouseMove()
        {
            PlayAct();
        }

        /// <summary>
        /// 鼠标抬起
        /// </summary>
        private void MouseUp()
        {
            KeepActionStand();
        }

        /// <summary>
        /// 标志开关
        /// </summary>
        /// <param name="obj"></param>
        private void ChangeFlag(object sender, object args)
        {
            // Turning input off also restores any pad still lowered from a drag.
            var clickable = (bool)args;
            ClickFlag = clickable;
            if (!clickable)
            {
                KeepActionStand();
            }
        }

        /// <summary>
        /// 获取贴图
        /// </summary>
        /// <returns></returns>
        private Texture GetTextureInPool(int id)
        {
            Texture texture;
            // A missing id leaves texture null and triggers a load. A failed load returns null
            // without caching anything, so the next request tries to load again.
            TexturePool.TryGetValue(id, out texture);
            if(texture == null)
            {
                texture = AddTextureToPool(id);
            }
            return texture;
        }

        /// <summary>
        /// 添加贴图到池中
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Texture AddTextureToPool(int id)
        {
            // The path is PathConst.ActionTexture followed by the plain id; for example, id 12
            // gives the prefix plus "12".
            Texture texture = Resources.Load<Texture>(string.Format("{0}{1}", PathConst.ActionTexture, id));

            if (texture == null)
                return null;

            TexturePool.Add(id, texture);
            return texture;
        }
        
        void PlayAct()
        {
            // Only hits on objects that have a BoxCollider count; the highlight is reapplied on
            // every frame the pointer stays over a pad.
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.GetComponent<BoxCollider>())
                {
                    //turn to Hight colo
                    MeshRenderer _meshRenderer = hit.collider.gameObject.GetComponentsInChildren<MeshRenderer>()[0];
                    SetHightColor(_meshRenderer);

                    //play act and efficet             
                    var actID = int.Parse(hit.collider.gameObject.GetComponentInChildren<MeshRenderer>().materials[1].mainTexture.name);
                    // Only a change of move triggers the effect, the PlayAction message and, when
                    // GameType is 2, the button sound. Holding on the same pad does nothing more.
                    if (actID != oldActId)
                    {
                        if(GameModel.Instance.GameType == 2)
                            AudioManager.Instance.PlayNormalAudio((int)MusicSoundID.btn_battle_01);

                        PlayEffect(hit);
                        CharacterAction action = new CharacterAction { id = actID, type = CharacterActionType.free_pose };
                        MessageCenter<object>.Instance.Publisher("PlayAction", null, action);

                        //使棒子锁定在方格上
                        hit.collider.gameObject.GetComponent<Transform>().position -= pos;
                        if (last != null)
                        {
                            last.GetComponent<Transform>().position += pos;
                            SetNomalColor(last.GetComponentsInChildren<MeshRenderer>()[0]);
                        }
                    }
                    // last and oldActId are refreshed on every hit, even when the move has not
                    // changed.
                    last = hit.collider.gameObject;
                    oldActId = actID;
                }
            }
        }

        private void PlayEffect(RaycastHit hit)
        {
            // The effect Transform is moved to the hit pad's position and activated by SetEffect.
            var effect = EffectManager.Instance.Get(EffectType.se_scene_box_start);
            SetEffect(effect, hit);
        }

        void SetEffect(Transform trans, RaycastHit hit)
        {
            trans.position = hit.collider.gameObject.transform.position;
            trans.gameObject.SetActive(true);
        }

        /// <summary>
        /// Material 1 gets TextureHightColor instead of HightColor, so the move image keeps its own
        /// tint. A null renderer is ignored.
        /// </summary>
        public void SetHightColor(MeshRenderer meshRenderer)
        {
            if (meshRenderer == null)
                return;

            meshRenderer.materials[0].SetColor("_Color",HightColor);
            meshRenderer.materials[1].SetColor("_Color",TextureHightColor);
            meshRenderer.materials[2].SetColor("_Color",HightColor);
        }

        void SetNomalColor(MeshRenderer meshRenderer)
        {
            if (meshRenderer == null)
                return;
            meshRenderer.materials[0].SetColor("_Color",NomalColor);
            meshRenderer.materials[1].SetColor("_Color",NomalColor);
            meshRenderer.materials[2].SetColor("_Color",NomalColor);

        }

        /// <summary>
        /// 保持动作状态
        /// </summary>
        void KeepActionStand()
        {
            // Clearing oldActId makes the next press on the same pad count as a new move and play
            // again.
            oldActId = 0;
            if (last != null)
            {
                SetNomalColor(last.GetComponentsInChildren<MeshRenderer>()[0]);
                last.GetComponent<Transform>().position += pos;
                last = null;
            }
        }

        /// <summary>
        /// 一举夺金
        /// </summary>
        private void ChallengeSkins()
        {
            // Only entries other than "0" receive a texture, and those entries must parse as
            // integers.
            for(int i = 0; i < skins.Length; i++)
            {
                if(skins[i] != "0")
                {
                    meshRenderers[i].materials[1].SetTexture("_MainTex", GetTextureInPool(int.Parse(skins[i])));
                }
            }
        }

        /// <summary>
        /// 随机动作
        /// </summary>
        private void EndlessSkins()
        {
            var tempList = new List<int>();

            // Integer Random.Range excludes its maximum, so the +1 makes ActionsIDRange.end
            // possible. A duplicate draw is undone by i-- and redrawn, so the range must hold at
            // least four ids for the loop to finish.
            for (int i = 0; i < 4; i++)
            {
                var id = Random.Range(ActionsIDRange.start, ActionsIDRange.end + 1);
               
                if(!tempList.Contains(id))
                {
                    tempList.Add(id);
                }
                else
                {
                    i--;
                }
            }

            for (int i = 0; i < tempList.Count; i++)
            {
                // Move i goes to pad i*2+1, so moves 0 to 3 land on pads 1, 3, 5 and 7, the same
                // pads StickSet coloured.
                meshRenderers[i * 2 + 1].materials[1].SetTexture("_MainTex", GetTextureInPool(tempList[i]));
            }

            // Stored so that SetEndlessSkins and WaveModel.RandomActionsID use the same four
            // moves.
            GameModel.Instance.EndlessSkins = tempList;
        }

        /// <summary>
        /// 从数据中拿动作
        /// </summary>
        private void SetEndlessSkins()
        {
            // Reuses the list written by an earlier EndlessSkins call; it must already be set.
            var tempList = GameModel.Instance.EndlessSkins;
            for (int i = 0; i < tempList.Count; i++)
            {
                meshRenderers[i * 2 + 1].materials[1].SetTexture("_MainTex", GetTextureInPool(tempList[i]));
            }
        }
    }
}
