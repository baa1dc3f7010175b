/*
 * At construction, loads one detailed-card prefab per given DetailedCardPrefabs value from
 * Resources and stores it by enum in a dictionary. GetPools wraps each loaded prefab in its own
 * PrefabPool. Select maps a card's type, subtypes and display configuration to one of those
 * prefabs. FallThroughCase can supply the prefab for non-detailed units.
 */
using System;
using solnerex.core;
using solnerex.core.pooling;
using solnerex.core.rendererManagement.configData;
using phoenix.data.Cards;
using phoenix.enums;
using phoenix.renderer.configData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace phoenix.renderer
{
    public sealed class DetailedCardSelector
    {
        /// <summary>
        /// Optional. If it is null when a non-detailed unit reaches the fall-through, Select
        /// returns null.
        /// </summary>
        public Func<VisibilityConfiguration, CardTypeData, SubscriptionProvider> FallThroughCase;

        /// <summary>
        /// The root path's {0} receives the enum name, for example
        /// "CardPrefabs/DetailedCards/DetailedSpell".
        /// </summary>
        public DetailedCardSelector() : this("CardPrefabs/DetailedCards/Detailed{0}")
        {
        }

        /// <summary>
        /// The dictionary exists before any constructor body runs, so the loading loop can fill it.
        /// </summary>
        private readonly Dictionary<DetailedCardPrefabs, SubscriptionProvider> prefabs = new Dictionary<DetailedCardPrefabs, SubscriptionProvider>(DetailedCardPrefabsComparer.Default);

        /// <summary>
        /// Loads every value that EnumUtil.Values returns for the enum.
        /// </summary>
        public DetailedCardSelector(string rootPath) : this(rootPath, EnumUtil.Values<DetailedCardPrefabs>().ToArray())
        {
        }

        public DetailedCardSelector(string rootPath, DetailedCardPrefabs[] detailedCardPrefabs)
        {
            foreach (var prefabEnum in detailedCardPrefabs)
            {
                var prefab = load(prefabEnum, rootPath);
                // Dictionary.Add throws on a repeated enum in the array. Resources.Load yields
                // null for a missing asset, and that null is stored as is.
                prefabs.Add(prefabEnum, prefab);
            }
        }

        /// <summary>
        /// Runs as an iterator, so pools are created only as the sequence is enumerated, and each
        /// new enumeration creates fresh pools.
        /// </summary>
        public IEnumerable<PrefabPool<SubscriptionProvider>> GetPools(int preloadSize, int poolSize, Transform root)
        {
            foreach (var kvp in prefabs)
            {                
                yield return new PrefabPool<SubscriptionProvider>(kvp.Value, preloadSize, poolSize, root);
            }
        }

        private static SubscriptionProvider load(DetailedCardPrefabs prefabEnum, string path)
        {
            var pathToPrefab = string.Format(path, prefabEnum);
            var prefab = Resources.Load<SubscriptionProvider>(pathToPrefab);
            return prefab;
        }

        public SubscriptionProvider Select(CardTypeData typeData, VisibilityConfiguration config)
        {
            SubscriptionProvider prefab = null;
            // Each prefabs lookup throws KeyNotFoundException if this selector was built without
            // that enum value.
            switch (typeData.CardType.Value)
            {
                case CardTypes.Power:
                    if (typeData.IsAdvancedMana)
                    {
                        prefab = prefabs[DetailedCardPrefabs.EnergyAdvanced];
                    }
                    else
                    {
                        prefab = prefabs[DetailedCardPrefabs.Energy];
                    }
                    break;
                case CardTypes.Item:
                    // Relic and Avatar items share the relic prefabs; every other item uses the
                    // item prefabs.
                    if(typeData.HasSubtype(Subtypes.Relic) || typeData.HasSubtype(Subtypes.Avatar))
                    {
                        prefab = selectBonusOrBlessing(typeData, prefabs[DetailedCardPrefabs.RelicCurseBless], prefabs[DetailedCardPrefabs.Relic]);
                    } else
                    {
                        prefab = selectBonusOrBlessing(typeData, prefabs[DetailedCardPrefabs.ItemCurseBless], prefabs[DetailedCardPrefabs.Item]);
                    }
                    break;
                case CardTypes.Spell:
                    prefab = prefabs[DetailedCardPrefabs.Spell];
                    break;
                default:
                    // Any type not matched above falls through to the unit path, with a warning
                    // unless it is actually Unit.
                    if (typeData.CardType.Value != CardTypes.Unit)
                    {
                        UnityEngine.Debug.LogWarningFormat("Using CardTypes.Unit for {0}", typeData.CardType.Value);
                    }
                    var phoenix = config as configData.PhoenixConfiguration;
                    // A null configuration, or one that is not a PhoenixConfiguration, also gets
                    // the Unit prefab.
                    if (phoenix == null || phoenix.Mode == DisplayMode.Detailed)
                    {
                        prefab = prefabs[DetailedCardPrefabs.Unit];
                    }
                    else if (FallThroughCase != null)
                    {
                        prefab = FallThroughCase(config, typeData);
                    }
                    break;
            }
            return prefab;
        }

        private static SubscriptionProvider selectBonusOrBlessing(CardTypeData typeData, SubscriptionProvider blessCursePrefab, SubscriptionProvider bonusPrefab)
        {
            SubscriptionProvider prefab;
            // A Weapon subtype takes the plain prefab and everything else the curse-or-bless
            // variant. For example, an item without Weapon gets ItemCurseBless.
            if (typeData.HasSubtype(Subtypes.Weapon))
            {
                prefab = bonusPrefab;
            }
            else
            {
                prefab = blessCursePrefab;
            }
            return prefab;
        }
    }
}
