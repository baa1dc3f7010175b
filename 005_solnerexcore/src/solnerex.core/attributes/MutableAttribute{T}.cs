namespace solnerex.core.attributes
{
    /// An attribute held by MutableAttributes, which the server's updates (or the client's own edits) change in place.
    public class MutableAttribute<T> : ReadOnlyAttribute<T>
    {
        public MutableAttribute(int key, T value, T originalValue, T modValue) : base(key, value, originalValue, modValue)
        {
        }

        public new T Value
        {
            get { return base.Value; }
            set { Set(value, OriginalValue, ModValue); }
        }
    }
}
