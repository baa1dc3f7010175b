/*
 * Base type for deck editor card filters; each filter can report whether it is active, test a card
 * and reset itself.
 */
using solnerex.core.data.composition;
using phoenix.data;

namespace deckeditor.data
{
    public abstract class DeckEditFilterData : VersionedDataComponent
    {
        public abstract bool FilteringActive { get; }
        public abstract bool Matches(PhoenixCardArchetype card);
        public abstract void Reset();
    }
}
