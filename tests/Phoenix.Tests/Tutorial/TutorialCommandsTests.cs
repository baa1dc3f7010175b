/*
 * Builds a tutorial match in its second main phase and then checks four tutorial features: the
 * server's popup, the server's zoom, the fail feedback for clicking a unit that may not act, and
 * the "not attacked with all" condition. The constructor creates the input, selection, event and
 * match-data components, feeds MatchFound, a serialized state and four entity introductions
 * through receive(), and waits until card 7 is introduced. receive() runs two frames per message,
 * and the tests read results right after it. click() moves the mouse, presses and releases the
 * button, then runs four more frames for the input handling to finish.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.attributes;
using phoenix.command;
using phoenix.compositional.text;
using phoenix.data;
using phoenix.data.context;
using phoenix.enums;
using phoenix.eventTriggers.conditional;
using phoenix.match;
using phoenix.match.area;
using phoenix.match.clickanddrag;
using phoenix.match.layout;
using phoenix.match.prefabs;
using phoenix.match.selection;
using phoenix.match.selection.input;
using phoenix.match.tutorial;
using phoenix.renderer;
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.input;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.rendererManagement;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Tutorial
{
    /// A tutorial game in its second main phase, fed through the session to the match's consumer: the playmat (1), the
    /// players (2 the local player, 3 the computer), the local player's Field (4) and Hand (5), its exhausted unit 6 on the
    /// field and card 7 in hand. The server's popup and zoom, the fail feedback of a click, the "not attacked with all" condition.
    public class TutorialCommandsTests : TestEngine
    {
        readonly AsyncWargSession session = new AsyncWargSession();
        /// <summary>
        /// Kept so a test can check that a selection offer has arrived.
        /// </summary>
        readonly Selection selection;

        void receive(string json)
        {
            session.Receive(json);
            EngineLoop.Frame();
            // A second frame per message. Assertions such as IsInMode and CurrentOffer come
            // straight after receive, so handling must finish within these two frames.
            EngineLoop.Frame();
        }

        /// <summary>
        /// fields is appended right after gameID, so it must start with a comma or be empty.
        /// SelectionFinished passes "" and gets only type and gameID.
        /// </summary>
        static string game(string type, string fields) { return "{\"type\":\"" + type + "\",\"gameID\":\"g1\"" + fields + "}"; }

        static string clientAction(string action) { return game("RunClientAction", ",\"clientAction\":" + action); }

        public TutorialCommandsTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(session);
            Create<InputManager>();
            Create<ClickAndDrag>();
            selection = Create<Selection>();
            // The Phoenix selection override sits on the same object as the Selection component.
            selection.gameObject.AddComponent<PhoenixSelectionNodeOverride>();
            Create<ClientEventResponder>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            Create<MatchQueues>();
            Create<AnimationMatchData>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<phoenix.animation.StackEffectManager>();
            Create<MatchMessageConsumer>();
            Create<RendererManager>();
            EngineLoop.Frame();
            receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}}");
            // Entity 1 carries the phase attributes (MainPhase, number 2). The Key values are
            // spliced in unquoted, so their text must already be valid JSON.
            receive(game("PhoenixSerializedGameState", ",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1,\"attributes\":[" +
                    "{\"name\":" + PhoenixAttributes.Phase.Key + ",\"value\":\"MainPhase\"},{\"name\":" + PhoenixAttributes.MainPhaseNumber.Key + ",\"value\":2}]}," +
                    "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}," +
                    "{\"entityID\":4,\"parentID\":2,\"owningPlayerID\":\"1001\"},{\"entityID\":5,\"parentID\":2,\"owningPlayerID\":\"1001\"}," +
                    "{\"entityID\":6,\"parentID\":4,\"owningPlayerID\":\"1001\"},{\"entityID\":7,\"parentID\":5,\"owningPlayerID\":\"1001\"}],\"currentAttackMap\":{},\"currentStackVFX\":{}"));
            receive(game("EntityIntroduced", ",\"entityID\":4,\"entityName\":\"Field\",\"attributeMap\":[]"));
            receive(game("EntityIntroduced", ",\"entityID\":5,\"entityName\":\"Hand\",\"attributeMap\":[]"));
            // Unit 6 starts Exerted; the zoom test checks that ZoomAndRegenerate clears this list.
            receive(game("EntityIntroduced", ",\"entityID\":6,\"entityName\":\"Ember Scout\",\"attributeMap\":[{\"name\":" + PhoenixAttributes.StatusList.Key + ",\"value\":[\"Exerted\"]}]"));
            receive(game("EntityIntroduced", ",\"entityID\":7,\"entityName\":\"Fire Bolt\",\"attributeMap\":[]"));
            // Card 7 is introduced last, so waiting on it means all four introductions have been
            // animated. The limit is two seconds.
            Assert.True(EngineLoop.RunUntil(() => AnimationMatchData.Find().Initialized && animated(7).Introduced, 2f));
        }

        /// <summary>
        /// Looks the entity up by its ID in the animation data, not in the server-side state.
        /// </summary>
        static EntityComponent animated(int id) { return AnimationMatchData.Find().Entities.All[new EntityID(id)]; }

        static void click(Vector3 at)
        {
            // Marks the mouse as present before moving it, so the position is taken as a real
            // pointer.
            Input.mousePresent = true;
            Input.mousePosition = at;
            EngineLoop.Frame();
            Input.SetMouseButton(true);
            EngineLoop.Frame();
            Input.SetMouseButton(false);
            // Four frames after the release give the click handlers time to run before the caller
            // asserts.
            for (int i = 0; i < 4; i++) EngineLoop.Frame();
        }

        [Fact]
        public void TheServersPopupShowsItsTextAndHighlightsAtItsPlaceUntilTheNextClick()
        {
            // The hint mode must exist before the popup message, because the message's
            // additionalHighlights turns on its "field" mode.
            Create<TutorialHintMode>();
            var popup = Create<TutorialPopup>("TutorialPopup");
            var bubble = new GameObject("bubble");
            // The object is named "Field" to match the message's location, and its position (4, 0,
            // 2) is where the bubble is expected to move.
            var place = new GameObject("Field");
            place.transform.SetParent(popup.transform);
            place.transform.position = new Vector3(4, 0, 2);
            // The popup's private "popup" field is pointed at the bubble, so the test can watch
            // the bubble being shown and hidden.
            typeof(TutorialPopup).GetField("popup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(popup, bubble);

            receive(clientAction("{\"type\":\"ShowPhoenixPopup\",\"text\":\"tut.popup.attack\",\"location\":\"Field\",\"additionalHighlights\":\"field\",\"delay\":0.5}"));
            var hints = Finder.FindOrThrow<TutorialHintMode>();
            // The highlight mode is on right after receive, while the text only appears after the
            // message's 0.5 second delay, hence the wait that follows.
            Assert.True(hints.IsInMode("field"));
            Assert.True(EngineLoop.RunUntil(() => !string.IsNullOrEmpty(popup.GetComponent<ObjectText>().Text), 2f));
            Assert.True(bubble.activeSelf);
            Assert.Equal(new Vector3(4, 0, 2), bubble.transform.position);
            for (int i = 0; i < 10; i++) EngineLoop.Frame();
            Assert.True(bubble.activeSelf);

            // Any click closes it; nothing in this scene sits at (10, 10).
            click(new Vector3(10, 10, 0));
            Assert.Equal(string.Empty, popup.GetComponent<ObjectText>().Text);
            Assert.False(bubble.activeSelf);
            Assert.False(hints.IsInMode("field"));
        }

        /// <summary>
        /// Builds a render prefab named by its tags joined together, for example "ToZoom" and
        /// "FromPlayer1Field" give "ToZoomFromPlayer1Field". It has an Animator, a RenderAnimator
        /// and a child "card" with a RenderRoot. The tags and the prefab itself are written into
        /// private lists by reflection, so the lookup can find it by those tags.
        /// </summary>
        static GameObject effectPrefab(PrefabLookup lookup, params string[] tags)
        {
            var prefab = new GameObject(string.Join("", tags), typeof(Animator));
            prefab.AddComponent<RenderAnimator>();
            var root = new GameObject("card");
            root.transform.SetParent(prefab.transform);
            root.AddComponent<RenderRoot>();
            var metadata = prefab.AddComponent<PrefabMetadata>();
            var tagList = (List<string>)typeof(MetaData).GetField("tags", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(metadata.MetaData);
            tagList.AddRange(tags);
            ((List<PrefabMetadata>)typeof(PrefabLookup).GetField("prefabs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(lookup)).Add(metadata);
            return prefab;
        }

        [Fact]
        public void TheServersZoomShowsTheUnitRegeneratedAtTheZoomUntilAClickThenTakesItBack()
        {
            var lookup = ScriptableObject.CreateInstance<PrefabLookup>();
            // The tags pair the zoom-in animation with unit 6's owner's field and the zoom-out
            // animation with the same field.
            var toZoom = effectPrefab(lookup, "ToZoom", "FromPlayer1Field");
            var fromZoom = effectPrefab(lookup, "FromZoom", "ToPlayer1Field");
            var loader = Create<PrefabLoader>();
            typeof(PrefabLoader).GetField("prefabLookup", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(loader, lookup);
            var zoom = new GameObject("TutorialZoom", typeof(Animator)).AddComponent<TutorialZoom>();
            zoom.targetPosition = new GameObject("ZoomTarget").transform;
            EngineLoop.Frame();
            var unit = animated(6);
            Assert.Equal(new[] { Statuses.Exerted }, unit.GetAttribute(PhoenixAttributes.StatusList).Value);

            receive(clientAction("{\"type\":\"ZoomAndRegenerate\",\"entityID\":6}"));
            // Single throws unless exactly one RenderAnimator exists besides the two prefabs,
            // namely the instance the zoom spawned.
            var zooming = Object.FindObjectsOfType<RenderAnimator>().Single(a => a.gameObject != toZoom && a.gameObject != fromZoom);
            // Unity names an instantiated copy after its prefab with "(Clone)" appended.
            Assert.Equal(toZoom.name + "(Clone)", zooming.name);
            Assert.Empty(unit.GetAttribute(PhoenixAttributes.StatusList).Value);
            // The zoom puts a SingleCardArea on the target, holding the unit's own composition.
            Assert.Same(unit.Composition, zoom.targetPosition.GetComponent<SingleCardArea>().Card);

            // Ending the zoom-in animation lets the zoom's animator flag come on within the next
            // two frames.
            zooming.SelfDestruct();
            EngineLoop.Frame();
            EngineLoop.Frame();
            var animator = zoom.GetComponent<Animator>();
            Assert.True(animator.GetBool("ZoomTutorial"));

            click(new Vector3(10, 10, 0));
            Assert.False(animator.GetBool("ZoomTutorial"));
            // The click closes the zoom, removes the area from the target and spawns the zoom-out
            // animation.
            Assert.Null(zoom.targetPosition.GetComponent<SingleCardArea>());
            var back = Object.FindObjectsOfType<RenderAnimator>().Single(a => a.gameObject != toZoom && a.gameObject != fromZoom);
            Assert.Equal(fromZoom.name + "(Clone)", back.name);
        }

        [Fact]
        public void ClickingAUnitThatMayNotActInTheSecondMainPhaseSaysUnitsAttackTogetherForTwoSeconds()
        {
            Create<PlaymatInput>();
            // A card object at (200, 300) with scale 100 by 140, linked to unit 6's composition.
            // The click at (210, 310) is aimed at it.
            var card = new GameObject("unit 6");
            card.transform.position = new Vector3(200, 300, 0);
            card.transform.localScale = new Vector3(100, 140, 1);
            card.AddComponent<MonoBounds>();
            card.AddComponent<SubscriptionProvider>().Data = animated(6).Composition;
            // The offer lists only card 7's play action, so unit 6 has nothing it may do.
            receive(game("SelectionWithTargetsAndActionsRequired", ",\"counter\":4,\"params\":{},\"stackEmpty\":true,\"targetMap\":[{\"entityID\":7,\"actionID\":\"ability.play\"}]"));
            Assert.NotNull(selection.CurrentOffer);

            click(new Vector3(210, 310, 0));
            var feedback = ContextObjectUtil.GetContextObject(phoenix.eventTriggers.commands.DisplayFailFeedback.ContextName);
            Assert.Equal("com.sylevia.phoenix.data.tutorial.GeneralFailFeedbackActions.UnitsAttackTogether", feedback.GetOne<PromptDisplay>().DisplayedText.ID);
            // The feedback context must go away on its own within three seconds.
            Assert.True(EngineLoop.RunUntil(() => !ContextObjectUtil.HasContextObject(phoenix.eventTriggers.commands.DisplayFailFeedback.ContextName), 3f));
        }

        [Fact]
        public void NotAttackedWithAllHoldsWhileTheOfferHasAnEntityOutOfTheHand()
        {
            var condition = new NotAttackedWithAllAvailable();
            receive(game("SelectionWithTargetsAndActionsRequired", ",\"counter\":4,\"params\":{},\"stackEmpty\":true,\"targetMap\":[{\"entityID\":7,\"actionID\":\"ability.play\"}]"));
            // With counter 4, only card 7 (in hand) is offered, so the condition does not hold.
            Assert.False(condition.Satisfied());
            receive(game("SelectionFinished", ""));
            // Counter 5 adds unit 6's attack on entity 3, an entity outside the hand, so the
            // condition now holds.
            receive(game("SelectionWithTargetsAndActionsRequired", ",\"counter\":5,\"params\":{},\"stackEmpty\":true,\"targetMap\":[{\"entityID\":7,\"actionID\":\"ability.play\"}," +
                         "{\"entityID\":6,\"actionID\":\"ability.attack\",\"targets\":[{\"type\":\"EntityListTargetInformation\",\"entityList\":[3],\"minToSelect\":1,\"maxToSelect\":1}]}]"));
            Assert.True(condition.Satisfied());
        }
    }
}
