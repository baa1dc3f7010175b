using UnityEngine;

namespace solnerex.core.layout.bounds
{
    /// The part of a list's layout space that can be seen; items outside it are not shown.
    public class VisibleArea : MonoBehaviour
    {
        public Bounds Area;
    }
}
