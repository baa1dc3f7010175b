using System.Collections.Generic;
using solnerex.core.match;

namespace phoenix.match.messages
{
    /// The match messages the client sends during a game's selections.
    public static class Outgoing
    {
        /// Takes back every combat choice of the game's current offer.
        public static object BacktrackCombatSelection(GameID gameID)
        {
            return new Dictionary<string, object>
            {
                { "name", "BacktrackCombatSelection" },
                { "value", new Dictionary<string, object> { { "gameID", gameID } } }
            };
        }
    }
}
