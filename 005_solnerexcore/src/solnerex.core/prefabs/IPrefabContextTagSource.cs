using System.Collections.Generic;

namespace solnerex.core.prefabs
{
    /// Tags that say which prefab is wanted (a context), or which a prefab is for (its metadata).
    public interface IPrefabContextTagSource
    {
        IEnumerable<string> PrefabTags { get; }
    }
}
