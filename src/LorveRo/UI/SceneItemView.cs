/*
 * Displays a scene choice for a SceneItemViewModel. Initialization registers a handler for the
 * model's "sceneId" property and then creates the model. A helper can restyle a row of buttons so
 * that at most one of them looks selected.
 */
using UnityEngine;
using UnityEngine.UI;
using LorveRo.UI;
using LorveRo;

namespace LorveRo.UI
{
    public class SceneItemView : ViewBase<SceneItemViewModel>
    {
        /// <summary>
        /// 选中时 图片
        /// </summary>
        [SerializeField]
        private Sprite ChoiceIcon;
        /// <summary>
        /// 未选中时 图片
        /// </summary>
        [SerializeField]
        private Sprite DontChoiceIcon;
        /// <summary>
        /// Each entry needs at least two children and an Image component: child 0 is shown only on
        /// the selected button and child 1 only on the others.
        /// </summary>
        [SerializeField]
        private GameObject[] ChoiceBtns;

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // The binding is registered before Model is assigned, so it is already in place when
            // the new model is set.
            this.bind.Add<int>("sceneId", SceneOnChange);
            this.Model = new SceneItemViewModel();
        }

        private void SceneOnChange(int oldVaule , int newValue)
        {
          
        }


        public void ShowBtnStatus(string msg)
        {
            int id = int.Parse(msg);
        }

        private void SetSceneUI(int index)
        {
            for (int i = 0; i < ChoiceBtns.Length; i++)
            {
                if (i == index)
                {
                    ChoiceBtns[i].transform.GetChild(0).gameObject.SetActive(true);
                    ChoiceBtns[i].transform.GetChild(1).gameObject.SetActive(false);
                    // The button at index gets ChoiceIcon and all the others get DontChoiceIcon.
                    ChoiceBtns[i].GetComponent<Image>().sprite = ChoiceIcon;
                }
                else
                {
                    ChoiceBtns[i].transform.GetChild(0).gameObject.SetActive(false);
                    ChoiceBtns[i].transform.GetChild(1).gameObject.SetActive(true);
                    ChoiceBtns[i].GetComponent<Image>().sprite = DontChoiceIcon;
                }
            }
        }

    }
}
