/*
 * Loads the player's collection and the archetypes, then creates LocalCollectionViewState and
 * CollectionViewProvider. Each card the provider lists gets a view whose StackNewFlagRenderer
 * drives its Animator's isNew flag. Owned cards not yet seen start flagged, and Fire Sigil starts
 * unflagged. Zooming one card records it as seen, which clears that card's flag and leaves the
 * others as they were.
 */
using System.Linq;
using phoenix;
using phoenix.CardView;
using phoenix.data;
using phoenix.deckEditor;
using phoenix.DeckEditor.composition.components;
using Phoenix.Tests.Quests;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commands;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// The collection's "new" flags: StackNewFlagRenderer flags a card of the collection the player owns more copies of than
    /// LocalCollectionViewState says were seen (never the basic power), until the player zooms it.
    public class NewFlagTests : ServerTest
    {
        [Fact]
        public void AnOwnedCardNotSeenYetIsFlaggedNewUntilZoomed()
        {
            var session = Login();
            var collection = Create<Collection>();
            collection.SetSource(new WargCollectionSource(session));
            var archetypes = Create<Archetypes>();
            archetypes.SetSource(new WargArchetypesSource(session, Object.FindObjectOfType<CommandExecutor>(), new PhoenixArchetypes(), null, 2));
            Assert.True(EngineLoop.RunUntil(() => archetypes.Initialized && collection.Initialized, 5f), "the cards did not come");
            var seen = Create<LocalCollectionViewState>();
            var view = Create<CollectionViewProvider>();
            EngineLoop.Frame();
            // Two frames for the view provider to publish its CollectionCards.
            EngineLoop.Frame();

            // Keyed by card name, so two listed stacks with the same name would make ToDictionary
            // throw.
            var flags = view.SubscriptionProvider.Data.GetOne<CollectionCards>().Items.ToDictionary(
                s => s.Archetype.GetAttribute(phoenix.attributes.PhoenixAttributes.Name).Value.ToString(), s =>
            {
                var card = new GameObject("card");
                // Inactive until the renderer is added, so it starts with its data and animator
                // present.
                card.SetActive(false);
                card.AddComponent<SubscriptionProvider>().Data = s.Composition;
                var animator = card.AddComponent<Animator>();
                card.AddComponent<StackNewFlagRenderer>();
                card.SetActive(true);
                return animator;
            });
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(flags["Ember Scout"].GetBool("isNew"));
            Assert.True(flags["Sudden Verdict"].GetBool("isNew"));
            Assert.False(flags["Fire Sigil"].GetBool("isNew"));

            // The zoomed ID is Ember Scout's, as the assertions after it show.
            seen.Event_OnPlayerZoomsCollectionCard(new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01"));
            EngineLoop.Frame();
            Assert.False(flags["Ember Scout"].GetBool("isNew"));
            Assert.True(flags["Sudden Verdict"].GetBool("isNew"));
        }
    }
}
