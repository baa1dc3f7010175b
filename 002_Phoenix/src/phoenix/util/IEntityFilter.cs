using System.Collections.Generic;
using solnerex.core.match;

namespace phoenix.util
{
    /// A behaviour that picks, from a list of entities, those a view shows.
    public interface IEntityFilter
    {
        /// <summary>
        /// May return fewer entities. PeerMultiSelect passes a parent's children here.
        /// </summary>
        IEnumerable<EntityComponent> Filter(IList<EntityComponent> entities);
    }
}
