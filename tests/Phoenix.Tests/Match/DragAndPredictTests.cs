/*
 * Assembles a match scene by hand, wiring components by reflection. The scene has a camera, a drag
 * area, a prefab lookup with one come-into-play prefab, and a play predictor whose purgatory times
 * out after one second. A game state and a play offer arrive through the session, and a nested
 * render requester places the two cards at fixed points. Each test drags the bolt from the hand to
 * the unit. One checks the arrow, the cursor and the message sent on release; the other follows
 * the predicted play until it times out.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json.Linq;
using phoenix;
using phoenix.advancedCampaign;
using phoenix.attributes;
using phoenix.cards;
using phoenix.data;
using phoenix.match;
using phoenix.match.clickanddrag;
using phoenix.match.prediction;
using phoenix.match.prefabs;
using phoenix.match.selection;
using phoenix.match.selection.input;
using phoenix.projects.phoenix.data.UI;
using phoenix.renderer;
using phoenix.renderer.configData;
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.eventTriggers.clientTriggers;
using solnerex.core.input;
using solnerex.core.input.compositeModule;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.selection;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Phoenix.Tests.Match
{
    /// The playmat seen by its camera (72 pixels a unit, the origin at the screen's centre), fed through the session to the
    /// match's consumer: the local player (2) with its Hand (4) holding the bolt 7, the opponent (3) with its Field (5) holding
    /// the unit 8; the offer lets the bolt be played on the unit. The player drags the bolt out of the hand onto the unit.
    public class DragAndPredictTests : TestEngine
    {
        readonly AsyncWargSession session = new AsyncWargSession();
        /// <summary>
        /// World points of the bolt in hand and of the enemy unit, both at z 10; screen() turns
        /// them into pointer positions.
        /// </summary>
        static readonly Vector3 hand = new Vector3(0, -4, 10), unit = new Vector3(2, 2, 10);
        static readonly BindingFlags fields = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        void receive(string json)
        {
            session.Receive(json);
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        static string game(string type, string body) { return "{\"type\":\"" + type + "\",\"gameID\":\"g1\"" + body + "}"; }

        /// <summary>
        /// Sets a field on the runtime type and returns the target, so a component can be created
        /// and wired in one expression.
        /// </summary>
        static T set<T>(T target, string field, object value)
        {
            target.GetType().GetField(field, fields).SetValue(target, value);
            return target;
        }

        /// Where the cards lie on the playmat, as its layouts place them.
        class Layout : RenderRequester
        {
            public override int Layer { get { return 0; } }

            /// <summary>
            /// Returns early until the match is initialized and holds entity 8, since indexing a
            /// missing entity would fail. Entity 8 arrives in the same game state as 7, so its
            /// presence covers both.
            /// </summary>
            protected override void updateCards(IDictionary<DataComposition, VisibilityConfiguration> cards)
            {
                var match = AnimationMatchData.Find();
                if (!match.Initialized || !match.Entities.All.ContainsKey(new EntityID(8))) return;
                var all = match.Entities.All;
                setVisibility(cards, all[new EntityID(7)].Composition, new GlobalTransform(hand, Vector3.one, Quaternion.identity), true);
                setVisibility(cards, all[new EntityID(8)].Composition, new GlobalTransform(unit, Vector3.one, Quaternion.identity), true);
            }
        }

        /// <summary>
        /// Gives a card something the pointer can hit. This is a 1.4 by 2 object at the card's
        /// point, with bounds and the entity's composition as its data, so a hit resolves to that
        /// card.
        /// </summary>
        static void card(EntityComponent entity, Vector3 at)
        {
            var go = new GameObject("card " + entity.EntityID);
            go.transform.position = at;
            go.transform.localScale = new Vector3(1.4f, 2f, 0.1f);
            go.AddComponent<MonoBounds>();
            go.AddComponent<SubscriptionProvider>().Data = entity.Composition;
        }

        static Vector3 screen(Vector3 world) { return Camera.main.WorldToScreenPoint(world); }

        readonly DragRequester dragRequester;
        readonly PlayPredictor predictor;
        readonly GameObject comeIntoPlay;

        public DragAndPredictTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            StartSession(session);
            Create<InputManager>();
            // The drag bounds sit at z 50 and are 1280/72 units wide, one 1280-pixel screen width
            // at 72 pixels a unit, and 10 high.
            var bounds = Create<ColliderBounds>("drag bounds");
            bounds.transform.position = new Vector3(0, 0, 50);
            bounds.transform.localScale = new Vector3(1280 / 72f, 10, 1);
            set(Create<ClickAndDrag>(), "dragBounds", bounds);
            Create<Selection>().gameObject.AddComponent<PhoenixSelectionNodeOverride>();
            Create<ClientEventResponder>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<CurrentMatch>();
            Create<MatchQueues>();
            Create<AnimationMatchData>();
            Create<phoenix.match.timer.GameTimersProvider>();
            Create<phoenix.animation.StackEffectManager>();
            Create<MatchMessageConsumer>();
            Create<RendererManager>().gameObject.AddComponent<ArchetypeConfiguration>();
            Create<Layout>();
            Create<solnerex.core.archetypes.Archetypes>();
            Create<phoenix.notifications.PhoenixNotificationProvider>();
            Create<AdvancedCampaignProvider>();
            Create<TutorialPlayHinter>();
            Create<PrescienceAuthority>();
            Create<CursorController>();
            Create<EventSystem>().gameObject.AddComponent<CurrentInputModuleType>();
            // Timed-out predictions are logged and removed after one second, so the second test
            // can see the bolt's prediction end within its two-second wait.
            var purgatory = set(Create<PlayPurgatory>(), "logAndRemoveTimedOutPredictions", true);
            purgatory.TimeoutPrediction = 1f;
            predictor = set(Create<PlayPredictor>(), "Purgatory", purgatory);
            var lookup = ScriptableObject.CreateInstance<PrefabLookup>();
            // The lookup's only prefab, tagged ComeIntoPlay, PlayedFromHand and Player1; the
            // second test checks that the effect shown is a separate object, not this template.
            comeIntoPlay = new GameObject("ComeIntoPlay", typeof(Animator), typeof(RenderAnimator));
            var metadata = comeIntoPlay.AddComponent<PrefabMetadata>();
            ((List<string>)typeof(MetaData).GetField("tags", fields).GetValue(metadata.MetaData)).AddRange(new[] { "ComeIntoPlay", "PlayedFromHand", "Player1" });
            ((List<PrefabMetadata>)typeof(PrefabLookup).GetField("prefabs", fields).GetValue(lookup)).Add(metadata);
            set(Create<PrefabLoader>(), "prefabLookup", lookup);
            var camera = Create<Camera>("Main Camera");
            camera.tag = "MainCamera";
            var arrow = Create<ArcArrowTemplate>("arrow");
            arrow.TailMaterial = new Material(Shader.Find("Standard"));
            dragRequester = camera.gameObject.AddComponent<DragRequester>();
            set(dragRequester, "ArrowPrefab", arrow);
            set(dragRequester, "DragSettings", new CruftyStringDrag.Settings());
            // The arrow's start for the local player's spells; the first test expects the line's
            // first point exactly here, at (0, -1, 10).
            var spellSource = new GameObject("P1 spell source").transform;
            spellSource.position = new Vector3(0, -1, 10);
            set(dragRequester, "P1SpellSource", spellSource);
            Create<PlaymatInput>();
            EngineLoop.Frame();

            receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"PhoenixVersus\"}}");
            // Entity 1 is the playmat in its main phase, and 2 and 3 are the players of accounts
            // 1001 and 2002. Entities 4 and 5 are their hand and field, named by the
            // EntityIntroduced messages that follow. Entity 7 lies in the hand and 8 on the field.
            receive(game("PhoenixSerializedGameState", ",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1,\"attributes\":[" +
                    "{\"name\":" + PhoenixAttributes.Phase.Key + ",\"value\":\"MainPhase\"}]}," +
                    "{\"entityID\":2,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":3,\"parentID\":1,\"owningPlayerID\":\"2002\"}," +
                    "{\"entityID\":4,\"parentID\":2,\"owningPlayerID\":\"1001\"},{\"entityID\":5,\"parentID\":3,\"owningPlayerID\":\"2002\"}," +
                    "{\"entityID\":7,\"parentID\":4,\"owningPlayerID\":\"1001\"},{\"entityID\":8,\"parentID\":5,\"owningPlayerID\":\"2002\"}],\"currentAttackMap\":{},\"currentStackVFX\":{}"));
            receive(game("EntityIntroduced", ",\"entityID\":4,\"entityName\":\"Hand\",\"attributeMap\":[]"));
            receive(game("EntityIntroduced", ",\"entityID\":5,\"entityName\":\"Field\",\"attributeMap\":[]"));
            var all = AnimationMatchData.Find().Entities.All;
            // The hit targets are made only once the entities exist, since each is bound to an
            // entity's composition.
            card(all[new EntityID(7)], hand);
            card(all[new EntityID(8)], unit);
            // The offer, counter 4, lets entity 7 use ability.play with exactly one target chosen
            // from the list holding 8.
            receive(game("SelectionWithTargetsAndActionsRequired", ",\"counter\":4,\"params\":{},\"stackEmpty\":true,\"targetMap\":[{\"entityID\":7,\"actionID\":\"ability.play\"," +
                         "\"targets\":[{\"type\":\"EntityListTargetInformation\",\"entityList\":[8],\"minToSelect\":1,\"maxToSelect\":1}]}]"));
        }

        /// Presses on the bolt, then moves the pointer a step a frame towards the point.
        void dragTo(Vector3 to)
        {
            Input.mousePresent = true;
            var from = screen(hand);
            Input.mousePosition = from;
            EngineLoop.Frame();
            Input.SetMouseButton(true);
            EngineLoop.Frame();
            // Ten even moves, from a tenth of the way at step 1 to exactly the target at step 10,
            // so every frame sees movement and the pointer ends on the target.
            for (int step = 1; step <= 10; step++)
            {
                Input.mousePosition = Vector3.Lerp(from, to, step / 10f);
                EngineLoop.Frame();
            }
        }

        [Fact]
        public void ADraggedBoltDrawsTheArrowFromTheSpellSourceToThePointerAndIsPlayedOnTheUnitItIsReleasedOver()
        {
            var bolt = AnimationMatchData.Find().Entities.All[new EntityID(7)];
            dragTo(screen(unit));
            Assert.Same(bolt, Finder.FindOrThrow<ClickAndDrag>().DraggedCard);
            // The arrow is held in a non-public field; after release the same field must be null.
            var arrow = (phoenix.match.arrows.MatchArrow)typeof(DragRequester).GetField("arrow", fields).GetValue(dragRequester);
            Assert.NotNull(arrow);
            var line = (Vectrosity.VectorLine)typeof(phoenix.match.arrows.MatchArrow).GetField("line", fields).GetValue(arrow);
            Assert.Equal(new Vector3(0, -1, 10), line.points3[0]);
            // The arrow's tip must lie within 0.01 of the pointer projected 5 units past the near
            // clip plane.
            var pointer = Camera.main.ScreenToWorldPoint(new Vector3(screen(unit).x, screen(unit).y, Camera.main.nearClipPlane + 5f));
            Assert.True((pointer - line.points3[1]).magnitude < 0.01f);
            Assert.False(Cursor.visible);
            Assert.False(Finder.FindOrThrow<RendererManager>().GetCards(160)[bolt.Composition].Show);

            Input.SetMouseButton(false);
            // Four frames let the release end the drag and the play be written before the session
            // is read; the answer echoes counter 4 and chooses target 8.
            for (int i = 0; i < 4; i++) EngineLoop.Frame();
            string json;
            Assert.True(session.TryTakeOutgoing(out json));
            Assert.True(JToken.DeepEquals(JObject.Parse("{\"type\":\"SelectionWithTargetsAndActionsMade\",\"gameID\":\"g1\",\"counter\":4,\"entityID\":7," +
                                                        "\"actionID\":\"ability.play\",\"targets\":[{\"entityList\":[8]}]}"), JObject.Parse(json)));
            Assert.Null(typeof(DragRequester).GetField("arrow", fields).GetValue(dragRequester));
            Assert.True(Cursor.visible);
        }

        [Fact]
        public void APlayedBoltDriftsInPurgatoryAsItsEffectUntilThePredictionTimesOut()
        {
            var bolt = AnimationMatchData.Find().Entities.All[new EntityID(7)];
            dragTo(screen(unit));
            Input.SetMouseButton(false);
            for (int i = 0; i < 4; i++) EngineLoop.Frame();

            // Right after the play, the predictor holds the bolt while it awaits an answer. Its
            // effect is a new object rather than the template, and its animator's Ready is still
            // false.
            Assert.True(predictor.AwaitingReconciliation(bolt));
            var effect = predictor.GetEffect(bolt);
            Assert.NotSame(comeIntoPlay, effect.gameObject);
            Assert.False(effect.GetComponent<Animator>().GetBool("Ready"));
            var renderers = Finder.FindOrThrow<RendererManager>();
            var first = (PhoenixConfiguration)renderers.GetCards(32)[bolt.Composition];
            Assert.False(first.Show);
            Assert.Equal(DisplayMode.Detailed, first.Mode);
            EngineLoop.Frame();
            // One frame later the bolt's y must have grown, the way it was thrown from the hand at
            // y -4 towards the unit at y 2.
            var moved = renderers.GetCards(32)[bolt.Composition].Transform.position;
            Assert.True(moved.y > first.Transform.position.y, "the bolt drifts on the way it was thrown");

            // No answer comes, so the one-second timeout ends the prediction within the two-second
            // wait. The effect is destroyed, and Unity's bool conversion of a destroyed object is
            // false.
            Assert.True(EngineLoop.RunUntil(() => !predictor.AwaitingReconciliation(bolt), 2f));
            Assert.False(effect);
        }
    }
}
