using solnerex.core.data.composition;

namespace phoenix.UI.widgits
{
    /// <summary>A data component that counts something for a widget to show (unread messages, a node's rewards);
    /// its Version changes with what it counts.</summary>
    public abstract class QuantityLookup : VersionedDataComponent
    {
        /// <summary>
        /// Subclasses compute the count, and Version must change whenever the count does.
        /// </summary>
        public abstract int Quantity { get; }
    }
}
