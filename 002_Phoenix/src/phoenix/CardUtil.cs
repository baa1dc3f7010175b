using phoenix.data.Cards;
using phoenix.util;
using solnerex.core.archetypes;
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

        /// The card type of the entity, or null for an entity that is no card.
        public static phoenix.enums.CardTypes? CardType(EntityComponent entity)
        {
            return IsCard(entity) ? entity.Composition.GetOne<CardTypeData>().CardType : null;
        }

        /// An archetype is a card when it has a card type.
        public static bool IsCard(ArchetypeComponent archetype)
        {
            return archetype.IsCard();
        }
    }
}
