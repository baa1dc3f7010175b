using System.Collections.Generic;
using solnerex.core.archetypes;
using phoenix.data;

namespace phoenix.deckEditor
{
    /// Counted cards of one source (a collection, a deck, what remains of one), each card in a stack.
    public interface IArchetypeStacks
    {
        ArchetypeSourceData.Sources Source { get; }

        ReadOnlyDictionary<ArchetypeID, int> Counts { get; }

        IEnumerable<ArchetypeStack> Stacks { get; }

        ReadOnlyDictionary<ArchetypeID, ArchetypeStack> StacksByArchID { get; }

        ReadOnlyDictionary<ArchetypeID, PhoenixCardArchetype> CardsByArchID { get; }

        int TotalCardCount { get; }

        ulong StacksVersion { get; }

        ulong CountsVersion { get; }
    }
}
