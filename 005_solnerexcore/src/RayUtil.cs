using UnityEngine;

/// Where objects' bounds fall on the screen (through the main camera; without one, world x/y are screen pixels).
public static class RayUtil
{
    public static ScreenRect GetScreenRect(MonoBounds monoBounds)
    {
        Bounds bounds = monoBounds.Bounds;
        Vector2 min = toScreen(bounds.min);
        Vector2 max = min;
        for (int i = 1; i < 8; i++)
        {
            var corner = new Vector3((i & 1) == 0 ? bounds.min.x : bounds.max.x, (i & 2) == 0 ? bounds.min.y : bounds.max.y, (i & 4) == 0 ? bounds.min.z : bounds.max.z);
            Vector2 p = toScreen(corner);
            min = Vector2.Min(min, p);
            max = Vector2.Max(max, p);
        }
        return new ScreenRect(min.x, min.y, max.x - min.x, max.y - min.y);
    }

    /// The part of the bounds' screen rect that is on the screen.
    public static ScreenRect GetLargestVisibleScreenRect(MonoBounds monoBounds)
    {
        ScreenRect r = GetScreenRect(monoBounds);
        float xMin = Mathf.Clamp(r.X, 0f, Screen.width);
        float yMin = Mathf.Clamp(r.Y, 0f, Screen.height);
        float xMax = Mathf.Clamp(r.X + r.Width, 0f, Screen.width);
        float yMax = Mathf.Clamp(r.Y + r.Height, 0f, Screen.height);
        return new ScreenRect(xMin, yMin, xMax - xMin, yMax - yMin);
    }

    static Vector2 toScreen(Vector3 world)
    {
        var camera = Camera.main;
        return camera != null ? (Vector2)camera.WorldToScreenPoint(world) : new Vector2(world.x, world.y);
    }
}
