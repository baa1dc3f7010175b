using System.Collections.Generic;
using solnerex.core.match;

namespace phoenix.util
{
    /// A behaviour that orders the entities a view shows.
    public interface IEntityComparer : IComparer<EntityComponent>
    {
    }
}
