// Stand-in for UnityEngine.Canvas: the root of a UI; nothing is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        [SerializeField] Camera m_Camera;
        [SerializeField] float m_ScaleFactor = 1f;

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        /// Screen pixels per canvas unit.
        public float scaleFactor { get { return m_ScaleFactor; } set { m_ScaleFactor = value; } }
        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }

        public static void ForceUpdateCanvases() {}
    }
}
