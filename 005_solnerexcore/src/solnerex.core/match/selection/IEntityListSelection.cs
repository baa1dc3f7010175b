using System.Collections.Generic;

namespace solnerex.core.match.selection
{
    /// A choice among entities of the game.
    public interface IEntityListSelection : ISelectionNode
    {
        /// The entities the player may choose now.
        IList<EntityID> AvailableSelections { get; }

        /// The entities the player has chosen at this node so far, in order.
        IList<EntityID> PreviousSelections { get; }

        /// How many entities the player must choose before the choice may end.
        int MinToSelect { get; }

        void Select(EntityID entity);

        /// The offer this choice belongs to.
        ISelectionRoot Root { get; }
    }
}
