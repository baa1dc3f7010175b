using UnityEngine;

/// A position, scale and rotation in world space: where a card is shown.
public struct GlobalTransform
{
    public Vector3 position;
    public Vector3 scale;
    public Quaternion rotation;

    public GlobalTransform(Vector3 position, Vector3 scale, Quaternion rotation)
    {
        this.position = position;
        this.scale = scale;
        this.rotation = rotation;
    }

    public GlobalTransform(Transform transform) : this(transform.position, transform.lossyScale, transform.rotation)
    {
    }

    /// Puts the transform there (its local scale chosen so that its world scale is this one).
    public void ApplyToTransform(Transform transform)
    {
        transform.position = position;
        transform.rotation = rotation;
        var parentScale = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
        transform.localScale = new Vector3(divide(scale.x, parentScale.x), divide(scale.y, parentScale.y), divide(scale.z, parentScale.z));
    }

    public static GlobalTransform Lerp(GlobalTransform a, GlobalTransform b, float t)
    {
        return new GlobalTransform(Vector3.Lerp(a.position, b.position, t), Vector3.Lerp(a.scale, b.scale, t), Quaternion.Lerp(a.rotation, b.rotation, t));
    }

    static float divide(float a, float b)
    {
        return b == 0f ? a : a / b;
    }
}
