/*
 * Builds a card archetype by wrapping one shared attribute set in a group of read-only data views,
 * each created once in the constructor.
 */
using solnerex.core.archetypes;
using solnerex.core.attributes;
using phoenix.commerce.commands;
using phoenix.data.Cards;

namespace phoenix.data {
    public sealed class PhoenixCardArchetype : PhoenixArchetype {
        public readonly CardStatusData CardStatusData;
        public readonly CardStatsData CardStatsData;
        public readonly CardCostData CardCostData;
        public readonly CardTextLookup CardTextLookup;
        public readonly CardTypeData CardTypeData;
        public readonly CardColorsData CardColorsData;
        public readonly HangerData HangerData;
        public readonly SingleCommerceData CommerceData;

        public PhoenixCardArchetype(ArchetypeID archetypeID, MutableAttributes attributes)
            : base(archetypeID, attributes) {
            CardStatusData = new CardStatusData(attributes);
            CardStatsData = new CardStatsData(attributes);
            CardCostData = new CardCostData(attributes);
            // CardTextLookup takes CardStatusData, so CardStatusData has to be built before this
            // line.
            CardTextLookup = new CardTextLookup(attributes, new NonMatchCardText(attributes), CardStatusData);
            CardTypeData = new CardTypeData(attributes);
            CardColorsData = new CardColorsData(attributes);
            HangerData = new HangerData(attributes);
            // CommerceData takes CardTypeData, which is why it is built after it.
            CommerceData = new SingleCommerceData(archetypeID, CardTypeData, attributes);
        }
    }
}
