using solnerex.core.data.composition;

namespace phoenix.CardView
{
    /// The context of a card preview: how its collection view sorts the cards.
    public class CardPreviewContext : DataComponent
    {
        /// <summary>
        /// Read by CollectionViewProvider in place of its serialized sort type.
        /// </summary>
        public CollectionViewProvider.SortType SortType;
    }
}
