using System.Collections;
using System.Collections.Generic;

namespace solnerex.core.data.composition
{
    /// A dictionary that raises its Version with each change.
    public class VersionedMap<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, TValue> data = new Dictionary<TKey, TValue>();

        public ulong Version { get; private set; }

        public TValue this[TKey key]
        {
            get { return data[key]; }
            set
            {
                data[key] = value;
                Version++;
            }
        }

        public int Count
        {
            get { return data.Count; }
        }

        public bool ContainsKey(TKey key)
        {
            return data.ContainsKey(key);
        }

        public ICollection<TValue> Values
        {
            get { return data.Values; }
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return data.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
