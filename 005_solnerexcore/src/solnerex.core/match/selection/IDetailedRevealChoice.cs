using System.Collections.Generic;

namespace solnerex.core.match.selection
{
    /// A choice among cards the server reveals to the player (from a deck, a hand...), each with the whole of its entity.
    public interface IDetailedRevealChoice : ISelectionNode
    {
        IList<SerializedEntity> RevealedEntities { get; }

        IDictionary<EntityID, SerializedEntity> RevealedEntitiesByID { get; }

        /// For each revealed entity that may be chosen, how many targets it takes; empty when every one may be.
        IDictionary<EntityID, int> ValidTargetCounts { get; }
    }
}
