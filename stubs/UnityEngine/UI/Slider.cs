// Stand-in for the Unity engine API: UnityEngine.UI Slider (value clamped to its range, change event, set by a press along its rect).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour, IPointerDownHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float m_Value;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        // Fires onValueChanged only when the clamped value differs.
        public virtual float value { get => m_Value; set => Set(value); }

        void Set(float input)
        {
            float v = Mathf.Clamp01(input);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }

        // Left to right: the pointer's x across the rect picks the value, as a press on the track does.
        public void OnPointerDown(PointerEventData eventData)
        {
            Rect r = ((RectTransform)transform).ScreenRect;
            if (r.width > 0) value = (eventData.position.x - r.x) / r.width;
        }
    }
}
