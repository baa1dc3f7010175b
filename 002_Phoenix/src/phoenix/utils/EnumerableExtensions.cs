using System;
using System.Collections.Generic;

namespace phoenix.Utils
{
    /// Sequence helpers of the game.
    public static class EnumerableExtensions
    {
        /// The index of the first item that matches, or -1.
        public static int FirstIndexOf<T>(this IEnumerable<T> items, Func<T, bool> predicate)
        {
            int index = 0;
            // Indexes count from zero in enumeration order. Items after the first match are never
            // enumerated.
            foreach (T item in items)
            {
                if (predicate(item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }
    }
}
