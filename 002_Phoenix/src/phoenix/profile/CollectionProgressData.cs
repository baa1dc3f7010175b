/*
 * Computes collection completion percentages per card set and rarity for a profile view. The
 * constructor first reads the saved tab preference. It then walks every non-micro set and every
 * archetype with card data, tallying per set and rarity how many distinct cards exist, how many
 * are owned, and fractional playset and premium-set progress. The tallies are sorted by set sort
 * order and the last set is selected. updateCounts then derives the public percentage fields for
 * that set and tab. Changing DisplayedSet or CurrentlyDisplayedTab recomputes these fields and
 * marks the component dirty.
 */
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.data;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core.localization;
using solnerex.core.settings.playerPrefs.definitions;
using phoenix.attributes;
using phoenix.data.Cards;
using phoenix.data.sets;
using phoenix.enums;
using phoenix.preferences;
using UnityEngine;

namespace phoenix.profile
{
    /// <summary>
    /// Tally for one set. In every dictionary the Invalid key serves as the all-rarities total, not
    /// as a real rarity.
    /// </summary>
    public class SetRarityCount
    {
        public string LocalizedSetName;
        public Set Set;
        /// <summary>
        /// Per rarity, Count is the number of distinct owned cards and Total is the number of
        /// distinct cards in the set.
        /// </summary>
        public Dictionary<Rarities, RarityCount> Counts = new Dictionary<Rarities, RarityCount>()
        {
            {
                Rarities.Common, new RarityCount()
            },
            {
                Rarities.Uncommon, new RarityCount()
            },
            {
                Rarities.Rare, new RarityCount()
            },
            {
                Rarities.Legendary, new RarityCount()
            },
            {
                Rarities.Invalid, new RarityCount()
            }
        };

        /// <summary>
        /// Owned distinct-card tally, kept as float so it can be read the same way as the
        /// fractional playset and full-set sums.
        /// </summary>
        public Dictionary<Rarities, float> RarityToSinglesCount = new Dictionary<Rarities, float>()
        {
            {
                Rarities.Invalid, 0
            },
            {
                Rarities.Common, 0
            },
            {
                Rarities.Uncommon, 0
            },
            {
                Rarities.Rare, 0
            },
            {
                Rarities.Legendary, 0
            }
        };

        /// <summary>
        /// Sum over premium archetypes of min(regular plus premium copies owned, 4) / 4, so each
        /// card adds at most 1.
        /// </summary>
        public Dictionary<Rarities, float> RarityToPlaySetsPercentage = new Dictionary<Rarities, float>()
        {
            {
                Rarities.Invalid, 0
            },
            {
                Rarities.Common, 0
            },
            {
                Rarities.Uncommon, 0
            },
            {
                Rarities.Rare, 0
            },
            {
                Rarities.Legendary, 0
            }
        };

        /// <summary>
        /// Like the playset sum, but only premium copies count. For example, 2 premium copies add
        /// 0.5.
        /// </summary>
        public Dictionary<Rarities, float> RarityToFullPremiumSetsPercentage = new Dictionary<Rarities, float>()
        {
            {
                Rarities.Invalid, 0
            },
            {
                Rarities.Common, 0
            },
            {
                Rarities.Uncommon, 0
            },
            {
                Rarities.Rare, 0
            },
            {
                Rarities.Legendary, 0
            }
        };
    }

    public class CollectionProgressData : VersionedDataComponent
    {
        public enum CollectionStatusTab { Singles, Playset, FullSet }
        /// <summary>
        /// Copies needed for a complete card. With 3 copies a card adds 0.75 to the playset or
        /// full-set sum.
        /// </summary>
        private const int cardCountForPlayset = 4;

        public int CollectionTotal;
        /// <summary>
        /// Index of the last set after sorting. It is -1 when no set qualifies.
        /// </summary>
        public int MaxSetIndexToDisplay = 1;

        /// <summary>
        /// Position in the sorted rarityCounts list, not a set ID. populateCounts overwrites the
        /// initial value.
        /// </summary>
        private int displayedSet = 1;

