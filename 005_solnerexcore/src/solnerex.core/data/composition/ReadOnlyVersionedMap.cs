/*
 * Wraps a keyed store in a read-only IDictionary whose Version is taken from a separate owner
 * model, since the store passed in carries no version of its own. Reads go straight to the wrapped
 * store, so the view sees the owner's later writes. Every mutator, the indexer's setter included,
 * throws NotSupportedException. The owner must raise its own Version whenever it changes the
 * store; MapProvider does this when it initializes.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace solnerex.core.data.composition
{
    /// A read-only view of a keyed store: it follows the store's changes and its owner's Version.
    public class ReadOnlyVersionedMap<TKey, TValue> : IDictionary<TKey, TValue>, IVersionedModel
    {
        private readonly IDictionary<TKey, TValue> data;
        /// <summary>
        /// Supplies Version only; the view never reads the owner's data, so the owner and the store
        /// must be kept in step by whoever writes them.
        /// </summary>
        private readonly IVersionedModel owner;

        public ReadOnlyVersionedMap(IDictionary<TKey, TValue> data, IVersionedModel owner)
        {
            this.data = data;
            this.owner = owner;
        }

        /// <summary>
        /// Read at each call, so a view compares this number with the one it last saw to know that
        /// the store changed.
        /// </summary>
        public ulong Version { get { return owner.Version; } }

        public int Count { get { return data.Count; } }

        /// <summary>
        /// True whatever the wrapped store says, because this view refuses writes.
        /// </summary>
        public bool IsReadOnly { get { return true; } }

        public TValue this[TKey key]
        {
            get { return data[key]; }
            set { throw readOnly(); }
        }

        /// <summary>
        /// Keys and Values come straight from the wrapped store rather than from this view.
        /// </summary>
        public ICollection<TKey> Keys { get { return data.Keys; } }

        public ICollection<TValue> Values { get { return data.Values; } }

        public bool ContainsKey(TKey key)
        {
            return data.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return data.TryGetValue(key, out value);
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            return data.Contains(item);
        }

        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            data.CopyTo(array, arrayIndex);
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        void IDictionary<TKey, TValue>.Add(TKey key, TValue value) { throw readOnly(); }

        bool IDictionary<TKey, TValue>.Remove(TKey key) { throw readOnly(); }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) { throw readOnly(); }

        void ICollection<KeyValuePair<TKey, TValue>>.Clear() { throw readOnly(); }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) { throw readOnly(); }

        static NotSupportedException readOnly()
        {
            return new NotSupportedException("The map is read-only.");
        }
    }
}
