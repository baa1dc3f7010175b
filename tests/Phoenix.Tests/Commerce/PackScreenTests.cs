/*
 * Assembles the pack-opening screen by hand from GameObjects, after logging in and creating a
 * transaction mutex and an event system with a composite input module. Each component's private
 * references are wired through set(). OpenPackModel and OpenPacksController load the packs.
 * InstantiatePackItems builds list items from the prefab whose SetNumber matches,
 * PositionPackItems lays them out on the shared arc layout, and
 * SetPackOpenAnimatorControllerFromProductSet picks the animator controller for the set. A pointer
 * click reaches HandlePackInput through TriggerPackEventsFromInput and starts the open; the test
 * then waits for the pack's count and collection total to reach zero.
 */
using System.Linq;
using phoenix;
using phoenix.commerce.openPackDisplay;
using phoenix.layout;
using phoenix.packs;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.input.compositeModule;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Commerce
{
    /// The pack-opening screen as its scene holds it, once alice is logged in: her packs laid out one item a set, and a
    /// click on the selected pack opening one of them.
    public class PackScreenTests : Phoenix.Tests.Server.ServerTest
    {
        /// <summary>
        /// The pack archetype whose collection total must fall to zero once its single copy is
        /// opened.
        /// </summary>
        static readonly ArchetypeID Pack = new ArchetypeID("5b0c6f3e-2a41-4c5e-9d0e-1f6a8c3b7d04");

        /// <summary>
        /// Sets a private instance field by name, standing in for the references a scene would
        /// hold. A wrong name makes GetField return null, so SetValue then throws.
        /// </summary>
        static void set(object target, string field, object value)
        {
            target.GetType().GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(target, value);
        }

        [Fact]
        public void ClickingTheSelectedPackOpensOneOfItsSetIntoTheScreensCardsAndItsCountDrops()
        {
            // Logging in comes first: the wait on NonWeightedPacks below only succeeds once the
            // model has packs to load.
            LogIn("alice", "wonderland");
            Create<phoenix.commerce.TransactionMutex>();
            // This EventSystem also backs the PointerEventData built for the click further down.
            var input = Create<EventSystem>("EventSystem");
            set(input.gameObject.AddComponent<CompositeInputModule>(), "typeIdentifier", "MouseOrTouch");
            input.gameObject.AddComponent<CurrentInputModuleType>();

            var screen = new GameObject("OpenPacks");
            screen.AddComponent<OpenPackModel>();
            var packs = screen.AddComponent<OpenPacksController>();
            Assert.True(EngineLoop.RunUntil(() => packs.Model.NonWeightedPacks.Count > 0, 5f));

            var item = new GameObject("PackItem"); // the prefab of a set's pack on the list
            // Deactivated so this template's own components don't run Awake or OnEnable.
            item.SetActive(false);
            item.AddComponent<SubscriptionProvider>();
            item.AddComponent<MonoBounds>();
            // HandlePackInput needs an animator, a hover object, the open trigger, a Button and a
            // name label. An instance's animator is the one whose Clicked flag is checked later.
            var itemInput = item.AddComponent<HandlePackInput>();
            set(itemInput, "packAnimator", item.AddComponent<Animator>());
            set(itemInput, "controllerHover", new GameObject("hover"));
            set(itemInput, "packOpenButton", item.AddComponent<TriggerPackEventsFromInput>());
            set(itemInput, "packOpenSelectable", item.AddComponent<Button>());
            set(itemInput, "nameLabel", new GameObject("name").AddComponent<Text>());
            var opened = new GameObject("OpenedPack"); // the prefab of the pack that opens
            // Inactive for the same reason as the item template.
            opened.SetActive(false);
            opened.AddComponent<Animator>();

            // A single arc layout is shared by the positioner, the item creator and the animator
            // chooser.
            var layout = screen.AddComponent<ContextAndDepthArcLayoutArea>();
            layout.Gap = 3;
            var anchor = new GameObject("anchor").transform;
            // Places the opening pack under anchor, using the prefab listed for set 1, so anchor
            // gaining one child shows the open has started.
            var animated = new GameObject("AnimatedPack").AddComponent<CreateAndSetAnimatedPack>();
            set(animated, "packAnchor", anchor);
            set(animated, "packPrefabs", new[] { new OpenPackPrefab { SetNumber = 1, Prefab = opened } });
            set(animated, "triggerPackEvents", animated.gameObject.AddComponent<TriggerOpenedPackEvents>());
            var list = new GameObject("PackList");
            // The positioner and the item creator reference each other, and the creator is also
            // given the controller and the animated-pack creator.
            var positioner = list.AddComponent<PositionPackItems>();
            var items = list.AddComponent<InstantiatePackItems>();
            set(positioner, "layoutArea", layout);
            set(positioner, "packItemsCreator", items);
            set(positioner, "maxDistanceFromSelectedVisible", 2);
            set(items, "packPrefabs", new[] { new OpenPackPrefab { SetNumber = 1, Prefab = item } });
            set(items, "layout", layout);
            set(items, "packItemPositioner", positioner);
            set(items, "openPacksController", packs);
            set(items, "animatedPackCreator", animated);
            // The screen's animator is expected to receive setOne, and Assert.Same later checks
            // that it holds that exact instance.
            var openAnimator = screen.AddComponent<Animator>();
            var setOne = new RuntimeAnimatorController();
            var animators = screen.AddComponent<SetPackOpenAnimatorControllerFromProductSet>();
            set(animators, "layout", layout);
            set(animators, "packItemsCreator", items);
            set(animators, "openPackAnimator", openAnimator);
            set(animators, "animators", new[] { new PackOpeningAnimator { SetNumber = 1, AnimatorController = setOne } });
            // Waits both for the items to exist and for the positioner to stop moving them, so the
            // item is settled before its count and animator are read.
            Assert.True(EngineLoop.RunUntil(() => items.PackItems != null && !positioner.ItemsInMotion, 5f));

            // Fails unless exactly one pack item was created.
            var packItem = Assert.Single(items.PackItems);
            // Read once and polled later, so the test relies on this CountData object being
            // updated in place as the pack is opened.
            var count = packItem.GetComponent<SubscriptionProvider>().Data.GetOne<CountData>();
            Assert.Equal(1, count.Count);
            Assert.Same(setOne, openAnimator.runtimeAnimatorController);
            // Replaces the trigger's open event with one that calls Event_PackSelected, so a click
            // goes straight to the item's HandlePackInput.
            var click = new UnityEvent();
            click.AddListener(packItem.GetComponent<HandlePackInput>().Event_PackSelected);
            set(packItem.GetComponent<TriggerPackEventsFromInput>(), "openPackEvent", click);
            EngineLoop.Frame();
            // The click is handled synchronously: the next assertions see the open already in
            // progress, the Clicked flag set and the opening pack under anchor.
            packItem.GetComponent<TriggerPackEventsFromInput>().OnPointerClick(new PointerEventData(input));

            Assert.True(packs.OpenInProgress);
            Assert.True(packItem.GetComponent<Animator>().GetBool("Clicked"));
            Assert.Equal(1, anchor.childCount); // the pack that opens, from its set's prefab
            // The open completes over later frames, with OpenInProgress cleared and the count
            // falling from 1 to 0.
            Assert.True(EngineLoop.RunUntil(() => !packs.OpenInProgress && count.Count == 0, 5f));
            // The single opened pack is expected to present twelve items.
            Assert.Equal(12, packs.Model.PresentedItems.Count);
            Assert.Equal(0, Finder.FindOrThrow<Collection>().GetTotalCount(Pack));
            // One more frame is expected to clear the item's Clicked flag again.
            EngineLoop.Frame();
            Assert.False(packItem.GetComponent<Animator>().GetBool("Clicked"));
        }
    }
}