        /// <summary>
        /// Percentages for the displayed set and tab. Each is null when that set has no card of the
        /// rarity.
        /// </summary>
        public int? Commons = 0;
        public int? Uncommons = 0;
        public int? Rares = 0;
        public int? Epics = 0;
        public int? CollectionPercentageTotal = 0;

        private IntPrefDefinition lastSelectedTabPref;
        private CollectionStatusTab currentlyDisplayedTab;

        /// <summary>
        /// The four rarities that are tallied. Invalid is left out because it is used as the
        /// all-rarities key.
        /// </summary>
        private List<Rarities> validRarities = new List<Rarities>()
        {
            Rarities.Common,
            Rarities.Uncommon,
            Rarities.Rare,
            Rarities.Legendary
        };

        private List<SetRarityCount> rarityCounts = new List<SetRarityCount>();

        /// <summary>
        /// The tab must be read before counting, because populateCounts ends in updateCounts, which
        /// depends on the current tab.
        /// </summary>
        public CollectionProgressData()
        {
            setDisplayedTab();
            populateCounts();
        }

        private void setDisplayedTab()
        {
            // The preference object is kept so that later tab changes can be written back to it.
            lastSelectedTabPref = Prefs.Instance.LastSelectedCollectionStatusTab;
            currentlyDisplayedTab = CollectionStatusTab.Singles;
            EnumUtil.TryFromInt((int)lastSelectedTabPref, out currentlyDisplayedTab);
        }

        public string DisplayedSetName
        {
            get { return rarityCounts[displayedSet].LocalizedSetName; }
        }
        
        public int SetCount
        {
            get { return rarityCounts.Count; }
        }

        /// <summary>
        /// The index must be within 0..SetCount-1, or the list indexer throws.
        /// </summary>
        public string GetLocalizedSetName(int setIndex)
        {
            return rarityCounts[setIndex].LocalizedSetName;
        }

        public int DisplayedSet
        {
            get
            {
                return displayedSet;
            }
            set
            {
                // Assigning the current index does nothing. A new index must be within
                // 0..SetCount-1 because updateCounts indexes the list with it.
                if (displayedSet != value)
                {
                    displayedSet = value;
                    updateCounts();
                    // Marked dirty only after recounting, so subscribers read the new percentages.
                    markDirty();
                }
            }
        }

