using UnityEngine;

namespace solnerex.core
{
    /// Points of the screen placed on a canvas.
    public static class CanvasPointExtensions
    {
        /// The screen point in the canvas's own space (its centre at 0, in the canvas's units).
        public static Vector2 ScreenPointToCanvasPoint(this Vector2 screenPoint, Canvas canvas)
        {
            float scale = canvas.scaleFactor > 0f ? canvas.scaleFactor : 1f;
            return new Vector2((screenPoint.x - Screen.width / 2f) / scale, (screenPoint.y - Screen.height / 2f) / scale);
        }
    }
}
