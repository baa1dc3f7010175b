/*
 * Drives the deck builder's commands and components against a gateway whose stored decks,
 * collection and wallet the tests read back after logging in. Each test builds only the objects it
 * needs. open creates a scene on a deck, view and prompterFor give a GenericPrompter a prefab to
 * show, child attaches a component under a parent, and set and get fill private serialized fields
 * by reflection. Objects are mostly wired while inactive and then activated, so their setup runs
 * once every field is in place. Waits use EngineLoop.RunUntil with a time limit, because commands,
 * prompts and trades finish over later frames.
 */
using System.Linq;
using deckbuilder.commands;
using deckeditor.data;
using phoenix;
using phoenix.data;
using phoenix.data.deck;
using phoenix.data.events;
using phoenix.DeckEditor.composition;
using phoenix.DeckEditor.composition.components;
using phoenix.DeckEditor.sampleHand;
using phoenix.DeckEditor.sampleHand.commands;
using phoenix.deckEditor;
using phoenix.enums;
using phoenix.UI.globalNav;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.deck;
using solnerex.core.commands;
using phoenix.command;
using phoenix.scenes;
using phoenix.deckeditor.commands;
using phoenix.DeckEditor.exitFlow;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Phoenix.Tests.DeckEditor
{
    /// The deck builder's jobs for alice, logged in on the game's login screen to the servers' stand-in: her cards,
    /// collection and decks as the server gives them; the scene's objects built as the engine would build them.
    public class DeckEditorJobsTests : Phoenix.Tests.Server.ServerTest
    {
        /// <summary>
        /// Scout and Sigil use the same IDs as in DeckBuilderTests.
        /// </summary>
        static readonly ArchetypeID Scout = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01");
        static readonly ArchetypeID Verdict = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02");
        static readonly ArchetypeID Sigil = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03");
        static readonly ArchetypeID Wolf = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d05");
        static readonly DeckID Embers = new DeckID("3f0e8a4c-5d21-4c6b-8a7e-000000000001");

        /// <summary>
        /// Set by open and by the scene-load handler in the rename test; inDeck reads from it.
        /// </summary>
        DeckEditScene scene;

        /// <summary>
        /// No scene is opened here, since tests open one on Embers, one on a new deck, or none at
        /// all.
        /// </summary>
        public DeckEditorJobsTests()
        {
            LogIn("alice", "wonderland");
            Create<DeckLastEditedTimes>();
        }

        /// The deck builder scene on that deck (a new one when null), as EditDeck leaves it on its provider.
        DeckEditScene open(DeckComponent deck)
        {
            // Reuses a provider created earlier, so only one provider carries the config.
            var provider = Object.FindObjectOfType<EditDeckProvider>() ?? Create<EditDeckProvider>();
            provider.Config = new DeckBuilderConfig(DeckBuilderConfig.Mode.Collection, deck);
            var sceneObject = new GameObject("DeckEditScene");
            sceneObject.AddComponent<SubscriptionProvider>();
            scene = sceneObject.AddComponent<DeckEditScene>();
            return scene;
        }

        int inDeck(ArchetypeID id)
        {
            int count;
            // A missing entry means no copies, so it reads as 0.
            return scene.Model.Deck.CardCounts.TryGetValue(id, out count) ? count : 0;
        }

        [Fact]
        public void TheSampleHandIsDrawnByTheServerFromTheDeckWithPowersLeft()
        {
            open(Decks.Find().All[Embers]);
            var hand = Create<SampleHandProvider>();
            // The provider is marked ready before the command runs.
            hand.ReadyForNewCards = true;

            Run(new FetchSampleHand(false));

            Assert.True(hand.Showing);
            // The whole hand is checked: seven cards, a Sigil first, all three of the deck's
            // Scouts, and nothing discarded.
            Assert.Equal(7, hand.Archetypes.Count);
            Assert.Equal(Sigil, hand.Archetypes.First().ArchetypeID);
            Assert.Equal(3, hand.Archetypes.Count(a => a.ArchetypeID == Scout));
            Assert.Equal(0, hand.DiscardedCount);
        }

        [Fact]
        public void AnExportedDeckImportsBackFromTheClipboard()
        {
            open(Decks.Find().All[Embers]);
            Create<Toaster>().ToastMessagePrefab = Create<SubscriptionProvider>("toast");
            scene.ExportDeck();
            var text = Clipboard.GetText();
            Assert.Contains("3 Ember Scout", text);
            // The single Verdict line is copied unchanged below a separator line, so the sideboard
            // gets the same count as the main deck.
            var verdicts = text.Split('\n').Single(line => line.Contains("Verdict")).Trim();
            Clipboard.SetText(text + "\n----------------------------------------\n" + verdicts, false); // as a deck with a sideboard exports

            var import = new ImportClipboardDeckCommand();
            Run(import);
            Assert.True(import.Succeeded);
            var piles = import.ImportedDeck.ToSerializableDeck().Piles;
            // The import puts 3 Scouts and 2 Verdicts in the general pile, and the appended line's
            // 2 Verdicts in the sideboard pile.
            Assert.Equal(3, piles["GeneralPile"].Count(id => id == Scout));
            Assert.Equal(2, piles["GeneralPile"].Count(id => id == Verdict));
            Assert.Equal(2, piles["SideboardPile"].Count(id => id == Verdict));
        }

        [Fact]
        public void TheColourFilterNarrowsTheCollectionAndResetShowsAllAgain()
        {
            open(null);
            var cards = scene.Model.Composition.GetOne<CollectionCards>();
            // Counted before any filter, for comparison after the reset.
            int all = cards.Items.Count;
            var colours = scene.Model.Composition.GetOne<ColorFilterData>();
            // Adding a colour filters at once, with no frame run: Verdict stays and Scout is
            // filtered out.
            colours.SelectedValues.Add(Colors.Time);
            Assert.Contains(cards.Items, s => s.HasArchetype(Verdict));
            Assert.DoesNotContain(cards.Items, s => s.HasArchetype(Scout));

            var reset = new GameObject("reset");
            // The reset button sits under the scene, and three frames let the reset reach the
            // filter data and the collection list.
            reset.transform.SetParent(scene.transform, false);
            reset.AddComponent<ResetFiltersButton>().ResetFilters();
            for (int i = 0; i < 3; i++) EngineLoop.Frame();
            Assert.False(colours.FilteringActive);
            Assert.Equal(all, cards.Items.Count);
        }

        [Fact]
        public void AGamepadsSubmitAddsTheSelectedCardItsCancelTakesItOutAndSelectingItMarksItSeen()
        {
            open(null);
            // The collection view state gets an event object to raise when a card's seen count
            // changes.
            Create<LocalCollectionViewState>().OnSeenOwnedCountChanged = new UnityEventArchID();
            var handler = scene.gameObject.AddComponent<DeckEditorInputEventHandler>();
            // One frame lets the handler start before cards are submitted.
            EngineLoop.Frame();
            var scout = Archetypes.Find().All[Scout];

            // Two submits add two Scouts and one cancel takes one back out.
            handler.HandleSubmitOnCard(scout, null);
            handler.HandleSubmitOnCard(scout, null);
            Assert.Equal(2, inDeck(Scout));
            handler.HandleCancelOnCard(scout, null);
            Assert.Equal(1, inDeck(Scout));

            handler.HandleSelectOnCard(scout, null);
            // Selecting records the owned count as seen, and three copies of Scout are owned.
            Assert.Equal(3, LocalCollectionViewState.Instance.GetOwnedCountLastSeenByPlayer(Scout));
        }

        [Fact]
        public void TheDeckAreaShowsAPageOfTilesAndItsButtonsTurnThePages()
        {
            open(Decks.Find().All[Embers]);
            var area = new GameObject("deck area");
            // The area stays inactive while its private prefab, buttons and page size are set by
            // reflection.
            area.SetActive(false);
            area.transform.SetParent(scene.transform, false);
            var prefab = new GameObject("tile").AddComponent<SubscriptionProvider>();
            var prefabs = area.AddComponent<solnerex.core.ui.PrefabProvider>();
            typeof(solnerex.core.ui.PrefabProvider).GetField("prefab", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(prefabs, prefab);
            area.AddComponent<phoenix.DeckEditor.DeckListProviderInstantiator>();
            var paged = area.AddComponent<DeckAreaPaginated>();
            var left = new GameObject("left").AddComponent<Button>();
            var right = new GameObject("right").AddComponent<Button>();
            foreach (var field in new[] { "buttonLeft", "buttonRight", "countPerPage" })
            {
                // The page size is 2, and each button field gets its own Button.
                typeof(DeckAreaPaginated).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .SetValue(paged, field == "countPerPage" ? (object)2 : field == "buttonLeft" ? left : right);
            }
            area.SetActive(true);
            // Three frames let the area build its tiles from the deck before they are counted.
            for (int i = 0; i < 3; i++) EngineLoop.Frame();

            // Each tile's data holds its ArchetypeStack, and the IDs show which stacks the page
            // contains.
            var first = area.GetComponentsInChildren<SubscriptionProvider>().Select(p => p.Data.GetOne<ArchetypeStack>().Archetype.ArchetypeID).ToList();
            // With two tiles per page, the stacks of Embers fill a first page of 2 and a second
            // page of 1.
            Assert.Equal(2, first.Count);
            // There is no earlier page, so the left button is hidden.
            Assert.False(left.gameObject.activeSelf);
            right.onClick.Invoke();
            for (int i = 0; i < 3; i++) EngineLoop.Frame();
            var second = area.GetComponentsInChildren<SubscriptionProvider>().Select(p => p.Data.GetOne<ArchetypeStack>().Archetype.ArchetypeID).ToList();
            Assert.Single(second);
            Assert.DoesNotContain(second.Single(), first);
            // The last page is showing, so the right button is hidden.
            Assert.False(right.gameObject.activeSelf);
        }

        [Fact]
        public void TheBuilderEnteredOnADeckRenamesItSavesItOnTheServerAndLeaves()
        {
            foreach (var kept in new Component[] { Create<LocalDeckListViewState>(), Create<EditDeckProvider>(),
                Object.FindObjectOfType<DeckLastEditedTimes>(), Object.FindObjectOfType<GameModeProvider>() })
            {
                // DontDestroyOnLoad keeps these providers through the scene load that EditDeck
                // starts.
                Object.DontDestroyOnLoad(kept.gameObject);
            }
            SaveDeckButton save = null;
            InputField name = null;
            // Runs on every scene load and builds the deck builder's objects only when the loaded
            // scene is the deck builder's.
            UnityEngine.Events.UnityAction<UnityEngine.SceneManagement.Scene, UnityEngine.SceneManagement.LoadSceneMode> build = (loaded, mode) =>
            {
                if (loaded.name != PhxScenes.DeckBuilder.GetSceneNameForPhxScene()) return;
                var root = new GameObject("DeckEditScene");
                // The root stays inactive until the name input and save button are wired, so their
                // setup sees every field.
                root.SetActive(false);
                root.AddComponent<SubscriptionProvider>();
                scene = root.AddComponent<DeckEditScene>();
                root.AddComponent<phoenix.DeckEditor.exitFlow.SideDeckSaver>();
                var nameObject = new GameObject("name");
                nameObject.transform.SetParent(root.transform, false);
                name = nameObject.AddComponent<InputField>();
                var input = nameObject.AddComponent<DeckNameInput>();
                set(input, "placeholderText", nameObject.AddComponent<Text>());
                save = new GameObject("save").AddComponent<SaveDeckButton>();
                save.transform.SetParent(root.transform, false);
                set(save, "LegalButton", new GameObject("legal").AddComponent<Button>());
                set(save, "IllegalButton", new GameObject("illegal").AddComponent<Button>());
                set(save, "DeckName", input);
                root.SetActive(true);
            };
            // The handler is removed in the finally block, so scene loads in later tests do not
            // build another scene.
            UnityEngine.SceneManagement.SceneManager.sceneLoaded += build;
            bool left = false;
            try
            {
                // Waits up to ten seconds for any scene transition to finish before EditDeck
                // starts one.
                Assert.True(EngineLoop.RunUntil(() => !Object.FindObjectOfType<TransitionMutex>().Transitioning, 10f));
                // leave returns an iterator that sets left when it is first run; it goes to
                // EditDeck as its second argument, and the test later waits for it.
                CommandUtil.Execute(new EditDeck(new DeckBuilderConfig(DeckBuilderConfig.Mode.Collection, Decks.Find().All[Embers]), leave(() => left = true)));
                // The builder counts as open once the handler has made the save button and
                // EditDeck's context object exists.
                Assert.True(EngineLoop.RunUntil(() => save != null && ContextObjectUtil.HasContextObject(EditDeck.ContextName), 10f), "the deck builder did not open");
                EngineLoop.Frame();
                Assert.Equal(Embers, scene.Model.DeckID);
                // The deck opens with Fire already selected in the colour filter.
                Assert.Contains(Colors.Fire, scene.Model.Composition.GetOne<ColorFilterData>().SelectedValues);
                // Embers holds two Verdicts, so adding one makes the three checked on the server.
                scene.Model.MoveToDeck(Verdict);
                name.text = "Cinders";
                // The save must end with the builder left, which the wait on left checks.
                save.Save();
                Assert.True(EngineLoop.RunUntil(() => left, 10f), "the deck builder was not left");
            }
            finally
            {
                UnityEngine.SceneManagement.SceneManager.sceneLoaded -= build;
            }

            var saved = Gateway.Data["decks"]["1001"].AsArray().Single(d => (string)d["deckID"] == Embers.ToString());
            Assert.Equal("Cinders", (string)saved["name"]);
            Assert.Equal(3, saved["piles"]["GeneralPile"].AsArray().Count(id => (string)id == Verdict.ToString()));
            // Leaving removes EditDeck's context object.
            Assert.False(ContextObjectUtil.HasContextObject(EditDeck.ContextName));
        }

        [Fact]
        public void ThePowerWizardAddsPowersOfTheDecksColourAndTakesThemOutWithTheLastUnit()
        {
            open(null);
            // Two Scouts bring Sigils in without any call for them.
            scene.Model.MoveToDeck(Scout);
            scene.Model.MoveToDeck(Scout);
            int powers = inDeck(Sigil);
            Assert.True(powers > 0);
            // Ordered by ID string, Scout comes before Sigil, so the keys must be exactly these
            // two.
            Assert.Equal(new[] { Scout, Sigil }, scene.Model.Deck.CardCounts.Keys.OrderBy(id => id.ToString()));

            // Removing one of two Scouts keeps the Sigils, while removing the last unit empties
            // the deck entirely.
            scene.Model.MoveFromDeck(Scout);
            Assert.True(inDeck(Sigil) > 0);
            scene.Model.MoveFromDeck(Scout);
            Assert.Empty(scene.Model.Deck.CardCounts);
        }

        [Fact]
        public void ConfirmingTheCustomisePowerPromptTurnsTheWizardOffAndThePowersStay()
        {
            // The prompter chooses from a single view, a binary prompt.
            var confirm = view("BinaryPrompt");
            confirm.AddComponent<phoenix.UI.prompt.behaviours.BinaryPromptBehaviour>();
            var prompter = prompterFor(confirm);
            open(null);
            scene.Model.MoveToDeck(Scout);
            int powers = inDeck(Sigil);
            Assert.NotEqual(0, powers);
            // The preference read after each answer.
            var wizard = phoenix.preferences.Prefs.Instance.DisableAdvancedDeckBuilder;
            // The component is placed under the scene's object.
            var customise = child<phoenix.DeckEditor.render.DisplayCustomizePowerPromptOnSelect>(scene.gameObject);

            // Answering false and then true leaves the preference at the negation of each answer,
            // ending at false.
            foreach (bool answer in new[] { false, true })
            {
                customise.Event_DisplayPrompt();
                // Each pass waits for the prompt to appear, resolves it, waits for the prompter to
                // go idle, then runs a frame before the preference is read.
                Assert.True(EngineLoop.RunUntil(() => prompter.GetComponentInChildren<phoenix.UI.prompt.behaviours.BinaryPromptBehaviour>() != null, 5f));
                prompter.GetComponentInChildren<phoenix.UI.prompt.behaviours.BinaryPromptBehaviour>().Event_Resolve(answer);
                Assert.True(EngineLoop.RunUntil(() => !prompter.IsPrompting, 5f));
                EngineLoop.Frame();
                Assert.Equal(!answer, (bool)wizard.Get());
            }
            // After the confirmed prompt, removing the only Scout leaves the Sigils in place,
            // unlike the wizard's removal checked in the previous test.
            scene.Model.MoveFromDeck(Scout);
            Assert.Equal(powers, inDeck(Sigil));
        }

        [Fact]
        public void TheDeckImageChosenAmongTheOwnedOnesBecomesTheDecksAvatar()
        {
            open(null);
            var images = new GameObject("deck images");
            // Inactive while the list is given to the init component by reflection.
            images.SetActive(false);
            var list = child<solnerex.core.layout.itemlist.ItemList>(images);
            var init = images.AddComponent<phoenix.DeckEditor.deckImage.DeckImageDataInit>();
            set(init, "deckImageItemList", list);
            images.SetActive(true);
            EngineLoop.Frame();
            // Exactly one deck image is owned, and a new deck starts with an empty avatar pile.
            var image = Assert.Single(list.Data.Cast<ArchetypeComponent>());
            Assert.Empty(scene.Model.AsSerializableDeck().Piles["AvatarPile"]);

            // Selecting the image in the init component's data and then calling SetDeckImage puts
            // its ID in the avatar pile.
            init.SubscriptionProvider.Data.GetOne<solnerex.core.data.SelectedData>().Selected = image.Composition;
            init.SetDeckImage();
            Assert.Equal(image.ArchetypeID, scene.Model.AsSerializableDeck().Piles["AvatarPile"].Single());
        }

        [Fact]
        public void AZoomedCardShowsInAPromptWithItsBuyAndSellDataAndCountsAsSeen()
        {
            // A prompter whose only view is the zoomed card prompt.
            var prompter = prompterFor(view("ZoomedCardPrompt"));
            Create<LocalCollectionViewState>().OnSeenOwnedCountChanged = new UnityEventArchID();
            Create<phoenix.projects.phoenix.data.UI.CursorController>();
            var zoom = Create<phoenix.DeckEditor.dialogs.ZoomedCardController>();
            zoom.ZoomWithCrafting = true;
            EngineLoop.Frame();

            zoom.SetCard(Archetypes.Find().All[Verdict].Composition);
            // Setting the card opens the prompt over later frames.
            Assert.True(EngineLoop.RunUntil(() => prompter.IsPrompting, 5f));
            var prompt = Assert.IsType<phoenix.DeckEditor.dialogs.ZoomedCardPrompt>(prompter.CurrentPrompt);
            // The prompt's data carries pending commerce for the card, and that card can be sold.
            var commerce = prompt.PromptData.GetOne<phoenix.commerce.PendingCommerceData>();
            Assert.Equal(Verdict, commerce.ArchetypeID);
            Assert.True(commerce.CommerceData.CanSell());
            // Zooming also records Verdict's owned count, three, as seen.
            Assert.Equal(3, LocalCollectionViewState.Instance.GetOwnedCountLastSeenByPlayer(Verdict));
        }

        [Fact]
        public void WithUnownedCardsShownAMissingCardGoesInTheDeckAndBuyAllBuysItForGold()
        {
            open(null);
            Create<solnerex.core.tips.behaviours.TipProvider>();
            var unowned = child<Toggle>(scene.gameObject);
            unowned.gameObject.AddComponent<ShowUnownedFilterButton>();
            var buyView = view("BuyAllPrompt");
            // The total-price component goes on the button that holds the Text, reached as the
            // Text's parent.
            child<Text>(child<Button>(buyView).gameObject).transform.parent.gameObject.AddComponent<phoenix.data.DeckEditor.dialogs.BuyAllTotalPriceButton>();
            var prompter = prompterFor(buyView);
            EngineLoop.Frame();
            // While unowned cards are hidden, the unowned Wolf is not added.
            scene.Model.MoveToDeck(Wolf);
            Assert.Equal(0, inDeck(Wolf));

            // Turning the toggle on shows unowned cards, and the same move then adds one Wolf.
            unowned.isOn = true;
            scene.Model.MoveToDeck(Wolf);
            Assert.Equal(1, inDeck(Wolf));
            child<phoenix.collection.behaviours.BuyAllButton>(scene.gameObject).Event_OnClick();
            // Waits for the buy-all prompt, then runs a frame so its button state is set.
            Assert.True(EngineLoop.RunUntil(() => prompter.GetComponentInChildren<phoenix.data.DeckEditor.dialogs.BuyAllTotalPriceButton>() != null, 5f));
            EngineLoop.Frame();
            var buy = prompter.GetComponentInChildren<Button>();
            Assert.True(buy.interactable);
            // The listener is attached here because the view is built without one.
            buy.onClick.AddListener(prompter.GetComponentInChildren<phoenix.data.DeckEditor.dialogs.BuyAllTotalPriceButton>().Buy);
            buy.onClick.Invoke();

            // The purchase is checked three ways: the collection gains the Wolf, the wallet for
            // currency 1 reads 250 - 30, and the deck reports no unowned copies.
            Assert.True(EngineLoop.RunUntil(() => solnerex.core.collection.Collection.Find().GetTotalCount(Wolf) == 1, 5f), "the card was not bought");
            Assert.Equal(250 - 30, solnerex.core.commerce.WalletProvider.Find().Get(1).GetValue());
            Assert.Equal(0, scene.Model.Composition.GetOne<phoenix.data.DeckEditor.composition.components.UnownedCountsData>().TotalUnownedCount);
        }

        [Fact]
        public void AZoomedCardsSellButtonSellsACopyTheDeckDoesNotUseForStones()
        {
            var zoomView = view("ZoomedCardPrompt");
            // The sell button's private fields are set on the view, as its prefab would have them.
            var sell = child<phoenix.DeckEditor.composition.renderer.SingleCommerceButton>(zoomView);
            set(sell, "button", sell.gameObject.AddComponent<Button>());
            sell.gameObject.AddComponent<solnerex.core.ui.ugui.tooltips.StringTooltipSource>();
            set(sell, "price", child<Text>(sell.gameObject));
            set(sell, "operation", 1);
            // A CommitCommerce on the same view carries out the pending trade.
            child<phoenix.commerce.CommitCommerce>(zoomView);
            var prompter = prompterFor(zoomView);
            Create<LocalCollectionViewState>().OnSeenOwnedCountChanged = new UnityEventArchID();
            Create<phoenix.projects.phoenix.data.UI.CursorController>();
            var zoom = Create<phoenix.DeckEditor.dialogs.ZoomedCardController>();
            zoom.ZoomWithCrafting = true;
            EngineLoop.Frame();

            zoom.SetCard(Archetypes.Find().All[Verdict].Composition);
            Assert.True(EngineLoop.RunUntil(() => prompter.GetComponentInChildren<phoenix.commerce.CommitCommerce>() != null, 5f));
            EngineLoop.Frame();
            var shown = prompter.GetComponentInChildren<phoenix.DeckEditor.composition.renderer.SingleCommerceButton>();
            // The label shows the copy's price, 40, as a gain.
            Assert.Equal("+40", ((Text)get(shown, "price")).text);
            shown.BuyOrSell();
            // BuyOrSell is pressed first and Commit after it; the results arrive over later
            // frames, hence the waits below.
            prompter.GetComponentInChildren<phoenix.commerce.CommitCommerce>().Commit();

            // Owned Verdicts fall from three to two.
            Assert.True(EngineLoop.RunUntil(() => solnerex.core.collection.Collection.Find().GetTotalCount(Verdict) == 2, 5f), "the copy was not sold");
            Assert.True(EngineLoop.RunUntil(() => solnerex.core.commerce.WalletProvider.Find().Get((int)phoenix.commerce.CurrencyTypes.PhoenixStones).GetValue() == 40 + 40, 5f));
        }

        [Fact]
        public void AnEventDecksColourIconsShowTheColoursOfItsCards()
        {
            var tile = new GameObject("event deck");
            // Inactive while the five icon objects are assigned; each is a child made with a
            // different component type, and only its active state is checked.
            tile.SetActive(false);
            tile.AddComponent<SubscriptionProvider>().Data = Decks.Find().All[Embers];
            var icons = tile.AddComponent<phoenix.EventDeckColorRenderer>();
            icons.FireIcon = child<Image>(tile).gameObject;
            icons.LightIcon = child<Text>(tile).gameObject;
            icons.NatureIcon = child<Button>(tile).gameObject;
            icons.StormIcon = child<Toggle>(tile).gameObject;
            icons.ShadowIcon = child<InputField>(tile).gameObject;
            tile.SetActive(true);
            EngineLoop.Frame();
            // For Embers the fire, light and nature icons show, and the storm and shadow ones stay
            // hidden.
            Assert.Equal(new[] { true, true, true, false, false }, new[] { icons.FireIcon, icons.LightIcon, icons.NatureIcon, icons.StormIcon, icons.ShadowIcon }.Select(i => i.activeSelf));
        }

        [Fact]
        public void ThePieChartsSlicesShareTheCircleByColourAndType()
        {
            open(Decks.Find().All[Embers]);
            var chart = child<DeckStatsPieChartController>(scene.gameObject).gameObject;
            // The chart sits under the scene and stays inactive while its two slice renderers and
            // their labels are set up.
            chart.SetActive(false);
            var fire = child<Image>(chart).gameObject.AddComponent<phoenix.DeckEditor.dialogs.DeckColorPieSliceRenderer>();
            var units = child<Image>(chart).gameObject.AddComponent<phoenix.DeckEditor.dialogs.DeckTypePieSliceRenderer>();
            set(units, "sliceType", VisualCardTypes.Unit);
            fire.CountLabel = child<Text>(fire.gameObject);
            units.CountLabel = child<Text>(units.gameObject);
            chart.SetActive(true);
            // Three frames let the chart count the deck and lay out its slices.
            for (int i = 0; i < 3; i++) EngineLoop.Frame();

            Assert.EndsWith("(3)", fire.CountLabel.text);
            // The fire slice covers 3 of 5 counted colours, 216 degrees, ending at 180 - 216 = -36
            // degrees, about -0.628 radians; the unit slice starts there and covers 3 of 7 cards,
            // about 154.3 degrees more in the same direction.
            Assert.Equal(Mathf.Deg2Rad * (180 - 360 * 3f / 5), fire.EndingRadians, 4);
            Assert.Equal(fire.EndingRadians - Mathf.Deg2Rad * (360 * 3f / 7), units.EndingRadians, 4);
        }

        [Fact]
        public void ThePackScreensStoneLabelShowsTheStonesGainedSinceThePackWasOpened()
        {
            var screen = new GameObject("OpenPacks");
            screen.AddComponent<OpenPackModel>();
            var packs = screen.AddComponent<phoenix.commerce.openPackDisplay.OpenPacksController>();
            var label = child<Text>(screen);
            label.gameObject.AddComponent<ShiftStoneChangedRenderer>();
            EngineLoop.Frame();
            // Waits until the screen reports one owned pack, at which point the stone label reads
            // 100.
            Assert.True(EngineLoop.RunUntil(() => packs.Model.OwnedPackCount() == 1, 5f));
            Assert.Equal("100", label.text);

            // After the pack is opened and one Verdict is sold, the label reads 40, the sell price
            // shown for a Verdict copy in the zoomed-card sell test.
            packs.OpeningAPack(packs.Model.GetNextPackIDToOpen(1), null, 1);
            Assert.True(EngineLoop.RunUntil(() => !packs.OpenInProgress, 5f));
            Run(new phoenix.commerce.commands.SellArchetypesCommand(new System.Collections.Generic.Dictionary<ArchetypeID, int> { { Verdict, 1 } }));
            EngineLoop.Frame();
            Assert.Equal("40", label.text);
        }

        [Fact]
        public void TheDeckSelectsDeleteButtonTogglesTheDeleteModeWhileADeckMayBeDeleted()
        {
            var list = Create<DeckListModel>("DeckList");
            // The selector wraps the deck list and is the data of the screen the button sits
            // under.
            var selector = new deckbuilder.DeckSelectorModel(list);
            var screen = Create<SubscriptionProvider>("DeckSelect");
            screen.Data = new solnerex.core.data.composition.DataComposition(selector);
            var buttonObject = new GameObject("delete");
            buttonObject.transform.SetParent(screen.transform, false);
            var toggle = buttonObject.AddComponent<Toggle>();
            var button = buttonObject.AddComponent<phoenix.data.DeckEditor.DeckSelectButton>();
            button.ButtonMode = phoenix.DeckEditor.select.DeckSelectAction.Delete;
            button.Label = new GameObject("label").AddComponent<Text>();
            // Three frames let the button find the selector; deleting is allowed, so the toggle is
            // interactable.
            for (int i = 0; i < 3; i++) EngineLoop.Frame();
            Assert.True(toggle.interactable);
            var deleteLabel = button.Label.text;

            // The toggle's state decides the mode when changeMode runs: on switches to Delete with
            // a different label, off returns to Edit with the first label.
            toggle.isOn = true;
            button.changeMode();
            EngineLoop.Frame();
            Assert.Equal(phoenix.DeckEditor.select.DeckSelectAction.Delete, selector.SelectMode);
            Assert.NotEqual(deleteLabel, button.Label.text);

            toggle.isOn = false;
            button.changeMode();
            EngineLoop.Frame();
            Assert.Equal(phoenix.DeckEditor.select.DeckSelectAction.Edit, selector.SelectMode);
            Assert.Equal(deleteLabel, button.Label.text);
        }

        /// A prompt's view (a blank placeholder: the art is missing), tagged with the name the prompter looks it up by;
        /// a prefab, under an inactive root where nothing finds it.
        static GameObject view(string tag)
        {
            // The root is a child of an inactive object, so it never runs and FindObjectOfType
            // does not see it, just as with an asset.
            var assets = new GameObject("assets");
            assets.SetActive(false);
            var root = new GameObject(tag);
            root.transform.SetParent(assets.transform, false);
            // The name goes into the metadata's private tags list, which is how the prompter finds
            // the view.
            var metadata = root.AddComponent<phoenix.match.prefabs.PrefabMetadata>();
            ((System.Collections.Generic.List<string>)get(metadata.MetaData, "tags")).Add(tag);
            return root;
        }

        /// The logged-in session's prompter, as the scene holds it, with the views it chooses from.
        static phoenix.UI.prompt.GenericPrompter prompterFor(params GameObject[] views)
        {
            var prompter = Create<phoenix.UI.prompt.GenericPrompter>();
            set(prompter, "scopes", new System.Collections.Generic.List<phoenix.UI.prompt.PhoenixModalScope> { phoenix.UI.prompt.PhoenixModalScope.LoggedInSession });
            // The lookup receives every view's metadata and is handed to the PrefabLoader on the
            // prompter's own object; the prompter is limited to the logged-in session scope.
            var lookup = ScriptableObject.CreateInstance<phoenix.match.prefabs.PrefabLookup>();
            foreach (var v in views) ((System.Collections.Generic.List<phoenix.match.prefabs.PrefabMetadata>)get(lookup, "prefabs")).Add(v.GetComponent<phoenix.match.prefabs.PrefabMetadata>());
            set(prompter.GetComponent<phoenix.match.prefabs.PrefabLoader>(), "prefabLookup", lookup);
            return prompter;
        }

        /// A child of the parent holding the component, as a view's file would.
        static T child<T>(GameObject parent) where T : Component
        {
            // The child object is named after the component type, and SetParent with false keeps
            // its local position.
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }

        /// <summary>
        /// An iterator that calls the callback when first advanced and then ends, so whoever runs
        /// it calls then exactly once.
        /// </summary>
        static System.Collections.IEnumerator leave(System.Action then)
        {
            then();
            yield break;
        }

        static System.Reflection.FieldInfo field(object target, string name)
        {
            // Walks from the runtime type up through its base types, searching only each level's
            // own fields, so a private field declared on a base class is still found; the nearest
            // declaration wins.
            for (var t = target.GetType(); ; t = t.BaseType)
            {
                var f = t.GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
        }

        /// Sets a serialized field, as the scene's file would.
        static void set(object target, string name, object value)
        {
            field(target, name).SetValue(target, value);
        }

        static object get(object target, string name)
        {
            return field(target, name).GetValue(target);
        }
    }
}
