using solnerex.core.data.composition;

namespace solnerex.core.Model
{
    /// A value whose Version rises each time it is set.
    public class VersionedReference<T> : IVersionedModel
    {
        T reference;

        public T Reference
        {
            get { return reference; }
            set
            {
                reference = value;
                Version++;
            }
        }

        public ulong Version { get; private set; }
    }
}
