using System;
using System.Collections.Generic;

namespace phoenix.util
{
    /// Linq-like helpers the game uses on arrays and sequences.
    public static class SOLNEREXLinq
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
            {
                action(item);
            }
        }
    }
}
