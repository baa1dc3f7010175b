/*
 * Puts an EditEventDeck button under an event screen whose data holds a deck and a game mode,
 * presses it, and checks that the DeckBuilder scene opens with the builder's config taken from
 * that data. The constructor clears contexts, sets the platform, creates the command, collection
 * and deck-list services, keeps every behaviour made so far across scene loads, and loads the
 * Events scene for the button to leave. Dispose resets the global contexts and platform so they
 * don't carry into other tests.
 */
using System.Collections.Generic;
using phoenix;
using phoenix.command;
using phoenix.common;
using phoenix.data;
using phoenix.DeckEditor.composition;
using phoenix.enums;
using phoenix.platform;
using phoenix.scenes;
using phoenix.UI.globalNav;
using solnerex.core.attributes;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.platform.util;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Common
{
    /// Editing the deck of an event from its screen: EditEventDeck opens the deck builder on the event's deck.
    public class EditEventDeckTests : TestEngine
    {
        /// <summary>
        /// The deck is placed in a DataComposition before use; its empty piles are enough, since
        /// only which object the builder loads is checked.
        /// </summary>
        readonly DeckComponent deck = new DataComposition().Add(
            new DeckComponent(new DeckID("de000000-0000-4000-8000-00000000000a"), "Embers", new Dictionary<string, Pile>(), null, new MutableAttributes()));
        readonly EditDeckProvider editor;

        public EditEventDeckTests()
        {
            ContextObjectUtil.RemoveAllContexts();
            PlatformUtil.ProjectPlatform = new PhoenixPlatformUtil();
            Create<CommandExecutor>();
            Create<Archetypes>();
            Create<Collection>().SetSource(new NoCards());
            Create<SceneChangeEndorser>();
            Create<LocalDeckListViewState>();
            editor = Create<EditDeckProvider>();
            // Each behaviour created so far must survive the loads of the Events and DeckBuilder
            // scenes, or the services would be gone when the builder opens.
            foreach (var kept in Object.FindObjectsOfType<MonoBehaviour>()) Object.DontDestroyOnLoad(kept.gameObject);
            // TransitionMutex is created after the loop, so it is kept separately.
            Object.DontDestroyOnLoad(Create<TransitionMutex>().gameObject);
            SceneManager.LoadScene("Events");
            EngineLoop.Frame();
        }

        /// A player who owns no card.
        class NoCards : ICollectionSource
        {
            /// <summary>
            /// Reports itself ready with no cards, so the collection needs no server.
            /// </summary>
            public bool Initialized { get { return true; } }
            public ulong Version { get { return 1; } }
            public ReadOnlyDictionary<ArchetypeID, CardCount> CardCounts { get; } = new ReadOnlyDictionary<ArchetypeID, CardCount>(new Dictionary<ArchetypeID, CardCount>());
            public void Request() {}
        }

        public override void Dispose()
        {
            ContextObjectUtil.RemoveAllContexts();
            PlatformUtil.ProjectPlatform = null;
            base.Dispose();
        }


        void edit(GameModes mode)
        {
            // The button's parent screen carries the data the button is expected to read: the
            // avatar data with the deck, and the mode.
            var screen = Create<SubscriptionProvider>("EventScreen");
            screen.Data = new DataComposition(new EventAvatarData { PlayerDeck = deck }, new GameModeData(mode));
            var button = new GameObject("EditDeck").AddComponent<EditEventDeck>();
            button.transform.SetParent(screen.transform, false);
            // One frame before Edit, so the button has picked up the screen's data before it is
            // pressed.
            EngineLoop.Frame();
            button.Edit();
        }

        [Theory]
        [InlineData(GameModes.Gauntlet, DeckBuilderConfig.Mode.Collection)]
        [InlineData(GameModes.Draft, DeckBuilderConfig.Mode.Draft)]
        public void TheEventsDeckOpensInTheDeckBuilderInTheEventsMode(GameModes mode, DeckBuilderConfig.Mode expected)
        {
            edit(mode);

            // The scene change takes frames; the test waits up to 5 seconds for it.
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.DeckBuilder, 5f));
            // Gauntlet is expected to open the builder in Collection mode, Draft in Draft mode.
            Assert.Equal(expected, editor.Config.SelectedMode);
            Assert.Same(deck, editor.Config.DeckToLoad);
            Assert.True(ContextObjectUtil.HasContextObject("DeckEditContext"));
        }
    }
}
