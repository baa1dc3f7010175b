using solnerex.core.data.composition;

namespace phoenix.data.common
{
    /// A component that tells a count of its composition.
    public abstract class CountLookup : VersionedDataComponent
    {
        protected abstract int getCount();

        /// <summary>
        /// Computed on every read; nothing here caches the count.
        /// </summary>
        public int Count
        {
            get { return getCount(); }
        }
    }
}
