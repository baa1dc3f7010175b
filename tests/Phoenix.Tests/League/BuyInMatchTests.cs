/*
 * Drives the ranked buy-in end to end against a running test server. alice logs in, a buy-in panel
 * and its button are built by hand, the Ranked mode is set and the button pressed, and the
 * deck-select scene is answered through its context object. Once alice is in the queue, a second
 * connection queues carol so that the two can be paired. The test passes when the playmat scene
 * becomes current.
 */
using System.Linq;
using phoenix;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.events.renderer;
using phoenix.enums;
using phoenix.command;
using phoenix.events.data;
using phoenix.events.renderers;
using phoenix.matchmaking;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.outgoing;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.League
{
    /// The buy-in's ranked button: alice picks her deck and waits in the ranked queue of the servers' stand-in until carol,
    /// on her own connection, joins the same queue; the match found is played on the playmat.
    public class BuyInMatchTests : Server.ServerTest
    {
        [Fact]
        public void TheRankedButtonQueuesThePickedDeckAndTheMatchFoundIsPlayed()
        {
            LogIn("alice", "wonderland");
            Server.Playmat.MatchObjects();
            Run(new SetPlayerAccountAvatar(new ArchetypeID("4a7a0000-0000-4000-8000-000000000001"))); // Ember Warden chosen before: no avatar choice first
            var carol = Connect("carol", "singer");
            // DontDestroyOnLoad keeps the dispatcher object alive through the deck-select and
            // playmat scene loads that follow; otherwise Unity would destroy it with the scene it
            // was found in.
            Object.DontDestroyOnLoad(GameObject.Find("dispatcher"));

            var panel = new GameObject("buyIn").AddComponent<SubscriptionProvider>();
            var buyIn = panel.gameObject.AddComponent<BuyInProvider>();
            var button = new GameObject("BuyInButton").AddComponent<BuyInButton>();
            button.transform.SetParent(panel.transform, false);
            // The new components get one frame to start up before SetMode, and SetMode's change
            // gets another frame to reach the button before BuyIn is called.
            EngineLoop.Frame();
            buyIn.SetMode(BuyInData.Mode.Ranked);
            EngineLoop.Frame();
            button.BuyIn();
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect, 5f), "no deck select");
            // Deck select is answered through its SelectDeck context: the deck is set first and
            // SelectionMade last, so the choice is complete when the flag turns true.
            var selected = ContextObjectUtil.GetContextObjectByComponent<SelectedDeck>(SelectDeck.ContextName);
            selected.Deck = Decks.Find().All.Values.First(d => d.Name == "Tide");
            selected.SelectionMade = true;
            var matchmaking = MatchmakingProvider.Find();
            Assert.True(EngineLoop.RunUntil(() => matchmaking.Current != null && matchmaking.Current.Status == solnerex.core.matchmaking.Statuses.InQueue, 5f), "not queued");

            // carol queues by writing the request straight onto her connection. The queue name has
            // to be the one alice's ranked buy-in joined, PhoenixOneVsOne, or no match is made and
            // the last wait times out.
            carol.Write(new RequestQueueMatch(new SerializableDeck { Name = "Stone" }, QueueName.PhoenixOneVsOne.ToString(), null));
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Playmat, 10f), "the match was not played");
        }
    }
}