        private void populateCounts()
        {
            Archetypes archetypes = Archetypes.Find();
            Collection collection = Collection.Find();
            Dictionary<WrappedID, SetRarityCount> tempRarityCounts = new Dictionary<WrappedID, SetRarityCount>();
            SetFiltersProvider setProvider = Finder.FindOrThrow<SetFiltersProvider>();
            // Parent-or-own IDs already added to Total. A premium card and its regular version
            // count as one distinct card.
            HashSet<ArchetypeID> tempNonPremiumCardGuids = new HashSet<ArchetypeID>();
            // This makes a card owned in both versions count as owned only once.
            HashSet<ArchetypeID> ownedTrackedArchetypes = new HashSet<ArchetypeID>(); //GUIDs that count for owned count.

            foreach(var pair in setProvider.All)
            {
                Set set = pair.Value;

                // Micro sets get no entry, so their cards fail the ContainsKey check below and are
                // ignored.
                if (!set.IsMicroSet)
                {
                    string localizedSetName = L.LT(set.Name);
                    tempRarityCounts.Add(
                        set.ID,
                        new SetRarityCount
                        {
                            Set = set,
                            LocalizedSetName = localizedSetName
                        });
                }
            }

            foreach (var tuple in archetypes.All)
            {
                CardTypeData card;
                
                if (tuple.Value.TryGetOne(out card))
                {
                    Set set;
                    // An archetype is tallied only if it has one of the four tracked rarities and
                    // belongs to a set that received an entry.
                    if (card.Rarity.HasValue &&
                        validRarities.Contains(card.Rarity.Value) &&
                        setProvider.GetSetFromSetNumber(card.SetNumber, out set) &&
                        tempRarityCounts.ContainsKey(set.ID))
                    {
                        bool hasRegularOwned = false;
                        bool hasPremiumOwned = false;
                        int numRegular = 0;
                        int numPremium = 0;

                        //Track premiums and non-premiums seperately, but share a guid if premium card. 
                            //Share non-premiums if we're looking at that
                        ArchetypeID parentGuidOrTrueGuid;
                        ArchetypeID trueArchetypeID;
                        // A premium archetype is keyed by its Parent attribute's ID for the shared
                        // tallies, but keeps its own ID for its premium copies. For a regular card
                        // both IDs are the same.
                        if (card.IsPremium)
                        {
                            WrappedID parent = tuple.Value.GetAttribute<WrappedID>(PhoenixAttributes.Parent).Value;
                            parentGuidOrTrueGuid = new ArchetypeID((System.Guid)parent);
                            trueArchetypeID = tuple.Key;
                        }
                        else
                        {
                            parentGuidOrTrueGuid = tuple.Key;
                            trueArchetypeID = tuple.Key;
                        }

                        hasRegularOwned = collection.CardCounts.ContainsKey(parentGuidOrTrueGuid);
                        hasPremiumOwned = collection.CardCounts.ContainsKey(trueArchetypeID);

                        // A card counts as owned once if either version is owned. Whichever
                        // archetype is visited first with an owned copy records it.
                        if (!ownedTrackedArchetypes.Contains(parentGuidOrTrueGuid) && hasPremiumOwned)
                        {
                            // Both the rarity bucket and the Invalid bucket are raised, so Invalid
                            // stays the sum of the four rarities.
                            tempRarityCounts[set.ID].Counts[card.Rarity.Value].Count++;
                            tempRarityCounts[set.ID].Counts[Rarities.Invalid].Count++;

                            tempRarityCounts[set.ID].RarityToSinglesCount[card.Rarity.Value]++;
                            tempRarityCounts[set.ID].RarityToSinglesCount[Rarities.Invalid]++;
                            ownedTrackedArchetypes.Add(parentGuidOrTrueGuid);
                        }

                        //only premium cards have special playset or full set.
                        if (card.IsPremium)
                        {
                            numRegular = 0;
                            numPremium = 0;

                            if (hasRegularOwned)
                            {
                                numRegular = collection.CardCounts[parentGuidOrTrueGuid].Total;
                            }

                            if (hasPremiumOwned)
                            {
                                numPremium = collection.CardCounts[trueArchetypeID].Total;
                            }

                            int total = numRegular + numPremium;
                            if (total > 0)
                            {
                                // Only premium archetypes reach this, so a card with no premium
                                // version never adds playset progress. For example, 1 regular plus
                                // 2 premium copies make 3 and add 0.75, while 5 copies are capped
                                // at 1.0.
                                float playSetCount = (total >= cardCountForPlayset) ? 1.0f : total / (float)cardCountForPlayset;
                                tempRarityCounts[set.ID].RarityToPlaySetsPercentage[card.Rarity.Value] += playSetCount;
                                tempRarityCounts[set.ID].RarityToPlaySetsPercentage[Rarities.Invalid] += playSetCount;
                            }
                        }

                        //Fully Owned card counts
                        if (card.IsPremium) 
                        {
                            if (hasPremiumOwned)
                            {
                                var premiumTotal = collection.CardCounts[trueArchetypeID].Total;
                                if (premiumTotal > 0)
                                {
                                    float fullSetCount = (premiumTotal >= cardCountForPlayset) ? 1.0f : premiumTotal / (float)cardCountForPlayset;
                                    tempRarityCounts[set.ID].RarityToFullPremiumSetsPercentage[card.Rarity.Value] += fullSetCount;
                                    tempRarityCounts[set.ID].RarityToFullPremiumSetsPercentage[Rarities.Invalid] += fullSetCount;
                                }
                            }
                        }

                        // Total rises once per distinct card, whichever version is met first, so
                        // the denominators count cards rather than archetypes.
                        if (!tempNonPremiumCardGuids.Contains(parentGuidOrTrueGuid))
                        {
                            tempRarityCounts[set.ID].Counts[card.Rarity.Value].Total++;
                            tempRarityCounts[set.ID].Counts[Rarities.Invalid].Total++;

                            tempNonPremiumCardGuids.Add(parentGuidOrTrueGuid);
                        }
                    }
                }
            }

            // Set order comes from this sort, not from the dictionary's enumeration order.
            rarityCounts.AddRange(tempRarityCounts.Values);
            rarityCounts.Sort(sortBySetSortOrder);
            MaxSetIndexToDisplay = rarityCounts.Count - 1;
            displayedSet = MaxSetIndexToDisplay;
            updateCounts();
        }

