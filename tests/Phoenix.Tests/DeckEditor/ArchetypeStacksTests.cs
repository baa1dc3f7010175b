/*
 * Checks how ArchetypeStacks keeps per-archetype card counts for a deck: adding and removing
 * copies, replacing all counts and clearing them. The constructor registers two archetypes, built
 * by card with only a card type attribute, so that each counted ID can be resolved to its
 * archetype in Stacks.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.deckEditor;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using Xunit;

namespace Phoenix.Tests.DeckEditor
{
    public class ArchetypeStacksTests : TestEngine
    {
        static readonly ArchetypeID Scout = new ArchetypeID("8c0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01");
        static readonly ArchetypeID Sigil = new ArchetypeID("8c0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02");

        public ArchetypeStacksTests()
        {
            Create<Archetypes>().Set(new[] { card(Scout, CardTypes.Unit), card(Sigil, CardTypes.Power) });
        }

        static ArchetypeComponent card(ArchetypeID id, CardTypes type)
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, type, type, null) });
            return PhoenixArchetypes.CreateArchetype(id, attributes);
        }

        [Fact]
        public void CountsAddUpAndACardLeavesTheDeckAtZero()
        {
            var deck = new ArchetypeStacks(ArchetypeSourceData.Sources.Deck);
            var version = deck.CountsVersion;
            // Adding 2 Scouts and 3 Sigils gives a total of 5 in two stacks, and the counts
            // version moves on from the value read before.
            deck.AddToCount(Scout, 2);
            deck.AddToCount(Sigil, 3);
            Assert.NotEqual(version, deck.CountsVersion);
            Assert.Equal(5, deck.TotalCardCount);
            Assert.Equal(2, deck.Stacks.Count());

            // Taking Scout from 2 to 0 removes both its count entry and its stack, leaving only
            // the 3 Sigils.
            deck.AddToCount(Scout, -2);
            Assert.False(deck.Counts.ContainsKey(Scout));
            Assert.Equal(3, deck.TotalCardCount);
            Assert.Equal(Sigil, deck.Stacks.Single().Archetype.ArchetypeID);
        }

        [Fact]
        public void SettingAllCountsReplacesTheDeckAndClearEmptiesIt()
        {
            var deck = new ArchetypeStacks(ArchetypeSourceData.Sources.Deck);
            deck.AddToCount(Scout, 1);
            // SetAllCounts replaces rather than merges: the Scout added before is dropped and only
            // the 4 Sigils remain.
            deck.SetAllCounts(new Dictionary<ArchetypeID, int> { { Sigil, 4 } });
            Assert.Equal(4, deck.TotalCardCount);
            Assert.False(deck.Counts.ContainsKey(Scout));
            deck.Clear();
            Assert.Equal(0, deck.TotalCardCount);
            Assert.Empty(deck.Stacks);
        }
    }
}
