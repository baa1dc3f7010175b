/*
 * Drives the match's selection flow from server offer to client answer. The constructor builds the
 * selection, entity, command and event components, feeds a MatchFound and then a
 * SerializedGameState through the session, and initializes the selection timeline and
 * AnimationMatchData from that state. Each test then passes an offer through `offer`, which
 * receives the JSON, dequeues it and runs the command SelectionFactory makes for it, so that
 * `selection.CurrentOffer` and `CurrentChoice` hold its nodes. The player's answer is made through
 * nodes, commands or simulated mouse input, and `sent` takes the next outgoing message to compare
 * with the expected JSON. Every message uses game g1, and every offer uses counter 4.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using phoenix.attributes;
using phoenix.data;
using phoenix.match;
using phoenix.match.delorean;
using phoenix.match.delorean.tardis;
using phoenix.match.selection;
using phoenix.match.clickanddrag;
using phoenix;
using phoenix.match.data;
using phoenix.match.messages.components;
using phoenix.match.selection.commands;
using phoenix.match.selection.input;
using phoenix.match.selection.node;
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.eventTriggers.clientEvents;
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.input;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.messages;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// A game in its main phase: the playmat (1), the players (2 the local player, 3 the opponent), their zones (4, 5),
    /// the local player's unit 6; the Selection with Phoenix's node factory, as the match scene holds it.
    public class MatchSelectionTests : TestEngine
    {
        /// <summary>
        /// Receive injects a server message as JSON, and TryTakeOutgoing yields one message the
        /// client has written.
        /// </summary>
        readonly AsyncWargSession session = new AsyncWargSession();
        readonly MatchQueues queues;
        readonly Selection selection;
        /// <summary>
        /// Matches the gameID in every message below; `next` dequeues by this ID.
        /// </summary>
        static readonly GameID g1 = new GameID("g1");

        public MatchSelectionTests()
        {
            // Must come before the game state is received, since that state sets the Phase
            // attribute by its key.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(session);
            selection = Create<Selection>();
            // Added to the selection's own object so the nodes it builds include Phoenix's, such
            // as PhoenixMultipleTargetInfoNode, which the tests assert.
            selection.gameObject.AddComponent<PhoenixSelectionNodeOverride>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            Create<ClientEventResponder>();
            queues = Create<MatchQueues>();
            EngineLoop.Frame();
            // The match uses the PhoenixVersus handler; the frames around it let the components
            // handle MatchFound before the state arrives.
            session.Receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}}");
            EngineLoop.Frame();
            EngineLoop.Frame();
            // Accounts are listed with 2002 first. The tree is playmat 1 in MainPhase, players 2
            // and 3, their zones 4 and 5, and unit 6 in zone 4, the attacker the offers name.
            session.Receive("{\"type\":\"SerializedGameState\",\"gameID\":\"g1\",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[" +
                            "{\"entityID\":1,\"attributes\":[{\"name\":" + PhoenixAttributes.Phase.Key + ",\"value\":\"MainPhase\"}]}," +
                            "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}," +
                            "{\"entityID\":4,\"parentID\":2,\"owningPlayerID\":\"1001\"},{\"entityID\":5,\"parentID\":3,\"owningPlayerID\":\"2002\"}," +
                            "{\"entityID\":6,\"parentID\":4,\"owningPlayerID\":\"1001\"}]}");
            // The cast fails the test if anything other than the state was queued first.
            var state = (SerializedGameState)next();
            var timeline = queues.GetSelectionTimeline();
            timeline.Initialize(state);
            // The animation data is given the timeline's entities, which the attack-effect
            // assertions read.
            Create<AnimationMatchData>().Initialize(g1, timeline.Entities);
        }

        /// <summary>
        /// Runs one frame, then fails the test rather than returning null when no g1 message is
        /// queued.
        /// </summary>
        IGameMessage next()
        {
            EngineLoop.Frame();
            IGameMessage message;
            Assert.True(queues.Dequeue(g1, out message));
            return message;
        }

        /// The server's offer, put before the player as the selection queue does.
        void offer(string type, string fields)
        {
            // The counter is fixed at 4, which is why every expected Made message carries counter
            // 4.
            session.Receive("{\"type\":\"" + type + "\",\"gameID\":\"g1\",\"counter\":4" + fields + "}");
            Run(SelectionFactory.Instance.GetCommand((SelectionMessage)next()));
        }

        /// <summary>
        /// Target map keyed by attacker entity 6: one target is to be selected, and the only target
        /// is the opponent's player entity 3.
        /// </summary>
        const string attackOffer = ",\"targetMap\":{\"6\":{\"numberToSelect\":1,\"targets\":[{\"type\":\"ExternalAttackersBlockersTargetInfo\",\"entity\":3}]}}";

        /// <summary>
        /// Each call consumes one outgoing message and fails the test if there is none.
        /// </summary>
        JObject sent()
        {
            string json;
            Assert.True(session.TryTakeOutgoing(out json));
            return JObject.Parse(json);
        }

        [Fact]
        public void DeclaringAnAttackerInTheMainPhaseShowsTheAttackAndSendsItAndUnselectingAllTakesItBack()
        {
            offer("MultipleSelectionWithTargetsRequired", attackOffer);
            // Entity 6 is selected and advanced past, which moves the choice to Phoenix's target
            // node for it.
            var combat = (MultipleSelectionWithTargetsNode)selection.CurrentOffer;
            combat.Select(new EntityID(6));
            combat.Advance();
            Assert.IsType<PhoenixMultipleTargetInfoNode>(selection.CurrentChoice);
            ((IEntityListSelection)selection.CurrentChoice).Select(new EntityID(3));

            // Picking target 3 sends DeclareAttacker at once, records 6 as a previous selection
            // and marks 6 as attacking in the animation data.
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"DeclareAttacker\",\"gameID\":\"g1\",\"sourceID\":6,\"targetID\":3}"), sent()));
            Assert.Equal(new[] { new EntityID(6) }, combat.PreviousSelections);
            Assert.True(AnimationMatchData.Find().AttackEffects.IsAttacking(new EntityID(6)));

            // After advancing, UnselectAllAttackers sends ClearAttacker for source 6 alone and
            // empties the previous selections.
            combat.Advance();
            Run(new UnselectAllAttackers());
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"ClearAttacker\",\"gameID\":\"g1\",\"sourceID\":6}"), sent()));
            Assert.Empty(combat.PreviousSelections);
        }

        [Fact]
        public void TheTutorialVetoesTheFirstSelectionOfAnEntityThenLetsItBeSelected()
        {
            offer("MultipleSelectionWithTargetsRequired", attackOffer);
            // The responder is told to deny the next SelectionStepOne trigger, so the first try
            // fails with SelectionTriggerDenied and leaves nothing to advance to.
            Finder.FindOrThrow<ClientEventResponder>().Await(new SelectionStepOne { Deny = true });

            var first = new TrySelectEntity(new EntityID(6));
            Run(first);
            Assert.Equal((int)TrySelectEntity.ErrorCode.SelectionTriggerDenied, first.Status().Code);
            Assert.Null(((ISelectionNode)selection.CurrentOffer).NodeToAdvanceTo());

            // The denial covers only one selection: the same try now succeeds and gives the offer
            // a target node to advance to.
            var second = new TrySelectEntity(new EntityID(6));
            Run(second);
            Assert.True(second.Status().Succeeded);
            Assert.IsType<PhoenixMultipleTargetInfoNode>(((ISelectionNode)selection.CurrentOffer).NodeToAdvanceTo());

            // Entity 3 appears only as a target, not as a selectable entity, so it is refused with
            // EntityNotInSelection.
            var missing = new TrySelectEntity(new EntityID(3));
            Run(missing);
            Assert.Equal((int)TrySelectEntity.ErrorCode.EntityNotInSelection, missing.Status().Code);
        }

        [Fact]
        public void ClickingAUnitOnThePlaymatPlaysItsOneAbilityAsTheAnswerToTheOffer()
        {
            Create<InputManager>();
            Create<ClickAndDrag>();
            Create<PlaymatInput>();
            // A unit object at (200, 300) with scale 100 by 140 and bounds; the mouse is later
            // placed at (210, 310), on the unit.
            var unit = new GameObject("unit 6");
            unit.transform.position = new Vector3(200, 300, 0);
            unit.transform.localScale = new Vector3(100, 140, 1);
            unit.AddComponent<MonoBounds>();
            // Binds the object to entity 6's composition from the selection timeline, which lets
            // the click be mapped to that entity.
            unit.AddComponent<SubscriptionProvider>().Data = queues.GetSelectionTimeline().Entities[new EntityID(6)].Composition;
            // Entity 6 has one action, ability.rally, with no targets, so a single click is enough
            // to answer.
            offer("SelectionWithTargetsAndActionsRequired", ",\"stackEmpty\":true,\"targetMap\":[{\"entityID\":6,\"actionID\":\"ability.rally\",\"isCancel\":true}]");
            Input.mousePresent = true;
            Input.mousePosition = new Vector3(210, 310, 0);
            EngineLoop.Frame();
            EngineLoop.Frame();

            // One frame with the button down, then five after release, give the click time to turn
            // into the answer.
            Input.SetMouseButton(true);
            EngineLoop.Frame();
            Input.SetMouseButton(false);
            for (int i = 0; i < 5; i++) EngineLoop.Frame();

            // The answer names entity 6 and rally with an empty target list, and the playmat input
            // is idle again afterwards.
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"SelectionWithTargetsAndActionsMade\",\"gameID\":\"g1\",\"counter\":4,\"entityID\":6," +
                                                        "\"actionID\":\"ability.rally\",\"targets\":[]}"), sent()));
            Assert.True(Finder.FindOrThrow<PlaymatInput>().IsIdle);
        }

        [Fact]
        public void AttackingWithAllAnswersTheOfferOfPriorityWithTheUnitsAttackOnTheOpponent()
        {
            // Three actions: attack by 6 at 3 or 4, bolt by 6 at 3, and bolt by 4. Attacking with
            // all picks the attack and aims it at 3, the opponent's player, rather than 4, the
            // local zone.
            offer("SelectionWithTargetsAndActionsRequired", ",\"stackEmpty\":true,\"targetMap\":[" +
                  "{\"entityID\":6,\"actionID\":\"ability.attack\",\"targets\":[{\"type\":\"EntityListTargetInformation\",\"entityList\":[3,4],\"minToSelect\":1,\"maxToSelect\":1}]}," +
                  "{\"entityID\":6,\"actionID\":\"ability.bolt\",\"targets\":[{\"type\":\"EntityListTargetInformation\",\"entityList\":[3],\"minToSelect\":1,\"maxToSelect\":1}]}," +
                  "{\"entityID\":4,\"actionID\":\"ability.bolt\"}]");
            var attack = new SelectAllAttackers();
            CommandUtil.Execute(attack);
            EngineLoop.Frame();

            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"SelectionWithTargetsAndActionsMade\",\"gameID\":\"g1\",\"counter\":4,\"entityID\":6," +
                                                        "\"actionID\":\"ability.attack\",\"targets\":[{\"entityList\":[3]}]}"), sent()));
            string more;
            // Only the attack is sent.
            Assert.False(session.TryTakeOutgoing(out more));
            session.Receive("{\"type\":\"SelectionFinished\",\"gameID\":\"g1\"}");
            // The command stays incomplete until SelectionFinished arrives and is run.
            Run(SelectionFactory.Instance.GetCommand((SelectionFinished)next()));
            EngineLoop.Frame();
            Assert.True(attack.Completed);
        }

        [Fact]
        public void OnTheOpponentsTurnAnOfferWithNothingToChooseIsPassedAndOneWithAChoiceWaitsForThePlayer()
        {
            // Account 2002 is made the active player on the timeline, so the offers below come on
            // the opponent's turn.
            Create<AutoPassResponder>();
            EngineLoop.Frame();
            session.Receive("{\"type\":\"ActivePlayerSet\",\"gameID\":\"g1\",\"accountID\":\"2002\"}");
            queues.GetSelectionTimeline().Apply(next());

            // An offer with a bolt to choose is left for the player, so nothing is sent.
            offer("SelectionWithTargetsAndActionsRequired", ",\"stackEmpty\":true,\"targetMap\":[{\"entityID\":6,\"actionID\":\"ability.bolt\",\"hint\":\"STRENGTH\"}]");
            string json;
            Assert.False(session.TryTakeOutgoing(out json));

            // With an empty target map the offer is passed at once: the answer has no entity or
            // action, only empty targets.
            offer("SelectionWithTargetsAndActionsRequired", ",\"stackEmpty\":true,\"targetMap\":[]");
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"SelectionWithTargetsAndActionsMade\",\"gameID\":\"g1\",\"counter\":4,\"targets\":[]}"), sent()));
        }

        [Fact]
        public void ARuneChoiceOpensTheSigilDialogWhichClosesWhenTheOfferEnds()
        {
            Create<StackCountDisplay>();
            // The dialog objects stay inactive while private fields are set by reflection, so
            // their components are enabled only once the sigil dialog and undo button are in
            // place.
            var dialogs = new GameObject("Dialogs");
            dialogs.SetActive(false);
            var instantiator = dialogs.AddComponent<RevealDialogInstantiator>();
            var responder = dialogs.AddComponent<DialogSelectionResponder>();
            var undo = new GameObject("UndoSuppress");
            undo.SetActive(false);
            var sigil = new GameObject("SigilSelect");
            sigil.AddComponent<Animator>();
            var sigilDialog = sigil.AddComponent<SigilSelectDialog>();
            sigil.SetActive(false);
            var flags = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            typeof(RevealDialogInstantiator).GetField("sigilSelectDialog", flags).SetValue(instantiator, sigilDialog);
            typeof(DialogSelectionResponder).GetField("undoSuppressButton", flags).SetValue(responder, undo);
            dialogs.SetActive(true);

            // A rune choice with two options that may be cancelled opens the sigil dialog, bound
            // to the current choice, and sets the animator's Open flag.
            offer("RuneCustomChoiceRequired", ",\"choices\":[\"rune.selection.fire\",\"rune.selection.time\"],\"mayCancel\":true");
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(instantiator.RevealIsOpened);
            Assert.Same(selection.CurrentChoice, sigilDialog.Choice);
            Assert.True(sigil.GetComponent<Animator>().GetBool("Open"));

            // SelectionFinished ends the offer, and four frames later the reveal is closed and the
            // sigil object is inactive.
            session.Receive("{\"type\":\"SelectionFinished\",\"gameID\":\"g1\"}");
            Run(SelectionFactory.Instance.GetCommand((SelectionFinished)next()));
            for (int i = 0; i < 4; i++) EngineLoop.Frame();
            Assert.False(instantiator.RevealIsOpened);
            Assert.False(sigil.activeSelf);
        }

        [Fact]
        public void TheReplayButtonAsksForTheReplayAndStopsInputThenCancelsItButNotMidSelection()
        {
            Create<InputManager>();
            Create<ClickAndDrag>();
            var input = Create<PlaymatInput>();
            Create<ToggleSelectAllAttackers>();
            var state = Create<ReplayState>();
            var button = new GameObject("Replay");
            button.transform.SetParent(state.transform);
            button.AddComponent<Animator>();
            button.AddComponent<SendReplay>();
            var replay = button.AddComponent<ToggleReplayFromInput>();
            offer("SelectionWithTargetsAndActionsRequired", ",\"stackEmpty\":true,\"targetMap\":[{\"entityID\":6,\"actionID\":\"ability.rally\",\"isCancel\":true}]");
            EngineLoop.Frame();

            ((IEntityListSelection)selection.CurrentChoice).Select(new EntityID(6));
            replay.ToggleReplay();
            EngineLoop.Frame();
            EngineLoop.Frame();
            string json;
            Assert.False(session.TryTakeOutgoing(out json));

            ((IEntityListSelection)selection.CurrentChoice).Unselect(new EntityID(6));
            replay.ToggleReplay();
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"Replay\",\"gameID\":\"g1\",\"queueName\":\"MyLastInput\"}"), sent()));
            Assert.True(replay.ReplayStarted);
            Assert.False(input.IsIdle);

            // A second toggle cancels the replay state locally and sends nothing more.
            replay.ToggleReplay();
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.True(state.Canceled);
            Assert.False(replay.ReplayStarted);
            Assert.False(session.TryTakeOutgoing(out json));
        }

        [Fact]
        public void ARuneChoiceIsOfferedAsPhoenixsNodeAndAnsweredWithTheOptionChosen()
        {
            // Without mayCancel, the rune choice is still a RuneCustomChoiceNode shown as a
            // reveal; the answer carries the chosen index, 1, not the option's string.
            offer("RuneCustomChoiceRequired", ",\"choices\":[\"rune.fire\",\"rune.frost\"]");
            var rune = Assert.IsType<RuneCustomChoiceNode>(selection.CurrentChoice);
            Assert.True(PromptUtil.IsReveal(rune));
            rune.Select(1);
            rune.Advance();
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"CustomChoiceMade\",\"gameID\":\"g1\",\"counter\":4,\"choice\":1}"), sent()));
        }
    }
}
