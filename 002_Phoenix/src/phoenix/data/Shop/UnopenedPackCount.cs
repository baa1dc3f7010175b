/*
 * Counts the player's unopened packs by walking the collection's card counts. It adds the total
 * copies of every archetype whose product data has the Packs type. The collection is looked up
 * lazily and cached, and Version follows the collection's version.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.data.composition;
using phoenix.enums;

namespace phoenix.data.Shop
{
    /// The packs the player owns and has not opened yet: the copies in the collection of the archetypes that are packs.
    public sealed class UnopenedPackCount : DataComponent, IVersionedModel
    {
        private Collection collection;

        public ulong Version
        {
            // Stays 0 until the collection can be found.
            get { return find() ? collection.Version : 0; }
        }

        public int GetCount()
        {
            // A missing or not yet initialized collection gives 0, not a partial count.
            if (!find() || !collection.Initialized)
            {
                return 0;
            }
            var archetypes = Archetypes.Find();
            int count = 0;
            foreach (var owned in collection.CardCounts)
            {
                ArchetypeComponent archetype;
                // Entries whose archetype is unknown, or that lack product data, are skipped.
                if (archetypes.All.TryGetValue(owned.Key, out archetype))
                {
                    var product = archetype.TryGetOne<ProductData>();
                    if (product != null && product.ProductType == ProductTypes.Packs)
                    {
                        count += owned.Value.Total;
                    }
                }
            }
            return count;
        }

        private bool find()
        {
            return collection != null || Finder.TryFind(out collection);
        }
    }
}
