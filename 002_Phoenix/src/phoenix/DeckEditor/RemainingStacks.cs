/*
 * Computes the per-card counts left after subtracting one or more stack sets from an available
 * set, and caches the result in an inner ArchetypeStacks. Every read first sums the versions of
 * all inputs and rebuilds only when that sum differs from the last one, so the result follows its
 * inputs lazily.
 */
using System.Collections.Generic;
using solnerex.core.archetypes;
using solnerex.core.data.providers;
using phoenix.data;
using UnityEngine;

namespace phoenix.deckEditor
{
    /// <summary>
    /// Stacks that subtracts stacks from another available Stacks object.
    /// </summary>
    public sealed class RemainingStacks : IArchetypeStacks
    {
        private readonly ArchetypeStacks data;
        /// <summary>
        /// Copied into a new list, so later changes to the caller's array are not seen.
        /// </summary>
        private readonly IList<IArchetypeStacks> removed;
        private readonly IArchetypeStacks available;

        public RemainingStacks(IArchetypeStacks available, params IArchetypeStacks[] removed)
        {
            this.removed = new List<IArchetypeStacks>(removed);
            this.available = available;
            data = new ArchetypeStacks(available.Source, calculateTotals: false);
        }

        private ulong cachedVersion;

        public ArchetypeSourceData.Sources Source { get { return data.Source; } }
        public ReadOnlyDictionary<ArchetypeID, int> Counts
        {
            get
            {
                updateCounts();
                return data.Counts;
            }
        }

        public IEnumerable<ArchetypeStack> Stacks
        {
            get
            {
                updateCounts();
                return data.Stacks;
            }
        }

        public ReadOnlyDictionary<ArchetypeID, ArchetypeStack> StacksByArchID
        {
            get
            {
                updateCounts();
                return data.StacksByArchID;
            }
        }

        public ReadOnlyDictionary<ArchetypeID, PhoenixCardArchetype> CardsByArchID
        {
            get
            {
                updateCounts();
                return data.CardsByArchID;
            }
        }

        public int TotalCardCount
        {
            get
            {
                updateCounts();
                return data.TotalCardCount;
            }
        }

        /// <summary>
        /// Scratch map reused by every rebuild; it is empty between rebuilds.
        /// </summary>
        private readonly Dictionary<ArchetypeID, int> tempCounts = new Dictionary<ArchetypeID, int>();

        private void updateCounts()
        {
            // Summed stacks and counts versions of all inputs, used only to detect that something
            // changed.
            var version = available.StacksVersion + available.CountsVersion;
            for (int index = 0; index < removed.Count; index++)                
            {
                var r = removed[index];
                version += r.StacksVersion + r.CountsVersion;
            }

            if (cachedVersion != version)
            {
                cachedVersion = version;
                foreach (var kvp in available.Counts)
                {
                    tempCounts.Add(kvp.Key, kvp.Value);
                }

                // Available 3 and deck 2 leave 1. A card that appears only in a removed set gets 0
                // minus its count, so it ends up negative.
                for (var index = 0; index < removed.Count; index++)
                {
                    var counts = removed[index].Counts;
                    foreach (var kvp in counts)
                    {
                        int remainingCount;
                        tempCounts.TryGetValue(kvp.Key, out remainingCount);
                        tempCounts[kvp.Key] = remainingCount - kvp.Value;
                    }
                }

                // Counts are replaced in one call, after which the scratch map is emptied.
                data.SetAllCounts(tempCounts);
                tempCounts.Clear();
            }
        }

        /// <summary>
        /// Refreshes before reporting, so a consumer that compares versions, such as another
        /// RemainingStacks built on this one, sees changes in the inputs.
        /// </summary>
        public ulong StacksVersion
        {
            get
            {
                updateCounts();
                return data.StacksVersion;
            }
        }

        public ulong CountsVersion
        {
            get
            {
                updateCounts();
                return data.CountsVersion;
            }
        }
    }
}
