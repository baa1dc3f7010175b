using UnityEngine;

namespace solnerex.core.layout.bounds
{
    /// The bounds one item of a list takes in its layout.
    public class LayoutBounds : MonoBehaviour
    {
        public Bounds ItemBounds = new Bounds(Vector3.zero, Vector3.one);
    }
}
