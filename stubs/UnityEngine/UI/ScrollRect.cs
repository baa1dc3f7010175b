// Stand-in for UnityEngine.UI.ScrollRect: a scrolled view holding its scroll position; dragging is a pointer's job.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IScrollHandler
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> {}

        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] Scrollbar m_VerticalScrollbar;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        Vector2 normalized = new Vector2(0, 1);

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        /// The visible area (the scroll view itself when none is set).
        public RectTransform viewport { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } set { m_Viewport = value; } }
        public Scrollbar verticalScrollbar { get { return m_VerticalScrollbar; } set { m_VerticalScrollbar = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public Vector2 velocity { get; set; }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        public Vector2 normalizedPosition
        {
            get { return normalized; }
            set
            {
                var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (v == normalized) return;
                normalized = v;
                m_OnValueChanged.Invoke(v);
            }
        }

        public float horizontalNormalizedPosition { get { return normalized.x; } set { normalizedPosition = new Vector2(value, normalized.y); } }
        public float verticalNormalizedPosition { get { return normalized.y; } set { normalizedPosition = new Vector2(normalized.x, value); } }

        public virtual void OnBeginDrag(PointerEventData eventData) { velocity = Vector2.zero; }
        /// <summary>
        /// Unity drags only with the left button and moves the content itself; this stub scrolls
        /// for any button, dividing the pointer delta by the content size.
        /// </summary>
        public virtual void OnDrag(PointerEventData eventData) { scrollBy(-eventData.delta); }
        public virtual void OnEndDrag(PointerEventData eventData) {}
        /// <summary>
        /// Unity scales the delta by scrollSensitivity and turns sideways wheel movement into
        /// vertical movement for a vertical-only view; this stub does neither.
        /// </summary>
        public virtual void OnScroll(PointerEventData eventData) { scrollBy(eventData.scrollDelta); }

        void scrollBy(Vector2 delta)
        {
            var size = m_Content != null ? m_Content.rect.size : Vector2.zero;
            var p = normalized;
            if (m_Horizontal && size.x > 0) p.x -= delta.x / size.x;
            if (m_Vertical && size.y > 0) p.y += delta.y / size.y;
            normalizedPosition = p;
        }
    }
}
