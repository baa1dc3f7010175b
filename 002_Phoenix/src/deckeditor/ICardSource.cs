using System.Collections.Generic;
using System.Collections.ObjectModel;
using solnerex.core.archetypes;
using phoenix.data;
using phoenix.deckEditor;

namespace deckeditor
{
    /// One pile of the deck builder as a sorted list of stacks, with its counts and versions.
    public interface ICardSource
    {
        /// <summary>
        /// Which pile this source is, the deck or the sideboard.
        /// </summary>
        ArchetypeSourceData.Sources ArchetypeSource { get; }

        ReadOnlyCollection<ArchetypeStack> Items { get; }

        ReadOnlyDictionary<ArchetypeID, int> CardCounts { get; }

        int TotalCardCount { get; }

        /// <summary>
        /// StackVersion follows the stack list and CountsVersion follows the counts.
        /// MultisourceDeckEditList sums both.
        /// </summary>
        ulong StackVersion { get; }

        ulong CountsVersion { get; }
    }
}
