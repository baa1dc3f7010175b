using UnityEngine;

namespace solnerex.core.layout.itemlist
{
    /// Sizes and makes the renderers of an ItemList's entries.
    public interface IItemProvider
    {
        Bounds PrecalculateItemSize(object data, bool selected, int index);

        IListItem RequestRenderer(object data, bool selected, int index, LocalTransform startingPosition);

        void ReleaseRenderer(IListItem itemInstance);
    }
}
