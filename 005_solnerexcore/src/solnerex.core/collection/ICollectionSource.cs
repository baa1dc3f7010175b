/*
 * Collection adds this Version to its count of source swaps, and calls Request on each new source.
 */
using solnerex.core.archetypes;
using solnerex.core.data.composition;

namespace solnerex.core.collection
{
    /// Where the Collection's counts come from.
    public interface ICollectionSource : IVersionedModel
    {
        bool Initialized { get; }

        ReadOnlyDictionary<ArchetypeID, CardCount> CardCounts { get; }

        void Request();
    }
}
