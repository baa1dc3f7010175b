using UnityEngine;

namespace solnerex.core.ui.moz
{
    /// Screen arithmetic of zoom contents.
    public static class MozUtil
    {
        /// The screen area that bounds measured in a canvas' space cover once their transform's origin sits at the
        /// root screen position (a canvas unit is a pixel times the canvas' scale factor).
        public static ScreenRect GetScreenRectForCanvasBoundsAtRootScreenPosition(Vector2 rootScreenPosition, Bounds bounds, GlobalTransform transform, Canvas canvas)
        {
            float scale = canvas != null ? canvas.scaleFactor : 1f;
            Vector3 min = Vector3.Scale(bounds.min, transform.scale) + transform.position;
            Vector3 max = Vector3.Scale(bounds.max, transform.scale) + transform.position;
            return new ScreenRect(rootScreenPosition.x + min.x * scale, rootScreenPosition.y + min.y * scale, (max.x - min.x) * scale, (max.y - min.y) * scale);
        }
    }
}
