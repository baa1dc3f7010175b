/*
 * Builds unit cards from an attribute set the way the match composes them: the archetype's
 * composition plus health, strength and armour data. The tests check that PhoenixCardComparer
 * sorts by the rule it is given, and that a PhoenixCard cannot be built from the archetype's
 * composition alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.util;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using Xunit;

namespace Phoenix.Tests.Match
{
    public class PhoenixCardTests : TestEngine
    {
        public PhoenixCardTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
        }

        /// A unit as the match shows it: its card archetype's data with its stats.
        static PhoenixCard unit(int cost, int strength, int health)
        {
            // Only card type, cost, strength and health are set; no Armor attribute is given.
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[]
            {
                new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, CardTypes.Unit, CardTypes.Unit, null),
                new ReadOnlyAttribute<int?>(PhoenixAttributes.Cost.Key, cost, cost, null),
                new ReadOnlyAttribute<int?>(PhoenixAttributes.Strength.Key, strength, strength, null),
                new ReadOnlyAttribute<int?>(PhoenixAttributes.Health.Key, health, health, null),
            });
            DataComposition composition = PhoenixArchetypes.CreateArchetype(new ArchetypeID(Guid.NewGuid()), attributes).Composition;
            // Key 0 with null values, passed as the bonus for both health and strength.
            var noBonus = new ReadOnlyAttribute<int?>(0, null, null, null);
            composition.Add(new HealthData(attributes.GetAttribute(PhoenixAttributes.Health), noBonus));
            composition.Add(new StrengthData(attributes.GetAttribute(PhoenixAttributes.Strength), noBonus));
            composition.Add(new ArmorData(attributes.GetAttribute(PhoenixAttributes.Armor)));
            return new PhoenixCard(composition);
        }

        [Fact]
        public void TheComparerOrdersCardsByItsRuleCheapestFirstThenStrongest()
        {
            // The cards are given as cost/strength/health.
            var cards = new List<PhoenixCard> { unit(3, 1, 4), unit(1, 1, 1), unit(3, 5, 2), unit(2, 2, 2) };

            // Sorting is by cost ascending, with ties broken by strength descending. So 1/1/1 and
            // 2/2/2 come first, then the two cost-3 cards with strength 5 ahead of strength 1.
            cards.Sort(new PhoenixCardComparer((a, b) =>
            {
                int byCost = a.CardCostData.Cost.CompareTo(b.CardCostData.Cost);
                // The operands are swapped (b before a) so that higher strength sorts earlier.
                return byCost != 0 ? byCost : b.StrengthData.Strength.Value.CompareTo(a.StrengthData.Strength.Value);
            }));

            Assert.Equal(new[] { "1/1/1", "2/2/2", "3/5/2", "3/1/4" }, cards.Select(c => c.CardCostData.Cost + "/" + c.StrengthData.Strength + "/" + c.HealthData.Health));
            // No in-play data is added by unit(), so none of the cards has any.
            Assert.All(cards, c => Assert.Null(c.EntityInPlayData));
        }

        [Fact]
        public void ACompositionWithoutACardsDataIsRefused()
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, CardTypes.Unit, CardTypes.Unit, null) });
            DataComposition archetypeOnly = PhoenixArchetypes.CreateArchetype(new ArchetypeID(Guid.NewGuid()), attributes).Composition;

            // This composition lacks the health, strength and armour data that unit() adds, and
            // the constructor throws on it.
            Assert.ThrowsAny<Exception>(() => new PhoenixCard(archetypeOnly));
        }
    }
}
