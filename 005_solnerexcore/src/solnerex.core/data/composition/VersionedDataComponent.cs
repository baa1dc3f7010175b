namespace solnerex.core.data.composition
{
    /// A data component with a Version that markDirty() raises.
    public abstract class VersionedDataComponent : DataComponent, IVersionedModel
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
