using UnityEngine;

/// The box an object covers in the world (its centre and size in its own space): where the pointer finds it.
public class MonoBounds : MonoBehaviour
{
    [SerializeField]
    Vector3 center;

    [SerializeField]
    Vector3 size = Vector3.one;

    public virtual Bounds Bounds
    {
        get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); }
    }

    public static implicit operator Bounds(MonoBounds monoBounds)
    {
        return monoBounds.Bounds;
    }
}
