/*
 * Picks and configures the prefab used to render each card, deck, booster pack or archetype in the
 * UI. getPrefabForData resolves a prefab in priority order: stack renderers by display mode, then
 * the deck prefab, then a pack prefab chosen by set number for products without card type data,
 * then mode-based card renderers, then the per-archetype prefab built in Awake. It throws if all
 * of these fail. configureRenderer then parents each instance, toggles its collider, moves it onto
 * the UI layer and copies gray and selection settings from the configuration. Colliders are cached
 * per instance and dropped again in cleanupRenderer.
 */
using System;
using System.Runtime.CompilerServices;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.archetypes;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.rendererManagement;
using solnerex.core.rendererManagement.configData;
using solnerex.core.util;
using phoenix.cards.renderComponents;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.deckEditor;
using phoenix.enums;
using phoenix.match;
using phoenix.renderer;
using phoenix.renderer.configData;
using UnityEngine;

using System.Linq;
using System.Collections.Generic;
using solnerex.core.deck;
using solnerex.core.data;
using phoenix.rewards;


namespace phoenix.cards
{
    public sealed class ArchetypeRenderProvider : RenderProvider
    {
        public SubscriptionProvider DetailedStackRenderer,
                                    BasicStackRenderer,
                                    TileCardRenderer,
                                    LargeTileCardRenderer,
                                    ManaTileCardRenderer,
                                    DeckPrefab;
        public PrefabSet SingleRenderers;

        /// <summary>
        /// Looked up by SetNumber; the entry for set 1 is the fallback when a set has none.
        /// </summary>
        [SerializeField, Tooltip("Data for rendering booster packs for different sets.")]
        private PackPrefabData[] packPrefabs = new PackPrefabData[0];

        public List<ArchetypeObject> ArchetypePrefabs;
        /// <summary>
        /// Filled in Awake from ArchetypePrefabs; Dictionary.Add throws if two entries share an ID.
        /// </summary>
        private readonly Dictionary<ArchetypeID, SubscriptionProvider> archetypePrefabs = new Dictionary<ArchetypeID, SubscriptionProvider>();

        /// <summary>
        /// Caches each instance's Collider, including a null result, so GetComponent runs once per
        /// instance until cleanupRenderer removes the entry.
        /// </summary>
        private readonly Dictionary<SubscriptionProvider, Collider> instanceColliders = new Dictionary<SubscriptionProvider, Collider>();
        private int uiLayer;

        private DetailedCardSelector selector;

        private void Awake()
        {
            foreach(ArchetypeObject data in ArchetypePrefabs)
            {
                archetypePrefabs.Add(data.ID, data.GetComponent<SubscriptionProvider>());
            }
            // Resolved once; every configured instance is moved onto this layer.
            uiLayer = LayerMask.NameToLayer("UI");
            selector = new DetailedCardSelector();
        }

        protected override void configureRenderer(VisibilityConfiguration config, SubscriptionProvider instance)
        {
            // Direct cast: a configuration that is not a PhoenixConfiguration throws
            // InvalidCastException here, unlike getPrefabForData, which falls back to Detailed.
            PhoenixConfiguration cardConfig = (PhoenixConfiguration)config;
            Transform parent = cardConfig.Parent;
            // A null Parent leaves the instance where it is; SetParent runs only when the parent
            // actually differs.
            if (parent != null && instance.transform.parent != parent)
            {
                instance.transform.SetParent(parent);
            }

            Collider instanceCollider = null;
            if(!instanceColliders.TryGetValue(instance, out instanceCollider))
            {
                instanceCollider = instance.GetComponent<Collider>();
                instanceColliders.Add(instance, instanceCollider);
            }
            
            if (instanceCollider != null)
            {
				instanceCollider.enabled = !cardConfig.ColliderDisabled;
            }

            // Only the root layer is checked, so a root already on UI skips the recursive pass
            // over its children.
            if(instance.gameObject.layer != uiLayer)
            {
                instance.gameObject.SetLayerRecursively(uiLayer);
            }

            var gConfig = cardConfig.GetOne<GrayConfig>();
            var grayRenderer = instance.GetComponent<GrayscaleValue>();
            if (grayRenderer != null)
            {
                grayRenderer.Gray = gConfig.Gray;
            }

            SelectableData selectableData = cardConfig.SelectableData;

            // Selection flags are copied only when the instance's data has a SelectableData
            // component.
            SelectableData data = instance.Data.TryGetOne<SelectableData>();
            if (data != null)
            {
                data.AutoSelect = selectableData.AutoSelect;
                data.Interactable = selectableData.Interactable;
            }
        }

        protected override void cleanupRenderer(RendererInfo info)
        {
            base.cleanupRenderer(info);
            // Removing the cache entry stops the dictionary from holding instances that were
            // cleaned up.
            instanceColliders.Remove(info.Instance);
        }

