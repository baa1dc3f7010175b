/*
 * Supplies pooled renderer instances for stack, deck, pack, card and avatar data. Awake indexes
 * the per-archetype prefabs and builds the pools. The render framework then calls fetchRenderer,
 * which gets a prefab from getPrefabForData and an instance from the pool; configureRenderer,
 * which applies parent, collider, layer, grayscale and selection settings; and cleanupRenderer,
 * which returns the instance. A collider cache keyed by instance spans these calls, and its entry
 * is dropped on release.
 */
using System;
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.pooling;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.deckEditor;
using phoenix.enums;
using phoenix.renderer;
using phoenix.renderer.configData;
using phoenix.rewards;
using UnityEngine;
using ProductType = phoenix.enums.ProductTypes;

namespace phoenix.cards {
    public sealed class PooledArchetypeRenderProvider : RenderProvider {
        /// <summary>
        /// Prefab per archetype ID, used only when the type-based selection finds nothing; it is
        /// filled in Awake, where a duplicate ID makes Dictionary.Add throw.
        /// </summary>
        private readonly Dictionary<ArchetypeID, SubscriptionProvider> archetypePrefabs = new Dictionary<ArchetypeID, SubscriptionProvider>();

        /// <summary>
        /// Pack prefabs keyed by set number; set 1 also serves as the fallback when no set matches.
        /// </summary>
        public List<PackPrefabDef> PackPrefabs = new List<PackPrefabDef>();

        [Serializable]
        public class PackPrefabDef
        {
            public int SetNumber;
            public PrefabDef PackPrefab;
        }

        public PrefabDef DetailedStackRenderer;

        public PrefabDef BasicStackRenderer;

        public PrefabDef TileCardRenderer;

        public PrefabDef LargeTileCardRenderer;

        public PrefabDef ManaTileCardRenderer;

        public PrefabDef DeckPrefab;

        public PrefabDef AvatarPrefab;

        /// <summary>
        /// Index of the "UI" layer, resolved in Awake; every configured instance is moved onto it.
        /// </summary>
        private int uiLayer;

        public List<ArchetypeObject> ArchetypePrefabs;

        /// <summary>
        /// This count and maxCardPoolCount are passed to every pool that getPools builds, whatever
        /// prefab it holds.
        /// </summary>
        [SerializeField] 
        private int preCardPoolCount;

        [SerializeField]
        private int maxCardPoolCount = 4;

        [Serializable]
        public struct PrefabDef
        {
            public SubscriptionProvider Prefab;

            public int prePoolCount;

            public int maxPoolCount;
        }

        private DetailedCardSelector selector;

        private PrefabPoolGroup<SubscriptionProvider> pool;

        /// <summary>
        /// Caches each instance's Collider lookup, including a null result, so GetComponent runs
        /// once per instance until cleanupRenderer removes the entry.
        /// </summary>
        private readonly Dictionary<SubscriptionProvider, Collider> instanceColliders = new Dictionary<SubscriptionProvider, Collider>();

        /// <summary>
        /// Yields one pool per pack prefab, then one for each of the seven fixed prefab slots.
        /// </summary>
        private IEnumerable<PrefabPool<SubscriptionProvider>> getPools()
        {
            foreach(var pack in this.PackPrefabs)
            {
                yield return new PrefabPool<SubscriptionProvider>(pack.PackPrefab.Prefab, this.preCardPoolCount, this.maxCardPoolCount);
            }

            yield return new PrefabPool<SubscriptionProvider>(this.DetailedStackRenderer.Prefab, this.preCardPoolCount, this.maxCardPoolCount);
            yield return new PrefabPool<SubscriptionProvider>(this.BasicStackRenderer.Prefab, this.preCardPoolCount, this.maxCardPoolCount);
            yield return new PrefabPool<SubscriptionProvider>(this.TileCardRenderer.Prefab, this.preCardPoolCount, this.maxCardPoolCount);
            yield return new PrefabPool<SubscriptionProvider>(this.LargeTileCardRenderer.Prefab, this.preCardPoolCount, this.maxCardPoolCount);
            yield return new PrefabPool<SubscriptionProvider>(this.ManaTileCardRenderer.Prefab, this.preCardPoolCount, this.maxCardPoolCount);
            yield return new PrefabPool<SubscriptionProvider>(this.DeckPrefab.Prefab, this.preCardPoolCount, this.maxCardPoolCount);
            yield return new PrefabPool<SubscriptionProvider>(this.AvatarPrefab.Prefab, this.preCardPoolCount, this.maxCardPoolCount);
        }

