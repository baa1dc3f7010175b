/*
 * Exposes a card's strength, health and armor attributes, which are fetched once at construction
 * and read on every access. It also gives each attribute's colouring state through
 * AttributeColorer. Version sums the three attributes' versions, so a version change on any one of
 * them changes the total.
 */
using solnerex.core.attributes;
using solnerex.core.data.composition;
using phoenix.attributes;

namespace phoenix.data.Cards
{
    /// A card's strength, health and armor, and how the match has changed them.
    public sealed class CardStatsData : DataComponent, IVersionedModel
    {
        readonly IAttribute<int?> strength;
        readonly IAttribute<int?> health;
        readonly IAttribute<int?> armor;

        public CardStatsData(IHasAttributes attributes)
        {
            strength = attributes.GetAttribute(PhoenixAttributes.Strength);
            health = attributes.GetAttribute(PhoenixAttributes.Health);
            armor = attributes.GetAttribute(PhoenixAttributes.Armor);
        }

        public int? Strength { get { return strength.Value; } }

        public int? Health { get { return health.Value; } }

        /// <summary>
        /// When there is no original value, the current value is used instead: OriginalValue null
        /// with Value 3 gives 3.
        /// </summary>
        public int? MaxHealth { get { return health.OriginalValue ?? health.Value; } }

        public int? Armor { get { return armor.Value; } }

        /// <summary>
        /// A missing modifier counts as 0, so only a positive one (say +2) gives true; 0 or a
        /// negative modifier gives false.
        /// </summary>
        public bool HasHealthBonus { get { return (health.ModValue ?? 0) > 0; } }

        public AttributeColorer.State HealthModifiedState { get { return AttributeColorer.GetState(health); } }

        public AttributeColorer.State StrengthModifiedState { get { return AttributeColorer.GetState(strength); } }

        public ulong Version { get { return strength.Version + health.Version + armor.Version; } }
    }
}
