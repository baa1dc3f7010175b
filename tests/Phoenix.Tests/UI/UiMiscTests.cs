/*
 * Covers several small UI behaviours, each test building only the components it needs on a fake
 * AsyncWargSession and feeding it canned server JSON. Context objects are cleared before and after
 * every test, so the deck select's context cannot leak between tests. deckSelect builds the shared
 * deck-select setup: a session, a Decks store sourced from the session through the local Factory,
 * last-edited times, a Ranked game-mode context, and a deck list with a GameDeckSelector under it.
 * It then runs two frames so everything has started. The other tests cover layout by screen
 * aspect, list auto-selection, prompt text, the frame-rate display and the shop button's glow.
 */
using System.Threading;
using phoenix;
using phoenix.attributes;
using phoenix.command;
using phoenix.collection;
using phoenix.commerce;
using phoenix.data;
using phoenix.data.Shop;
using phoenix.data.context;
using phoenix.data.deck;
using phoenix.enums;
using phoenix.UI;
using phoenix.UI.globalNav;
using phoenix.UI.itemlist;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using phoenix.UI.widgits;
using solnerex.core.archetypes;
using solnerex.core.attributes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.diagnostics;
using solnerex.core.localization;
using solnerex.core.session;
using solnerex.core.ui.prompt.behaviours;
using solnerex.core.util;
using solnerex.core.video;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// The small screens' behaviours: the deck select's queue-join failure, layout by screen shape, auto-selection,
    /// prompt text, the frame-rate display.
    public class UiMiscTests : UiTest
    {
        /// <summary>
        /// Two fixed deck IDs reused by the deck-list tests, so the same decks can be re-sent and
        /// matched.
        /// </summary>
        const string First = "3f0e8a4c-5d21-4c6b-8a7e-000000000001", Second = "3f0e8a4c-5d21-4c6b-8a7e-000000000002";

        public UiMiscTests()
        {
            // Context objects are global, so each test starts without any left over.
            ContextObjectUtil.RemoveAllContexts();
        }

        public override void Dispose()
        {
            ContextObjectUtil.RemoveAllContexts();
            base.Dispose();
        }

        /// <summary>
        /// Turns a serialized deck into a DeckComponent attached to a fresh DataComposition; the
        /// deck source uses it for each deck the server lists.
        /// </summary>
        class Factory : IDeckFactory
        {
            public DeckComponent Create(SerializableDeck deck)
            {
                return new DataComposition().Add(new DeckComponent(deck.DeckID, deck.Name, Pile.GetPiles(deck), deck.DeckLocked, deck.Attributes));
            }
        }

        /// The deck select scene's objects: the session, the decks, and the selector under its deck list.
        AsyncWargSession deckSelect(out DeckListModel list)
        {
            var warg = new AsyncWargSession();
            var session = Create<SessionProvider>();
            var decks = Create<Decks>();
            decks.SetSource(new WargDecksSource(session, new Factory(), null));
            Create<DeckLastEditedTimes>();
            session.Initialize(warg);
            // Ranked mode goes into the DeckSelectContext that the deck-select behaviours look up.
            ContextObjectUtil.CreateContextObject("DeckSelectContext").Add(new GameMode { Mode = GameModes.Ranked });
            list = Create<DeckListModel>("DeckList");
            var selector = new GameObject("Selector");
            // The selector sits under the deck list, and later tests find it there through
            // GetComponentInChildren and Find("Selector").
            selector.transform.SetParent(list.transform, false);
            selector.AddComponent<GameDeckSelector>();
            Frames(2);
            return warg;
        }

        [Fact]
        public void AFailedQueueJoinOnTheDeckSelectShowsTheServersReason()
        {
            // An OK prompt view in the logged-in scope, so an error raised on the deck select has
            // somewhere to appear.
            var view = View("OkPrompt");
            view.AddComponent<DismissablePromptBehaviour>();
            var prompter = Prompter(new[] { PhoenixModalScope.LoggedInSession }, view);
            DeckListModel list;
            var warg = deckSelect(out list);
            Assert.False(prompter.IsPrompting);

            // The failure's reason is a localization key; the prompt shows its English text.
            warg.Receive("{\"type\":\"MatchQueueJoinFailed\",\"reason\":\"session.disconnect.error\"}");
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting));
            var prompt = Assert.IsType<OkPrompt>(prompter.CurrentPrompt);
            Assert.Equal("The connection to the server was lost.", prompt.ShownMessage.DisplayText);
        }

        [Fact]
        public void TheDeckListShowsTheDeckUsedLastFirst()
        {
            DeckListModel list;
            var warg = deckSelect(out list);
            warg.Receive("{\"type\":\"DeckList\",\"decks\":[{\"deckID\":\"" + First + "\",\"name\":\"Embers\",\"piles\":{},\"attributes\":[]}," +
                         "{\"deckID\":\"" + Second + "\",\"name\":\"Tides\",\"piles\":{},\"attributes\":[]}]}");
            Frames(2);
            var times = Object.FindObjectOfType<DeckLastEditedTimes>();

            // The 5 ms sleeps make the timestamps differ. Tides is stamped last, so it comes
            // first.
            times.SetTimeForDeck(new DeckID(First));
            Thread.Sleep(5);
            times.SetTimeForDeck(new DeckID(Second));
            Assert.Equal(new[] { "Tides", "Embers" }, System.Linq.Enumerable.Select(list.AllDecks, d => d.Name));

            // Embers is stamped again, now the latest; after the deck list is re-sent it comes
            // first.
            Thread.Sleep(5);
            times.SetTimeForDeck(new DeckID(First));
            warg.Receive("{\"type\":\"DeckList\",\"decks\":[{\"deckID\":\"" + First + "\",\"name\":\"Embers\",\"piles\":{},\"attributes\":[]}," +
                         "{\"deckID\":\"" + Second + "\",\"name\":\"Tides\",\"piles\":{},\"attributes\":[]}]}");
            Frames(2);
            Assert.Equal(new[] { "Embers", "Tides" }, System.Linq.Enumerable.Select(list.AllDecks, d => d.Name));
        }

        [Fact]
        public void TheDeckListButtonsMoveTheSelectedDeckAlongTheList()
        {
            DeckListModel list;
            var warg = deckSelect(out list);
            warg.Receive("{\"type\":\"DeckList\",\"decks\":[{\"deckID\":\"" + First + "\",\"name\":\"Embers\",\"piles\":{},\"attributes\":[]}," +
                         "{\"deckID\":\"" + Second + "\",\"name\":\"Tides\",\"piles\":{},\"attributes\":[]}]}");
            Frames(2);
            // Two index buttons on one view: one increments, and the other, left at the default,
            // steps back.
            var view = new GameObject("DeckSelectView");
            view.transform.SetParent(list.transform.Find("Selector"), false);
            var select = view.AddComponent<DeckSelectView>();
            var next = view.AddComponent<ChangeDeckListIndexButton>();
            next.IsIncrementButton = true;
            next.SelectView = select;
            var previous = view.AddComponent<ChangeDeckListIndexButton>();
            previous.SelectView = select;
            Frames(1);

            // Starting with no selection, next picks index 0, then 1. At the last deck a further
            // next stays at 1, and previous returns to 0.
            next.clicked();
            Assert.Same(list.AllDecks[0], select.Model.SelectedDeck);
            next.clicked();
            Assert.Same(list.AllDecks[1], select.Model.SelectedDeck);
            next.clicked();
            Assert.Same(list.AllDecks[1], select.Model.SelectedDeck);
            previous.clicked();
            Assert.Same(list.AllDecks[0], select.Model.SelectedDeck);
        }

        [Fact]
        public void TheJoinQueueButtonFollowsTheSelectedDecksValidity()
        {
            // The archetypes below carry card-type attributes, which need the attribute
            // definitions loaded first.
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            DeckListModel list;
            var warg = deckSelect(out list);
            Object.FindObjectOfType<SessionProvider>().gameObject.AddComponent<SessionOptions>();
            var archetypes = Create<Archetypes>();
            // Registers a new archetype with the given card type and returns its ID for building
            // decks.
            System.Func<CardTypes, ArchetypeID> card = type =>
            {
                var attributes = new MutableAttributes();
                attributes.Update(new IAttribute[] { new ReadOnlyAttribute<CardTypes?>(PhoenixAttributes.CardType.Key, type, type, null) });
                var id = new ArchetypeID(System.Guid.NewGuid());
                archetypes.Set(new[] { PhoenixArchetypes.CreateArchetype(id, attributes) });
                return id;
            };
            var power = card(CardTypes.Power);
            var units = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Range(0, 12), i => card(CardTypes.Unit)));
            var collection = Create<Collection>();
            collection.SetSource(new WaryWargCollectionSource(Object.FindObjectOfType<SessionProvider>()));
            // The player owns 40 non-tradable copies of every card, so ownership does not limit
            // the decks below.
            warg.Receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[" + string.Join(",",
                System.Linq.Enumerable.Select(System.Linq.Enumerable.Concat(units, new[] { power }), id => "{\"archetypeID\":\"" + id + "\",\"tradable\":0,\"nontradable\":40}")) + "]}");
            Frames(1);
            // The full deck is 30 power cards plus 4 of each of the 12 units, 78 cards in all.
            var full = new System.Collections.Generic.List<ArchetypeID>(System.Linq.Enumerable.Repeat(power, 30));
            foreach (var unit in units) full.AddRange(System.Linq.Enumerable.Repeat(unit, 4));
            System.Func<System.Collections.Generic.IEnumerable<ArchetypeID>, DeckComponent> deck = cards => PhoenixDecks.Create(new SerializableDeck
            {
                DeckID = new DeckID(System.Guid.NewGuid()),
                Name = "Embers",
                Attributes = new MutableAttributes(),
                Piles = new System.Collections.Generic.Dictionary<string, ArchetypeID[]> { { "GeneralPile", System.Linq.Enumerable.ToArray(cards) } },
            });

            var selector = list.GetComponentInChildren<GameDeckSelector>();
            var join = new GameObject("JoinQueue");
            // The button object stays inactive until Effect is set, so the controller's setup sees
            // the glow object.
            join.SetActive(false);
            join.transform.SetParent(selector.transform, false);
            var controller = join.AddComponent<phoenix.data.ui.JoinQueueButtonStateController>();
            controller.Effect = new GameObject("Glow");
            join.SetActive(true);
            Frames(2);
            var button = join.GetComponent<Button>();
            // No deck is selected yet, so the button is disabled and the glow is off.
            Assert.False(button.interactable);
            Assert.False(controller.Effect.activeSelf);

            var model = selector.GetComponent<SubscriptionProvider>().Data.GetOne<deckbuilder.DeckSelectorModel>();
            model.SelectedDeck = deck(full);
            Frames(1);
            Assert.True(button.interactable);
            Assert.True(controller.Effect.activeSelf);

            // Skipping the first 4 cards drops 4 power cards, leaving 74 cards; the controller
            // treats this deck as not joinable.
            model.SelectedDeck = deck(System.Linq.Enumerable.Skip(full, 4));
            Frames(1);
            Assert.False(button.interactable);
            Assert.False(controller.Effect.activeSelf);

            // Clearing the selection disables the button again.
            model.SelectedDeck = null;
            Frames(1);
            Assert.False(button.interactable);
        }

        [Fact]
        public void ABarMovesWhenTheScreenChangesShape()
        {
            var bar = new GameObject("Bar", typeof(RectTransform));
            var placer = bar.AddComponent<SetRectTransformPositionFromResolution>();
            // Default and offset positions differ only in y, so anchoredPosition shows which one
            // the placer chose.
            Set(placer, "DefaultPosition", new Vector3(0, 10, 0));
            Set(placer, "OffsetPosition", new Vector3(0, 40, 0));
            bar.AddComponent<WatchForScreenSettingsChange>();
            Frames(1);
            var rect = (RectTransform)bar.transform;
            Assert.Equal(new Vector2(0, 40), rect.anchoredPosition);  // 1280x720 is wider than 1.71

            // 1440x900 is about 1.6, narrower than 1.71, so the default position applies;
            // 1920x1080 is about 1.78, so the offset returns.
            Run(new SetResolutionCommand(1440, 900, true));
            Assert.Equal(new Vector2(0, 10), rect.anchoredPosition);

            Run(new SetResolutionCommand(1920, 1080, true));
            Assert.Equal(new Vector2(0, 40), rect.anchoredPosition);
        }

        [Fact]
        public void AListSelectsItsFirstUsableItemWhenItsItemsChange()
        {
            var events = Create<EventSystem>();
            var list = Create<VersionedParentTransform>("List");
            list.gameObject.AddComponent<SimpleVersionedAutoSelector>();
            Frames(2);
            // An empty list has nothing to select.
            Assert.Null(events.currentSelectedGameObject);

            // Adding children changes the list; the locked button is skipped because it is not
            // interactable, so the open one is selected.
            var disabled = Child<Button>(list.gameObject, "Locked");
            disabled.interactable = false;
            var usable = Child<Button>(list.gameObject, "Open");
            Frames(3);
            Assert.Same(usable.gameObject, events.currentSelectedGameObject);
        }

        [Fact]
        public void APromptRendererShowsTheLocalizedPromptAndFollowsIt()
        {
            var provider = Create<SubscriptionProvider>();
            // The prompt's localized text takes the name as its argument, giving "Reported by"
            // plus the name.
            var data = new PromptData(new LocalizableText("feedback.usersignature"), "Ada");
            provider.Data = new DataComposition(data);
            var label = Child<Text>(provider.gameObject, "Label");
            Set(label.gameObject.AddComponent<PromptRenderer>(), "label", label);
            Frames(2);
            Assert.Equal("Reported by Ada", label.text);

            // Changing PromptText on the same data object, with no new composition, is enough for
            // the renderer to update.
            data.PromptText = new LocalizableText("report.success.body");
            Frames(2);
            Assert.Equal("Thank you. Your report has been sent.", label.text);
        }

        [Fact]
        public void TheFpsControlsHideTheFrameRateDisplay()
        {
            var display = Create<TextDiagnosticDisplay>();
            var label = display.gameObject.AddComponent<Text>();
            Set(display, "label", label);
            var controls = Create<FPSDisplayControls>();
            Frames(3);
            Assert.StartsWith("FPS", label.text);

            // Toggling hides the display immediately. The label is then cleared so the next check
            // shows that a hidden display stops writing text.
            controls.Toggle();
            Assert.False(display.Visible);
            label.text = "";
            Frames(2);
            Assert.Equal("", label.text);

            // Toggling again makes the display write its FPS text after a frame.
            controls.Toggle();
            Frames(1);
            Assert.StartsWith("FPS", label.text);
        }

        /// <summary>
        /// Builds a product archetype whose product-type attribute tells the shop code whether it
        /// is a pack.
        /// </summary>
        static ArchetypeComponent product(string id, ProductTypes type)
        {
            var attributes = new MutableAttributes();
            attributes.Update(new IAttribute[] { new ReadOnlyAttribute<ProductTypes?>(PhoenixAttributes.ProductType.Key, type, type, null) });
            return PhoenixArchetypes.CreateArchetype(new ArchetypeID(id), attributes);
        }

        [Fact]
        public void TheShopButtonGlowsWhileThePlayerHasUnopenedPacks()
        {
            const string Pack = "6a1d0c3e-2a41-4c5e-9d0e-1f6a8c3b7d02", Trophy = "6a1d0c3e-2a41-4c5e-9d0e-1f6a8c3b7d03";
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var warg = new AsyncWargSession();
            var session = Create<SessionProvider>();
            session.Initialize(warg);
            // One product is a pack and the other is not, so only the pack's count should matter
            // to the glow.
            Create<Archetypes>().Set(new[] { product(Pack, ProductTypes.Packs), product(Trophy, ProductTypes.Trophy) });
            var products = Create<ProductProvider>();
            Create<Collection>().SetSource(new WargCollectionSource(session));
            Frames(1);
            products.Request();
            warg.Receive("{\"type\":\"AvailableProducts\",\"products\":[\"" + Pack + "\",\"" + Trophy + "\"]}");
            // At first the player owns only the non-pack product, so there are no unopened packs.
            warg.Receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[{\"archetypeID\":\"" + Trophy + "\",\"tradable\":0,\"nontradable\":1}]}");
            Assert.True(EngineLoop.RunUntil(() => products.Initialized));

            var shop = new GameObject("ShopButton");
            shop.AddComponent<DataForUnopenedPacks>();
            var animator = shop.AddComponent<Animator>();
            var glow = shop.AddComponent<SetParameterByUnopenedPacks>();
            Set(glow, "animator", animator);
            Set(glow, "paramName", "HasPacks");
            // A few frames let the unopened-pack data reach the animator parameter.
            Frames(3);
            Assert.False(animator.GetBool("HasPacks"));

            // The player now owns two of the pack product, which turns HasPacks on.
            warg.Receive("{\"type\":\"CollectionCountFound\",\"collectionCountList\":[{\"archetypeID\":\"" + Pack + "\",\"tradable\":0,\"nontradable\":2}," +
                         "{\"archetypeID\":\"" + Trophy + "\",\"tradable\":0,\"nontradable\":1}]}");
            Frames(3);
            Assert.True(animator.GetBool("HasPacks"));
        }
    }
}
