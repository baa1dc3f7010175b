namespace solnerex.core.layout.itemlist
{
    /// One rendered entry of an ItemList: the list hands it its datum, its place in the list and whether it is selected.
    public interface IListItem : IGameObject
    {
        object Data { get; set; }

        int Index { get; set; }

        bool Selected { get; set; }
    }
}
