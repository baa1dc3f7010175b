/*
 * Joins any sequence's items into one string through an extension method; null items become empty
 * text, so [null, 3] gives ", 3".
 */
using System.Collections.Generic;
using System.Linq;

namespace solnerex.core.util
{
    public static class StringUtil
    {
        /// The items' texts, joined by the separator.
        public static string JoinString<T>(this IEnumerable<T> items, string separator = ", ")
        {
            return string.Join(separator, items.Select(item => item == null ? string.Empty : item.ToString()));
        }
    }
}
