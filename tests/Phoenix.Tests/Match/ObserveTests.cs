using System.Collections.Generic;
using System.Linq;
using phoenix;
using phoenix.data;
using phoenix.enums;
using phoenix.match;
using phoenix.match.messages.incoming;
using phoenix.social.commands;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.matchmaking.messages.incoming;
using solnerex.core.matchmaking.messages.outgoing;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Phoenix.Tests.Match
{
    /// Alice watches the match her friend erin plays against the stand-in's computer on his own connection (with the cards
    /// of alice's Embers), as the game joins it (ObservePlayerCommand: JoinAsObserverCommand, then PlayMatch): the server
    /// hands her the game's state and messages, the playmat loads with erin as the first player, and erin is told he is watched.
    public class ObserveTests : Phoenix.Tests.Server.ServerTest
    {
        static readonly AccountID Alice = new AccountID("1001"), Erin = new AccountID("1005");

        [Fact]
        public void AliceWatchesHerFriendsMatchOnThePlaymatAndHeIsToldSo()
        {
            LogIn("alice", "wonderland");
            Create<Selection>();
            Create<EntitiesProvider>();
            var queues = Create<MatchQueues>();
            Create<AnimationMatchData>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<phoenix.animation.StackEffectManager>();
            Create<MatchMessageConsumer>();
            foreach (var root in Object.FindObjectsOfType<Transform>()) if (root.parent == null) Object.DontDestroyOnLoad(root.gameObject);
            EngineLoop.Frame();

            var erin = Connect("erin", "runner");
            bool playing = false;
            var watchers = new List<AccountID>();
            erin.Received += message =>
            {
                playing |= message is MatchFound;
                var watched = message as BeingObservedBy;
                if (watched != null) watchers.AddRange(watched.Players);
            };
            var deck = new SerializableDeck();
            deck.Piles["GeneralPile"] = Gateway.Data["decks"]["1001"][0]["piles"]["GeneralPile"].AsArray().Select(id => new ArchetypeID((string)id)).ToArray();
            erin.Write(new RequestQueueMatch(deck, QueueName.PhoenixSinglePlayer.ToString(), null));
            Assert.True(EngineLoop.RunUntil(() => playing, 10f), "erin's match did not start");

            var observe = new ObservePlayerCommand(Erin);
            CommandUtil.Execute(observe);
            var match = CurrentMatch.Find();
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Playmat && match.GameState != null, 10f), "the playmat did not load");
            Assert.True(match.IsObserving);
            Assert.Equal(Erin, match.Player1AccountID);
            Assert.Equal(6, queues.GetSelectionTimeline().Entities.Player1.Hand.Children.Count); // erin's opening hand
            Assert.True(EngineLoop.RunUntil(() => watchers.Contains(Alice), 5f), "erin was not told");
            Assert.False(observe.Completed); // PlayMatch goes on while the match does
        }
    }
}
