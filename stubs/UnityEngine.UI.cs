// Stand-in for Unity's UI package (UnityEngine.UI), written for this project from what the scripts call.
// It draws nothing: the controls keep their values and fire their events when a value changes, as Unity's do.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public static class RectTransformUtility
    {
        // the UI lies in screen space: local point = screen point in the rectangle's own space
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
    }

    public class MaskableGraphic : Graphic
    {
        protected bool m_ShouldRecalculateStencil = true;
        protected int m_StencilValue;
        protected Material m_MaskMaterial;
        public bool maskable = true;
        /// <summary>
        /// Hands the base material back unchanged, so a graphic under a Mask never gets a stencil
        /// material; Unity's version returns a stencil material when the graphic is masked.
        /// </summary>
        public virtual Material GetModifiedMaterial(Material baseMaterial) => baseMaterial;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float alphaHitTestMinimumThreshold;
        float m_FillAmount = 1;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool m_IsOn = true;
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        float m_Min, m_Max = 1, m_Value;
        public float minValue { get => m_Min; set { if (m_Min == value) return; m_Min = value; Set(m_Value); } }
        public float maxValue { get => m_Max; set { if (m_Max == value) return; m_Max = value; Set(m_Value); } }
        public float value { get => m_Value; set => Set(value); }
        void Set(float v)
        {
            v = Mathf.Clamp(v, Math.Min(m_Min, m_Max), Math.Max(m_Min, m_Max));
            if (m_Value == v) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class SubmitEvent : UnityEvent<string> { }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public SubmitEvent onEndEdit = new SubmitEvent();
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        string m_Text = "";
        public string text { get => m_Text; set { if (m_Text == (value ?? "")) return; m_Text = value ?? ""; onValueChanged.Invoke(m_Text); } }
    }

    public class Dropdown : Selectable
    {
        [Serializable] public class OptionData { public string text; }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        public DropdownEvent onValueChanged = new DropdownEvent();
        public Text captionText;
        public List<OptionData> options = new List<OptionData>();
        int m_Value;
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }
        public void RefreshShownValue()
        {
            if (captionText != null) captionText.text = options.Count > 0 ? options[Mathf.Clamp(m_Value, 0, options.Count - 1)].text : "";
        }
    }

    // nothing starts a drag here, so the content follows the pointer
    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (content != null) SetContentAnchoredPosition(eventData.position);
        }
        public virtual void OnEndDrag(PointerEventData eventData) { }
        protected virtual void SetContentAnchoredPosition(Vector2 position) => content.anchoredPosition = position;
    }

    public class Mask : UIBehaviour { }

    public static class MaskUtilities
    {
        /// <summary>
        /// Returns the outermost transform with a Canvas, whether or not that canvas is enabled;
        /// Unity's version stops at the first active, enabled canvas that has overrideSorting set.
        /// </summary>
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            Transform found = null;
            for (var t = start; t != null; t = t.parent) if (t.GetComponent<Canvas>() != null) found = t;
            return found;
        }
        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            for (var t = transform.parent; t != null; t = t.parent)
            {
                var m = t.GetComponent<Mask>();
                if (m != null && m.IsActive()) depth++;
                if (t == stopAfter) break;
            }
            return depth;
        }
    }

    public static class StencilMaterial
    {
        /// <summary>
        /// Returns a fresh copy with none of the stencil arguments applied, and Remove releases
        /// nothing; Unity's version sets the stencil properties and shares one reference-counted
        /// material per set of arguments.
        /// </summary>
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction, ColorWriteMask colorWriteMask, int readMask, int writeMask)
            => new Material(baseMat);
        public static void Remove(Material customMat) { }
    }
}
