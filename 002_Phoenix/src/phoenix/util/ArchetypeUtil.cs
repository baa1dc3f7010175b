using solnerex.core.archetypes;
using phoenix.attributes;
using phoenix.data.Cards;
using phoenix.enums;

namespace phoenix.util
{
    /// What an archetype is, from its data.
    public static class ArchetypeUtil
    {
        /// Whether the archetype is a card: it has a card type.
        public static bool IsCard(this ArchetypeComponent archetype)
        {
            var type = archetype.TryGetOne<CardTypeData>();
            // False when there is no CardTypeData, when no card type is set, or when the type is
            // CardTypes.Invalid.
            return type != null && type.CardType.HasValue && type.CardType.Value != CardTypes.Invalid;
        }

        /// Whether the archetype is hidden from the players (its Hidden attribute is set).
        public static bool IsHidden(ArchetypeComponent archetype)
        {
            // Only a Value of true counts as hidden.
            return archetype.GetAttribute(PhoenixAttributes.Hidden).Value == true;
        }
    }
}
