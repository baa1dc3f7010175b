/*
 * Logs in, loads the player's collection and the card archetypes, and then checks the collection
 * view. The list CollectionViewProvider builds is read before and after a search query is set on
 * the view's own filter. Next, a card object bound to one owned stack gets a StackPipList whose
 * pips fill an ItemList, and the pips are checked for count and ownership.
 */
using System.Linq;
using deckeditor.data;
using phoenix.cards.renderComponents.stackComponents;
using phoenix.CardView;
using phoenix.data;
using phoenix.DeckEditor.composition.components;
using phoenix.deckEditor;
using Phoenix.Tests.Quests;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.layout.itemlist;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// The card view screen: CollectionViewProvider lists the cards the player owns (and the basic power), sorted and filtered, and a card's
    /// StackPipList gives its list one pip a copy the deck may hold, the owned ones marked.
    public class CollectionViewTests : ServerTest
    {
        [Fact]
        public void TheCollectionShowsTheOwnedCardsSortedAndFilteredWithAnOwnedPipPerCopy()
        {
            var session = Login();
            var collection = Create<Collection>();
            collection.SetSource(new WargCollectionSource(session));
            var archetypes = Create<Archetypes>();
            archetypes.SetSource(new WargArchetypesSource(session, Object.FindObjectOfType<CommandExecutor>(), new PhoenixArchetypes(), null, 2));
            // Waits, with a limit of 5f, for both the archetypes and the collection before the
            // view is created.
            Assert.True(EngineLoop.RunUntil(() => archetypes.Initialized && collection.Initialized, 5f), "the cards did not come");

            var view = Create<CollectionViewProvider>();
            EngineLoop.Frame();
            // Two frames for the view to build, sort and filter its list before it is read.
            EngineLoop.Frame();
            var cards = view.SubscriptionProvider.Data.GetOne<CollectionCards>();
            System.Func<string[]> names = () => cards.GetData().Select(c => c.GetOne<ArchetypeStack>().Archetype.GetAttribute(phoenix.attributes.PhoenixAttributes.Name).Value.ToString()).ToArray();
            Assert.Equal(new[] { "Fire Sigil", "Ember Scout", "Sudden Verdict" }, names()); // the basic power is always there, first
            var scout = cards.Items.Single(s => s.Archetype.GetAttribute(phoenix.attributes.PhoenixAttributes.Name).Value.ToString() == "Ember Scout");
            // The query is set on the view's own filter, and the list read through names is
            // expected to reflect it with no further frame.
            view.SubscriptionProvider.Data.GetOne<TextSearchFilterData>().SearchQuery = "verdict";
            Assert.Equal(new[] { "Sudden Verdict" }, names());

            var pips = Create<ItemList>();
            var card = new GameObject("card");
            // The card is kept inactive while its data and pip list are assigned, and switched on
            // only once both are in place.
            card.SetActive(false);
            card.AddComponent<SubscriptionProvider>().Data = scout.Composition;
            Set(card.AddComponent<StackPipList>(), "itemList", pips);
            card.SetActive(true);
            EngineLoop.Frame();
            EngineLoop.Frame();
            var shown = pips.Data.Cast<StackItemPip.PipData>().ToList();
            // One pip for each copy the default deck limit allows; three of them are marked owned,
            // and none is excess or sellback-locked.
            Assert.Equal(deckbuilder.DeckConstants.Default.MaxCardInstancesDefault, shown.Count);
            Assert.Equal(3, shown.Count(p => p.Owned));
            Assert.DoesNotContain(shown, p => p.Excess || p.SellbackLocked);
        }
    }
}
