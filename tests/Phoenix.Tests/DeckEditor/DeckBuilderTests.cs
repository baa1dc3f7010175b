/*
 * Drives the deck builder scene through a logged-in session. The constructor logs in, looks up the
 * player's Decks and opens the scene on a new deck. Each test then edits the model, presses tile
 * buttons or runs a save or delete command. It checks the local Decks, the model's card counts and
 * the deck data the test gateway stores under key 1001. Tests that need an existing deck destroy
 * the first scene and open another.
 */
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
    /// The deck builder scene as the game opens it, on alice's collection and decks as the stand-in server gives them:
    /// the collection's cards, a deck being edited, the tiles' buttons, the save and the delete.
    public class DeckBuilderTests : Phoenix.Tests.Server.ServerTest
    {
        static readonly ArchetypeID Scout = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01");
        static readonly ArchetypeID Sigil = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03");
        /// <summary>
        /// An existing deck of the logged-in account. The delete test opens it and finds three
        /// Scout copies in it.
        /// </summary>
        static readonly DeckID Embers = new DeckID("3f0e8a4c-5d21-4c6b-8a7e-000000000001");
        static readonly ArchetypeID Avatar = new ArchetypeID("6a1c3e52-0b7e-4f43-9d0a-1f2b3c4d5e0a");

        readonly Decks decks;
        DeckEditScene scene;

        public DeckBuilderTests()
        {
            LogIn("alice", "wonderland");
            decks = Decks.Find();
            Create<DeckLastEditedTimes>();
            open(null);
        }

        /// Opens the deck builder on that deck (a new one when null), as the deck select screen does.
        void open(DeckComponent deck)
        {
            // Reuses a provider from an earlier open, so reopening sets the config on the one
            // provider instead of adding a second.
            var provider = Object.FindObjectOfType<EditDeckProvider>() ?? Create<EditDeckProvider>();
            provider.Config = new DeckBuilderConfig(DeckBuilderConfig.Mode.Collection, deck);
            var sceneObject = new GameObject("DeckEditScene");
            // Added before DeckEditScene, whose setup can run as soon as it is added to this
            // active object.
            sceneObject.AddComponent<SubscriptionProvider>();
            scene = sceneObject.AddComponent<DeckEditScene>();
        }

        int inDeck(ArchetypeID id)
        {
            int count;
            // An archetype absent from the deck counts as 0 instead of failing the lookup.
            return scene.Model.Deck.CardCounts.TryGetValue(id, out count) ? count : 0;
        }

        [Fact]
        public void TheTilesPlusAddsACopyFromTheCollectionUntilNoneRemainAndItsMinusTakesOneOut()
        {
            // The new deck gets one Scout from the collection, so a Scout stack exists for the
            // tile to show.
            scene.Model.MoveToDeck(Scout);
            var stack = scene.Model.Deck.Items.Single(s => s.HasArchetype(Scout));
            var tile = new GameObject("tile");
            tile.AddComponent<SubscriptionProvider>().Data = new solnerex.core.data.composition.DataComposition(stack);
            var plus = tile.AddComponent<phoenix.DeckEditor.render.AddToStack>();
            var minus = tile.AddComponent<phoenix.DeckEditor.render.SubtractFromStack>();
            // One frame lets the tile components pick up their stack before the buttons are
            // pressed. The new deck already holds the avatar alone in its avatar pile.
            EngineLoop.Frame();
            Assert.Equal(Avatar, scene.Model.AsSerializableDeck().Piles["AvatarPile"].Single());

            plus.AddOne();
            Assert.Equal(2, inDeck(Scout));
            // The collection has three Scouts, so this press moves the last one. The press after
            // it changes nothing, leaving 3 in the deck and 0 available.
            plus.AddOne();
            plus.AddOne();
            Assert.Equal(3, inDeck(Scout));
            Assert.Equal(0, scene.Model.GetAvailableCount(Archetypes.Find().All[Scout]));

            // Taking a copy out leaves the deck marked as having unsaved changes.
            minus.SubtractOne();
            Assert.Equal(2, inDeck(Scout));
            Assert.True(scene.Model.Composition.GetOne<deckeditor.data.DeckSave>().UnsavedChanges);
        }

        [Fact]
        public void TheTypeChartFillsEachBarWithItsShareOfTheDeck()
        {
            scene.Model.MoveToDeck(Scout);
            scene.Model.MoveToDeck(Scout);
            scene.Model.MoveToDeck(Scout);
            // The total counts only Scouts and Sigils, so no other cards are expected. For
            // example, with 3 Scouts and 7 Sigils the unit bar fills 3/10 = 0.3 and the power bar
            // fills 0.7.
            float total = inDeck(Scout) + inDeck(Sigil); // the mana wizard adds the basic power cards
            Assert.True(inDeck(Sigil) > 0);
            var chart = new GameObject("chart");
            chart.transform.SetParent(scene.transform, false);
            // Kept inactive so its private bar list can be filled by reflection before the display
            // first runs on activation.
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
            // barItems is private, so reflection hands it the unit, power and spell bars in that
            // order.
            typeof(phoenix.DeckEditor.dialogs.SetupDeckTypeBarChartDisplay).GetField("barItems", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(display, new[] { units, powers, spells });
            chart.SetActive(true);
            EngineLoop.Frame();

            Assert.Equal(inDeck(Scout) / total, units.Image.fillAmount, 3);
            Assert.Equal(inDeck(Sigil) / total, powers.Image.fillAmount, 3);
            // The deck holds no spells, so that bar stays at exactly 0.
            Assert.Equal(0f, spells.Image.fillAmount);
        }

        [Fact]
        public void SavingTheDeckSavesItOnTheServerAndTakesTheServersCopy()
        {
            scene.Model.MoveToDeck(Scout);
            var save = new SaveDeck();
            Run(save);

            Assert.True(save.Success);
            // The account had two decks. The saved new deck makes three, under the DeckID the
            // model holds after the save.
            Assert.Equal(3, decks.All.Count);
            Assert.True(decks.All.ContainsKey(scene.Model.DeckID));
            Assert.Equal(1, inDeck(Scout));
            // Finds the saved deck in the gateway's stored decks under key 1001 to check its piles
            // as the server received them.
            var saved = Gateway.Data["decks"]["1001"].AsArray().Single(d => (string)d["deckID"] == scene.Model.DeckID.ToString())["piles"];
            // The general pile holds the one Scout plus every Sigil the wizard added. The avatar
            // is stored apart, in its own pile.
            Assert.Equal(1 + inDeck(Sigil), saved["GeneralPile"].AsArray().Count);
            Assert.Equal(Avatar.ToString(), (string)saved["AvatarPile"][0]);
            // A successful save clears the unsaved-changes flag.
            Assert.False(scene.Model.Composition.GetOne<deckeditor.data.DeckSave>().UnsavedChanges);
        }

        [Fact]
        public void AFailedSaveIsNoSuccess()
        {
            // The gateway now answers every save with a failure, so Success stays false and no
            // third deck appears.
            Gateway.On("SaveDeck", (client, message) => client.Send("DeckSaveFailed", new System.Text.Json.Nodes.JsonObject()));
            scene.Model.MoveToDeck(Scout);
            var save = new SaveDeck();
            Run(save);
            Assert.False(save.Success);
            Assert.Equal(2, decks.All.Count);
        }

        [Fact]
        public void DeletingTheDeckBeingEditedAsksTheServerAndForgetsIt()
        {
            // Destroys the scene the constructor opened and passes a frame for the removal to
            // finish, then opens the Embers deck instead.
            Object.Destroy(scene.gameObject);
            EngineLoop.Frame();
            open(decks.All[Embers]);
            Assert.Equal(3, inDeck(Scout));

            // The first delete removes Embers locally and from the gateway's stored decks, leaving
            // one deck.
            Run(new DeleteCurrentDeck());
            Assert.False(decks.All.ContainsKey(Embers));
            Assert.DoesNotContain(Gateway.Data["decks"]["1001"].AsArray(), d => (string)d["deckID"] == Embers.ToString());

            // The gateway now refuses deletes, so the second attempt keeps the one remaining deck.
            Gateway.On("DeleteDeck", (client, message) => client.Send("DeleteDeckFailed", new System.Text.Json.Nodes.JsonObject()));
            Run(new DeleteCurrentDeck());
            Assert.Single(decks.All);
        }

        [Fact]
        public void ANewDeckIsNotDeletedOnTheServer()
        {
            // The constructor's scene edits a deck that was never saved. Deleting it leaves both
            // the local and the stored count at two.
            Run(new DeleteCurrentDeck());
            Assert.Equal(2, decks.All.Count);
            Assert.Equal(2, Gateway.Data["decks"]["1001"].AsArray().Count);
        }
    }
}
