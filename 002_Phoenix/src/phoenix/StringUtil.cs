/*
 * Case-sensitive check that a string contains every search term.
 */
using System;
using System.Collections.Generic;
namespace phoenix
{
    public static class StringUtil
    {
        public static bool MatchesSearch(string item, IEnumerable<string> search)
        {
            // A null or empty item never matches, even with no terms; a non-empty item with no
            // terms matches.
            if (string.IsNullOrEmpty(item))
            {
                return false;
            }

            bool match = true;
            foreach (string f in search)
            {
                if (!item.Contains(f))
                {
                    match = false;
                    break;
                }
            }

            return match;
        }
    }
}
