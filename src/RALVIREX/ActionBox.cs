/*
 * Toggles an action button between two colors set in the Inspector; Awake applies the normal
 * color, and SetHightColor switches to the highlight color and adds a tap effect.
 */
using Ralvirex;
using LorveRo.Message;
using UnityEngine;


namespace Ralvirex {

    //特定动作的按钮
    public class ActionBox : MonoBehaviour {

        [SerializeField]
        private MeshRenderer meshRenderer;

        [SerializeField]
        private Color HightColor;

        
        [SerializeField]
        private Color NomalColor;

        
        void Awake(){
            SetNomalColor();
        }
        
        //设置当前为高亮状态
        public void SetHightColor() {
            if (meshRenderer == null) {
                return;
            }

            // Renderer.materials gives this renderer its own material copies, so only this box
            // changes color.
            meshRenderer.materials[0].SetColor("_Color", HightColor);

            Transform effect = EffectManager.Instance.Get(EffectType.se_scene_actbtn_tap);
            // The effect is parented to the box at zero local position and rotation, so it shows
            // at the box and moves with it.
            effect.parent = transform;
            effect.localPosition = Vector3.zero;
            effect.localEulerAngles = Vector3.zero;
            effect.gameObject.SetActive(true);
        }
        
        //设置当前为普通状态
        private void SetNomalColor() {

		   	if(meshRenderer == null){
			       return; 
			}

            meshRenderer.materials[0].SetColor("_Color", NomalColor);
        }
    }
}
