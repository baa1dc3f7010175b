using System.Collections.Generic;
using solnerex.core.abilities;

namespace solnerex.core.match.selection
{
    /// A choice among the actions (attack, abilities...) an entity may take.
    public interface IActionSelection : ISelectionNode
    {
        IList<SelectableAction> AvailableAbilities { get; }

        /// The action chosen, or null.
        AbilityID SelectedAbility { get; }

        void Select(AbilityID ability);

        void Unselect();

        /// The node choosing the action would lead to (its first target), without choosing it; null if none.
        ISelectionNode PeekNode(AbilityID ability);
    }
}
