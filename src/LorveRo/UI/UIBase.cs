using UnityEngine;

namespace LorveRo.UI
{
    /// <summary>
    /// One registered screen. Its prefab is loaded on the first Show, and the copy is named after
    /// the screen so that UIManager can find it among the layer's children.
    /// </summary>
    public class UIBase
    {
        public UIConfig config;

        /// <summary>
        /// Root of the loaded copy; null until the first Show and after a destroying Hide.
        /// </summary>
        public Transform transform { get; private set; }

        /// <summary>
        /// When set, Hide destroys the copy, so the next Show starts from a fresh one.
        /// </summary>
        public bool IsHideDestroy { get; set; }

        public virtual void Show()
        {
            if (transform == null)
            {
                config.LoadAsset(go =>
                {
                    go.name = config.name;
                    transform = go.transform;
                });
                if (transform == null)
                {
                    Debug.LogError(string.Format("{0} ui prefab is not exist", config.name));
                    return;
                }
            }
            Singleton<UIManager>.Instance.Show(this);
        }

        public virtual void Hide()
        {
            Singleton<UIManager>.Instance.Hide(this);
            if (IsHideDestroy && transform != null)
            {
                Object.Destroy(transform.gameObject);
                transform = null;
            }
        }
    }
}
