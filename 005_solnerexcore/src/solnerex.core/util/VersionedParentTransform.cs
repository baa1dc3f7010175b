using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.util
{
    /// Marks the parent of a list's item renderers; its version rises when its children change.
    public class VersionedParentTransform : MonoBehaviour, IVersionedModel
    {
        private int childCount = -1;
        private Transform firstChild;
        private ulong version;

        public ulong Version
        {
            get
            {
                var first = transform.childCount > 0 ? transform.GetChild(0) : null;
                if (transform.childCount != childCount || first != firstChild)
                {
                    childCount = transform.childCount;
                    firstChild = first;
                    version++;
                }
                return version;
            }
        }
    }
}
