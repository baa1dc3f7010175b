using System;
using System.Linq;
using solnerex.core.account;
using solnerex.core.attributes;

namespace phoenix.match
{
    /// Helpers shared by the match and deck code.
    public static class Utils
    {
        /// The attribute of that definition held by a deck, archetype or entity (an empty one when it holds none).
        public static ReadOnlyAttribute<T> GetAttribute<T>(ReadOnlyAttributes attributes, AttributeDefinition<T> definition)
        {
            return attributes.GetAttribute(definition);
        }

        /// The game's two players with the local one first (the server's order when only observing).
        public static AccountID[] SortPlayerIDs(AccountID[] playerIDs, AccountID self)
        {
            // Exactly two IDs are required; null or any other count throws before any sorting.
            if (playerIDs == null || playerIDs.Length != 2)
            {
                throw new ArgumentException("Expecting 2 players.");
            }
            // When self is one of the two, self comes first and the other ID second; otherwise a
            // copy in the given order is returned.
            return playerIDs.Contains(self) ? new[] { self, playerIDs.First(id => id != self) } : playerIDs.ToArray();
        }
    }
}
