/*
 * Tests two hover features on scenes built by hand. The first group starts a match from a received
 * MatchFound and a deserialized game state. It then reads what the interaction reporter writes to
 * the session: nothing against the computer, nothing during a reveal or too soon after the
 * previous card, and otherwise a start and a stop message. The second group builds a deck editor
 * list with one card, a renderer for it at a known place and a zoom object. It moves the mouse
 * onto that card and off it, then checks the zoomed copy, the controller's events, the choice
 * between two controllers and the keyword hangers beside the zoom.
 */
using System;
using System.Linq;
using Newtonsoft.Json.Linq;
using phoenix;
using phoenix.attributes;
using phoenix.cards;
using phoenix.data.DeckEditor.render;
using phoenix.enums;
using phoenix.layout;
using phoenix.renderer.configData;
using phoenix.UI.MOZ;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.input;
using solnerex.core.input.compositeModule.inputDetection;
using solnerex.core.layout.itemlist;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.ui.moz.implementations;
using UnityEngine.EventSystems;
using phoenix.data;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.localization;
using solnerex.core.match;
using solnerex.core.match.data;
using solnerex.core.match.messages;
using solnerex.core.match.selection;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.UI
{
    public class MozTests : UiTest
    {
        /// <summary>
        /// Outgoing messages queue here, and sent takes them one at a time.
        /// </summary>
        readonly AsyncWargSession session = new AsyncWargSession();
        CurrentMatch match;
        Selection selection;

        void startMatch(string handler)
        {
            // Each frame between steps lets the new components and then the received MatchFound be
            // handled before the next step.
            StartSession(session);
            selection = Create<Selection>();
            Create<EntitiesProvider>();
            Create<CommandParser>();
            Create<AnimationMatchData>();
            match = Create<CurrentMatch>();
            EngineLoop.Frame();
            // The gameHandler value sets the kind of match. The tests pass PhoenixVersus for a
            // game against a player and PhoenixSolitaire for one against the computer.
            session.Receive("{\"type\":\"MatchFound\",\"gameID\":\"g1\",\"gameOptions\":{\"gameHandler\":\"" + handler + "\"}}");
            EngineLoop.Frame();
            EngineLoop.Frame();
            // Entity 1 is the root, and 7 and 8 belong to accounts 2002 and 1001. Card 30 sits
            // under 8, so hovering card 30 reports interacter 8.
            match.GameInitialized(JsonFx.Json.JsonReader.Deserialize<SerializedGameState>(
                "{\"gameID\":\"g1\",\"playerAccounts\":[\"2002\",\"1001\"],\"entities\":[{\"entityID\":1},{\"entityID\":7,\"parentID\":1,\"owningPlayerID\":\"2002\"},{\"entityID\":8,\"parentID\":1,\"owningPlayerID\":\"1001\"},{\"entityID\":30,\"parentID\":8}]}"));
        }

        PlayerInteractionReporter reporter()
        {
            var reporter = Create<PlayerInteractionReporter>();
            EngineLoop.Frame();
            return reporter;
        }

        DataComposition card(int id)
        {
            return match.AnimationEntities.All[new EntityID(id)].Composition;
        }

        string sent()
        {
            string json;
            // Null when nothing was written, which the tests use to show that no message went out.
            return session.TryTakeOutgoing(out json) ? json : null;
        }

        [Fact]
        public void HoveringACardInAPvpGameTellsTheServerWhoLooksAtWhatAndLeavingEndsIt()
        {
            startMatch("PhoenixVersus");
            var reporter = this.reporter();

            reporter.OnPlayerMozStarts(card(30));
            Assert.True(JToken.DeepEquals(JObject.Parse(
                "{\"type\":\"PlayerInteractedWithEntity\",\"gameID\":\"g1\",\"interacter\":8,\"flavor\":\"INTERACTION_WITH_CARD\",\"entityID\":30}"),
                JObject.Parse(sent())));
            // Hovering the card that is already reported sends nothing more.
            reporter.OnPlayerMozStarts(card(30));
            Assert.Null(sent());

            reporter.OnPlayerMozStops(card(30));
            // The stop message keeps the flavor but carries no entityID.
            var ended = JObject.Parse(sent());
            Assert.Equal("INTERACTION_WITH_CARD", (string)ended["flavor"]);
            Assert.Null((string)ended["entityID"]);
        }

        [Fact]
        public void NothingIsReportedInAGameAgainstTheComputer()
        {
            startMatch("PhoenixSolitaire");
            var reporter = this.reporter();
            reporter.OnPlayerMozStarts(card(30));
            Assert.Null(sent());
        }

        [Fact]
        public void NothingIsReportedDuringARevealNorTooSoonAfterTheLastCard()
        {
            startMatch("PhoenixVersus");
            var reporter = this.reporter();
            // While a reveal choice is current, hovering reports nothing.
            selection.CurrentChoice = new Reveal();
            reporter.OnPlayerMozStarts(card(30));
            Assert.Null(sent());

            selection.CurrentChoice = null;
            // Waiting just over 0.2 seconds of unscaled time lets the next hover be reported.
            // Hovering card 7 straight after it is then too soon, so it sends nothing.
            var later = Time.unscaledTime + 0.2f;
            EngineLoop.RunUntil(() => Time.unscaledTime > later);
            reporter.OnPlayerMozStarts(card(30));
            Assert.NotNull(sent());
            reporter.OnPlayerMozStarts(card(7));
            Assert.Null(sent());
        }

        /// <summary>
        /// A reveal choice with no parent and no cancel, enough to make a reveal current.
        /// </summary>
        class Reveal : IRevealChoice { public ISelectionNode Parent => null; public bool MayCancel => false; }

        // ---- card hover-zoom: a deck editor list's card, the pointer over it, and the zoom the scene holds

        RendererManager manager;
        DataComposition listed;
        PhoenixMozContentController controller;
        PhoenixMozContent zoomedCard;
        /// <summary>
        /// The keywords given to the listed card. They stay empty unless hangersScene sets them
        /// before zoomScene runs.
        /// </summary>
        Keywords[] keywords = new Keywords[0];
        GameObject content;

        void zoomScene(MOZType type, params DataComponent[] extra)
        {
            // The attribute definitions are set up before the card's attributes are built from
            // their keys.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            manager = Create<RendererManager>();
            manager.gameObject.AddComponent<ArchetypeConfiguration>();
            Create<InputManager>();
            Create<EventSystem>().gameObject.AddComponent<InputDetector>();

            var attributes = new MutableAttributes();
            // The listed card is a unit with the current keywords, both given as read-only
            // attributes.
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, CardTypes.Unit, CardTypes.Unit, null),
                new ReadOnlyAttribute<Keywords[]>(PhoenixAttributes.KeywordList.Key, keywords, keywords, null) });
            listed = PhoenixArchetypes.CreateArchetype(new ArchetypeID(Guid.NewGuid()), attributes).Composition;
            foreach (var component in extra) listed.Add(component);
            var list = new GameObject("collection");
            list.AddComponent<ItemList>();
            list.AddComponent<ContextAndDepthArcLayoutArea>();
            var animator = list.AddComponent<DeckEditorListAnimator>();
            // The zoom type and the 0.5 second hover delay set here are what the timing checks
            // below rely on.
            animator.MOZType = type;
            animator.MOZDelay = 0.5f;
            list.GetComponent<ItemList>().SetData(new[] { listed });

            // the card's renderer, as the render pipeline puts it on the screen
            var shown = new GameObject("card");
            // At (200, 300) with a scale of 100 by 140, the pointer at (210, 310) is over this
            // renderer and the pointer at (900, 600) is not.
            shown.transform.position = new Vector3(200, 300, 0);
            shown.transform.localScale = new Vector3(100, 140, 1);
            shown.AddComponent<SubscriptionProvider>().Data = listed;
            shown.AddComponent<MonoBounds>();

            var moz = new GameObject("MOZ");
            // Kept inactive while its components and the controller's private starting content are
            // set, then activated once they are in place.
            moz.SetActive(false);
            moz.AddComponent<PhoenixMozWatcher>();
            controller = moz.AddComponent<PhoenixMozContentController>();
            moz.AddComponent<MozWatcherBridge>();
            var canvas = new GameObject("Canvas", typeof(RectTransform)).AddComponent<Canvas>();
            content = new GameObject("Content");
            content.transform.SetParent(canvas.transform, false);
            var aggregated = content.AddComponent<BaseMozContentAggregated>();
            zoomedCard = new GameObject("ZoomedCard").AddComponent<PhoenixMozContent>();
            zoomedCard.transform.SetParent(content.transform, false);
            // Twice the listed card's scale on each axis.
            zoomedCard.transform.localScale = new Vector3(200, 280, 1);
            Set(controller, "startingContentInstance", aggregated);
            moz.SetActive(true);
            EngineLoop.Frame();
        }

        VisibilityConfiguration zoomed()
        {
            // The zoomed copy is the one shown card other than the listed card. SingleOrDefault
            // gives null when none is shown.
            return manager.GetCards(int.MaxValue).Where(c => c.Key != listed && c.Value.Show).Select(c => c.Value).SingleOrDefault();
        }

        static void pointAt(float x, float y)
        {
            Input.mousePresent = true;
            Input.mousePosition = new Vector3(x, y, 0);
        }

        [Fact]
        public void HoveringACardLongEnoughShowsItZoomedBesideItAndLeavingHidesIt()
        {
            zoomScene(MOZType.NoHangers);
            DataComposition started = null;
            int ended = 0;
            controller.OnMozStarted.AddListener(d => started = d);
            controller.OnMozEnded.AddListener(() => ended++);

            // Three frames fall well short of the 0.5 second delay, so no zoom is shown yet.
            pointAt(210, 310);
            EngineLoop.Frame();
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Null(zoomed());
            Assert.True(EngineLoop.RunUntil(() => zoomed() != null, 2f));
            Assert.Same(listed, started);
            // The zoom came after the delay of 0.5 seconds and within one second of game time.
            Assert.InRange(Time.time, 0.5f, 1f);

            var shown = manager.GetCards(int.MaxValue).Single(c => c.Key != listed && c.Value.Show);
            var config = (PhoenixConfiguration)shown.Value;
            // The zoom shows a separate card of the same archetype with its collider turned off.
            Assert.True(config.ColliderDisabled);
            Assert.Equal(listed.GetOne<PhoenixArchetype>().ArchetypeID, shown.Key.GetOne<PhoenixArchetype>().ArchetypeID);
            // Placed at x 350, which is 150 to the right of the listed card at x 200, at the same
            // height of 300.
            Assert.Equal(new Vector3(350, 300, 0), config.Transform.position);

            int endedBefore = ended;
            // Moving off the card ends the zoom within three frames. OnMozEnded fires once and the
            // zoomed content is deactivated.
            pointAt(900, 600);
            EngineLoop.Frame();
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Null(zoomed());
            Assert.Equal(endedBefore + 1, ended);
            Assert.False(zoomedCard.gameObject.activeSelf);
        }

        [Fact]
        public void ACardWithoutZoomOrLeftTooSoonIsNotZoomed()
        {
            // With MOZType.None, a hover that lasts past the 0.5 second delay shows no zoom, and
            // the watcher keeps no source.
            zoomScene(MOZType.None);
            pointAt(210, 310);
            EngineLoop.RunUntil(() => Time.time > 1f);
            Assert.Null(zoomed());
            Assert.Null(controller.GetComponent<PhoenixMozWatcher>().CurrentMozSource);
        }

        [Fact]
        public void TheDeckBuilderZoomsADeckCardWithTheDeckTilesControllerAndOthersWithTheirOwn()
        {
            // The listed card is marked as coming from the deck, which decides the controller the
            // delegator picks.
            zoomScene(MOZType.NoHangers, new ArchetypeSourceData(ArchetypeSourceData.Sources.Deck));
            var watcher = controller.GetComponent<PhoenixMozWatcher>();
            var delegatorObject = new GameObject("DeckBuilderMOZ");
            // Kept inactive while the delegator's private controller fields are set.
            delegatorObject.SetActive(false);
            var deckTiles = new GameObject("DeckTiles").AddComponent<PhoenixMozContentController>();
            var other = new GameObject("Other").AddComponent<PhoenixMozContentController>();
            delegatorObject.AddComponent<PhoenixMozWatcher>();
            var delegator = delegatorObject.AddComponent<DeckBuilderMozDelegator>();
            Set(delegator, "controllerForDeckTiles", deckTiles);
            Set(delegator, "controllerForOther", other);
            delegatorObject.SetActive(true);
            EngineLoop.Frame();

            pointAt(210, 310);
            // Only the deck tiles controller is activated and given the listed card as its source.
            // The other controller stays inactive.
            Assert.True(EngineLoop.RunUntil(() => deckTiles.CurrentSource != null, 1f));
            Assert.True(deckTiles.gameObject.activeSelf);
            Assert.False(other.gameObject.activeSelf);
            Assert.Same(listed, deckTiles.CurrentSource.SourceData);

            pointAt(900, 600);
            // Leaving the card clears that controller's source and deactivates it.
            Assert.True(EngineLoop.RunUntil(() => deckTiles.CurrentSource == null, 1f));
            Assert.False(deckTiles.gameObject.activeSelf);
        }

        // ---- the hangers: keyword explanations beside the zoomed card, in the zoom's content as the scene holds it

        PhoenixMozHangersContent hangersContent;
        LayoutItemPositioner leftHangers, rightHangers;
        Transform hangersCard;

        void hangersScene()
        {
            Create<SessionProvider>().gameObject.AddComponent<SessionOptions>();
            Create<CurrentMatch>();
            Create<Archetypes>();
            // Set before zoomScene, which puts these keywords on the listed card.
            keywords = new[] { Keywords.Deadly, Keywords.Flying };
            zoomScene(MOZType.HangersOnly);
            var view = new GameObject("Hangers");
            view.SetActive(false);
            // The hangers view sits in the zoom content next to ZoomedCard and starts inactive
            // while its fields are set.
            view.transform.SetParent(content.transform, false);
            hangersContent = view.AddComponent<PhoenixMozHangersContent>();
            // The Hangers component is fetched, not added, so it is expected to arrive together
            // with PhoenixMozHangersContent.
            var hangers = view.GetComponent<phoenix.cards.hangers.Hangers>();
            LayoutItemPositioner place(string name, float x)
            {
                var positioner = UiTest.Child<LayoutItemPositioner>(view, name);
                positioner.transform.localPosition = new Vector3(x, 0, 0);
                return positioner;
            }
            // The right and left positioners sit 150 to each side of the view's centre, where the
            // card is, and the stack one sits at the centre.
            rightHangers = place("RightHangers", 150);
            leftHangers = place("LeftHangers", -150);
            Set(hangers, "RightHangers", rightHangers);
            Set(hangers, "LeftHangers", leftHangers);
            Set(hangers, "StackHangers", place("StackHangers", 0));
            hangersCard = new GameObject("Card").transform;
            hangersCard.SetParent(view.transform, false);
            hangers.MOZCard = hangersCard;
            // The one hanger template, with bounds and a description text, used for simple
            // hangers.
            var simple = new GameObject("SimpleHanger");
            simple.AddComponent<MonoBounds>();
            var hanger = simple.AddComponent<phoenix.cards.hangers.Hanger>();
            Set(hanger, "description", UiTest.Child<UnityEngine.UI.Text>(simple));
            Set(hangers, "hangerTypes", new phoenix.cards.hangers.HangerTypes { SimpleHanger = hanger });
        }

        static string[] descriptions(LayoutItemPositioner hangers)
        {
            // Reads each laid-out hanger's description in the positioner's item order.
            return hangers.Items.Select(h => h.GetComponent<phoenix.cards.hangers.Hanger>().Description).ToArray();
        }

        [Fact]
        public void AHoveredCardWithKeywordsShowsTheirHangersBesideIt()
        {
            hangersScene();
            // LayoutItemPositioner divides each hanger's world size by this scale. With spacing 0
            // on an added positioner, the gap of 1 between centres asserted below means a hanger 2
            // high in world space.
            rightHangers.transform.localScale = new Vector3(2, 2, 1);
            pointAt(210, 310);
            Assert.True(EngineLoop.RunUntil(() => hangersContent.Active, 2f));
            // Two more frames let the hangers be built and laid out after the content becomes
            // active.
            Frames(2);
            Assert.True(hangersContent.gameObject.activeSelf);
            Assert.Empty(leftHangers.Items);
            // Both hangers go to the right side, with Flying before Deadly even though the
            // keywords were given as Deadly then Flying. The left side stays empty.
            Assert.Equal(new[] { L.LT("hanger.gameterms.Flying.description"), L.LT("hanger.gameterms.Deadly.description") }, descriptions(rightHangers));
            Assert.Equal(1f, rightHangers.Items[0].transform.localPosition.y - rightHangers.Items[1].transform.localPosition.y, 3);
            // In world space the right hangers lie to the right of the zoom card.
            Assert.True(rightHangers.Items[0].transform.position.x > hangersCard.position.x);

            pointAt(900, 600);
            // Leaving the card turns the hangers content off and deactivates its object.
            Assert.True(EngineLoop.RunUntil(() => !hangersContent.Active, 1f));
            Assert.False(hangersContent.gameObject.activeSelf);
        }
    }
}