        /// <summary>
        /// Must run before any render call, because the selector, the pool group and uiLayer are
        /// all set here.
        /// </summary>
        private void Awake()
        {
            foreach(var arch in ArchetypePrefabs)
            {
                archetypePrefabs.Add(arch.ID, arch.GetComponent<SubscriptionProvider>());
            }

            this.selector = new DetailedCardSelector();
            this.pool = new PrefabPoolGroup<SubscriptionProvider>(getPools());
            uiLayer = LayerMask.NameToLayer("UI");
        }

        /// <summary>
        /// The prefab is returned with the instance so that cleanupRenderer can release the
        /// instance to the matching pool.
        /// </summary>
        protected override RendererInfo fetchRenderer(DataComposition data, VisibilityConfiguration config)
        {
            var prefab = getPrefabForData(data, config);
            var instance = pool.Request(prefab, transform);
            return new RendererInfo(prefab, instance);
        }

        protected override void configureRenderer(VisibilityConfiguration config, SubscriptionProvider instance)
        {
            // Hard cast: a config of any other type throws here, whereas getPrefabForData falls
            // back to Detailed mode.
            var cfg = (PhoenixConfiguration)config;
            var parent = cfg.Parent;
            // The parent changes only when one is given and differs; a null parent leaves the
            // current parent as it is.
            if(parent != null && instance.transform.parent != parent)
            {
                instance.transform.SetParent(parent);
            }

            Collider collider;
            if(!this.instanceColliders.TryGetValue(instance, out collider))
            {
                collider = instance.GetComponent<Collider>();
                this.instanceColliders.Add(instance, collider);
            }

            if(collider != null)
            {
                collider.enabled = !cfg.ColliderDisabled;
            }
            
            // Only the root's layer is checked, so once the root is on UI the recursive walk is
            // skipped and its children are not examined.
            if(instance.gameObject.layer != this.uiLayer) {
                GameObjectUtil.SetLayerRecursively(instance.gameObject, this.uiLayer);
            }

            var grayConfig = cfg.GetOne<GrayConfig>();
            var instanceGrayValue = instance.GetComponent<renderComponents.GrayscaleValue>();
            // Only instances that have a GrayscaleValue component take the gray setting.
            if(instanceGrayValue != null)
            {
                instanceGrayValue.Gray = grayConfig.Gray;
            }

            var selectableConfig = cfg.SelectableData;
            // The interaction flags are copied only when the instance's data composition holds
            // SelectableData.
            var selectableData = instance.Data.TryGetOne<SelectableData>();
            if(selectableData != null)
            {
                selectableData.AutoSelect = selectableConfig.AutoSelect;
                selectableData.Interactable = selectableConfig.Interactable;
            }
        }

        protected override void cleanupRenderer(RendererInfo info)
        {
            // Removing the cache entry keeps the map from growing with released instances; the
            // next configure looks the collider up again.
            this.instanceColliders.Remove(info.Instance);
            pool.Release(info.Prefab, info.Instance);
        }

