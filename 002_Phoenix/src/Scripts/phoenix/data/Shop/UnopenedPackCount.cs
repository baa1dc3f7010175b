using phoenix.commerce;
using phoenix.enums;
using solnerex.core;
using solnerex.core.collection;
using solnerex.core.data.composition;

namespace phoenix.data.Shop
{
    /// How many packs the player owns and has not opened: the collection's count of each pack product.
    public class UnopenedPackCount : VersionedDataComponent
    {
        private Collection collection;
        private ProductProvider products;

        private bool find()
        {
            if (collection == null)
            {
                Finder.TryFind(out collection);
            }
            if (products == null)
            {
                Finder.TryFind(out products);
            }
            return collection != null && products != null;
        }

        public int GetCount()
        {
            if (!find() || !products.Initialized)
            {
                return 0;
            }
            int count = 0;
            foreach (var product in products.All)
            {
                if (product.ProductType == ProductTypes.Packs)
                {
                    count += collection.GetTotalCount(product.ArchetypeID);
                }
            }
            return count;
        }

        public override ulong Version
        {
            get
            {
                if (!find())
                {
                    return base.Version;
                }
                return base.Version + collection.Version + (products.Initialized ? 1UL : 0UL);
            }
        }
    }
}
