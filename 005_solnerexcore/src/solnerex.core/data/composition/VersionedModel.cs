namespace solnerex.core.data.composition
{
    /// A plain versioned model: markDirty() raises its Version.
    public abstract class VersionedModel : IVersionedModel
    {
        ulong version;

        public virtual ulong Version
        {
            get { return version; }
        }

        protected void markDirty()
        {
            version++;
        }
    }
}
