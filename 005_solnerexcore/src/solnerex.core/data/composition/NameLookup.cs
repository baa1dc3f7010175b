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

        /// The name, as text formats show the component (a chat log's sender...).
        public override string ToString()
        {
            return Name;
        }
    }
}
