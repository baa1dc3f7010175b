using System.Collections.Generic;

namespace solnerex.core.match.selection
{
    /// A choice among the actions (attack, abilities...) an entity may take.
    public interface IActionSelection : ISelectionNode
    {
        IList<SelectableAction> AvailableAbilities { get; }
    }
}
