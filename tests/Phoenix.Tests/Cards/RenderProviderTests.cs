/*
 * Sets up a RendererManager with an ArchetypeConfiguration and a PooledArchetypeRenderProvider
 * that has only a deck prefab. That provider is registered through RenderProviderProvider. An
 * ItemList with a flat arc layout lists two decks. Shown instances are found by their
 * SubscriptionProvider, leaving out the inactive prefab. The test checks the second deck's parent,
 * position, layer and bounds. It then checks that unlisting a deck deactivates its instance rather
 * than destroying it, and that relisting the deck reactivates that same object with the same data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using phoenix.attributes;
using phoenix.cards;
using phoenix.layout;
using phoenix.renderer;
using phoenix.rewards;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.deck;
using solnerex.core.layout.bounds;
using solnerex.core.layout.itemlist;
using solnerex.core.rendererManagement;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Cards
{
    /// The view of what the render layers place: PooledArchetypeRenderProvider (found through RenderProviderProvider)
    /// shows each placed deck with an instance of its prefab, where the layout put it, and takes it back to its pool.
    public class RenderProviderTests : TestEngine
    {
        [Fact]
        public void EachShownDeckGetsAPooledInstanceWhereItsLayoutPlacesItAndAHiddenOneGoesBackToThePool()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            var manager = Create<RendererManager>();
            manager.gameObject.AddComponent<ArchetypeConfiguration>();
            // The prefab carries a collider and MonoBounds, and stays inactive so the template
            // never counts as shown.
            var deckPrefab = new GameObject("deck prefab").AddComponent<SubscriptionProvider>();
            deckPrefab.gameObject.AddComponent<BoxCollider>();
            deckPrefab.gameObject.AddComponent<MonoBounds>();
            deckPrefab.gameObject.SetActive(false);
            var views = new GameObject("views");
            views.SetActive(false);
            var pooled = views.AddComponent<PooledArchetypeRenderProvider>();
            pooled.DeckPrefab = new PooledArchetypeRenderProvider.PrefabDef { Prefab = deckPrefab };
            // No archetype prefabs, so only the deck prefab can be used.
            pooled.ArchetypePrefabs = new List<ArchetypeObject>();
            views.AddComponent<RenderProviderProvider>();
            views.SetActive(true);

            var list = new GameObject("list");
            list.AddComponent<ItemList>();
            var layout = list.AddComponent<ContextAndDepthArcLayoutArea>();
            // With Gap 2 and no arc or depth, decks are spaced along x: index 0 at the origin,
            // index 1 at (2, 0, 0).
            layout.Gap = 2f;
            layout.Arc = 0f;
            layout.Depth = 0f;
            list.AddComponent<LayoutBounds>();
            // A 100-unit cube around the origin contains both positions, so neither deck falls
            // outside the visible area.
            list.AddComponent<VisibleArea>().Area = new Bounds(Vector3.zero, new Vector3(100, 100, 100));
            // A display limit of 10 leaves both decks listed.
            list.AddComponent<DeckListAnimator>().DeckListDisplayLimit = 10;
            // Each DeckComponent is wrapped in a DataComposition and read back, so
            // decks[i].Composition is the composition an instance's provider must hold.
            var decks = Enumerable.Range(0, 2).Select(i => new DataComposition(new DeckComponent(new DeckID(Guid.NewGuid()), "deck " + i, new Dictionary<string, Pile>(), false, new MutableAttributes())).GetOne<DeckComponent>()).ToList();
            list.GetComponent<ItemList>().SetData(decks);
            EngineLoop.Frame();
            EngineLoop.Frame();

            // Every active SubscriptionProvider except the prefab's counts as a shown deck.
            Func<SubscriptionProvider[]> shown = () => UnityEngine.Object.FindObjectsOfType<SubscriptionProvider>().Where(p => p != deckPrefab && p.gameObject.activeSelf).ToArray();
            Assert.Same(pooled, RenderProviderProvider.Find().Provider);
            Assert.Equal(2, shown().Length);
            var second = shown().Single(p => p.Data == decks[1].Composition);
            Assert.Same(list.transform, second.transform.parent);
            Assert.Equal(new Vector3(2, 0, 0), second.transform.position);
            Assert.Equal(LayerMask.NameToLayer("UI"), second.gameObject.layer);
            // The deck's bounds come out as a unit cube, the size of the prefab's default
            // BoxCollider.
            Assert.Equal(Vector3.one, manager.PrefabProvider.GetBoundsForData(decks[1].Composition, new phoenix.renderer.configData.PhoenixConfiguration(false, true)).size);

            // a deck no longer listed goes back, inactive, to its pool; listed again, it gets that instance back
            list.GetComponent<ItemList>().SetData(decks.Take(1).ToList());
            EngineLoop.Frame();
            // The instance is deactivated, not destroyed, so the same reference stays valid for
            // the checks that follow.
            Assert.False(second.gameObject.activeSelf);
            Assert.Single(shown());
            list.GetComponent<ItemList>().SetData(decks);
            EngineLoop.Frame();
            // Relisting the deck takes that same pooled instance back, active again.
            Assert.True(second.gameObject.activeSelf);
            Assert.Same(decks[1].Composition, second.Data);
            Assert.Equal(2, shown().Length);
        }
    }
}
