/*
 * Spawns effects at fixed anchor points for a given id and keeps them in step with this object's
 * lifecycle. Awake subscribes Init to the "GetInit" message, whose argument is that id. Init
 * clears any previous effects, picks the effect types for the id, takes instances from
 * EffectManager, places them at the EffectBind anchors and records them in Effects. Enabling and
 * disabling the object show and hide the recorded effects, and OnDestroy unsubscribes and destroys
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using LorveRo.Message;

namespace Ralvirex
{
    public class GetViewEffect : MonoBehaviour
    {
        [SerializeField]
        private Transform[] EffectBind;

        private List<Transform> Effects = new List<Transform>();

        private void Awake()
        {
            MessageCenter<object>.Instance.SubScription("GetInit", Init);
        }

        private void OnEnable()
        {
            Show();
           
        }
        private void OnDestroy()
        {
            MessageCenter<object>.Instance.UnSubScription("GetInit", Init);
            Clear();
        }
        private void OnDisable()
        {
            Hide();
        }
        private void Init(object sender, object args)
        {
            Clear();
            // args must be a boxed int; any other type makes the cast throw InvalidCastException.
            List<EffectType> effectList=  GetEffectTypeById((int)args);
            // Only as many effects are placed as there are anchors: with 2 anchors and 3 effect
            // types, count is 2 and the third type is never requested.
            int count = EffectBind.Length > effectList.Count ? effectList.Count : EffectBind.Length;
            for (int j = 0; j < count; j++)
            {
                Transform effect = EffectManager.Instance.Get(effectList[j]);
                // A missing effect leaves its anchor empty; j still advances, so later effects
                // keep their own anchor instead of shifting down.
                if (effect == null)
                {
                    continue;
                }
                // Copies the anchor's world x and y but forces z to 0.
                effect.position = new Vector3(EffectBind[j].position.x, EffectBind[j].position.y, 0);
                effect.gameObject.SetActive(true);
                Effects.Add(effect);
            }

        }

        private void Clear()
        {
            for (int i = 0; i < Effects.Count; i++)
            {
                if (Effects[i] != null)
                {
                    Destroy(Effects[i].gameObject);
                }
            }

            Effects.Clear();
        }

        private void Hide()
        {
            for (int i = 0; i < Effects.Count; i++)
            {
                if (Effects[i] != null)
                {
                    Effects[i].gameObject.SetActive(false);
                }
            }
        }

        private void Show()
        {
            for (int i = 0; i < Effects.Count; i++)
            {
                Effects[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 根据礼包id获取相对于的特效
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private List<EffectType> GetEffectTypeById(int id)
        {
            List<EffectType> effectTypesList = new List<EffectType>();
            // Id 100001 maps to shop effects 07 to 09 and id 100002 to 01 to 03. Every other id,
            // including 0, maps to 04 to 06, so the list always holds three types.
            if (id == 100001)
            {
                
                effectTypesList.Add(EffectType.se_ui_Img_shop_07);
                effectTypesList.Add(EffectType.se_ui_Img_shop_08);
                effectTypesList.Add(EffectType.se_ui_Img_shop_09);
            }
            else if (id == 100002)
            {
                
                effectTypesList.Add(EffectType.se_ui_Img_shop_01);
                effectTypesList.Add(EffectType.se_ui_Img_shop_02);
                effectTypesList.Add(EffectType.se_ui_Img_shop_03);
            }
            else
            {
                effectTypesList.Add(EffectType.se_ui_Img_shop_04);
                effectTypesList.Add(EffectType.se_ui_Img_shop_05);
                effectTypesList.Add(EffectType.se_ui_Img_shop_06);
            }

            return effectTypesList;
        }
    }
}
