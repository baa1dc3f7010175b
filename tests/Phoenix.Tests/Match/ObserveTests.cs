using System;
using System.Collections.Generic;
using System.Reflection;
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
using solnerex.core.match.interaction.messages.outgoing;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.renderer.configData;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Phoenix.Tests.Match
{
    /// Alice watches the match her friend erin plays against the stand-in's computer on his own connection (with the cards
    /// of alice's Embers), as the game joins it (ObservePlayerCommand: JoinAsObserverCommand, then PlayMatch): the server
    /// hands her the game's state and messages, the playmat loads with erin as the first player, and erin is told he is watched.
    /// What erin looks at (his client's PlayerInteractedWithEntity) is highlighted on her playmat (OpponentInteractionRequester);
    /// the players' fields, once introduced, are lanes facing each other (the LaneData LaneManager lays out).
    public class ObserveTests : Phoenix.Tests.Server.ServerTest
    {
        static readonly AccountID Alice = new AccountID("1001"), Erin = new AccountID("1005");

        [Fact]
        public void AliceWatchesHerFriendsMatchOnThePlaymatSeesWhatHeLooksAtAndHeIsToldSo()
        {
            LogIn("alice", "wonderland");
            Create<Selection>();
            Create<EntitiesProvider>();
            var queues = Create<MatchQueues>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<MatchMessageConsumer>();
            Create<phoenix.rank.PveStarsProvider>();
            Create<solnerex.core.eventTriggers.clientTriggers.ClientEventResponder>();
            // The root objects made so far are kept across the playmat scene load that observing
            // triggers. Otherwise the load would destroy them.
            foreach (var root in Object.FindObjectsOfType<Transform>()) if (root.parent == null) Object.DontDestroyOnLoad(root.gameObject);
            EngineLoop.Frame();

            var erin = Connect("erin", "runner");
            bool playing = false;
            var watchers = new List<AccountID>();
            erin.Received += message =>
            {
                // Or-assigning keeps playing true once a MatchFound has arrived, whatever comes
                // after it.
                playing |= message is MatchFound;
                var watched = message as BeingObservedBy;
                if (watched != null) watchers.AddRange(watched.Players);
            };
            var deck = new SerializableDeck();
            // Erin's deck is the general pile of the first deck stored for account 1001.
            deck.Piles["GeneralPile"] = Gateway.Data["decks"]["1001"][0]["piles"]["GeneralPile"].AsArray().Select(id => new ArchetypeID((string)id)).ToArray();
            erin.Write(new RequestQueueMatch(deck, QueueName.PhoenixSinglePlayer.ToString(), null));
            Assert.True(EngineLoop.RunUntil(() => playing, 10f), "erin's match did not start");

            // This is built before observing starts, so it is in place when the playmat scene
            // loads.
            var playmat = Phoenix.Tests.Server.Playmat.BuildOnLoad(); // the playmat scene's objects, the match's data among them
            var observe = new ObservePlayerCommand(Erin);
            CommandUtil.Execute(observe);
            var match = CurrentMatch.Find();
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Playmat && match.GameState != null, 10f), "the playmat did not load");
            Assert.True(match.IsObserving);
            Assert.Equal(Erin, match.Player1AccountID);
            // The selection timeline holds the full opening hand of 7 once the state arrives. The
            // animation data only catches up as cards are dealt, hence the longer wait below.
            Assert.Equal(7, queues.GetSelectionTimeline().Entities.Player1.Hand.Children.Count); // erin's opening hand
            Assert.True(EngineLoop.RunUntil(() => watchers.Contains(Alice), 5f), "erin was not told");
            Assert.False(observe.Completed); // PlayMatch goes on while the match does
            Assert.True(EngineLoop.RunUntil(() => playmat() != null && Object.FindObjectOfType<AnimationMatchData>() != null
                                                  && AnimationMatchData.Find().Entities.Player1.Hand?.Children.Count == 7, 20f), "erin's opening hand was not shown");

            // the playmat's part: the match's configurations, the top card of erin's hand (or deck) laid out, the opponent's interaction shown
            Create<phoenix.match.animation.DeathPredictor>();
            var manager = Object.FindObjectOfType<RendererManager>();
            var entities = AnimationMatchData.Find().Entities;
            // Each field's LaneData points at the other player's field, in both directions.
            Assert.Same(entities.Player2.Field, entities.Player1.Field.Composition.GetOne<phoenix.match.data.LaneData>().OtherLane); // the lanes face each other
            Assert.Same(entities.Player1.Field, entities.Player2.Field.Composition.GetOne<phoenix.match.data.LaneData>().OtherLane);
            var pile = new GameObject("hand");
            pile.SetActive(false);
            // Erin's hand is used if anything has been dealt into it yet, otherwise his deck.
            var zone = entities.Player1.Hand.Children.Count > 0 ? entities.Player1.Hand : entities.Player1.Deck; // as far as the animations have dealt
            pile.AddComponent<SubscriptionProvider>().Data = zone.Composition;
            pile.AddComponent<phoenix.match.layout.TopCardArea>();
            pile.AddComponent<ChildListRenderer>();
            pile.SetActive(true);
            var shown = new GameObject("interaction");
            shown.SetActive(false);
            var requester = shown.AddComponent<OpponentInteractionRequester>();
            // This is switched off so the highlight is not held back while animations are playing.
            typeof(OpponentInteractionRequester).GetField("suppressDuringAnimationTimelineActivity", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(requester, false);
            shown.SetActive(true);
            // The last child is the top card, which the area lays out.
            var card = zone.Children[zone.Children.Count - 1]; // the top card the area shows
            Func<bool> highlighted = () =>
            {
                VisibilityConfiguration config;
                return manager.GetCards(int.MaxValue).TryGetValue(card.Composition, out config) && ((PhoenixMatchConfiguration)config).OpponentInteracting;
            };
            erin.Write(new PlayerInteractedWithEntity(match.GameID, entities.Player1.Player.EntityID, PlayerInteractionReporter.FLAVOR_INTERACTION_WITH_CARD, card.EntityID));
            Assert.True(EngineLoop.RunUntil(highlighted, 5f), "erin's card was not highlighted");
            // A null entity ends erin's interaction, which should clear the highlight.
            erin.Write(new PlayerInteractedWithEntity(match.GameID, entities.Player1.Player.EntityID, PlayerInteractionReporter.FLAVOR_INTERACTION_WITH_CARD, null));
            Assert.True(EngineLoop.RunUntil(() => !highlighted(), 5f), "the highlight stayed");
        }
    }
}
