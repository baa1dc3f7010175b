/*
 * Produces a clone name that is not in the given set and adds the source name to the caller's set,
 * so the source is never returned. A name already ending in a parenthesized number keeps its base
 * and counts upward from that number; any other name starts at "(2)". "Red" with {"Red", "Red
 * (2)"} yields "Red (3)".
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace deckbuilder
{
    public static class DeckNameUtil
    {
        public static string CloneName(string name, HashSet<string> allDeckNames)
        {
            if (!allDeckNames.Contains(name))
            {
                allDeckNames.Add(name);
            }

            string candidateName = null;

            Regex regex = new Regex(@"(.*)\(([0-9]+)\)");
            if (regex.IsMatch(name))
            {
                candidateName = name;
            }
            else
            {
                candidateName = string.Format("{0} {1}", name.TrimEnd(), "(2)");
            }

            Match match = regex.Match(candidateName);
            string baseName = match.Groups[1].Value;
            int i = int.Parse(match.Groups[2].Value);

            while (allDeckNames.Contains(candidateName))
            {
                i++;
                candidateName = string.Format("{0} ({1})", baseName.TrimEnd(), i);
            }
            return candidateName;
        }
    }
}
