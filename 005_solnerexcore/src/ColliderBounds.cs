using UnityEngine;

/// Bounds taken from the object's box collider, where it has one (else the bounds set on it).
public class ColliderBounds : MonoBounds
{
    public override Bounds Bounds
    {
        get
        {
            var box = GetComponent<BoxCollider>();
            if (box == null) return base.Bounds;
            return new Bounds(transform.TransformPoint(box.center), Vector3.Scale(box.size, transform.lossyScale));
        }
    }
}
