using System.Collections.Generic;

namespace solnerex.core.util
{
    /// Small list helpers that spare the allocations of LINQ.
    public static class ListUtil
    {
        /// Whether the list (an array may be null: then it holds nothing) holds the value, as the comparer tells values apart.
        public static bool ArrayContains<T>(this IList<T> list, T value, IEqualityComparer<T> comparer)
        {
            if (list == null) return false;
            for (var i = 0; i < list.Count; i++)
            {
                if (comparer.Equals(list[i], value)) return true;
            }
            return false;
        }

        /// Puts the list's items in a random order (Fisher-Yates).
        public static void Shuffle<T>(IList<T> list)
        {
            for (var i = list.Count - 1; i > 0; i--)
            {
                var j = UnityEngine.Random.Range(0, i + 1);
                var item = list[i];
                list[i] = list[j];
                list[j] = item;
            }
        }

        /// Whether the collection holds nothing.
        public static bool IsEmpty<T>(this ICollection<T> collection)
        {
            return collection.Count == 0;
        }
    }
}
