using System.Collections.Generic;

namespace solnerex.core.data.composition
{
    /// A list whose Version rises with each change.
    public interface IVersionedList<T> : IList<T>, IVersionedModel
    {
    }
}
