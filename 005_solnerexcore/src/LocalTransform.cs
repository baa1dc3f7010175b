using UnityEngine;

/// A position, scale and rotation relative to a parent transform: one place of a layout.
public struct LocalTransform
{
    public Vector3 position;
    public Vector3 scale;
    public Quaternion rotation;

    public LocalTransform(Vector3 position, Vector3 scale, Quaternion rotation)
    {
        this.position = position;
        this.scale = scale;
        this.rotation = rotation;
    }

    /// This place in world space, under the given parent.
    public GlobalTransform ToGlobal(Transform parent)
    {
        return new GlobalTransform(parent.TransformPoint(position), Vector3.Scale(parent.lossyScale, scale), parent.rotation * rotation);
    }
}
