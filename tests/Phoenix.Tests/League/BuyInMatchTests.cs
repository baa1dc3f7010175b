using System.Linq;
using phoenix;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.events.renderer;
using phoenix.enums;
using phoenix.command;
using phoenix.matchmaking;
using phoenix.play.commands;
using solnerex.core.archetypes;
using solnerex.core.deck;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.outgoing;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.League
{
    /// The buy-in's ranked button: alice picks her deck and waits in the ranked queue of the servers' stand-in until bob,
    /// on his own connection, joins the same queue.
    public class BuyInMatchTests : Server.ServerTest
    {
        [Fact]
        public void TheRankedButtonQueuesThePickedDeckAndAnotherPlayerInTheRankedQueueMakesTheMatch()
        {
            LogIn("alice", "wonderland");
            Run(new SetPlayerAccountAvatar(new ArchetypeID("6a1c3e52-0b7e-4f43-9d0a-1f2b3c4d5e0a"))); // chosen before: no avatar choice first
            var bob = Connect("bob", "builder");
            Object.DontDestroyOnLoad(GameObject.Find("dispatcher"));

            Create<EnterRankedEvent>().EnterEvent();
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect, 5f), "no deck select");
            var selected = ContextObjectUtil.GetContextObjectByComponent<SelectedDeck>(SelectDeck.ContextName);
            selected.Deck = Decks.Find().All.Values.First(d => d.Name == "Embers");
            selected.SelectionMade = true;
            var matchmaking = MatchmakingProvider.Find();
            Assert.True(EngineLoop.RunUntil(() => matchmaking.Current != null && matchmaking.Current.Status == solnerex.core.matchmaking.Statuses.InQueue, 5f), "not queued");

            bob.Write(new RequestQueueMatch(new SerializableDeck { Name = "Stone" }, QueueName.PhoenixOneVsOne.ToString(), null));
            Assert.True(EngineLoop.RunUntil(() => CurrentMatch.Find().InMatch, 5f), "no match");
            Assert.Equal(GameModes.Ranked, ContextObjectUtil.GetContextObjectByComponent<GameMode>(MatchRequest.ContextName).Mode);
        }
    }
}
