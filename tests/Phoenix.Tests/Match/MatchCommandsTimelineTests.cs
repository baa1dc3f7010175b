/*
 * Runs the whole consumer path: a MatchMessageConsumer takes the session's messages, updates the
 * selection timeline as they arrive, and plays the animation commands in order on its
 * MatchCommandQueue. Helpers build game messages and wrap each one in a SequenceMessage envelope
 * between a StartSequence and a StopSequence sent in the same envelope. One frame runs after each
 * message. The first test checks that the timeline moves ahead while the animated entities wait
 * for a Heal sequence and its delay, and that an ActivePlayerSet sent after the sequence reaches
 * the timeline only once the sequence has played. The second checks that a Replay sequence changes
 * only the animated side.
 */
using phoenix.attributes;
using phoenix.data;
using phoenix.match;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// The match's consumer takes the server's messages through the delorean: the selection side (the timeline the
    /// player selects from) at once, the animations in order, built by sequence name, and a blocker held back for them.
    public class MatchCommandsTimelineTests : TestEngine
    {
        readonly AsyncWargSession session = new AsyncWargSession();
        readonly MatchQueues queues;
        readonly MatchCommandQueue animations;
        readonly AnimationMatchData animated;

        /// <summary>
        /// Entity 4 starts under 2, the 1001 side, and 3 is the 2002 side's entity, so moving 4 to
        /// 3 shows up on either side.
        /// </summary>
        const string state = ",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1,\"attributes\":[{\"name\":190,\"value\":\"MainPhase\"}]}," +
                             "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}," +
                             "{\"entityID\":4,\"parentID\":2,\"owningPlayerID\":\"1001\"}]";

        public MatchCommandsTimelineTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(session);
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            queues = Create<MatchQueues>();
            animated = Create<AnimationMatchData>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<phoenix.animation.StackEffectManager>();
            // The command queue is a component on the consumer's own object, and its
            // CurrentCommand and Active show what is being animated.
            animations = Create<MatchMessageConsumer>().GetComponent<MatchCommandQueue>();
            EngineLoop.Frame();
            receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}}");
            // The state arrives under its own message type, with an empty attack map and empty
            // stack displays appended.
            receive(game("PhoenixSerializedGameState", state + ",\"currentAttackMap\":{},\"currentStackVFX\":{}"));
        }

        void receive(string json)
        {
            session.Receive(json);
            EngineLoop.Frame();
        }

        static string game(string type, string fields) { return "{\"type\":\"" + type + "\",\"gameID\":\"g1\"" + fields + "}"; }

        /// <summary>
        /// The wrapped message is inserted as raw JSON, so it must itself be a complete object.
        /// </summary>
        static string inSequence(string id, string message) { return "{\"type\":\"SequenceMessage\",\"sequenceID\":\"" + id + "\",\"msg\":" + message + "}"; }

        void sequence(string id, string name, params string[] messages)
        {
            receive(game("StartSequence", ",\"sequenceID\":\"" + id + "\",\"name\":\"" + name + "\""));
            foreach (var message in messages) receive(inSequence(id, message));
            // The stop message travels inside the sequence envelope, like the contents do.
            receive(inSequence(id, game("StopSequence", ",\"sequenceID\":\"" + id + "\"")));
        }

        /// <summary>
        /// Reads an entity from the selection timeline, as opposed to animated.Entities.
        /// </summary>
        EntityComponent selectable(int id) { return queues.GetSelectionTimeline().Entities.All[new EntityID(id)]; }

        [Fact]
        public void TheSelectionSideRunsAheadOfTheAnimationsUntilABlocker()
        {
            Assert.True(queues.GetSelectionTimeline().Initialized);
            // Each side holds its own entity object, so the two sides can disagree about 4's
            // parent.
            Assert.NotSame(selectable(4), animated.Entities[new EntityID(4)]);
            var started = Time.time;
            sequence("s1", "Heal", game("EffectPlayed", ",\"effectMessage\":{\"type\":\"AnimationDelayEffect\",\"duration\":0.5}"),
                     game("EntityMoved", ",\"entityID\":4,\"destinationID\":3"));
            receive(game("ActivePlayerSet", ",\"accountID\":\"2002\""));

            // The timeline already shows the move to 3, while the animated entity is still under 2
            // and the Heal sequence is playing.
            Assert.Equal(new EntityID(3), selectable(4).Parent.EntityID);
            Assert.Equal(new EntityID(2), animated.Entities[new EntityID(4)].Parent.EntityID);
            Assert.IsType<phoenix.match.commands.sequences.effects.HealingSequence>(animations.CurrentCommand);
            // The ActivePlayerSet sent after the sequence is held back while the Heal runs, so it
            // has not reached the timeline yet.
            Assert.Null(queues.GetSelectionTimeline().ActivePlayer);

            // Only after the 0.5 second delay and the move have played does the active player
            // arrive, and then the queue goes idle.
            Assert.True(EngineLoop.RunUntil(() => queues.GetSelectionTimeline().ActivePlayer == new AccountID("2002"), 2f));
            Assert.True(Time.time - started >= 0.5f);
            Assert.False(animations.Active);
            Assert.Equal(new EntityID(3), animated.Entities[new EntityID(4)].Parent.EntityID);
        }

        [Fact]
        public void AReplayedSequenceIsOnlyAnimated()
        {
            var replay = Create<phoenix.match.data.ReplayState>();
            var input = Create<phoenix.match.selection.input.PlaymatInput>();
            input.SetInputAllowed(false);
            sequence("r1", "Replay", game("EntityMoved", ",\"entityID\":4,\"destinationID\":3"));

            // A Replay sequence moves only the animated entity; the timeline keeps 4 under 2, and
            // replaying is false again once the sequence has played.
            Assert.True(EngineLoop.RunUntil(() => animated.Entities[new EntityID(4)].Parent.EntityID.Equals(new EntityID(3)), 2f));
            Assert.Equal(new EntityID(2), selectable(4).Parent.EntityID);
            Assert.False(replay.Replaying);
        }
    }
}
