/*
 * Lets a Unity parent object report a version that rises when its children differ from the last
 * snapshot taken. The check runs lazily inside the Version getter, comparing the stored list with
 * the live children in order, so changes are only noticed when Version is read.
 */
using System.Collections.Generic;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.util
{
    /// A parent transform whose Version rises each time its children change (added, removed or reordered).
    public class VersionedParentTransform : MonoBehaviour, IVersionedModel
    {
        private readonly List<Transform> children = new List<Transform>();
        private ulong version;

        public ulong Version
        {
            get
            {
                bool same = children.Count == transform.childCount;
                for (int i = 0; same && i < children.Count; i++)
                {
                    same = children[i] == transform.GetChild(i);
                }
                // Several changes between two reads raise the version only once, and changes
                // undone before the next read raise it not at all.
                if (!same)
                {
                    children.Clear();
                    for (int i = 0; i < transform.childCount; i++)
                    {
                        children.Add(transform.GetChild(i));
                    }
                    version++;
                }
                return version;
            }
        }
    }
}
