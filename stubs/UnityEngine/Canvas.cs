// Stand-in for UnityEngine.Canvas: the root of a UI; nothing is drawn.
namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        [SerializeField] int m_SortingOrder;
        [SerializeField] Camera m_Camera;

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
        public Camera worldCamera { get { return m_Camera; } set { m_Camera = value; } }

        public static void ForceUpdateCanvases() {}
    }
}
