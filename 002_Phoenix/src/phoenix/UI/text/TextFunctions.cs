using System;
using System.Collections;
using solnerex.core.ui.text.parsing;

namespace phoenix.ui.text
{
    /// The member functions that card texts may call on values.
    public static class TextFunctions
    {
        /// list.Contains(item): whether the list holds the item, or a value of the item's name (keywords, statuses...).
        public static object Contains(object[] arguments)
        {
            var list = arguments[0] as IEnumerable;
            // A string is enumerable as characters, so it is refused rather than searched letter
            // by letter.
            if (list == null || list is string) return false;
            var name = DynamicTextParser.Format(arguments[1]);
            foreach (var item in list)
            {
                // Equality is tried first, then the formatted text ignoring case. For example,
                // "Flying" matches "flying".
                if (Equals(item, arguments[1]) || string.Equals(DynamicTextParser.Format(item), name, StringComparison.OrdinalIgnoreCase)) return true;
            }
            return false;
        }
    }
}
