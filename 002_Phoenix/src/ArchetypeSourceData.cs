using solnerex.core.data.composition;

/// Where a card stack on screen comes from (the collection, the deck, the sideboard, a draft pack...), so that a drag or a
/// zoom knows what it may do with it.
public sealed class ArchetypeSourceData : DataComponent
{
    public enum Sources
    {
        None,
        Collection,
        Deck,
        Sideboard,
        Draft,
        Purchase,
        Selection
    }

    /// <summary>
    /// The source is fixed at construction; the setter is private.
    /// </summary>
    public ArchetypeSourceData(Sources source)
    {
        Source = source;
    }

    public Sources Source { get; private set; }
}
