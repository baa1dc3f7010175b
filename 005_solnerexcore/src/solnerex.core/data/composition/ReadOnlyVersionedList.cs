using System.Collections;
using System.Collections.Generic;

namespace solnerex.core.data.composition
{
    /// A read-only view of a VersionedList: it follows the list's changes and Version.
    public class ReadOnlyVersionedList<T> : IReadOnlyList<T>, IVersionedModel
    {
        private readonly VersionedList<T> list;

        public ReadOnlyVersionedList(VersionedList<T> list)
        {
            this.list = list;
        }

        public ulong Version { get { return list.Version; } }

        public int Count { get { return list.Count; } }

        public T this[int index] { get { return list[index]; } }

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
