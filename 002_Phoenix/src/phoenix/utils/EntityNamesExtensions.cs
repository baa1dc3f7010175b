/*
 * Maps each EntityNames value onto the matching entity in the current match's AnimationEntities,
 * with Player1 and Player2 values reading that player's own set of zones.
 */
using phoenix.data;
using solnerex.core.match;

namespace phoenix.utils
{
    public static class EntityNamesExtensions
    {
        /// The entity of the current match the name stands for, or null while the match has none of it.
        public static EntityComponent ToEntity(this EntityNames name)
        {
            var entities = CurrentMatch.Find().AnimationEntities;
            // No animation entities yet means no entity for any name.
            if (entities == null)
            {
                return null;
            }
            switch (name)
            {
                case EntityNames.Playmat: return entities.Playmat;
                case EntityNames.Stack: return entities.Stack;
                case EntityNames.Player1: return entities.Player1.Player;
                case EntityNames.Player1Deck: return entities.Player1.Deck;
                case EntityNames.Player1Discard: return entities.Player1.Discard;
                case EntityNames.Player1Hand: return entities.Player1.Hand;
                case EntityNames.Player1Field: return entities.Player1.Field;
                case EntityNames.Player1ManaPile: return entities.Player1.ManaPile;
                case EntityNames.Player2: return entities.Player2.Player;
                case EntityNames.Player2Deck: return entities.Player2.Deck;
                case EntityNames.Player2Discard: return entities.Player2.Discard;
                case EntityNames.Player2Hand: return entities.Player2.Hand;
                case EntityNames.Player2Field: return entities.Player2.Field;
                // The default branch answers Player2ManaPile and also any value outside the named
                // cases.
                default: return entities.Player2.ManaPile;
            }
        }
    }
}
