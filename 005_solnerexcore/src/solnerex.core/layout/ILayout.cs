using System.Collections.Generic;
using UnityEngine;

namespace solnerex.core.layout
{
    /// Places items of given bounds: one local transform an item.
    public interface ILayout
    {
        IList<LocalTransform> Transforms { get; }

        IList<Bounds> Items { get; }

        ulong Version { get; }

        void SetItems(IList<Bounds> items);

        Bounds GetEncapsulatingBounds();
    }
}
