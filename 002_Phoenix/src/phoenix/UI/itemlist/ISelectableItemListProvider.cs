using System.Collections.Generic;

namespace phoenix.UI.itemlist
{
    /// A component showing a list of items that the player can select, in the order shown.
    public interface ISelectableItemListProvider<T>
    {
        IList<T> SelectableListData { get; }
    }
}
