using System.Collections.Generic;
using solnerex.core.data.async;

namespace phoenix.commerce.external
{
    /// The store of the platform the game runs on: its prices for the game's products.
    public interface IExternalProductProvider : IAsyncData
    {
        /// <summary>
        /// Callers here check Initialized before reading this.
        /// </summary>
        List<ExternalProductData> ExternalProducts { get; }
    }
}
