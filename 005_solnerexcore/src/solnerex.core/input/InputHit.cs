using System.Collections.Generic;
using UnityEngine;

namespace solnerex.core.input
{
    /// What lies under a pointer: the objects whose bounds it is over, front-most first.
    public struct InputHit
    {
        public IList<Transform> Transforms;

        /// Where the pointer meets the front-most of them.
        public RaycastHit Hit;

        /// Whether the pointer is over the transform's bounds.
        public bool Contains(Transform transform)
        {
            return Transforms != null && Transforms.Contains(transform);
        }
    }
}
