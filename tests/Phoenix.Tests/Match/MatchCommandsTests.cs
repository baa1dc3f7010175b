/*
 * Feeds server game messages into a session, takes them from the match queues, and runs the
 * commands built from them against the animated match data. The constructor brings up the match
 * components, receives a match-found message and a serialized state, and seeds the selection
 * timeline and then the animated data from that state, so every test starts with entities 1 to 6
 * in place. Helpers wrap each JSON message with the game ID, run a frame, and dequeue what the
 * queues hold. The tests then cover attacks, stack displays, death prediction, damage numbers,
 * card movement, sequence delays under replay and the lifetime of a selection offer.
 */
using System.Collections.Generic;
using phoenix.attributes;
using phoenix.data;
using phoenix.animation;
using phoenix.match;
using phoenix.match.animation.effects;
using phoenix.match.data;
using phoenix.match.delorean;
using phoenix.match.delorean.tardis;
using phoenix.match.prefabs;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.messages;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using solnerex.core.match.sequence;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// Server game messages received by the session become the commands their [MessageCommandConstructor]s (and the
    /// server's named sequences) build, which change the match as the animations show it.
    public class MatchCommandsTests : TestEngine
    {
        /// <summary>
        /// Each test instance gets its own session; receive pushes raw JSON into it.
        /// </summary>
        readonly AsyncWargSession session = new AsyncWargSession();
        readonly MatchQueues queues;
        readonly AnimationMatchData animated;
        /// <summary>
        /// Matches the gameID that receive writes into every message, so next reads this game's
        /// queue.
        /// </summary>
        static readonly GameID g1 = new GameID("g1");

        /// <summary>
        /// Entity 1 is the root and carries one attribute starting at MainPhase; 2 and 3 hang under
        /// it for accounts 1001 and 2002, with 4 and 6 under 2 and 5 under 3, so 4 and 6 are on the
        /// 1001 side and 5 on the 2002 side.
        /// </summary>
        const string state = ",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1,\"attributes\":[{\"name\":190,\"value\":\"MainPhase\"}]}," +
                             "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}," +
                             "{\"entityID\":4,\"parentID\":2,\"owningPlayerID\":\"1001\"},{\"entityID\":5,\"parentID\":3,\"owningPlayerID\":\"2002\"}," +
                             "{\"entityID\":6,\"parentID\":2,\"owningPlayerID\":\"1001\"}]";

        public MatchCommandsTests()
        {
            // Attribute definitions are registered first, because later messages name attributes
            // by their numeric keys.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(session);
            Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            queues = Create<MatchQueues>();
            animated = Create<AnimationMatchData>();
            EngineLoop.Frame();

            // An extra frame follows the match-found message before the state is received.
            receive("MatchFound", ",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}");
            EngineLoop.Frame();
            receive("SerializedGameState", state);
            var timeline = queues.GetSelectionTimeline();
            // The state is dequeued by hand and given to the timeline, and the timeline's entities
            // then seed the animated data, so both sides start from the same tree.
            timeline.Initialize((SerializedGameState)next());
            animated.Initialize(g1, timeline.Entities);
        }

        void receive(string type, string fields)
        {
            // fields must begin with a comma, because it is appended after the gameID pair inside
            // the same JSON object; an empty string gives a message with only type and gameID.
            session.Receive("{\"type\":\"" + type + "\",\"gameID\":\"g1\"" + fields + "}");
            EngineLoop.Frame();
        }

        IGameMessage next()
        {
            IGameMessage message;
            // Fails the test when g1's queue is empty, so every call expects a message to be
            // waiting.
            Assert.True(queues.Dequeue(g1, out message));
            return message;
        }

        /// The command built from the effect the server played next.
        Command effectPlayed(string effect)
        {
            receive("EffectPlayed", ",\"effectMessage\":" + effect);
            // The effect carried inside the EffectPlayed message, not the wrapper, is turned into
            // a command.
            var command = ReflectionTypeInitializer.CreateMessageCommand(((EffectPlayed)next()).EffectMessage);
            Assert.NotNull(command);
            return command;
        }

        static EntityID id(int value) { return new EntityID(value); }

        [Fact]
        public void AttacksAreShownSwappedAndClearedAsTheServerPlaysThem()
        {
            // An attack from 4 on 5 is recorded with 5 as 4's first defender.
            Run(effectPlayed("{\"type\":\"AttackEffect\",\"attackerID\":4,\"defenderID\":5}"));
            Assert.True(animated.AttackEffects.IsAttacking(id(4)));
            Assert.Equal(id(5), animated.AttackEffects.GetFirstDefenderByAttacker(id(4)));

            // Swapping the attacker carries defender 5 over to 6 and leaves 4 not attacking.
            Run(effectPlayed("{\"type\":\"SwapAttackerEffect\",\"oldAttackerID\":4,\"newAttackerID\":6}"));
            Assert.False(animated.AttackEffects.IsAttacking(id(4)));
            Assert.Equal(id(5), animated.AttackEffects.GetFirstDefenderByAttacker(id(6)));

            Run(effectPlayed("{\"type\":\"ClearAttackEffect\",\"attackerID\":6,\"defenderID\":5}"));
            // Clearing is polled with a limit of 1f instead of being checked at once after Run.
            Assert.True(EngineLoop.RunUntil(() => !animated.AttackEffects.HasAttackers(), 1f));
        }

        [Fact]
        public void AStackEntryShowsItsEffectUntilItFizzles()
        {
            // The stack visual is expected as a child of the EffectManager's transform, so its
            // child count shows whether the effect is displayed.
            var effects = Create<EffectManager>().transform;
            Create<StackEffectManager>();
            var key = new phoenix.ids.StackID("s1");
            // The same stack effect list goes into both the push and the modify message, and it
            // also closes the effect object.
            const string fx = ",\"stackEffects\":[{\"sourceEffect\":\"stackFX_trigger_Entomb\"}]}";
            Run(effectPlayed("{\"type\":\"PhoenixPushStackDisplay\",\"key\":\"s1\",\"entityID\":4,\"targets\":[{\"entityList\":[5]}]" + fx));
            Assert.Equal(id(4), animated.StackEffects.GetStackEntry(key).Source);
            Assert.Equal(1, effects.childCount);

            Run(effectPlayed("{\"type\":\"PhoenixModifyStackDisplay\",\"key\":\"s1\",\"entityID\":4,\"targets\":[{\"entityList\":[6]}]" + fx));
            EngineLoop.Frame();
            // Changing the target from 5 to 6 keeps the single visual rather than adding a second
            // one.
            Assert.Equal(1, effects.childCount);

            // A fizzled removal drops the entry and, one frame later, its visual.
            Run(effectPlayed("{\"type\":\"PhoenixRemoveStackDisplay\",\"key\":\"s1\",\"fizzle\":true}"));
            EngineLoop.Frame();
            Assert.False(animated.StackEffects.HasStackEntry(key));
            Assert.Equal(0, effects.childCount);
        }

        [Fact]
        public void AUnitWhoseDeathWasShownEarlyIsRevivedWhenItLosesItsDeathInfo()
        {
            EntitiesProvider.Find().Initialize(animated.Entities);
            var predictor = Create<phoenix.match.animation.DeathPredictor>();
            var unit = animated.Entities[id(4)];
            // DeathInfoAttr.Key supplies the attribute's numeric name, so the message always
            // matches the registered definition.
            receive("AttributeModified", ",\"entityID\":4,\"attribute\":{\"name\":" + PhoenixAttributes.DeathInfoAttr.Key + ",\"value\":\"slain\"}");
            Run(ReflectionTypeInitializer.CreateMessageCommand(next()));
            Assert.Equal("slain", unit.GetAttribute(PhoenixAttributes.DeathInfoAttr).Value);
            // The death is predicted only after the slain value has been applied, and that is the
            // state the removal below must undo.
            predictor.PredictDeath(unit);

            receive("AttributeRemoved", ",\"entityID\":4,\"attributeName\":" + PhoenixAttributes.DeathInfoAttr.Key);
            Run(ReflectionTypeInitializer.CreateMessageCommand(next()));

            // Removing the attribute leaves its value null and ends the predictor's wait to
            // reconcile the unit.
            Assert.Null(unit.GetAttribute(PhoenixAttributes.DeathInfoAttr).Value);
            Assert.False(predictor.IsWaitingForReconcile(unit));
        }

        /// The command built from the game message the server sent next.
        Command received(string type, string fields)
        {
            receive(type, fields);
            return ReflectionTypeInitializer.CreateMessageCommand(next());
        }

        [Fact]
        public void DamageShowsItsNumberAndADyingUnitBurnsOutBeforeTheServerKillsIt()
        {
            var number = new GameObject("DamageNumber");
            new GameObject("text").AddComponent<UnityEngine.UI.Text>().transform.SetParent(number.transform);
            // DamageEffects takes its prefab from a private field, set here to an object with one
            // Text child so that the shown number can be read back.
            typeof(DamageEffects).GetField("DamagePrefab", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(Create<DamageEffects>(), number);
            var effects = Create<EffectManager>().transform;
            Create<EffectLookup>();
            Create<CardEffectRegistrar>();
            Create<solnerex.core.rendererManagement.RendererManager>();
            var predictor = Create<phoenix.match.animation.DeathPredictor>();
            var camera = Create<Camera>("Main Camera");
            camera.tag = "MainCamera";
            camera.gameObject.AddComponent<phoenix.projects.phoenix.animation.CameraShakeAnim>();
            // Entity 7 is added under 5, on the 2002 side, to take the damage.
            Run(received("EntityAdded", ",\"entityID\":7,\"owningPlayerID\":\"2002\",\"parentEntityID\":5"));
            var unit = animated.Entities[id(7)];

            // One Damage sequence holds three commands in order: the 3-damage effect, health set
            // to 0, then the death info.
            var damage = ReflectionTypeInitializer.CreateSequenceCommand("Damage", new SequenceID("d1"), "Damage", new List<Command>
            {
                effectPlayed("{\"type\":\"DamageEffect\",\"entityID\":7,\"damageSource\":4,\"damageDealt\":3}"),
                received("AttributeModified", ",\"entityID\":7,\"attribute\":{\"name\":" + PhoenixAttributes.Health.Key + ",\"value\":0}"),
                received("AttributeModified", ",\"entityID\":7,\"attribute\":{\"name\":" + PhoenixAttributes.DeathInfoAttr.Key + ",\"value\":\"slain\"}")
            });
            Run(damage);

            // The shown number is damageDealt negated, so 3 reads -3; the true argument makes the
            // search include inactive children.
            Assert.Equal("-3", effects.GetComponentInChildren<UnityEngine.UI.Text>(true).text);
            Assert.Equal(0, unit.GetAttribute(PhoenixAttributes.Health).Value);
            // Because the death info arrives inside the damage sequence, the predictor is left
            // waiting to reconcile the unit.
            Assert.True(predictor.IsWaitingForReconcile(unit));
        }

        /// The board's layout: the cards of zone 4 at x = 0, those of zone 5 at x = 10.
        class Layout : solnerex.core.rendererManagement.RenderRequester
        {
            public override int Layer { get { return 0; } }

            protected override void updateCards(IDictionary<solnerex.core.data.composition.DataComposition, solnerex.core.rendererManagement.configData.VisibilityConfiguration> cards)
            {
                // The animated data is looked up on every call, so each card is placed by its
                // current parent and a card moved from 4 to 5 ends at x = 10.
                var entities = Finder.FindOrThrow<AnimationMatchData>().Entities;
                foreach (var card in entities[id(4)].Children) setVisibility(cards, card, new GlobalTransform(Vector3.zero, Vector3.one, Quaternion.identity), true);
                foreach (var card in entities[id(5)].Children) setVisibility(cards, card, new GlobalTransform(new Vector3(10, 0, 0), Vector3.one, Quaternion.identity), true);
            }
        }

        [Fact]
        public void ACardIsAddedShownAndMovedAlongItsPathThenDestroyed()
        {
            var renderers = Create<solnerex.core.rendererManagement.RendererManager>();
            Create<Layout>();
            var paths = Create<CardAnimations>();
            // Tagged AnimationPaths and given a default PathAnimator, which the move below is
            // expected to follow.
            paths.tag = "AnimationPaths";
            paths.DefaultPath = Create<solnerex.core.animation.paths.PathAnimator>();
            Run(received("EntityAdded", ",\"entityID\":7,\"owningPlayerID\":\"1001\",\"parentEntityID\":4"));
            // The introduction gives 7 its name, and a frame lets the new card be laid out at x =
            // 0.
            Run(received("EntityIntroduced", ",\"entityID\":7,\"entityName\":\"Fire Imp\""));
            EngineLoop.Frame();
            var imp = animated.Entities[id(7)];
            Assert.Equal("Fire Imp", imp.EntityName);

            // The Move sequence wraps one EntityMoved from 4 to 5 and runs as a coroutine, so the
            // test can sample the card between frames.
            var move = ReflectionTypeInitializer.CreateSequenceCommand("Move", new SequenceID("m1"), "Move", new List<Command> { received("EntityMoved", ",\"entityID\":7,\"destinationID\":5") });
            var host = Create<CoroutineHost>();
            host.StartCoroutine(move);
            for (var frame = 0; frame < 8; frame++) EngineLoop.Frame();
            // After eight frames the card should be part way from x = 0 to x = 10, so any x from 1
            // to 9 counts as moving.
            var halfway = renderers.GetCards(96)[imp].Transform.position.x;
            Assert.InRange(halfway, 1f, 9f);
            Assert.True(EngineLoop.RunUntil(() => move.Completed, 2f));
            EngineLoop.Frame();
            Assert.Equal(id(5), imp.Parent.EntityID);
            // Once the move completes, the parent is 5 and the layout puts the card at x = 10.
            Assert.Equal(10f, renderers.GetCards(96)[imp].Transform.position.x);

            Run(received("EntityDestroyed", ",\"entityID\":7"));
            Assert.False(animated.Entities.All.ContainsKey(id(7)));
        }

        [Fact]
        public void AHealSequenceRunsItsDelayUnlessReplayed()
        {
            // A 0.5 second delay inside a Heal sequence must hold the run for at least that long.
            var delay = effectPlayed("{\"type\":\"AnimationDelayEffect\",\"duration\":0.5}");
            var heal = ReflectionTypeInitializer.CreateSequenceCommand("Heal", new SequenceID("s1"), "Heal", new List<Command> { delay });
            var started = Time.time;
            Run(heal);
            Assert.True(delay.Completed);
            Assert.True(Time.time - started >= 0.5f);

            var replayed = effectPlayed("{\"type\":\"AnimationDelayEffect\",\"duration\":5}");
            // The LifestealSequence gets a Replay prefab context through IObserveContext; with it,
            // the 5 second delay is expected to complete in under 0.5 seconds.
            var lifesteal = (IObserveContext)ReflectionTypeInitializer.CreateSequenceCommand("LifestealSequence", new SequenceID("s2"), "LifestealSequence", new List<Command> { replayed });
            lifesteal.SetContext(new PrefabContext("Replay"));
            started = Time.time;
            Run((Command)lifesteal);
            Assert.True(replayed.Completed);
            Assert.True(Time.time - started < 0.5f);
        }
    
        [Fact]
        public void TheServersOfferStandsUntilItsSelectionFinishedAndCancelsAReplay()
        {
            var selection = Selection.Get();
            var replay = Create<ReplayState>();
            // Replay is marked as running so the finish below can be seen to cancel it.
            replay.Replaying = true;

            receive("PhoenixSideboardSelectionRequired", ",\"counter\":3");
            var offer = (SelectionMessage)next();
            Run(SelectionFactory.Instance.GetCommand(offer));
            Assert.Same(offer, selection.OfferMessage);
            // The replay holds the same offer, which the finish is expected to clear along with
            // the cancel.
            replay.SelectionMessage = offer;

            receive("SelectionFinished", "");
            // A current offer is set just before the finish, so its clearing can be checked.
            selection.CurrentOffer = new SideboardOffer();
            Run(SelectionFactory.Instance.GetCommand((SelectionFinished)next()));
            Assert.Null(selection.OfferMessage);
            Assert.Null(selection.CurrentOffer);
            Assert.True(replay.Canceled);
            Assert.Null(replay.SelectionMessage);
        }

        /// <summary>
        /// A minimal selection root: it is its own current node, has no parent, may not cancel, and
        /// its Advance and Cancel do nothing.
        /// </summary>
        class SideboardOffer : ISelectionRoot { public void Advance() {} public void Cancel() {} public ISelectionNode Current => this; public ISelectionNode Parent => null; public bool MayCancel => false; }
    }
}