        protected override SubscriptionProvider getPrefabForData(DataComposition data, VisibilityConfiguration config)
        {
            SubscriptionProvider provider = null;
            PhoenixConfiguration phxConfig = config as PhoenixConfiguration;
            DisplayMode mode = phxConfig != null ? phxConfig.Mode : DisplayMode.Detailed;

            ArchetypeStack stack;
            if (data.TryGetOne(out stack))
            {
                switch (mode)
                {
                    case DisplayMode.Detailed:
                        // Display-only stacks get the basic stack renderer in Detailed mode.
                        provider = stack.DisplayOnly ? BasicStackRenderer : DetailedStackRenderer;
                        break;
                    case DisplayMode.Simple:
                        provider = TileCardRenderer;
                        break;
                    case DisplayMode.Advanced:
                        provider = LargeTileCardRenderer;
                        break;
                    default:
                        // An unknown mode only logs; provider stays null and the later fallbacks
                        // still run.
                        Debug.LogError("Unsupported mode: " + mode);
                        break;
                }
            }
            else if (data.Has<DeckComponent>())
            {
                provider = DeckPrefab;
            }

            if (provider == null)
            {
                CardTypeData cardTypeData = data.TryGetOne<CardTypeData>();
                ProductData productData = data.TryGetOne<ProductData>();

                // Product-only data, such as a booster pack with no card type, takes this branch.
                // Data with card type data, or with neither component, goes to the mode switch
                // below.
                if (cardTypeData == null && productData != null)
                {
                    if (productData.ProductType.HasValue)
                    {
                        if (productData.ProductType.Value == ProductTypes.Packs)
                        {
                            // Example: a pack with SetNumber 3 uses the entry whose SetNumber is
                            // 3. With no such entry, a warning is logged and the set 1 entry is
                            // used; with neither entry, provider stays null.
                            PackPrefabData packData = packPrefabs.FirstOrDefault(a => a.SetNumber == productData.SetNumber);
                            if (packData == null)
                            {
                                Debug.LogWarningFormat("No pack prefab found for set {0}; defaulting to Set One prefab.", productData.SetNumber);
                                packData = packPrefabs.FirstOrDefault(a => a.SetNumber == 1);
                            }

                            if (packData != null)
                            {
                                provider = packData.Prefab;
                            }
                        }
                    }
                }
                else
                {
                    switch (mode)
                    {
                        case DisplayMode.Detailed:
                            // Can return null, for example when no CardTypeData is present, which
                            // leaves the archetype lookup to decide.
                            provider = prefabForArchData(cardTypeData, config, SingleRenderers);

                            break;
                        case DisplayMode.Simple:
                            // Power cards get the mana tile; everything else, including data with
                            // no card type, gets the plain tile.
                            provider = cardTypeData != null && cardTypeData.CardType.HasValue &&
                                        cardTypeData.CardType.Value == CardTypes.Power
                                             ? ManaTileCardRenderer
                                             : TileCardRenderer;
                            break;
                        case DisplayMode.Advanced:
                            provider = LargeTileCardRenderer;
                            break;
                        default:
                            Debug.LogError("Unsupported mode: " + mode);
                            break;
                    }
                }
            }

            ArchetypeComponent archComponent;
            if (provider == null && data.TryGetOne(out archComponent))
            {
                // Last resort: a prefab registered for this exact ArchetypeID in ArchetypePrefabs.
                archetypePrefabs.TryGetValue(archComponent.ArchetypeID, out provider);
            }

            if (provider == null)
            {
                string archID = data.Has<ArchetypeComponent>() ? data.GetOne<ArchetypeComponent>().ArchetypeID.ToString() : "(null ArchetypeID)";
                // Nothing matched, so this throws, naming the archetype ID when one is present.
                throw new Exception(string.Format("Not configured to render archetype {0} with this data/config.", archID));
            }

            return provider;
        }

        private SubscriptionProvider prefabForArchData(CardTypeData typeData, VisibilityConfiguration config, PrefabSet set)
        {
            SubscriptionProvider prefab = null;
            if (typeData != null && typeData.CardType.HasValue)
            {
                // Avatar and DeckImage cards share the set's AvatarPrefab; all other card types
                // are chosen by the DetailedCardSelector using the configuration.
                switch (typeData.CardType.Value)
                {
                    case CardTypes.Avatar:
                    case CardTypes.DeckImage:
                        prefab = set.AvatarPrefab;
                        break;
                    default:
                        prefab = selector.Select(typeData, config);
                        break;

                }
            }

            return prefab;
        }

        [Serializable]
        public class PrefabSet
        {
            public SubscriptionProvider AvatarPrefab;
        }

        [Serializable]
        public class PackPrefabData
        {
            public int SetNumber;
            public SubscriptionProvider Prefab;
        }
    }
}
