/*
 * Contract for turning a bundle string into another formatted string.
 */
using System;

namespace solnerex.u5bundles.bundles
{
    public interface ILocAssetFormatter
    {
        String Format(String bundle);
    }
}
