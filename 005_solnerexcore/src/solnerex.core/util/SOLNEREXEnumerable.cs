using System.Collections.Generic;

namespace solnerex.core.util
{
    /// Small helpers for sequences.
    public static class SOLNEREXEnumerable
    {
        /// A sequence of the one item.
        public static IEnumerable<T> Only<T>(this T item)
        {
            yield return item;
        }
    }
}
