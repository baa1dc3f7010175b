using System.Collections.Generic;
using solnerex.core.data.composition;
using solnerex.core.match;

namespace phoenix.util
{
    /// A behaviour that orders the entities a view shows (or their compositions); its Version rises when its order changes.
    public interface IEntityComparer : IComparer<EntityComponent>, IComparer<DataComposition>, IVersionedModel
    {
    }
}
