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

        /// How many entities the player may choose at most.
        int MaxToSelect { get; }

        /// The entities the player must choose before the offer may be answered.
        IList<EntityID> ForcedSelections { get { return new EntityID[0]; } }

        void Select(EntityID entity);

        void Unselect(EntityID entity);

        /// The node choosing the entity would lead to (its action or target choice), without choosing it; null if none.
        ISelectionNode PeekNode(EntityID entity);
    }
}
