/*
 * Works out which cards a deck and its sideboard need beyond what the collection holds. Reading
 * Version rebuilds AllUnownedStacks when the sum of the deck counts, sideboard counts and
 * collection versions differs from the cached sum. AllUnownedStacks, GetCost and TotalUnownedCount
 * do not refresh on their own, so they reflect the last Version read. GetCost then prices the
 * buyable stacks of that result.
 */
using System.Linq;
using solnerex.core.data.composition;
using solnerex.core;
using solnerex.core.collection;
using phoenix.deckEditor;
using solnerex.core.commerce;
using System;
using phoenix.attributes;
using phoenix.commerce;
using solnerex.core.data.providers;

namespace phoenix.data.DeckEditor.composition.components
{
    public class UnownedCountsData : DataComponent, IVersionedModel
    {
        private ArchetypeStacks deckStacks;
        private ArchetypeStacks sideboardStacks;
        private Collection collection;
        private ArchetypeStacks allUnownedStacks;
        private ulong cachedVersion;

        public UnownedCountsData(ArchetypeStacks deckStacks, ArchetypeStacks sideboardStacks)
        {
            if(deckStacks == null)
            {
                throw new ArgumentNullException();
            }

            if(sideboardStacks == null)
            {
                throw new ArgumentNullException();
            }

            this.deckStacks = deckStacks;
            this.sideboardStacks = sideboardStacks;
            collection = Finder.FindOrThrow<Collection>();
            // Holds only archetypes with a positive shortfall; it is cleared and refilled on each
            // rebuild.
            allUnownedStacks = new ArchetypeStacks(ArchetypeSourceData.Sources.Purchase, false);
        }

        public ArchetypeStacks AllUnownedStacks { get { return allUnownedStacks; } }

        public int GetCost()
        {
            var pricingProvider = Finder.FindOrThrow<SinglesPricingProvider>();
            int value = 0;
            foreach(var stack in allUnownedStacks.Stacks)
            {
                if(stack.Archetype.CommerceData.CanBuy())
                {
                    var cost = pricingProvider.GetBuyPrice(stack.Archetype.ArchetypeID);
                    // The price is per card: a buyable stack of 3 priced at 100 adds 300, and
                    // stacks that cannot be bought add nothing.
                    value += cost * stack.Count;
                }
            }

            return value;
        }

        private void updateAllUnownedStacks()
        {
            // The three versions are combined by addition, and that sum is both the cache key and
            // the value Version returns.
            if(cachedVersion != deckStacks.CountsVersion + sideboardStacks.CountsVersion + (collection).Version)
            {
                cachedVersion = deckStacks.CountsVersion + sideboardStacks.CountsVersion + (collection).Version;
                allUnownedStacks.Clear();

                updateUnownedStacks(deckStacks);
                updateUnownedStacks(sideboardStacks);
            }
        }

        private void updateUnownedStacks(ArchetypeStacks stackSource)
        {
            foreach(var stack in stackSource.Stacks)
            {
                // Common copies are checked on every stack; premium copies only when the stack
                // asks for at least one.
                addUnownedToStacks(stack.CommonArchetype, stack.CommonCount);

                if(stack.PremiumCount > 0)
                {
                    addUnownedToStacks(stack.PremiumArchetype, stack.PremiumCount);
                }
            }
        }

        private void addUnownedToStacks(PhoenixCardArchetype archetype, int desiredCount)
        {
            var hasCardInCollection = collection.CardCounts.ContainsKey(archetype.ArchetypeID);
            var countInCollection = hasCardInCollection ? collection.CardCounts[archetype.ArchetypeID].Total : 0;

            // The shortfall is the desired count minus the collection total: wanting 4 with 1
            // owned adds 3, while owning 4 or more adds nothing because only positive shortfalls
            // are added. Free-mana cards are never added.
            var countToBuy = desiredCount - countInCollection;
            var isFreeMana = archetype.CardTypeData.IsFreeMana;

            if(isFreeMana == false)
            {
                if(countToBuy > 0)
                {
                    allUnownedStacks.AddToCount(archetype.ArchetypeID, countToBuy);
                }
            }
        }

        public int TotalUnownedCount
        {
            // Sums the counts of the last rebuild, with no refresh of its own.
            get { return allUnownedStacks.Counts.Values.Sum(); }
        }

        /// <summary>
        /// Gets version representing a change to any the 3 providers used by unowned counts
        /// </summary>
        public ulong Version
        {
            get
            {
                updateAllUnownedStacks();
                return deckStacks.CountsVersion + sideboardStacks.CountsVersion + collection.Version;
            }
        }
    }
}
