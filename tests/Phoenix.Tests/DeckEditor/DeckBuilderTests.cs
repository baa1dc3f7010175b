using System.Collections.Generic;
using System.Linq;
using phoenix;
using phoenix.attributes;
using phoenix.data;
using phoenix.data.deck;
using phoenix.data.events;
using phoenix.DeckEditor.composition;
using phoenix.DeckEditor.exitFlow;
using phoenix.deckEditor;
using phoenix.enums;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.deck;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.DeckEditor
{
    /// The deck builder scene as the game opens it: the collection's cards, a deck being edited, the tiles' buttons and the save.
    public class DeckBuilderTests : TestEngine
    {
        static readonly ArchetypeID Scout = new ArchetypeID("9d0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01");
        static readonly ArchetypeID Sigil = new ArchetypeID("9d0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02");
        static readonly DeckID Embers = new DeckID("3f0e8a4c-5d21-4c6b-8a7e-0000000000e1");
        static readonly ArchetypeID Totem = new ArchetypeID("9d0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03");

        readonly AsyncWargSession warg = new AsyncWargSession();
        readonly Decks decks;
        DeckEditScene scene;

        public DeckBuilderTests()
        {
            var session = Create<SessionProvider>();
            session.Initialize(warg);
            session.gameObject.AddComponent<SessionOptions>();
            Create<Archetypes>().Set(new[] { card(Scout, CardTypes.Unit), card(Sigil, CardTypes.Power), card(Totem, CardTypes.DeckImage) });
            var collection = Create<Collection>();
            collection.SetSource(new WargCollectionSource(session));
            warg.Receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[{\"archetypeID\":\"" + Scout + "\",\"tradable\":0,\"nontradable\":4},"
                + "{\"archetypeID\":\"" + Sigil + "\",\"tradable\":0,\"nontradable\":20},"
                + "{\"archetypeID\":\"" + Totem + "\",\"tradable\":0,\"nontradable\":1}]}");
            decks = Create<Decks>();
            decks.SetSource(new WargDecksSource(session, new PhoenixDecks(), null));
            warg.Receive("{\"type\":\"DeckList\",\"decks\":[{\"deckID\":\"" + Embers + "\",\"name\":\"Embers\",\"attributes\":[],\"piles\":{\"GeneralPile\":[\"" + Scout + "\"]}}]}");
            Create<DeckLastEditedTimes>();
            Create<GameModeProvider>();
            EngineLoop.Frame();
            string json;
            while (warg.TryTakeOutgoing(out json)) { }
            open(null);
        }

        /// Opens the deck builder on that deck (a new one when null), as the deck select screen does.
        void open(DeckComponent deck)
        {
            var provider = Object.FindObjectOfType<EditDeckProvider>() ?? Create<EditDeckProvider>();
            provider.Config = new DeckBuilderConfig(DeckBuilderConfig.Mode.Collection, deck);
            var sceneObject = new GameObject("DeckEditScene");
            sceneObject.AddComponent<SubscriptionProvider>();
            scene = sceneObject.AddComponent<DeckEditScene>();
        }

        static ArchetypeComponent card(ArchetypeID id, CardTypes type)
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, type, type, null) });
            return PhoenixArchetypes.CreateArchetype(id, attributes);
        }

        int inDeck(ArchetypeID id)
        {
            int count;
            return scene.Model.Deck.CardCounts.TryGetValue(id, out count) ? count : 0;
        }

        [Fact]
        public void TheTilesMinusTakesOneCopyOutOfTheDeck()
        {
            scene.Model.MoveToDeck(Scout);
            scene.Model.MoveToDeck(Scout);
            Assert.Equal(2, inDeck(Scout));

            var stack = scene.Model.Deck.Items.Single(s => s.HasArchetype(Scout));
            var tile = new GameObject("tile");
            tile.AddComponent<SubscriptionProvider>().Data = new solnerex.core.data.composition.DataComposition(stack);
            var minus = tile.AddComponent<phoenix.DeckEditor.render.SubtractFromStack>();
            EngineLoop.Frame();

            minus.SubtractOne();
            Assert.Equal(1, inDeck(Scout));
            Assert.True(scene.Model.Composition.GetOne<deckeditor.data.DeckSave>().UnsavedChanges);
        }

        [Fact]
        public void TheTilesPlusAddsACopyFromTheCollectionUntilNoneRemain()
        {
            scene.Model.MoveToDeck(Scout);
            var stack = scene.Model.Deck.Items.Single(s => s.HasArchetype(Scout));
            var tile = new GameObject("tile");
            tile.AddComponent<SubscriptionProvider>().Data = new solnerex.core.data.composition.DataComposition(stack);
            var plus = tile.AddComponent<phoenix.DeckEditor.render.AddToStack>();
            EngineLoop.Frame();

            plus.AddOne();
            Assert.Equal(2, inDeck(Scout));
            plus.AddOne();
            plus.AddOne();
            plus.AddOne();
            Assert.Equal(4, inDeck(Scout));
            Assert.Equal(0, scene.Model.GetAvailableCount(Archetypes.Find().All[Scout]));
        }

        [Fact]
        public void TheTypeChartFillsEachBarWithItsShareOfTheDeck()
        {
            scene.Model.MoveToDeck(Scout);
            scene.Model.MoveToDeck(Scout);
            scene.Model.MoveToDeck(Scout);
            scene.Model.MoveToDeck(Sigil);
            var chart = new GameObject("chart");
            chart.transform.SetParent(scene.transform, false);
            chart.SetActive(false);
            var display = chart.AddComponent<phoenix.DeckEditor.dialogs.SetupDeckTypeBarChartDisplay>();
            System.Func<VisualCardTypes, phoenix.DeckEditor.dialogs.DeckStatBarItem> bar = type =>
            {
                var item = new GameObject(type.ToString()).AddComponent<phoenix.DeckEditor.dialogs.DeckStatBarItem>();
                item.VisualType = type;
                item.Image = item.gameObject.AddComponent<UnityEngine.UI.Image>();
                item.Label = new GameObject("label").AddComponent<UnityEngine.UI.Text>();
                return item;
            };
            var units = bar(VisualCardTypes.Unit);
            var powers = bar(VisualCardTypes.Power);
            var spells = bar(VisualCardTypes.Spell);
            typeof(phoenix.DeckEditor.dialogs.SetupDeckTypeBarChartDisplay).GetField("barItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(display, new[] { units, powers, spells });
            chart.SetActive(true);
            EngineLoop.Frame();

            Assert.Equal(0.75f, units.Image.fillAmount, 3);
            Assert.Equal(0.25f, powers.Image.fillAmount, 3);
            Assert.Equal(0f, spells.Image.fillAmount);

            scene.Model.MoveFromDeck(Sigil);
            EngineLoop.Frame();
            Assert.Equal(1f, units.Image.fillAmount, 3);
            Assert.Equal(0f, powers.Image.fillAmount);
        }

        [Fact]
        public void SavingTheDeckSendsItAndTakesTheServersCopy()
        {
            scene.Model.MoveToDeck(Scout);
            var save = new SaveDeck();
            var host = Create<CoroutineHost>();
            host.StartCoroutine(save);
            string json = null;
            Assert.True(EngineLoop.RunUntil(() => warg.TryTakeOutgoing(out json), 2f));
            Assert.Contains("\"type\":\"SaveDeck\"", json);
            Assert.Contains(Scout.ToString(), json);

            var saved = new DeckID(System.Guid.NewGuid());
            warg.Receive("{\"type\":\"DeckSaved\",\"deck\":{\"deckID\":\"" + saved + "\",\"name\":\"Embers\",\"attributes\":[],\"piles\":{\"GeneralPile\":[\"" + Scout + "\"]}},"
                + "\"validationResults\":[{\"valid\":false,\"results\":[{\"explanation\":\"Too few cards\"}]}]}");
            Assert.True(EngineLoop.RunUntil(() => save.Completed, 2f));

            Assert.True(save.Success);
            Assert.True(decks.All.ContainsKey(saved));
            Assert.Equal(saved, scene.Model.DeckID);
            Assert.Equal(1, inDeck(Scout));
            Assert.Equal("Too few cards", save.Validation.Single().Results.Single().Explanation);
            Assert.False(scene.Model.Composition.GetOne<deckeditor.data.DeckSave>().UnsavedChanges);
        }

        [Fact]
        public void AFailedSaveIsNoSuccess()
        {
            scene.Model.MoveToDeck(Scout);
            var save = new SaveDeck();
            Create<CoroutineHost>().StartCoroutine(save);
            string json = null;
            Assert.True(EngineLoop.RunUntil(() => warg.TryTakeOutgoing(out json), 2f));
            warg.Receive("{\"type\":\"DeckSaveFailed\"}");
            Assert.True(EngineLoop.RunUntil(() => save.Completed, 2f));
            Assert.False(save.Success);
            Assert.Single(decks.All);
        }

        [Fact]
        public void DeletingTheDeckBeingEditedAsksTheServerAndForgetsIt()
        {
            Object.Destroy(scene.gameObject);
            EngineLoop.Frame();
            open(decks.All[Embers]);
            Assert.Equal(1, inDeck(Scout));

            var delete = new DeleteCurrentDeck();
            Create<CoroutineHost>().StartCoroutine(delete);
            string json = null;
            Assert.True(EngineLoop.RunUntil(() => warg.TryTakeOutgoing(out json), 2f));
            Assert.Contains("\"type\":\"DeleteDeck\"", json);
            Assert.Contains(Embers.ToString(), json);
            warg.Receive("{\"type\":\"DeckDeleted\",\"deckID\":\"" + Embers + "\"}");
            Assert.True(EngineLoop.RunUntil(() => delete.Completed, 2f));
            Assert.False(decks.All.ContainsKey(Embers));
        }

        [Fact]
        public void ANewDeckIsNotDeletedOnTheServer()
        {
            var delete = new DeleteCurrentDeck();
            Create<CoroutineHost>().StartCoroutine(delete);
            Assert.True(EngineLoop.RunUntil(() => delete.Completed, 2f));
            string json;
            Assert.False(warg.TryTakeOutgoing(out json));
            Assert.Single(decks.All);
        }
    }
}