        /// <summary>
        /// Resolution order is stacks by mode, then decks, then packs or card types by mode, then
        /// the per-archetype prefab; if every step fails, it throws with the archetype ID.
        /// </summary>
        protected override SubscriptionProvider getPrefabForData(DataComposition data, VisibilityConfiguration config)
        {
            SubscriptionProvider prefab = null;

            var phxConfig = config as PhoenixConfiguration;
            // A null config or one of another type is treated as Detailed.
            var mode = phxConfig != null ? phxConfig.Mode : DisplayMode.Detailed;

            ArchetypeStack stackData;
            if(data.TryGetOne(out stackData))
            {
                switch(mode)
                {
                    case DisplayMode.Detailed:
                        // In Detailed mode, display-only stacks use the basic renderer and all
                        // other stacks use the detailed one.
                        prefab = stackData.DisplayOnly ? this.BasicStackRenderer.Prefab : this.DetailedStackRenderer.Prefab;
                        break;
                    case DisplayMode.Simple:
                        prefab = this.TileCardRenderer.Prefab;
                        break;
                    case DisplayMode.Advanced:
                        prefab = this.LargeTileCardRenderer.Prefab;
                        break;
                    default:
                        // An unknown mode is logged and leaves prefab null, so the later fallbacks
                        // still get their turn.
                        Debug.LogError("Unsupported mode: " + mode);
                        break;
                }
            }
            else if(data.Has<solnerex.core.deck.DeckComponent>())
            {
                prefab = this.DeckPrefab.Prefab;
            }

            if(prefab == null)
            {
                var archTypeData = data.TryGetOne<CardTypeData>();

                //pack
                var productData = data.TryGetOne<ProductData>();
                // The pack branch applies only to product data without card type data; a product
                // that is not a pack, or that has no type, stays null and falls through to the
                // archetype lookup.
                if(archTypeData == null && productData != null)
                {
                    if(productData.ProductType.HasValue)
                    {
                        if(productData.ProductType.Value == ProductType.Packs)
                        {
                            PackPrefabDef defToUse = null;
                            // An exact set match wins and ends the scan; otherwise set 1 is kept.
                            // For example, with sets [1, 3, 5], product set 5 picks 5 and set 7
                            // picks 1; with no set 1 configured, set 7 gets no pack prefab.
                            foreach(var pack in PackPrefabs)
                            {
                                if(pack.SetNumber == productData.SetNumber)
                                {
                                    defToUse = pack;
                                    break;
                                }

                                //fallback prefab
                                if(pack.SetNumber == 1)
                                {
                                    defToUse = pack;
                                }
                            }

                            if(defToUse != null)
                            {
                                prefab = defToUse.PackPrefab.Prefab;
                            }
                        }
                    }
                }
                else
                {
                    switch(mode)
                    {
                        case DisplayMode.Detailed:
                            // Detailed mode without card type data yields null and falls through
                            // to the per-archetype lookup.
                            prefab = archTypeData != null ? this.prefabForArchData(archTypeData, config) : null;
                            break;
                        case DisplayMode.Simple:
                            // Simple mode uses the mana tile only for Power cards; data without a
                            // card type still gets the plain tile.
                            prefab = archTypeData != null && archTypeData.CardType == CardTypes.Power ? ManaTileCardRenderer.Prefab : TileCardRenderer.Prefab;
                            break;
                        case DisplayMode.Advanced:
                            prefab = this.LargeTileCardRenderer.Prefab;
                            break;
                        default:
                            Debug.LogError("Unsupported mode: " + mode);
                            break;
                    }
                }
            }

            ArchetypeComponent archetypeComponent;
            if(prefab == null && data.TryGetOne(out archetypeComponent))
            {
                // Last resort is the prefab registered for this archetype ID in Awake; an unknown
                // ID leaves prefab null.
                this.archetypePrefabs.TryGetValue(archetypeComponent.ArchetypeID, out prefab);
            }

            if(prefab == null)
            {
                var archId = data.Has<ArchetypeComponent>()
                                 ? data.GetOne<ArchetypeComponent>().ArchetypeID.ToString()
                                 : "(null ArchetypeID)";
                throw new Exception(string.Format("Not configured to render archetype {0} with this data/config.", archId));
            }

            return prefab;
        }

        private SubscriptionProvider prefabForArchData(CardTypeData typeData, VisibilityConfiguration config)
        {
            SubscriptionProvider prefab = null;

            // A card type with no value returns null, so the caller falls back to the
            // per-archetype prefab.
            if(typeData.CardType.HasValue)
            {
                switch(typeData.CardType.Value)
                {
                    // Deck images and avatars share the avatar prefab, and every other type goes
                    // through the selector.
                    case CardTypes.DeckImage:
                    case CardTypes.Avatar:
                        prefab = this.AvatarPrefab.Prefab;
                        break;

                    default:
                        prefab = this.selector.Select(typeData, config);
                        break;
                }
            }

            return prefab;
        }

        /// <summary>
        /// Delegates to the pool group only; the collider cache is left as it is.
        /// </summary>
        public void EmptyPools()
        {
            pool.EmptyAllPools();
        }
    }
}
