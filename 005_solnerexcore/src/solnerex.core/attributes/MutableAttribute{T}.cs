namespace solnerex.core.attributes
{
    /// An attribute held by MutableAttributes, which the server's updates change in place.
    public class MutableAttribute<T> : ReadOnlyAttribute<T>
    {
        public MutableAttribute(int key, T value, T originalValue, T modValue) : base(key, value, originalValue, modValue)
        {
        }
    }
}
