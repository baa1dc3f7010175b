using solnerex.core;
using phoenix;
using phoenix.data;
using phoenix.data.events;
using phoenix.data.deck;
using phoenix.DeckEditor.composition;
using phoenix.DeckEditor.exitFlow;
using phoenix.Draft.traditional;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.deck;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// Bob's draft run, its picks done: its deck edited in the deck builder's draft mode and saved as the run's deck.
    public class DraftDeckSaveTests : Server.ServerTest
    {
        /// <summary>
        /// The scout's archetype ID; it starts in the run's sideboard.
        /// </summary>
        const string Scout = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01";

        [Fact]
        public void TheEditedDeckIsSavedAsTheRunsDeck()
        {
            LogIn("bob", "builder");
            // The saved deck's edit time is kept by this object, so it exists before the save.
            Create<DeckLastEditedTimes>();
            var modes = Finder.FindOrThrow<GameModeProvider>();
            var draft = (DraftEventState)modes.GetStateForMode(GameModes.Draft);
            // Only a run whose picks are done is InProgress.
            Assert.True(EngineLoop.RunUntil(() => draft.State == EventState.EventStatus.InProgress, 5f));
            // the deck builder scene on the run's deck, as EditDeck leaves it on its provider
            var deck = draft.EventData.GetOne<EventAvatarData>().PlayerDeck;
            (Object.FindObjectOfType<EditDeckProvider>() ?? Create<EditDeckProvider>()).Config = new DeckBuilderConfig(DeckBuilderConfig.Mode.Draft, deck);
            var sceneObject = new GameObject("DeckEditScene");
            sceneObject.AddComponent<SubscriptionProvider>();
            var scene = sceneObject.AddComponent<DeckEditScene>();
            // A frame for the scene to start on its provider's config before its Model is used.
            EngineLoop.Frame();

            scene.Model.MoveToDeck(new ArchetypeID(Scout)); // the scout from the sideboard into the deck
            var save = new SaveDeck();
            // Runs the save command to its end.
            Run(save);

            Assert.True(save.Success);
            // The run's deck held here has the scout in its main pile.
            Assert.Contains(new ArchetypeID(Scout), draft.EventData.GetOne<EventAvatarData>().PlayerDeck.ToSerializableDeck().Piles["GeneralPile"]);
            // the run as the server gives it again holds the saved deck
            var again = (DraftEventState)Create<GameModeProvider>().GetStateForMode(GameModes.Draft);
            Assert.True(EngineLoop.RunUntil(() => again.State == EventState.EventStatus.InProgress, 5f));
            Assert.Contains(new ArchetypeID(Scout), again.EventData.GetOne<EventAvatarData>().PlayerDeck.ToSerializableDeck().Piles["GeneralPile"]);
        }
    }
}
