/*
 * Wraps a VersionedList in a view that reads through to it and refuses every change. Version,
 * Count, the indexer, Contains and enumeration all read the wrapped list when called, so the view
 * follows the list's later changes without holding items of its own. Each mutator reachable
 * through IList or ICollection throws NotSupportedException instead of writing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace solnerex.core.data.composition
{
    /// A read-only view of a VersionedList: it follows the list's changes and Version.
    public class ReadOnlyVersionedList<T> : IReadOnlyList<T>, IVersionedList<T>
    {
        private readonly VersionedList<T> list;

        public ReadOnlyVersionedList(VersionedList<T> list)
        {
            this.list = list;
        }

        /// A read-only list of the given items, as they stand.
        public ReadOnlyVersionedList(IEnumerable<T> items) : this(new VersionedList<T>(items, null))
        {
        }

        public ulong Version { get { return list.Version; } }

        public int Count { get { return list.Count; } }

        public T this[int index] { get { return list[index]; } }

        T IList<T>.this[int index] { get { return list[index]; } set { throw readOnly(); } }

        bool ICollection<T>.IsReadOnly { get { return true; } }

        public int IndexOf(T item)
        {
            // The bound is read through Count, which reads the wrapped list's Version first, so a
            // list that refreshes itself on that read is up to date before the search.
            for (int i = 0; i < list.Count; i++)
            {
                // Items are compared with the default equality comparer of T; the first match
                // wins, and -1 means no item matched.
                if (EqualityComparer<T>.Default.Equals(list[i], item)) return i;
            }
            return -1;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // The caller must leave room for Count items from arrayIndex; slots are written one by
            // one from the start of the list.
            for (int i = 0; i < list.Count; i++) array[arrayIndex + i] = list[i];
        }

        void IList<T>.Insert(int index, T item) { throw readOnly(); }

        void IList<T>.RemoveAt(int index) { throw readOnly(); }

        void ICollection<T>.Add(T item) { throw readOnly(); }

        void ICollection<T>.Clear() { throw readOnly(); }

        bool ICollection<T>.Remove(T item) { throw readOnly(); }

        /// <summary>
        /// One helper builds the exception, so every refused mutator throws with the same message.
        /// </summary>
        static NotSupportedException readOnly()
        {
            return new NotSupportedException("The list is read-only.");
        }

        public bool Contains(T item)
        {
            return list.Contains(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
