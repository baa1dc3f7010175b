/*
 * A plain pixel rectangle, held as its origin corner plus width and height.
 */
using UnityEngine;

/// A rectangle on the screen, in pixels from the bottom left.
public struct ScreenRect
{
    public float X;
    public float Y;
    public float Width;
    public float Height;

    public ScreenRect(float x, float y, float width, float height)
    {
        X = x;
        Y = y;
        Width = width;
        Height = height;
    }

    public float XMin { get { return X; } }
    public float XMax { get { return X + Width; } }
    public float YMin { get { return Y; } }
    public float YMax { get { return Y + Height; } }

    public Vector2 Center { get { return new Vector2(X + Width / 2f, Y + Height / 2f); } }

    /// <summary>
    /// The left and bottom edges are inside but the right and top are not, so a point on a shared
    /// edge belongs to one rect only.
    /// </summary>
    public bool Contains(Vector2 point)
    {
        return point.x >= X && point.x < X + Width && point.y >= Y && point.y < Y + Height;
    }
}
