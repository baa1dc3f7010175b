using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using phoenix.attributes;
using phoenix.commerce.commands;
using phoenix.data.Cards;
using phoenix.data.common;
using phoenix.enums;
using phoenix.advancedCampaign.data;

namespace phoenix.data
{
    public sealed class PhoenixArchetypes : IArchetypeFactory
    {
        public ArchetypeComponent Create(ArchetypeID archetypeID, MutableAttributes attributes)
        {
            return CreateArchetype(archetypeID, attributes);
        }

        /// <summary>
        /// Builds an archetype from its attributes. It picks a card archetype when the CardType
        /// attribute has a value and a plain archetype otherwise. Each path gathers the archetype
        /// and its data parts into a DataComposition, and product and campaign data are appended
        /// when present. The interface Create forwards to this static method, and only the
        /// archetype is returned.
        /// </summary>
        public static ArchetypeComponent CreateArchetype(ArchetypeID archetypeID, MutableAttributes attributes)
        {
            PhoenixArchetype result;
            DataComposition composition;

            var maybeType = attributes.GetAttribute(PhoenixAttributes.CardType);
            // For example, a card archetype gets thirteen entries: the archetype, the five base
            // parts it shares with plain archetypes and the card-specific parts. A missing card
            // type gives the five-entry base.
            if(maybeType.Value != null)
            {
                var cardArchetype = new PhoenixCardArchetype(archetypeID, attributes);
                // The constructor argument 16 exceeds the thirteen entries here plus the two
                // optional parts added below.
                composition = new DataComposition(16)
                {
                    cardArchetype
                ,   cardArchetype.NameData
                ,   cardArchetype.ImageData
                ,   cardArchetype.DescriptionFromAttribute
                ,   cardArchetype.SelectableData

                ,   cardArchetype.CardStatusData
                ,   cardArchetype.CardStatsData
                ,   cardArchetype.CardCostData
                ,   cardArchetype.CardTextLookup
                ,   cardArchetype.CardTypeData

                ,   cardArchetype.CardColorsData
                ,   cardArchetype.HangerData
                ,   cardArchetype.CommerceData
                };
                result = cardArchetype;
            }
            else
            {
                result = new PhoenixArchetype(archetypeID, attributes);
                // The argument 8 likewise exceeds the five entries plus the two optional parts.
                composition = new DataComposition(8)
                {
                    result
                ,   result.NameData
                ,   result.ImageData
                ,   result.DescriptionFromAttribute
                ,   result.SelectableData
                };
            }

            // Both kinds of archetype share this step, so a card archetype can carry product and
            // campaign data as well.
            if (result.ProductData != null)
            {
                // ProductData is cast to the concrete ProductData type before it is added.
                composition.Add(((ProductData)result.ProductData));
            }

            if (result.CampaignData != null)
            {
                composition.Add(result.CampaignData);
            }

            // The caller receives only the archetype, not the composition.
            return result;
        }
    }
}
