/*
 * Shows a single tip popup and hides it again after time seconds. Show opens the Tips UI through
 * UIManager and sets the text id on its UIText. OnEnable resets the timer each time the popup
 * appears, and Update hides it once the timer passes the threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using LorveRo.UI;
using Ralvirex.UI;

namespace Ralvirex.UI
{
    public class Tips:MonoBehaviour
    { 
        [SerializeField]
        private UIText uIText;

        public float time = 0f;
        private float duration;

        public void Init(int textId)
        {
            if(uIText==null)
            {
                return;
            }
            uIText.ChangedTextId(textId);
        }

        private void OnEnable()
        {
            duration = 0;
        }

        private void Update()
        {
            // With time at 0, the first frame counts up from 0 and the popup hides on the next
            // frame.
            if (duration > time)
            {
                UIManager.Instance.HideUI(UIModule.Tips);
            }

            duration += Time.deltaTime;
        }

        public static void Show(int textId)
        {
            UIManager.Instance.ShowUI(UIModule.Tips);
            UIBase ui = UIManager.Instance.GetUI(UIModule.Tips);
            if (ui == null)
            {
                return;
            }
            // If the UI object has no Tips component, tips is null and Init throws.
            Tips tips = ui.transform.GetComponent<Tips>();
            tips.Init(textId);
        }
    }
}
