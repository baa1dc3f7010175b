/*
 * Tests MatchQueues and its selection timeline directly, with no consumer: messages received
 * through the session are queued per game and dequeued by hand. The tests check queue counts and
 * order per game, and that messages are dropped once a match's animation has ended, until the next
 * match-found. They check that Clear empties a game's queue and timeline, so the next message
 * makes a fresh timeline. They also cover how applied messages change entities, phase, turn, stack
 * displays and the attack map, and that an initial combatant is declared only once a matching
 * selection offer stands.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.enums;
using phoenix.match;
using phoenix.match.delorean;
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
    public class MatchQueuesTests : TestEngine
    {
        readonly AsyncWargSession session = new AsyncWargSession();
        readonly CurrentMatch match;
        readonly MatchQueues queues;
        readonly Selection selection;
        static readonly GameID g1 = new GameID("g1");

        public MatchQueuesTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(session);
            selection = Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            match = Create<CurrentMatch>();
            queues = Create<MatchQueues>();
            EngineLoop.Frame();
        }

        void receive(string type, string gameID, string fields = "")
        {
            // gameID is a parameter so that messages for another game can be sent; fields must
            // begin with a comma, because it is appended inside the same object.
            session.Receive("{\"type\":\"" + type + "\",\"gameID\":\"" + gameID + "\"" + fields + "}");
            EngineLoop.Frame();
        }

        void matchFound()
        {
            receive("MatchFound", "g1", ",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}");
            EngineLoop.Frame();
        }

        /// <summary>
        /// Entities 4 and 5 sit under 2 and 3, the entities for 1001 and 2002, and 1 is the root
        /// whose one attribute starts as MainPhase.
        /// </summary>
        const string state = ",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1,\"attributes\":[{\"name\":190,\"value\":\"MainPhase\"}]}," +
                             "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}," +
                             "{\"entityID\":4,\"parentID\":2,\"owningPlayerID\":\"1001\"},{\"entityID\":5,\"parentID\":3,\"owningPlayerID\":\"2002\"}]";

        /// The timeline of the current game, set up from the game state as the match receives it.
        SelectionTimeline startedTimeline()
        {
            matchFound();
            receive("SerializedGameState", "g1", state);
            IGameMessage message;
            Assert.True(queues.Dequeue(g1, out message));
            var timeline = queues.GetSelectionTimeline();
            timeline.Initialize((SerializedGameState)message);
            return timeline;
        }

        /// Applies to the timeline what the server sends next for the game.
        void apply(SelectionTimeline timeline, string type, string fields)
        {
            receive(type, "g1", fields);
            IGameMessage message;
            Assert.True(queues.Dequeue(g1, out message));
            timeline.Apply(message);
        }

        static EntityID id(int value) { return new EntityID(value); }

        [Fact]
        public void GameMessagesAreQueuedPerGameAndDequeuedInOrder()
        {
            matchFound();
            receive("EntityMoved", "g1", ",\"entityID\":4,\"destinationID\":3");
            receive("ActivePlayerSet", "g1", ",\"accountID\":\"2002\"");
            // The g2 message is queued under its own game even though no match-found was sent for
            // g2.
            receive("EntityDestroyed", "g2", ",\"entityID\":9");
            receive("PlayerStillInGame", "g1");

            // PlayerStillInGame is not queued: three g1 messages leave a count of 2, dequeued in
            // the order they arrived.
            Assert.Equal(2, queues.GetCount(g1));
            Assert.Equal(1, queues.GetCount(new GameID("g2")));
            IGameMessage first, second, none;
            Assert.True(queues.Dequeue(g1, out first));
            Assert.True(queues.Dequeue(g1, out second));
            Assert.False(queues.Dequeue(g1, out none));
            Assert.Equal(id(3), ((EntityMoved)first).DestinationID);
            Assert.Equal(new AccountID("2002"), ((ActivePlayerSet)second).AccountID);

            // A timeline for g1 exists even though no game state has been received.
            var timeline = queues.GetSelectionTimeline();
            Assert.Equal(g1, timeline.GameID);
            Assert.Equal(new AccountID("1001"), timeline.Self);
        }

        [Fact]
        public void MessagesForAMatchThatIsOverAreDropped()
        {
            matchFound();
            // After the match's animation ends, incoming g1 messages are dropped and no timeline
            // is kept; a new match-found starts queuing again.
            match.MatchAnimationEnded(g1);
            receive("EntityMoved", "g1", ",\"entityID\":4,\"destinationID\":3");
            Assert.Equal(0, queues.GetCount(g1));
            Assert.Null(queues.GetSelectionTimeline());

            matchFound();
            receive("EntityMoved", "g1", ",\"entityID\":4,\"destinationID\":3");
            Assert.Equal(1, queues.GetCount(g1));
        }

        [Fact]
        public void ClearEmptiesTheGamesQueueAndTimeline()
        {
            var timeline = startedTimeline();
            receive("EntityMoved", "g1", ",\"entityID\":4,\"destinationID\":3");
            Assert.True(timeline.Initialized);

            queues.Clear(g1);

            IGameMessage message;
            Assert.False(queues.Dequeue(g1, out message));
            // Clear resets the timeline object the test still holds, not only the reference held
            // by the queues.
            Assert.False(timeline.Initialized);
            Assert.Null(timeline.Entities);
            Assert.Null(queues.GetSelectionTimeline());

            receive("EntityMoved", "g1", ",\"entityID\":4,\"destinationID\":3");
            // The next message makes a new, uninitialized timeline.
            Assert.NotSame(timeline, queues.GetSelectionTimeline());
            Assert.False(queues.GetSelectionTimeline().Initialized);
        }

        [Fact]
        public void TheTimelineFollowsTheEntitiesPhaseAndTurn()
        {
            var timeline = startedTimeline();
            // Player1 is 1001 although playerAccounts lists 2002 first.
            Assert.Equal(new AccountID("1001"), timeline.Player1);
            Assert.False(timeline.Observing);
            Assert.Equal(Phases.MainPhase, timeline.CurrentPhase);

            apply(timeline, "EntityAdded", ",\"entityID\":6,\"owningPlayerID\":\"1001\",\"parentEntityID\":2");
            apply(timeline, "EntityIntroduced", ",\"entityID\":6,\"entityName\":\"Fire Imp\",\"attributeMap\":[{\"name\":9999,\"value\":3}]");
            apply(timeline, "EntityMoved", ",\"entityID\":6,\"destinationID\":3");
            // A move to 99, which is not in the tree, leaves 4 under 2.
            apply(timeline, "EntityMoved", ",\"entityID\":4,\"destinationID\":99");
            // The root's attribute changing from MainPhase to BlockPhase moves CurrentPhase along
            // with it.
            apply(timeline, "AttributeModified", ",\"entityID\":1,\"attribute\":{\"name\":190,\"value\":\"BlockPhase\",\"original\":\"MainPhase\"}");
            apply(timeline, "ActivePlayerSet", ",\"accountID\":\"2002\"");

            var imp = timeline.Entities.All[id(6)];
            Assert.Equal("Fire Imp", imp.EntityName);
            Assert.Equal(id(3), imp.Parent.EntityID);
            Assert.Equal(id(2), timeline.Entities.All[id(4)].Parent.EntityID);
            Assert.Equal(Phases.BlockPhase, timeline.CurrentPhase);
            Assert.Equal(new AccountID("2002"), timeline.ActivePlayer);

            // Resetting entity 1's attributes brings the phase back to the state's MainPhase.
            apply(timeline, "AttributesReset", ",\"entityID\":1");
            Assert.Equal(Phases.MainPhase, timeline.CurrentPhase);

            // Destroying 3 also removes what lies under it, 5 from the state and 6 moved there
            // earlier, leaving 1, 2 and 4.
            apply(timeline, "EntityDestroyed", ",\"entityID\":3");
            Assert.False(timeline.Entities.All.ContainsKey(id(6)));
            Assert.False(timeline.Entities.All.ContainsKey(id(5)));
            Assert.Equal(3, timeline.Entities.Count);
        }

        [Fact]
        public void StackAndAttackEffectsAreRecordedAndRewound()
        {
            var timeline = startedTimeline();
            const string push = ",\"effectMessage\":{\"type\":\"PhoenixPushStackDisplay\",\"key\":\"s1\",\"entityID\":4," +
                                "\"targets\":[{\"entityList\":[5]}],\"stackEffects\":[{\"sourceEffect\":\"fire\"}],\"soundEffects\":[{\"source\":\"whoosh\"}]}";
            apply(timeline, "EffectPlayed", push);
            // Pushing the same key twice keeps one entry.
            apply(timeline, "EffectPlayed", push);
            Assert.Equal(1, timeline.StackEffects.GetStackCount());

            // The modify message replaces the targets and the visual effects but keeps the push's
            // sound effects, since it sends none of its own.
            apply(timeline, "EffectPlayed", ",\"effectMessage\":{\"type\":\"PhoenixModifyStackDisplay\",\"key\":\"s1\",\"entityID\":4," +
                                            "\"targets\":[{\"entityList\":[3]}],\"stackEffects\":[{\"sourceEffect\":\"ice\"}]}");
            var entry = timeline.StackEffects.GetStackEntry(new phoenix.ids.StackID("s1"));
            Assert.Equal(id(3), entry.Targets.Single().Single());
            Assert.Equal("ice", entry.Effects.Single().CastEffect);
            Assert.Equal("whoosh", entry.SoundEffects.Single().SourceSound);

            apply(timeline, "EffectPlayed", ",\"effectMessage\":{\"type\":\"PhoenixRemoveStackDisplay\",\"key\":\"s1\"}");
            Assert.Equal(0, timeline.StackEffects.GetStackCount());

            // An attack tagged killer records a special-type pair from 4 to 3, and the defend
            // effect adds the pair 4 and 5.
            apply(timeline, "EffectPlayed", ",\"effectMessage\":{\"type\":\"AttackEffect\",\"attackerID\":4,\"defenderID\":3,\"effectType\":\"killer\"}");
            apply(timeline, "EffectPlayed", ",\"effectMessage\":{\"type\":\"DefendEffect\",\"attackerID\":4,\"defenderID\":5}");
            Assert.True(timeline.AttackMap.IsAttackingWithSpecialType(id(4), id(3), CombatEffectType.killer));
            Assert.True(timeline.AttackMap.IsAttackerDefenderPair(id(4), id(5)));

            // Clearing with only the killer type removes that type while 4 still attacks; clearing
            // without a type, and then clearing the defend, ends both.
            apply(timeline, "EffectPlayed", ",\"effectMessage\":{\"type\":\"ClearAttackEffect\",\"attackerID\":4,\"effectType\":\"killer\"}");
            Assert.True(timeline.AttackMap.IsAttacking(id(4)));
            Assert.False(timeline.AttackMap.IsAttackingAnyWithSpecialType(id(4), CombatEffectType.killer));
            apply(timeline, "EffectPlayed", ",\"effectMessage\":{\"type\":\"ClearAttackEffect\",\"attackerID\":4}");
            apply(timeline, "EffectPlayed", ",\"effectMessage\":{\"type\":\"ClearDefendEffect\",\"attackerID\":4,\"defenderID\":5}");
            Assert.False(timeline.AttackMap.IsAttacking(id(4)));
            Assert.False(timeline.AttackMap.IsDefending(id(5)));
        }

        [Fact]
        public void AnInitialCombatantIsPickedOnceTheCombatOfferStands()
        {
            var timeline = startedTimeline();
            // Collects each attacker and defender the offer's callback declares.
            var declared = new List<KeyValuePair<EntityID, EntityID>>();
            // On its own, the initial combatant declares nothing while no offer stands.
            apply(timeline, "EffectPlayed", ",\"effectMessage\":{\"type\":\"InitialCombatant\",\"fighter\":4,\"opponent\":3}");
            EngineLoop.Frame();
            Assert.Empty(declared);

            // The offer lets 4 and 6 each target 3 and reports each declaration through the
            // callback.
            var offer = new MultipleSelectionWithTargetsNode(new Dictionary<EntityID, IList<EntityID>>
            {
                { id(4), new List<EntityID> { id(3) } },
                { id(6), new List<EntityID> { id(3) } },
            }, (attacker, defender) => declared.Add(new KeyValuePair<EntityID, EntityID>(attacker, defender)));
            selection.CurrentOffer = offer;
            selection.CurrentChoice = offer;
            EngineLoop.Frame();
            // After two frames, 4 against 3 has been declared through the offer, which moves 4 to
            // its previous selections, leaves 6 available and stays the current choice.
            EngineLoop.Frame();

            Assert.Equal(new KeyValuePair<EntityID, EntityID>(id(4), id(3)), declared.Single());
            Assert.Equal(new[] { id(4) }, offer.PreviousSelections);
            Assert.Equal(new[] { id(6) }, offer.AvailableSelections);
            Assert.Same(offer, selection.CurrentChoice);
        }
    }
}
