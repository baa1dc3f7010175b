using System.Collections.Generic;
using solnerex.core.match;

namespace phoenix.util
{
    /// A behaviour standing for a group of entities that input and hints treat as one.
    public interface IMultiSelect
    {
        /// <summary>
        /// PeerMultiSelect gives an empty sequence, never null, when it has no group.
        /// </summary>
        IEnumerable<EntityComponent> Selections { get; }
    }
}
