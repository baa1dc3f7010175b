using System.Collections.Generic;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.util
{
    /// A parent whose Version changes each frame its children (or their order) changed.
    public class VersionedParentTransform : MonoBehaviour, IVersionedModel
    {
        readonly List<Transform> children = new List<Transform>();

        public ulong Version { get; private set; }

        void LateUpdate()
        {
            bool changed = children.Count != transform.childCount;
            for (int i = 0; !changed && i < children.Count; i++)
            {
                changed = children[i] != transform.GetChild(i);
            }
            if (changed)
            {
                children.Clear();
                for (int i = 0; i < transform.childCount; i++)
                {
                    children.Add(transform.GetChild(i));
                }
                Version++;
            }
        }
    }
}
