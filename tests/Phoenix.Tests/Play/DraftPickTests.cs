/*
 * Builds the draft scene by hand around alice's run once it is Drafting. The scene gets its
 * providers, a select effect, a pack area prefab that the instantiator copies, a deck drop zone, a
 * deck count and a cost-2 curve bar. pack() lays out the shown items and gives each one a card
 * child, and mouse() drives a press, move and release through Input. pickedIntoTheDeck waits for
 * the server's next pack, then checks the deck and the pack area. Each test picks one card in a
 * different way.
 */
using solnerex.core;
using System.Linq;
using phoenix;
using phoenix.animation.effects;
using phoenix.cards;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.draft;
using phoenix.data.draft.renderer;
using phoenix.data.events;
using phoenix.deckEditor;
using phoenix.DeckEditor;
using phoenix.draft.data;
using phoenix.enums;
using phoenix.input;
using phoenix.UI.MOZ;
using solnerex.core.archetypes;
using solnerex.core.input;
using solnerex.core.input.compositeModule.inputDetection;
using solnerex.core.layout.itemlist;
using solnerex.core.rendererManagement;
using solnerex.core.tips.behaviours;
using solnerex.core.ui;
using solnerex.core.util;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// alice's draft run in Picking, picked from in the draft scene as the player does it: a click on a pack card, a pack
    /// card dragged to the deck, a gamepad's submit on the selected card. The pick goes to the server, whose next pack the
    /// pack area shows; the deck's count and mana curve follow.
    public class DraftPickTests : Server.ServerTest
    {
        /// <summary>
        /// These are the first pack's three archetype IDs, in the order the pack area must list
        /// them.
        /// </summary>
        const string Scout = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d01", Verdict = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d02", Sigil = "5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d03";

        /// <summary>
        /// These fields are set once in the constructor: the scene's draft data, the instantiator
        /// whose items the tests read cards from, and the zone cards are dragged onto.
        /// </summary>
        readonly DraftModeProvider provider;
        readonly DraftCardAreaInstantiator packs;
        readonly Transform deckZone;

        /// <summary>
        /// Sets a field by reflection, public or not, and returns the target so calls can chain.
        /// GetField finds only fields declared on the runtime type or public ones it inherits, and
        /// it returns null for an unknown name, so SetValue then throws.
        /// </summary>
        static T set<T>(T target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public).SetValue(target, value);
            return target;
        }

        public DraftPickTests()
        {
            LogIn("alice", "wonderland");
            var modes = Finder.FindOrThrow<GameModeProvider>();
            // Waits up to 5f for the draft run to reach Drafting before any scene object is built.
            Assert.True(EngineLoop.RunUntil(() => modes.GetStateForMode(GameModes.Draft).State == EventState.EventStatus.Drafting, 5f));
            ContextObjectUtil.CreateContextObject("DraftContext").Add(new GameMode()).Mode = GameModes.Draft; // as GoToDraft leaves it

            // the draft scene's objects
            Create<TipProvider>();
            Create<phoenix.rank.PveStarsProvider>();
            Create<RendererManager>();
            // The input detector sits on the event system's object, and the gamepad test later
            // selects through EventSystem.current.
            Create<EventSystem>().gameObject.AddComponent<InputDetector>();
            // The select effect's watcher and spark object are private fields, so they are filled
            // through set.
            var effect = Create<ArchetypeSelectEffect>();
            set(effect, "watcher", new GameObject("Moz").AddComponent<PhoenixMozWatcher>());
            set(effect, "selectEffect", new GameObject("Sparks").AddComponent<DestroyAfter>());
            var scene = Create<SubscriptionProvider>("Draft");
            provider = scene.gameObject.AddComponent<DraftModeProvider>();
            scene.gameObject.AddComponent<DraftMouseHandler>();

            // the draft mode's pack area (a prefab the instantiator copies) listing a prefab item per card of the pack
            var prefabs = new GameObject("prefabs");
            // An inactive parent keeps the prefabs' own components from running. Only the copies
            // the instantiator makes are live.
            prefabs.SetActive(false);
            var item = new GameObject("pack item").AddComponent<SubscriptionProvider>();
            item.gameObject.AddComponent<Selectable>();
            item.transform.SetParent(prefabs.transform, false);
            var area = new GameObject("pack area").AddComponent<DraftCardArea>();
            // This area lists the pack (the Collection source), while the count renderer below
            // reads the Deck source.
            area.Area = ArchetypeSourceData.Sources.Collection;
            area.transform.SetParent(prefabs.transform, false);
            area.gameObject.AddComponent<ItemList>();
            set(area.gameObject.AddComponent<PrefabProvider>(), "prefab", item);
            area.gameObject.AddComponent<DeckListProviderInstantiator>();
            area.gameObject.AddComponent<VersionedParentTransform>();
            packs = new GameObject("packs").AddComponent<DraftCardAreaInstantiator>();
            // The instantiator copies this inactive area into the scene under packs.
            packs.Draft = area.gameObject;
            packs.transform.SetParent(scene.transform, false);
            set(scene.gameObject.AddComponent<DraftInputEventHandler>(), "collectionAreaInstantiator", packs);

            // the deck's drop zone, its count and its curve's bar of cost 2
            deckZone = new GameObject("deck").AddComponent<DeckEditDropZone>().transform;
            deckZone.SetParent(scene.transform, false);
            // The zone is centred at (400,100) with a scale of 300 by 100, away from the pack row
            // at y 300, so a drag can end inside it rather than on a card.
            deckZone.localPosition = new Vector3(400, 100, 0);
            deckZone.localScale = new Vector3(300, 100, 1);
            deckZone.gameObject.AddComponent<MonoBounds>();
            var count = new GameObject("deck count").AddComponent<DraftAreaCountRenderer>();
            count.transform.SetParent(scene.transform, false);
            set(count, "Area", ArchetypeSourceData.Sources.Deck);
            // The cost-2 stats renderer sets this image's fillAmount, which the click test reads.
            var bar = new GameObject("cost 2").AddComponent<Image>();
            bar.transform.SetParent(scene.transform, false);
            set(bar.gameObject.AddComponent<DraftDeckStatsRenderer>(), "Cost", Cost.Two);
            for (int i = 0; i < 40; i++) EngineLoop.Frame(); // the mouse handler listens after a second
            // The first pack must be listed as Scout, Verdict, Sigil before any test runs.
            Assert.Equal(new[] { Scout, Verdict, Sigil }, pack().Select(c => c.Key));
        }

        /// The pack's cards as the scene's layout and card renderer show them: side by side, each item with its card
        /// (the card's composition, its bounds, the gamepad's receiver and its count).
        System.Collections.Generic.Dictionary<string, GameObject> pack()
        {
            // Only items whose data holds an ArchetypeStack count as pack cards. Items with no
            // data, or with other data, are skipped.
            var items = packs.GetComponentsInChildren<SubscriptionProvider>().Where(p => p.Data != null && p.Data.Has<ArchetypeStack>()).ToList();
            for (int i = 0; i < items.Count; i++)
            {
                // Lays the items out in one row, 120 apart and each 100 by 140: the first sits at
                // x 100, the second at 220 and the third at 340.
                items[i].transform.localPosition = new Vector3(100 + 120 * i, 300, 0);
                items[i].transform.localScale = new Vector3(100, 140, 1);
                // An item that already holds a card child is only moved, so repeated calls never
                // add a second card.
                if (items[i].transform.childCount > 0) continue;
                var card = new GameObject("card").AddComponent<SubscriptionProvider>();
                card.transform.SetParent(items[i].transform, false);
                // The card child carries the archetype's composition, bounds for the mouse, a
                // receiver for gamepad submit, and a count renderer.
                card.Data = items[i].Data.GetOne<ArchetypeStack>().Archetype.Composition;
                card.gameObject.AddComponent<MonoBounds>();
                card.gameObject.AddComponent<DetailedCardInputEventReceiver>();
                card.gameObject.AddComponent<DraftCountRenderer>();
            }
            // One frame runs so the new card components start before the map is returned.
            EngineLoop.Frame();
            // The keys are archetype IDs as text, and the values are the card children that the
            // tests click, drag or select.
            return items.ToDictionary(p => p.Data.GetOne<ArchetypeStack>().Archetype.ArchetypeID.ToString(), p => p.transform.GetChild(0).gameObject);
        }

        /// <summary>
        /// Presses at from, moves to to in five steps of one frame each, then releases, so equal
        /// points make a click. For example, from (100,300) to (400,100), the first step lands on
        /// (160,260).
        /// </summary>
        void mouse(Vector3 from, Vector3 to)
        {
            // The mouse must be present and one frame must run at the start point before the
            // press, so the press lands on whatever is under it.
            Input.mousePresent = true;
            Input.mousePosition = from;
            EngineLoop.Frame();
            Input.SetMouseButton(true);
            EngineLoop.Frame();
            for (int step = 1; step <= 5; step++)
            {
                Input.mousePosition = Vector3.Lerp(from, to, step / 5f);
                EngineLoop.Frame();
            }
            Input.SetMouseButton(false);
            EngineLoop.Frame();
        }

        void pickedIntoTheDeck(string card, params string[] next)
        {
            // After a pick, the draft data must be loaded again with exactly one remaining pick.
            Assert.True(EngineLoop.RunUntil(() => provider.DraftData.Loaded && provider.DraftData.RemainingPicks == 1, 5f), "the server's next pack did not come");
            // The deck must then hold only the picked card.
            Assert.Equal(new[] { card }, provider.DraftData.GetItems(ArchetypeSourceData.Sources.Deck).Select(id => id.ToString()));
            // pack() runs on every poll so new items get card children, and the pack area must
            // show exactly the given cards in that order.
            Assert.True(EngineLoop.RunUntil(() => pack().Keys.SequenceEqual(next), 2f), "the pack area does not show the next pack");
        }

        [Fact]
        public void AClickedPackCardIsPickedIntoTheDeckWhoseCountAndCurveFollow()
        {
            var cards = pack();
            // Before the pick, Scout's count renderer shows 1.
            Assert.Equal("1", cards[Scout].GetComponent<FreeTypePluginTextArea>().Text);
            mouse(cards[Scout].transform.position, cards[Scout].transform.position);
            pickedIntoTheDeck(Scout, Verdict, Sigil); // the count in the English table's words:
            Assert.Equal("1 cards", Object.FindObjectOfType<DraftAreaCountRenderer>().GetComponent<FreeTypePluginTextArea>().Text);
            // The cost-2 bar's fill is checked to three decimal places.
            Assert.Equal(0.1f, Object.FindObjectOfType<DraftDeckStatsRenderer>().GetComponent<Image>().fillAmount, 3);
        }

        [Fact]
        public void APackCardDraggedToTheDeckIsPicked()
        {
            // Drags from Verdict's card to the drop zone's centre, ending the release inside the
            // zone.
            mouse(pack()[Verdict].transform.position, deckZone.position);
            pickedIntoTheDeck(Verdict, Scout, Sigil);
        }

        [Fact]
        public void AGamepadsSubmitOnTheSelectedCardPicksIt()
        {
            var sigil = pack()[Sigil];
            // Only the selection is set here, and no input module runs, so the card object's
            // submit handlers are called by hand.
            EventSystem.current.SetSelectedGameObject(sigil);
            foreach (var handler in sigil.GetComponents<ISubmitHandler>()) handler.OnSubmit(new BaseEventData(EventSystem.current)); // the input module's submit
            // The next pack must list Scout and then Verdict.
            pickedIntoTheDeck(Sigil, Scout, Verdict);
        }
    }
}
