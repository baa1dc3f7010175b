// Stand-in for UnityEngine.RectTransform: a UI element's place within its parent's rectangle (anchors, pivot, size).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_Pivot = new Vector2(0.5f, 0.5f);
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }

        /// The position of the pivot relative to the anchors' reference point.
        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - anchorOffset(); }
            set { var a = anchorOffset() + value; localPosition = new Vector3(a.x, a.y, localPosition.z); }
        }

        /// The rectangle in local space: the parent's size between the anchors, plus sizeDelta.
        public Rect rect
        {
            get
            {
                var parentSize = parent is RectTransform p ? p.rect.size : Vector2.zero;
                var size = Vector2.Scale(parentSize, m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-Vector2.Scale(m_Pivot, size), size);
            }
        }

        Vector2 anchorOffset()
        {
            if (!(parent is RectTransform p)) return Vector2.zero;
            var parentRect = p.rect;
            var anchorCenter = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return parentRect.position + Vector2.Scale(parentRect.size, anchorCenter);
        }
    }
}
