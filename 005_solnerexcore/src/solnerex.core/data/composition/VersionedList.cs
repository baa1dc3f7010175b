/*
 * Wraps a List<T> and counts its changes in Version, so a view can compare the number it last saw
 * with the current one to know when to render again. Each mutator changes the inner list first and
 * then calls markDirty; Remove and Clear skip the bump when nothing was removed. Count reads the
 * virtual Version before the size, so a subclass that overrides Version can bring data up to date
 * before it is counted. AsReadOnly builds a new view over this same list on each read.
 */
using System.Collections;
using System.Collections.Generic;

namespace solnerex.core.data.composition
{
    /// A list that raises its Version with each change.
    public class VersionedList<T> : IVersionedList<T>
    {
        /// <summary>
        /// Protected so subclasses can fill it; a subclass that writes here directly must call
        /// markDirty itself or views will not see the change.
        /// </summary>
        protected readonly List<T> data = new List<T>();
        /// <summary>
        /// Starts at 0 for every new list, including one built from items.
        /// </summary>
        ulong version;

        public VersionedList()
        {
        }

        /// A list holding the given items, sorted by the comparer when one is given.
        public VersionedList(IEnumerable<T> items, IComparer<T> comparer)
        {
            data.AddRange(items);
            // Sorting here is part of construction and does not raise Version.
            if (comparer != null) data.Sort(comparer);
        }

        public virtual ulong Version
        {
            get { return version; }
        }

        protected void markDirty()
        {
            version++;
        }

        public T this[int index]
        {
            get { return data[index]; }
            set
            {
                // Raises Version even when the same value is stored again at that index.
                data[index] = value;
                markDirty();
            }
        }

        /// The number of items; a list that fills itself as its Version is read (from a source it follows) is brought up to
        /// date first.
        public int Count
        {
            get
            {
                // The value is discarded; the read exists only for a Version override that
                // refreshes data.
                _ = Version;
                return data.Count;
            }
        }

        /// A read-only view that follows this list.
        public ReadOnlyVersionedList<T> AsReadOnly
        {
            get { return new ReadOnlyVersionedList<T>(this); }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// Replaces the whole content.
        public void Set(IEnumerable<T> items)
        {
            // Always raises Version once, even when the new items equal the old ones or both are
            // empty.
            data.Clear();
            data.AddRange(items);
            markDirty();
        }

        public void Add(T item)
        {
            data.Add(item);
            markDirty();
        }

        public void AddRange(IEnumerable<T> items)
        {
            data.AddRange(items);
            markDirty();
        }

        /// <summary>
        /// A snapshot: later changes to the list do not show in the returned array.
        /// </summary>
        public T[] ToArray()
        {
            return data.ToArray();
        }

        public void Insert(int index, T item)
        {
            data.Insert(index, item);
            markDirty();
        }

        public bool Remove(T item)
        {
            // Version rises only when an item was found and removed.
            if (!data.Remove(item)) return false;
            markDirty();
            return true;
        }

        public void RemoveAt(int index)
        {
            data.RemoveAt(index);
            markDirty();
        }

        public void Clear()
        {
            // Clearing an empty list leaves Version unchanged, so views do not redraw for nothing.
            if (data.Count == 0) return;
            data.Clear();
            markDirty();
        }

        public void Sort(IComparer<T> comparer)
        {
            data.Sort(comparer);
            // Raises Version even when the order did not change.
            markDirty();
        }

        public bool Contains(T item)
        {
            return data.Contains(item);
        }

        public int IndexOf(T item)
        {
            return data.IndexOf(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            data.CopyTo(array, arrayIndex);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // The inner List's enumerator: changing the list while enumerating makes the next step
            // throw InvalidOperationException.
            return data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
