using phoenix.data.Cards;
using solnerex.core.match;

namespace phoenix
{
    /// What the game's entities are, as cards.
    public static class CardUtil
    {
        /// A card is an entity the client knows the card type of.
        public static bool IsCard(EntityComponent entity)
        {
            return entity != null && entity.Composition != null && entity.Composition.Has<CardTypeData>();
        }
    }
}
