using System.Collections.Generic;

namespace solnerex.core.match.selection
{
    /// A choice among entities of the game.
    public interface IEntityListSelection : ISelectionNode
    {
        /// The entities the player may choose now.
        IList<EntityID> AvailableSelections { get; }

        void Select(EntityID entity);

        /// The offer this choice belongs to.
        ISelectionRoot Root { get; }
    }
}
