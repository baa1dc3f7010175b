// Stand-in for UnityEngine.UI.Scrollbar: a value from 0 to 1, in steps when numberOfSteps is above 1.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable
    {
        public enum Direction
        {
            LeftToRight = 0,
            RightToLeft = 1,
            BottomToTop = 2,
            TopToBottom = 3
        }

        [Serializable]
        public class ScrollEvent : UnityEvent<float> {}

        [SerializeField] Direction m_Direction;
        [SerializeField] float m_Value;
        [SerializeField] int m_NumberOfSteps;
        [SerializeField] ScrollEvent m_OnValueChanged = new ScrollEvent();

        public Direction direction { get { return m_Direction; } set { m_Direction = value; } }
        public int numberOfSteps { get { return m_NumberOfSteps; } set { m_NumberOfSteps = value; this.value = m_Value; } }
        public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public float value
        {
            get { return m_Value; }
            set
            {
                var v = Mathf.Clamp01(value);
                if (m_NumberOfSteps > 1) v = Mathf.Round(v * (m_NumberOfSteps - 1)) / (m_NumberOfSteps - 1);
                if (v == m_Value) return;
                // Only the value is stored; Unity's Scrollbar also moves its handle to match
                // before calling onValueChanged.
                m_Value = v;
                m_OnValueChanged.Invoke(v);
            }
        }
    }
}
