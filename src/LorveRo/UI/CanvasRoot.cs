using UnityEngine;
using UnityEngine.UI;

namespace LorveRo.UI
{
    /// <summary>
    /// Builds the root canvas and its layer objects.
    /// </summary>
    public static class CanvasRoot
    {
        /// <summary>
        /// A screen-space canvas scaled from the given reference resolution, kept across scene
        /// loads together with every layer and screen under it.
        /// </summary>
        public static Canvas CreateRootCanvas(int width, int height)
        {
            GameObject go = new GameObject("UIRoot", typeof(RectTransform));
            Canvas canvas = go.AddComponent<Canvas>();
            canvas.renderMode = RenderMode.ScreenSpaceOverlay;
            CanvasScaler scaler = go.AddComponent<CanvasScaler>();
            scaler.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            scaler.referenceResolution = new Vector2(width, height);
            go.AddComponent<GraphicRaycaster>();
            Object.DontDestroyOnLoad(go);
            return canvas;
        }

        /// <summary>
        /// A child of parent stretched over it; layers created later draw on top.
        /// </summary>
        public static GameObject CreateLayer(Transform parent, string name)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            RectTransform rect = go.GetComponent<RectTransform>();
            rect.SetParent(parent, false);
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.offsetMin = Vector2.zero;
            rect.offsetMax = Vector2.zero;
            rect.localScale = Vector3.one;
            return go;
        }
    }
}
