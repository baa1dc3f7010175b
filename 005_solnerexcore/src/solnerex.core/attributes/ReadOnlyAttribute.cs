namespace solnerex.core.attributes
{
    /// An attribute of any type, held by ReadOnlyAttributes; its Version rises when the server changes it.
    public abstract class ReadOnlyAttribute : IAttribute
    {
        ulong version;

        protected ReadOnlyAttribute(int key)
        {
            Name = key;
        }

        public int Name { get; private set; }

        public ulong Version { get { return version; } }

        public object Value { get { return boxedValue(); } }

        protected abstract object boxedValue();

        /// Takes the values of another attribute of the same key.
        internal abstract void SetFrom(ReadOnlyAttribute other);

        internal abstract void ResetToOriginal();

        protected void markDirty()
        {
            version++;
        }
    }
}
