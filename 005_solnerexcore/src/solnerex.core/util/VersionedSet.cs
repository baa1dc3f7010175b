/*
 * Wraps a HashSet so that each successful Add or Remove, and each Clear of a nonempty set, raises
 * Version by one, letting readers detect changes by comparing versions. Lookups, Count and
 * enumeration go straight to the set and leave Version alone.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.data.composition;

namespace solnerex.core.util
{
    /// A set whose version rises each time its contents change.
    public class VersionedSet<T> : IEnumerable<T>, IVersionedModel
    {
        private readonly HashSet<T> items;

        public VersionedSet() : this(EqualityComparer<T>.Default) { }

        public VersionedSet(IEqualityComparer<T> comparer)
        {
            items = new HashSet<T>(comparer);
        }

        /// <summary>
        /// Uses the default equality comparer; duplicates in values collapse to one item, and
        /// Version starts at 0.
        /// </summary>
        public VersionedSet(IEnumerable<T> values)
        {
            items = new HashSet<T>(values);
        }

        public ulong Version { get; private set; }

        public int Count { get { return items.Count; } }

        public bool Contains(T item)
        {
            return items.Contains(item);
        }

        public bool Add(T item)
        {
            return changed(items.Add(item));
        }

        public bool Remove(T item)
        {
            return changed(items.Remove(item));
        }

        public void Clear()
        {
            // Clearing an empty set counts as no change, so Version stays put.
            changed(items.Count > 0);
            items.Clear();
        }

        private bool changed(bool modified)
        {
            if (modified) Version++;
            return modified;
        }

        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
