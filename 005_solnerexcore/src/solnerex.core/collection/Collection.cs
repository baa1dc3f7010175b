using solnerex.core.archetypes;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using UnityEngine;

namespace solnerex.core.collection
{
    /// The player's card collection: the owned counts of each archetype, as its source has them.
    public class Collection : MonoBehaviour, IAsyncData, IVersionedModel
    {
        ICollectionSource source;
        ulong sourceChanges;

        public static Collection Find()
        {
            return Finder.FindOrThrow<Collection>();
        }

        public bool Initialized { get { return source != null && source.Initialized; } }

        public ulong Version { get { return sourceChanges + (source == null ? 0 : source.Version); } }

        public ReadOnlyDictionary<ArchetypeID, CardCount> CardCounts { get { return source.CardCounts; } }

        public void SetSource(ICollectionSource source)
        {
            this.source = source;
            sourceChanges++;
            source.Request();
        }

        public void Request()
        {
            if (source != null) source.Request();
        }

        /// Copies owned of the archetype, 0 when none (or not loaded).
        public int GetTotalCount(ArchetypeID id)
        {
            CardCount count;
            return Initialized && id != null && CardCounts.TryGetValue(id, out count) ? count.Total : 0;
        }
    }
}
