/*
 * Keeps the UI panels of one canvas, grouped into layers made from an enum, and controls which
 * panel in a layer is visible. InitCanvasLayers must run first: Show and Hide look up the layer
 * Transform by the integer in each panel's config and log an error if it is missing. CreateUI only
 * registers a panel object under a unique key. Show and Hide turn on or off the panel's
 * GameObject. Panels that Show hides with the SaveToStack rule go onto a per-layer stack. Hide
 * later brings them back from that stack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorveRo.UI
{
    public class UIManager : Singleton<UIManager>
    {
        public Canvas rootCanvas { get; private set; }

        /// <summary>
        /// Layer Transforms keyed by the integer value of each enum member.
        /// </summary>
        private Dictionary<int, Transform> layerDt = new Dictionary<int, Transform>();
        private Dictionary<string, UIBase> uiMap = new Dictionary<string, UIBase>();
        /// <summary>
        /// Panels hidden by a HideLayer show, kept per layer so that Hide can bring them back.
        /// </summary>
        private Dictionary<int, Stack<UIBase>> uiStackMap = new Dictionary<int, Stack<UIBase>>();

        public void InitCanvasLayers(Canvas canvas, Type type)
        {
            rootCanvas = canvas;

            foreach (var item in Enum.GetValues(type))
            {
                var go = CanvasRoot.CreateLayer(canvas.transform, item.ToString());
                // The cast assumes the enum's underlying type is int. Enum members that share a
                // number keep only the first layer, and a null from CreateLayer is skipped.
                if (go != null && !layerDt.ContainsKey((int)item)) {
                    layerDt.Add((int)item, go.transform);
                }
            }
        }

        /// <summary>
        /// This only drops the references held here and creates no layers again, so
        /// InitCanvasLayers is needed before panels can be shown.
        /// </summary>
        public void UnLoad()
        {
            rootCanvas = null;
            layerDt.Clear();
            uiMap.Clear();
            uiStackMap.Clear();
        }

        public UIBase CreateUI(UIConfig config)
        {
            return CreateUI<UIBase>(config.name, config);
        }

        public T CreateUI<T>(UIConfig config) where T : UIBase, new()
        {
            return CreateUI<T>(config.name, config);
        }

        public T CreateUI<T>(string key, UIConfig config) where T : UIBase, new()
        {
            // If the key is already used, this returns null and keeps the panel that was
            // registered before.
            if (uiMap.ContainsKey(key)) { return null; }

            var ui = new T();
            ui.config = config;

            uiMap.Add(key, ui);

            return ui;
        }

        public UIBase GetUI(string key)
        {
            UIBase ui = null;
            uiMap.TryGetValue(key, out ui);

            return ui;
        }

        public UIBase GetUI(Enum value)
        {
            return GetUI(value.ToString());
        }

        public void ShowUI(string key)
        {
            var ui = GetUI(key);
            if(ui != null)
            {
                ui.Show();
            }
            else
            {
                Debug.LogError(string.Format("{0} ui is show failed", key));
            }
        }

        public void ShowUI(Enum type)
        {
            ShowUI(type.ToString());
        }

        public void HideUI(string key)
        {
            var ui = GetUI(key);
            if (ui != null)
            {
                ui.Hide();
            }
            else
            {
                Debug.LogError(string.Format("{0} UI is hide failed", key));
            }
        }

        public void HideUI(Enum type)
        {
            HideUI(type.ToString());
        }

        public void ClearStack()
        {
            // After this, a later Hide has no saved panels to restore.
            uiStackMap.Clear();
        }

        internal void Show(UIBase ui)
        {
            Transform layer = null;
            layerDt.TryGetValue(ui.config.layer, out layer);
            if(layer == null)
            {
                Debug.LogError("the layer is not exist");
                return;
            }

            // Every active child of the layer is deactivated. Child names are matched against
            // registry keys. Because children are pushed in sibling order, the topmost one ends on
            // top of the stack. For example, if A and B are at indices 0 and 1, B is popped first.
            if(ui.config.showRule == UIShowRule.HideLayer)
            {
                for(int i = 0; i < layer.childCount; i++)
                {
                    var item = layer.GetChild(i);
                    if (!item.gameObject.activeSelf) { continue; }
                    item.gameObject.SetActive(false);

                    var uiView = GetUI(item.name);
                    if(uiView == null) { continue; }

                    if(uiView.config.hideRule == UIHideRule.SaveToStack)
                    {
                        Stack<UIBase> stack = null;
                        if(!uiStackMap.TryGetValue(uiView.config.layer, out stack))
                        {
                            stack = new Stack<UIBase>();
                            uiStackMap.Add(uiView.config.layer, stack);
                        }

                        stack.Push(uiView);
                    }
                }
            }

            // If the panel is already in the layer, it is moved to the end so that it draws above
            // its siblings. Otherwise SetParent with false keeps its local layout and does not
            // convert its world position.
            if (ui.transform.parent == layer)
            {
                ui.transform.SetAsLastSibling();
            }
            else
            {
                ui.transform.SetParent(layer, false);
            }

            ui.transform.gameObject.SetActive(true);
        }

        internal void Hide(UIBase ui)
        {
            Transform layer = null;
            if (!layerDt.TryGetValue(ui.config.layer, out layer)) {
                Debug.LogError("the layer is not exist");
                return;
            }

            var trans = ui.transform;
            if (trans == null) { return; }

            trans.gameObject.SetActive(false);
            if(ui.config.showRule == UIShowRule.HideLayer)
            {
                Stack<UIBase> uiStack = null;
                if (!uiStackMap.TryGetValue(ui.config.layer, out uiStack)) { return; }
                // Saved panels are restored from newest to oldest. The loop stops after restoring
                // a panel whose rule is HideLayer, and older entries stay on the stack for a later
                // hide.
                while (uiStack.Count > 0)
                {
                    var uiView = uiStack.Pop();
                    uiView.Show();
                    if(uiView.config.showRule == UIShowRule.HideLayer) { break; }
                }
            }
        }
    }
}
