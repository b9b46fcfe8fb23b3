// Stand-in for the Unity engine's UI (UnityEngine.UI, Canvas): Text, Image, Button, Toggle, ToggleGroup, ScrollRect, Canvas, CanvasScaler, GraphicRaycaster.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public class Canvas : Behaviour
    {
        [SerializeField] private RenderMode m_RenderMode;

        public RenderMode renderMode { get { return m_RenderMode; } set { m_RenderMode = value; } }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        /// <summary>True when the component is enabled and its object is active in the hierarchy.</summary>
        public virtual bool IsActive()
        {
            return enabled && gameObject != null && gameObject.activeInHierarchy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        /// <summary>
        /// With no material set, this stub gives null, while Unity's Graphic falls back to its
        /// default material.
        /// </summary>
        public virtual Material material { get { return m_Material; } set { m_Material = value; } }
    }

    public class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = string.Empty;

        /// <summary>The shown string (rich-text tags included, as set). The host's screen dump reads it.</summary>
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        /// <summary>Filled part, 0 to 1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        /// <summary>Sizes the image to its sprite; sprites here have no pixel size, so nothing changes.</summary>
        public void SetNativeSize() { }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] private bool m_Interactable = true;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick ?? (m_OnClick = new ButtonClickedEvent()); } set { m_OnClick = value; } }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] private bool m_IsOn;
        [SerializeField] private ToggleGroup m_Group;
        [SerializeField] private ToggleEvent m_OnValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get { return m_OnValueChanged ?? (m_OnValueChanged = new ToggleEvent()); } set { m_OnValueChanged = value; } }

        public ToggleGroup group
        {
            get { return m_Group; }
            set
            {
                if (m_Group != null) m_Group.Unregister(this);
                m_Group = value;
                // Unity's Toggle also turns the group's other toggles off when a toggle that is
                // already on joins an active group; this stub only registers it.
                if (value != null && IsActive()) value.Register(this);
            }
        }

        /// <summary>Setting a different value raises onValueChanged (and turns the group's other toggles off).</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                bool prev = m_IsOn;
                m_IsOn = value;
                if (m_Group != null && m_Group.IsActive() && IsActive())
                {
                    m_Group.Register(this);
                    if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
                    {
                        // When a switch-off is refused, the toggle is forced back on, so the new
                        // value equals the old one and this stub runs no listener; Unity's Toggle
                        // still invokes onValueChanged with true.
                        m_IsOn = true;
                        m_Group.NotifyToggleOn(this);
                    }
                }
                // a prefab being loaded (an asset) runs no listeners
                if (prev != m_IsOn && !gameObject.isAsset) onValueChanged.Invoke(m_IsOn);
            }
        }

        private void OnEnable()
        {
            if (m_Group != null) m_Group.Register(this);
        }

        private void OnDisable()
        {
            if (m_Group != null) m_Group.Unregister(this);
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] private bool m_AllowSwitchOff;

        [NonSerialized] private List<Toggle> toggles;

        public bool allowSwitchOff { get { return m_AllowSwitchOff; } set { m_AllowSwitchOff = value; } }

        internal void Register(Toggle toggle)
        {
            if (toggles == null) toggles = new List<Toggle>();
            if (!toggles.Contains(toggle)) toggles.Add(toggle);
        }

        internal void Unregister(Toggle toggle)
        {
            if (toggles != null) toggles.Remove(toggle);
        }

        internal bool AnyTogglesOn()
        {
            if (toggles == null) return false;
            foreach (Toggle t in toggles) if (t != null && t.group == this && t.isOn) return true;
            return false;
        }

        internal void NotifyToggleOn(Toggle on)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t != null && t != on && t.group == this) t.isOn = false;
            }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        [SerializeField] private ScaleMode m_UiScaleMode;
        [SerializeField] private Vector2 m_ReferenceResolution = new Vector2(800f, 600f);

        public ScaleMode uiScaleMode { get { return m_UiScaleMode; } set { m_UiScaleMode = value; } }
        public Vector2 referenceResolution { get { return m_ReferenceResolution; } set { m_ReferenceResolution = value; } }
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }
}
