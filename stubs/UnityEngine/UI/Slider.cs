// Stand-in for the Unity engine API: UnityEngine.UI Slider (value clamped to its range, change event, set by a press along its rect).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : MonoBehaviour, IPointerDownHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float m_Value, m_Min, m_Max = 1f;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get => m_Min; set { m_Min = value; Set(m_Value); } }
        public float maxValue { get => m_Max; set { m_Max = value; Set(m_Value); } }
        // Fires onValueChanged only when the clamped value differs.
        public virtual float value { get => m_Value; set => Set(value); }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, m_Min, m_Max);
            if (v == m_Value) return;
            m_Value = v;
            onValueChanged.Invoke(v);
        }

        // Left to right: the pointer's x across the rect picks the value, as a press on the track does.
        public void OnPointerDown(PointerEventData eventData)
        {
            Rect r = ((RectTransform)transform).ScreenRect;
            if (r.width > 0) value = Mathf.Lerp(m_Min, m_Max, (eventData.position.x - r.x) / r.width);
        }
    }
}
