using UnityEngine;

namespace solnerex.core.ui.ugui
{
    /// The world-space box a UI element's RectTransform covers, for placing what is shown beside it.
    [RequireComponent(typeof(RectTransform))]
    public class RectTransformBounds : MonoBehaviour
    {
        public Bounds Bounds
        {
            get
            {
                var rectTransform = (RectTransform)transform;
                Rect rect = rectTransform.rect;
                Vector3 min = rectTransform.TransformPoint(new Vector3(rect.xMin, rect.yMin, 0f));
                Vector3 max = rectTransform.TransformPoint(new Vector3(rect.xMax, rect.yMax, 0f));
                var bounds = new Bounds(min, Vector3.zero);
                bounds.Encapsulate(max);
                return bounds;
            }
        }
    }
}
