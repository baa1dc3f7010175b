/*
 * Builds the selection and match queue services, then feeds a serialized state through the
 * session. The state is taken off the queue to initialize a selection timeline. The test then
 * steps an attack declaration (unit 6 at unit 7) and asks SelectableEntities which entities in
 * given zones or players are selectable for the target choice, and which are unselectable for the
 * offer. Each server message is moved from the session to the queue by a frame and then dequeued
 * by hand.
 */
using System.Collections.Generic;
using phoenix.attributes;
using phoenix.data;
using phoenix.match;
using phoenix.match.delorean;
using phoenix.match.selection.input;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.messages;
using solnerex.core.match.selection;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Match
{
    public class SelectableEntitiesTests : TestEngine
    {
        readonly AsyncWargSession session = new AsyncWargSession();
        readonly MatchQueues queues;
        readonly Selection selection;
        /// <summary>
        /// Matches the gameID written into every message, so Dequeue finds them.
        /// </summary>
        static readonly GameID g1 = new GameID("g1");

        public SelectableEntitiesTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(session);
            selection = Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            queues = Create<MatchQueues>();
            EngineLoop.Frame();
        }

        /// <summary>
        /// Sends one message, lets a frame route it into the queue, and asserts that it can be
        /// dequeued for g1. The message is applied only when a timeline is given.
        /// </summary>
        void apply(SelectionTimeline timeline, string type, string fields)
        {
            session.Receive("{\"type\":\"" + type + "\",\"gameID\":\"g1\"" + fields + "}");
            EngineLoop.Frame();
            IGameMessage message;
            Assert.True(queues.Dequeue(g1, out message));
            if (timeline != null) timeline.Apply(message);
        }

        static EntityID id(int value) { return new EntityID(value); }

        /// The playmat (1), the two players (2, 3), a zone of each (4, 5), the local player's unit 6 and the opponent's unit 7.
        SelectionTimeline startedTimeline()
        {
            session.Receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}}");
            EngineLoop.Frame();
            EngineLoop.Frame();
            session.Receive("{\"type\":\"SerializedGameState\",\"gameID\":\"g1\",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1}," +
                            "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}," +
                            "{\"entityID\":4,\"parentID\":2,\"owningPlayerID\":\"1001\"},{\"entityID\":5,\"parentID\":3,\"owningPlayerID\":\"2002\"}," +
                            "{\"entityID\":6,\"parentID\":4,\"owningPlayerID\":\"1001\"},{\"entityID\":7,\"parentID\":5,\"owningPlayerID\":\"2002\"}]}");
            EngineLoop.Frame();
            IGameMessage message;
            // The first queued message must be the serialized state, because it is cast to
            // SerializedGameState to initialize the timeline.
            Assert.True(queues.Dequeue(g1, out message));
            var timeline = queues.GetSelectionTimeline();
            timeline.Initialize((SerializedGameState)message);
            return timeline;
        }

        [Fact]
        public void AZoneOffersTheChildrenTheChoiceAllowsAndShowsThoseChosenBefore()
        {
            var timeline = startedTimeline();
            // Attacker 6 maps to its only possible target, 7; the callback does nothing.
            var offer = new MultipleSelectionWithTargetsNode(new Dictionary<EntityID, IList<EntityID>> { { id(6), new List<EntityID> { id(7) } } }, (a, d) => { });
            selection.CurrentOffer = offer;
            selection.CurrentChoice = offer;
            // Selecting 6 and advancing moves the current choice to 6's target choice, which is
            // kept for the queries below.
            offer.Select(id(6));
            offer.Advance();
            var targetChoice = selection.CurrentChoice;
            // The played effect puts 6's push-stack display, targeting 7, into the timeline.
            apply(timeline, "EffectPlayed", ",\"effectMessage\":{\"type\":\"PhoenixPushStackDisplay\",\"key\":\"s1\",\"entityID\":6,\"targets\":[{\"entityList\":[7]}]}");

            var selectable = new List<EntityID>();
            // Across the opponent's zone 5 and the local zone 4, only 7 is offered for the target
            // choice.
            SelectableEntities.GetSelectableEntities(selectable, new[] { timeline.Entities.All[id(5)], timeline.Entities.All[id(4)] }, targetChoice);
            Assert.Equal(new[] { id(7) }, selectable);
            selectable.Clear();
            // Asked with player entity 2, the same choice yields nothing.
            SelectableEntities.GetSelectableEntities(selectable, timeline.Entities.All[id(2)], targetChoice);
            Assert.Empty(selectable);

            ((IEntityListSelection)targetChoice).Select(id(7));
            offer.Advance();
            var unselectable = new List<EntityID>();
            SelectableEntities.GetUnselectableEntities(unselectable, timeline.Entities.All[id(4)], offer);
            Assert.Equal(new[] { id(6) }, unselectable);
        }
    }
}
