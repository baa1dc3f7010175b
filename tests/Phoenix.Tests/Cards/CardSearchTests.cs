/*
 * Logs in, waits for the server's card archetypes and keeps those that have a card type. It then
 * checks, query by query, which card names a TextSearchFilterData matches, comparing each result
 * as a sorted list of names.
 */
using System.Linq;
using deckeditor.data;
using phoenix.data;
using Phoenix.Tests.Quests;
using solnerex.core.archetypes;
using solnerex.core.commands;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// Searching the cards the server defines by text (the deck editor's TextSearchFilterData over PhoenixArchetypeSearch):
    /// by name, rarity, colour, keyword and rules text; every word of the search must match.
    public class CardSearchTests : ServerTest
    {
        [Fact]
        public void ACardIsFoundByItsNameRarityColourKeywordOrTextAndAllWordsMustMatch()
        {
            var session = Login();
            var archetypes = Create<Archetypes>();
            archetypes.SetSource(new WargArchetypesSource(session, Object.FindObjectOfType<CommandExecutor>(), new PhoenixArchetypes(), null, 2));
            Assert.True(EngineLoop.RunUntil(() => archetypes.Initialized, 5f), "the cards did not come");
            // Only archetypes with a card type count as cards; any other archetypes the server
            // defines are left out of every search.
            var cards = archetypes.All.Values.OfType<PhoenixCardArchetype>().Where(c => c.CardTypeData.CardType.HasValue).ToList();
            var search = new TextSearchFilterData();
            // Sets the query and returns the names of the matching cards in alphabetical order, so
            // the expected arrays do not depend on archetype order.
            System.Func<string, string[]> found = query =>
            {
                search.SearchQuery = query;
                return cards.Where(search.Matches).Select(c => c.GetAttribute(phoenix.attributes.PhoenixAttributes.Name).Value.ToString()).OrderBy(n => n).ToArray();
            };

            Assert.Equal(new[] { "Ember Scout" }, found("scout"));
            Assert.Equal(new[] { "Sudden Verdict" }, found("rare"));
            // "fire" matches three cards that share the colour, whatever their names.
            Assert.Equal(new[] { "Ash Wolf", "Ember Scout", "Fire Sigil" }, found("fire"));
            Assert.Equal(new[] { "Ember Scout" }, found("flying"));
            Assert.Equal(new[] { "Sudden Verdict" }, found("kill"));
            // "fire" and "kill" each match on their own, but no card matches both words, so the
            // result is empty.
            Assert.Empty(found("fire kill"));
        }
    }
}
