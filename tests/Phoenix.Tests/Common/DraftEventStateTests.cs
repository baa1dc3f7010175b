/*
 * Checks that GameModeProvider builds a draft state from a DraftStateUpdated message and then
 * updates that same deck object when a DraftDeckSaved message arrives. The constructor creates
 * archetypes, decks read through a server-backed source, and the mode provider, then runs one
 * frame so they start before any message is sent. Each received message is followed by a frame
 * before its effects are checked.
 */
using System.Linq;
using phoenix.data.events;
using phoenix.data.draft.messages;
using phoenix.Draft.traditional;
using phoenix.enums;
using phoenix;
using solnerex.core.archetypes;
using solnerex.core.deck;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Common
{
    /// The player's draft as GameModeProvider keeps it from the session: its state, and its deck as the server saves it.
    public class DraftEventStateTests : Phoenix.Tests.Login.SessionTest
    {
        /// <summary>
        /// Fixed ids, so the JSON messages and the assertions refer to the same deck and cards.
        /// </summary>
        const string Deck = "5e0c1a2b-3c4d-4e5f-8a9b-0c1d2e3f4a5c";
        const string A = "7b2d4f10-1c3e-4a5b-8d9e-0f1a2b3c4d11", B = "7b2d4f10-1c3e-4a5b-8d9e-0f1a2b3c4d12";

        readonly GameModeProvider modes;

        public DraftEventStateTests()
        {
            Create<Archetypes>();
            Create<Decks>().SetSource(new WargDecksSource(Provider, new PhoenixDecks(), null));
            modes = Create<GameModeProvider>();
            EngineLoop.Frame();
        }

        [Fact]
        public void ADraftBeingPlayedHoldsItsDeckAndTakesUpTheDeckTheServerSaved()
        {
            // The provider is expected to ask the server for active drafts once it starts; the
            // test waits for that request before answering it.
            Assert.NotNull(AwaitSent("GetActiveDrafts"));
            // modeInfo gives 2 lives remaining and 1 loss; the expected 3 total lives below
            // matches 2 plus 1.
            Session.Receive("{\"type\":\"DraftStateUpdated\",\"instanceID\":\"draft-2\",\"state\":{\"type\":\"PhoenixUserDraftState\",\"mode\":\"PhoenixPvPDraft\"," +
                "\"subState\":{\"type\":\"Playing\",\"record\":{\"wins\":1,\"losses\":0}},\"modeInfo\":{\"livesRemaining\":2,\"losses\":1," +
                "\"currentDeck\":{\"deckID\":\"" + Deck + "\",\"name\":\"Draft\",\"isValid\":true,\"piles\":{\"GeneralPile\":[\"" + A + "\"]}}}}}");
            EngineLoop.Frame();

            var draft = (DraftEventState)modes.GetStateForMode(GameModes.Draft);
            Assert.Equal(EventState.EventStatus.InProgress, draft.State);
            Assert.Equal(3, draft.TotalLives);
            var deck = draft.EventData.GetOne<EventAvatarData>().PlayerDeck;
            Assert.Equal(new[] { A }, deck.Piles["GeneralPile"].ToArray().Select(id => id.ToString()));

            // Validation marks the saved deck invalid, yet its piles are still expected to replace
            // the current ones, adding B after A.
            Session.Receive("{\"type\":\"DraftDeckSaved\",\"deckID\":\"" + Deck + "\",\"validationResults\":[{\"valid\":false}]," +
                "\"deck\":{\"deckID\":\"" + Deck + "\",\"name\":\"Draft\",\"piles\":{\"GeneralPile\":[\"" + A + "\",\"" + B + "\"]}}}");
            EngineLoop.Frame();

            // The same deck object is kept and its piles change, so anything already holding the
            // deck sees the saved cards.
            Assert.Same(deck, draft.EventData.GetOne<EventAvatarData>().PlayerDeck);
            Assert.Equal(new[] { A, B }, deck.Piles["GeneralPile"].ToArray().Select(id => id.ToString()));
            // These messages give no state to Ranked.
            Assert.Null(modes.GetStateForMode(GameModes.Ranked));
        }
    }
}
