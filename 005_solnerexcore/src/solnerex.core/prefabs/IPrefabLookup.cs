using System.Collections.Generic;

namespace solnerex.core.prefabs
{
    /// The prefabs a loader chooses from.
    public interface IPrefabLookup<TPrefab>
    {
        IEnumerable<TPrefab> Prefabs { get; }
    }
}
