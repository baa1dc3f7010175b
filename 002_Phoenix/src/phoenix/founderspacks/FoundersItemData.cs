/*
 * Read-only data about a founder's pack item: whether it is bought as an external product, and its
 * price already formatted as text.
 */
using solnerex.core.data.composition;

namespace phoenix.founderspacks
{
    public class FoundersItemData : DataComponent
    {
        public readonly bool IsExternalProduct;
        public readonly string FormattedPriceString;

        public FoundersItemData(bool isExternalProduct, string formattedPriceString)
        {
            IsExternalProduct = isExternalProduct;
            FormattedPriceString = formattedPriceString;
        }
    }
}
