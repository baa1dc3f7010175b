/*
 * Drives the campaign deck select and game request over a session whose outgoing messages the test
 * reads and whose incoming ones it feeds. SelectDeck opens the GameDeckSelect scene with its
 * context. pick stands in for the screen by writing the chosen deck and totem into that context,
 * and the next-step callback given to SelectDeck then builds the command that follows. That
 * command sends MicroCampaignPlayGame and tracks the queue and MatchFound replies. It completes,
 * along with SelectDeck, only when CurrentMatch gets the game state, and both contexts are then
 * removed.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using phoenix;
using phoenix.advancedCampaign.command;
using phoenix.campaign.data;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.enums;
using phoenix.matchmaking;
using phoenix.play.commands;
using phoenix.scenes;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.messages;
using solnerex.core.match.selection;
using solnerex.core.matchmaking;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Statuses = solnerex.core.matchmaking.Statuses;

namespace Phoenix.Tests.Play
{
    /// Playing a campaign node: the deck select (SelectDeck and its "DeckSelectContext"), the campaign game request
    /// (StartAdvancedCampaignGame as a MatchRequest) to the server, and the match it starts.
    public class CampaignGameTests : TestEngine
    {
        /// <summary>
        /// The campaign and node the request names; the sent message must carry them as campaignID
        /// and gameToPlay.
        /// </summary>
        static readonly CampaignID Campaign = new CampaignID("cb52ce9a-86f2-4840-a82a-35444d73bd23");
        static readonly CampaignID Node = new CampaignID("7d1e0000-0000-4000-8000-000000000002");

        /// <summary>
        /// Fixed deck and totem IDs, checked as deckID and totemID in the sent request.
        /// </summary>
        const string DeckGuid = "de000000-0000-4000-8000-000000000007";
        const string TotemGuid = "70000000-0000-4000-8000-000000000003";

        /// <summary>
        /// The session the client talks through. TryTakeOutgoing reads what was sent, and Receive
        /// feeds server messages.
        /// </summary>
        readonly AsyncWargSession session = new AsyncWargSession();
        readonly CurrentMatch match;

        public CampaignGameTests()
        {
            ContextObjectUtil.RemoveAllContexts();
            var provider = StartSession(session);
            Create<MatchmakingProvider>().SetSource(new PhoenixMatchmaking(provider));
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            match = Create<CurrentMatch>();
            // Every component created so far, and the TransitionMutex, is kept across scene loads,
            // so loading Landing and then the deck select does not destroy them.
            foreach (var kept in Object.FindObjectsOfType<MonoBehaviour>()) Object.DontDestroyOnLoad(kept.gameObject);
            Object.DontDestroyOnLoad(Create<TransitionMutex>().gameObject);
            SceneManager.LoadScene("Landing");
            EngineLoop.Frame();
        }

        /// <summary>
        /// Returns the next outgoing message parsed as JSON, or null when none is waiting.
        /// </summary>
        JObject next()
        {
            string json;
            return session.TryTakeOutgoing(out json) ? JObject.Parse(json) : null;
        }

        /// The deck select screen's part: the player's pick, as its FinishSelection and TotemSelectView leave it.
        static void pick(DeckComponent deck, ArchetypeID totem)
        {
            ContextObjectUtil.GetContextObjectByComponent<SelectedTotem>(SelectDeck.ContextName).Totem = totem;
            var selected = ContextObjectUtil.GetContextObjectByComponent<SelectedDeck>(SelectDeck.ContextName);
            selected.Deck = deck;
            // Setting SelectionMade last marks the pick as finished with the deck already in
            // place.
            selected.SelectionMade = true;
        }

        static DeckComponent deck()
        {
            // A deck with the fixed ID and no piles; only its ID reaches the request.
            return new DeckComponent(new DeckID(DeckGuid), "Embers", new Dictionary<string, Pile>(), null, new MutableAttributes());
        }

        [Fact]
        public void ACampaignGameIsRequestedWithThePickedDeckAndEndsWhenTheGameStarts()
        {
            StartAdvancedCampaignGame start = null;
            // The callback receives the selection and returns the command that follows; capturing
            // it lets the test inspect that command's request state.
            var select = new SelectDeck(GameModes.Campaign, s => start = new StartAdvancedCampaignGame(Campaign, Node, s));
            CommandUtil.Execute(select);
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect, 5f));
            Assert.Equal(GameModes.Campaign, ContextObjectUtil.GetContextObjectByComponent<GameMode>("DeckSelectContext").Mode);
            EngineLoop.Frame();
            // Until a deck is picked, the callback has not run and no request exists.
            Assert.Null(start);

            pick(deck(), new ArchetypeID(TotemGuid));
            // The MatchRequest context appears once the request is made, so the outgoing message
            // can be read after it.
            Assert.True(EngineLoop.RunUntil(() => ContextObjectUtil.HasContextObject(MatchRequest.ContextName), 2f));
            var request = next();
            // On failure, the assertion message shows the request's status and error, which
            // explain why nothing was sent.
            Assert.True(request != null, "state " + start?.RequestState?.Status + " " + start?.RequestState?.Error);
            Assert.Equal("MicroCampaignPlayGame", (string)request["type"]);
            Assert.Equal(Campaign.ToString(), (string)request["campaignID"]);
            Assert.Equal(Node.ToString(), (string)request["gameToPlay"]);
            Assert.Equal(DeckGuid, (string)request["deckID"]);
            Assert.Equal(TotemGuid, (string)request["totemID"]);
            Assert.Equal(GameModes.Campaign, ContextObjectUtil.GetContextObjectByComponent<GameMode>(MatchRequest.ContextName).Mode);

            // The queue entry and MatchFound are fed in order, and two frames let them be handled.
            // After that the request reads Started and the match is in progress, yet the deck
            // select has not completed.
            session.Receive("{\"type\":\"MatchQueueEntered\",\"estimatedWaitTime\":0}");
            session.Receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixSolitaire\",\"OpponentName\":\"Tutor\"}}");
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Equal(Statuses.Started, start.RequestState.Status);
            Assert.True(match.InMatch);
            Assert.NotNull(ContextObjectUtil.GetContextObjectByComponent<QueueEntered>(MatchRequest.ContextName).QueueEnteredMessage);
            Assert.False(select.Completed);

            // The game's state, as the match's InitializeGameState hands it on: the request is done.
            match.GameInitialized(JsonFx.Json.JsonReader.Deserialize<SerializedGameState>(
                "{\"gameID\":\"g1\",\"gameOptions\":{},\"playerAccounts\":[\"1001\",\"0\"],\"entities\":[{\"entityID\":1}]}"));
            // Handing over the game state completes the selection and the request and removes both
            // contexts.
            Assert.True(EngineLoop.RunUntil(() => select.Completed, 2f));
            Assert.True(start.Status().Succeeded);
            Assert.False(ContextObjectUtil.HasContextObject(MatchRequest.ContextName));
            Assert.False(ContextObjectUtil.HasContextObject(SelectDeck.ContextName));
        }

        [Fact]
        public void ARefusedRequestFailsWithTheServersReason()
        {
            // A callback returning null means no command follows the pick, so the test builds and
            // runs the request itself once the selection completes.
            var select = new SelectDeck(GameModes.Campaign, s => null);
            CommandUtil.Execute(select);
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect, 5f));
            pick(deck(), null);
            Assert.True(EngineLoop.RunUntil(() => select.Completed, 2f));
            var start = new StartAdvancedCampaignGame(Campaign, Node, select);
            CommandUtil.Execute(start);
            Assert.True(EngineLoop.RunUntil(() => ContextObjectUtil.HasContextObject(MatchRequest.ContextName), 2f));
            var sent = next();
            // With no totem picked, totemID is missing or null in the request.
            Assert.Null(sent["totemID"]?.Value<string>());

            // The server's refusal ends the request in Error, fails the command and removes the
            // MatchRequest context.
            session.Receive("{\"type\":\"MatchQueueJoinFailed\",\"reason\":\"campaign.node.locked\"}");
            Assert.True(EngineLoop.RunUntil(() => start.Completed, 2f));
            Assert.Equal(Statuses.Error, start.RequestState.Status);
            Assert.True(start.Status().Failed);
            Assert.False(ContextObjectUtil.HasContextObject(MatchRequest.ContextName));
        }

        [Fact]
        public void LeavingTheDeckSelectWithoutADeckRunsTheCancelStepAndNoGame()
        {
            bool played = false, cancelled = false;
            // A Challenge selection with a cancel callback as the third argument; each flag
            // records which callback ran.
            var select = new SelectDeck(GameModes.Challenge, s => { played = true; return null; }, () => { cancelled = true; return null; });
            CommandUtil.Execute(select);
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect, 5f));

            // the back button, once the screen is in
            Assert.True(EngineLoop.RunUntil(() => !Object.FindObjectOfType<TransitionMutex>().Transitioning, 2f));
            // Moving to Landing from the deck select completes the selection with no deck. It runs
            // only the cancel callback, removes its context and sends nothing.
            CommandUtil.Execute(new phoenix.UI.globalNav.SceneTransition(PhxScenes.Landing));
            Assert.True(EngineLoop.RunUntil(() => select.Completed, 5f));
            Assert.True(cancelled);
            Assert.False(played);
            Assert.Null(select.SelectedDeck);
            Assert.False(ContextObjectUtil.HasContextObject(SelectDeck.ContextName));
            Assert.Null(next());
        }

        [Fact]
        public void ASecondSelectionAfterAFailedRequestAsksForTheSameModeAgain()
        {
            int picks = 0;
            // Counts how often the next-step callback runs.
            var first = new SelectDeck(GameModes.Campaign, s => { picks++; return null; });
            CommandUtil.Execute(first);
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect, 5f));
            pick(deck(), null);
            Assert.True(EngineLoop.RunUntil(() => first.Completed, 2f));

            // Built from the finished first selection, the second one opens in the same mode with
            // SelectionMade reset, so a new pick is needed.
            var again = new SelectDeck(first);
            CommandUtil.Execute(again);
            EngineLoop.Frame();
            Assert.Equal(GameModes.Campaign, ContextObjectUtil.GetContextObjectByComponent<GameMode>(SelectDeck.ContextName).Mode);
            Assert.False(ContextObjectUtil.GetContextObjectByComponent<SelectedDeck>(SelectDeck.ContextName).SelectionMade);
            pick(deck(), null);
            Assert.True(EngineLoop.RunUntil(() => again.Completed, 2f));
            // The callback ran once per selection, and GetSerializedDeck returns the second pick's
            // deck.
            Assert.Equal(2, picks);
            Assert.Equal(new DeckID(DeckGuid), again.GetSerializedDeck().DeckID);
        }
    }
}
