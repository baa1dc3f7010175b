namespace solnerex.core.data.composition
{
    /// A component that gives its composition a name.
    public abstract class NameLookup : VersionedDataComponent
    {
        protected abstract string name();

        public string Name
        {
            get { return name(); }
        }
    }
}
