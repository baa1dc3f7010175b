using System;
using System.Collections.Generic;

namespace phoenix.util
{
    /// Linq-like helpers the game uses on arrays and sequences.
    public static class SOLNEREXLinq
    {
        /// <summary>
        /// Enumerates at once and runs the action on each item in order.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }

        /// The entries of a dictionary that match, as a new dictionary (null stays null).
        public static IDictionary<TKey, TValue> Where<TKey, TValue>(IDictionary<TKey, TValue> items, Func<KeyValuePair<TKey, TValue>, bool> predicate)
        {
            if (items == null)
            {
                return null;
            }
            // The result uses the default key comparer, not the comparer of the source dictionary.
            var result = new Dictionary<TKey, TValue>();
            foreach (var item in items)
            {
                if (predicate(item))
                {
                    result.Add(item.Key, item.Value);
                }
            }
            return result;
        }
    }
}