        /// <summary>
        /// Orders sets ascending by their SortOrder.
        /// </summary>
        private int sortBySetSortOrder(SetRarityCount setX, SetRarityCount setY)
        {
            return setX.Set.SortOrder.CompareTo(setY.Set.SortOrder);
        }

        private void updateCounts()
        {
            //Total number of unique cards and owned cards
            int owned = 0;
            int cardTotal = 0;

            // Owned and total are summed across every set, so CollectionTotal ignores the
            // displayed set and tab, unlike the fields assigned after it.
            foreach (var count in rarityCounts)
            {
                owned += count.Counts[Rarities.Invalid].Count;
                cardTotal += count.Counts[Rarities.Invalid].Total;
            }

            CollectionTotal = calculatePercentage(owned, cardTotal);
            CollectionPercentageTotal = getPercentage(Rarities.Invalid);
            Commons = getPercentage(Rarities.Common);
            Uncommons = getPercentage(Rarities.Uncommon);
            Rares = getPercentage(Rarities.Rare);
            Epics = getPercentage(Rarities.Legendary);
        }

        private int? getPercentage(Rarities rarity)
        {
            int total = rarityCounts[displayedSet].Counts[rarity].Total;
            // A rarity with no cards in the set yields null rather than a division by zero.
            if (total == 0) return null;

            float ownedForCountType = getOwnedForRarityCountForDisplayedTab(rarity);
            // On the Playset or FullSet tab the numerator can be fractional. For example, 7.5
            // units over 10 cards gives 75.
            return calculatePercentage(ownedForCountType, total);
        }

        private float getOwnedForRarityCountForDisplayedTab(Rarities rarity)
        {
            // Singles is used for any tab other than FullSet and Playset.
            switch(currentlyDisplayedTab)
            {
                case CollectionStatusTab.FullSet:
                    return rarityCounts[displayedSet].RarityToFullPremiumSetsPercentage[rarity];
                case CollectionStatusTab.Playset:
                    return rarityCounts[displayedSet].RarityToPlaySetsPercentage[rarity];
            }
            return rarityCounts[displayedSet].RarityToSinglesCount[rarity];
        }

        private int calculatePercentage(float countOrPercentage, int total)
        {
            float countOrPercentageAsPercentage = (countOrPercentage / (float)total) * 100.0f;

            // Any share above 0 but below 1% is raised to 1, so 1 of 300 (0.33) shows as 1. Other
            // values are floored, so 299 of 300 shows as 99.
            if (countOrPercentageAsPercentage > 0.0f && countOrPercentageAsPercentage < 1.0f)
            {
                countOrPercentageAsPercentage = 1.0f;
            }

            return Mathf.FloorToInt(countOrPercentageAsPercentage);
        }

        public CollectionStatusTab CurrentlyDisplayedTab
        {
            get
            {
                return currentlyDisplayedTab;
            }
            set
            {
                if (currentlyDisplayedTab != value)
                {
                    currentlyDisplayedTab = value;
                    // The new tab is saved to the preference before recounting, so the next
                    // CollectionProgressData built starts on it.
                    setLastSelectedTab(value);

                    updateCounts();
                    markDirty();
                }
            }
        }

        private void setLastSelectedTab(CollectionStatusTab selectedTab)
        {
            lastSelectedTabPref.Set((int)selectedTab);
        }
    }
}
