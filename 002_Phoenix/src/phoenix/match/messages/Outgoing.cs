using System.Collections.Generic;
using solnerex.core.match;

namespace phoenix.match.messages
{
    /// The match messages the client sends during a game's selections.
    public static class Outgoing
    {
        /// Declares the attacker's target (a player or a unit) during the player's main phase.
        public static object DeclareAttacker(GameID gameID, EntityID attacker, EntityID target)
        {
            return combat("DeclareAttacker", gameID, attacker, target);
        }

        /// Declares the attacker the defender blocks.
        public static object DeclareDefender(GameID gameID, EntityID defender, EntityID attacker)
        {
            return combat("DeclareDefender", gameID, defender, attacker);
        }

        /// Takes back the attacker's declaration.
        public static object ClearAttacker(GameID gameID, EntityID attacker)
        {
            return combat("ClearAttacker", gameID, attacker, null);
        }

        /// Takes back the defender's declaration.
        public static object ClearDefender(GameID gameID, EntityID defender)
        {
            return combat("ClearDefender", gameID, defender, null);
        }

        private static object combat(string name, GameID gameID, EntityID source, EntityID target)
        {
            var value = new Dictionary<string, object> { { "gameID", gameID }, { "sourceID", source } };
            if (target != null)
            {
                value.Add("targetID", target);
            }
            return new Dictionary<string, object> { { "name", name }, { "value", value } };
        }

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
