/*
 * Wraps a Dictionary and raises Version after each write: the indexer setter, Add and Set always,
 * and Remove or Clear only when something was removed. Reads pass straight through to the inner
 * dictionary. The public Values property returns a new List so callers can index it, while the
 * IDictionary Values property returns the dictionary's own collection.
 */
using System.Collections;
using System.Collections.Generic;

namespace solnerex.core.data.composition
{
    /// A dictionary that raises its Version with each change.
    public class VersionedMap<TKey, TValue> : IDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> data = new Dictionary<TKey, TValue>();

        public VersionedMap()
        {
        }

        /// A map holding the given entries (their setting is its first change).
        public VersionedMap(IDictionary<TKey, TValue> entries)
        {
            // Going through Set means a map built from entries starts at Version 1, while an empty
            // one starts at 0.
            Set(entries);
        }

        public ulong Version { get; private set; }

        public TValue this[TKey key]
        {
            get { return data[key]; }
            set
            {
                // Raises Version even when the key already held an equal value.
                data[key] = value;
                Version++;
            }
        }

        public int Count
        {
            get { return data.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool ContainsKey(TKey key)
        {
            return data.ContainsKey(key);
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            return data.TryGetValue(key, out value);
        }

        public ICollection<TKey> Keys
        {
            get { return data.Keys; }
        }

        /// The values, in the map's order, as a list that can be indexed.
        public IList<TValue> Values
        {
            // Built at each read, so later writes to the map do not show in it and editing it does
            // not change the map.
            get { return new List<TValue>(data.Values); }
        }

        ICollection<TValue> IDictionary<TKey, TValue>.Values
        {
            get { return data.Values; }
        }

        public void Add(TKey key, TValue value)
        {
            // Dictionary.Add throws ArgumentException on a duplicate key before Version++ runs, so
            // a failed add leaves Version as it was.
            data.Add(key, value);
            Version++;
        }

        public bool Remove(TKey key)
        {
            if (!data.Remove(key)) return false;
            Version++;
            return true;
        }

        /// Replaces all entries with the given ones.
        public void Set(IDictionary<TKey, TValue> entries)
        {
            data.Clear();
            foreach (var entry in entries) data[entry.Key] = entry.Value;
            // One bump for the whole replacement: a map at Version 3 set with two entries ends at
            // Version 4, not 5 or 6.
            Version++;
        }

        public void Clear()
        {
            // Clearing an empty map leaves Version unchanged.
            if (data.Count == 0) return;
            data.Clear();
            Version++;
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            // Forwards to Add, so the duplicate-key rule and the single bump are the same as for a
            // key and value passed apart.
            Add(item.Key, item.Value);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            // The cast reaches the Dictionary's pair Contains, which needs the key present and its
            // value equal under the default comparer of TValue.
            return ((ICollection<KeyValuePair<TKey, TValue>>)data).Contains(item);
        }

        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int index)
        {
            ((ICollection<KeyValuePair<TKey, TValue>>)data).CopyTo(array, index);
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            // The pair is removed only when the stored value matches too; Version rises only then.
            if (!((ICollection<KeyValuePair<TKey, TValue>>)data).Remove(item)) return false;
            Version++;
            return true;
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            // Changing the map while enumerating makes the next step throw
            // InvalidOperationException.
            return data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
