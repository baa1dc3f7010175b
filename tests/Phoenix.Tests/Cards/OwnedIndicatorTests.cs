/*
 * Loads the collection and the archetypes, then builds a deck as ArchetypeStacks with counts for
 * three cards. Each stack gets a view whose MoreItemsThanOwnedIndicator toggles a child flag
 * object, and that flag's activeSelf is the result. A count above the owned copies turns the flag
 * on, while an equal count leaves it off. Lowering the deck's count afterwards turns the flag off
 * on the next frame, so the indicator follows changes to the stack.
 */
using System.Linq;
using phoenix.cards.renderComponents;
using phoenix.data;
using phoenix.deckEditor;
using Phoenix.Tests.Quests;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commands;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// A deck's stacks against the player's collection: MoreItemsThanOwnedIndicator flags a stack the deck holds more
    /// copies of than the player owns, and never the basic power.
    public class OwnedIndicatorTests : ServerTest
    {
        [Fact]
        public void AStackWithMoreCopiesThanOwnedIsFlaggedButNotTheBasicPower()
        {
            var session = Login();
            var collection = Create<Collection>();
            collection.SetSource(new WargCollectionSource(session));
            var archetypes = Create<Archetypes>();
            archetypes.SetSource(new WargArchetypesSource(session, Object.FindObjectOfType<CommandExecutor>(), new PhoenixArchetypes(), null, 2));
            Assert.True(EngineLoop.RunUntil(() => archetypes.Initialized && collection.Initialized, 5f), "the cards did not come");

            // Source Deck marks these stacks as the deck's, to be compared with the owned copies.
            var deck = new ArchetypeStacks(ArchetypeSourceData.Sources.Deck);
            // 4 against 3 owned is over by one, so this stack is flagged.
            deck.AddToCount(new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01"), 4); // Ember Scout: 3 owned
            // 3 against 3 is not more than owned, so no flag.
            deck.AddToCount(new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02"), 3); // Sudden Verdict: 3 owned
            // Five against none owned would be over, yet the flag stays off: this is the
            // basic-power case the test name excludes.
            deck.AddToCount(new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03"), 5); // Fire Sigil: none owned
            var flags = deck.Stacks.ToDictionary(s => s.Archetype.GetAttribute(phoenix.attributes.PhoenixAttributes.Name).Value.ToString(), s =>
            {
                var card = new GameObject("card");
                card.SetActive(false);
                card.AddComponent<SubscriptionProvider>().Data = s.Composition;
                var flag = new GameObject("flag");
                flag.transform.SetParent(card.transform);
                // The child object is handed to the indicator's private indicator field, which it
                // shows or hides.
                Set(card.AddComponent<MoreItemsThanOwnedIndicator>(), "indicator", flag);
                card.SetActive(true);
                return flag;
            });
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(flags["Ember Scout"].activeSelf);
            Assert.False(flags["Sudden Verdict"].activeSelf);
            Assert.False(flags["Fire Sigil"].activeSelf);

            // Ember Scout drops from 4 to 3, equal to the owned copies, so its flag goes off.
            deck.AddToCount(new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01"), -1);
            EngineLoop.Frame();
            Assert.False(flags["Ember Scout"].activeSelf);
        }
    }
}
