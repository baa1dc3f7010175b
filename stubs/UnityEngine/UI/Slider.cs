// Stand-in for UnityEngine.UI.Slider: a value within its range; a change calls onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> {}

        [SerializeField] float m_MinValue;
        [SerializeField] float m_MaxValue = 1f;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] float m_Value;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; this.value = m_Value; } }
        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float value
        {
            get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set
            {
                var v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (m_WholeNumbers) v = Mathf.Round(v);
                if (v == m_Value) return;
                // Only the value is stored; Unity's Slider also moves its fill and handle before
                // calling onValueChanged.
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }
}
