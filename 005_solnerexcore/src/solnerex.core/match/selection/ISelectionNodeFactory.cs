using System.Collections.Generic;
using solnerex.core.match.selection.messages;

namespace solnerex.core.match.selection
{
    /// Builds the nodes of an offer: its root from the server's message, then a node for each combatant and each target.
    public interface ISelectionNodeFactory
    {
        /// The root of the offer the message asks for, or null for a message no node answers.
        ISelectionRoot GetSelection(SelectionMessage message);

        MultipleTargetInformationNode GetSelection(MultipleTargetInformation info, EntityID source, ISelectionRoot root, ISelectionNode parent);

        /// The node choosing the target; the subsequent targets are chosen at the nodes after it.
        TargetInfoNode GetSelection(TargetInformation info, bool mayCancel, ISelectionRoot root, ISelectionNode parent, IEnumerable<TargetInformation> subsequent);
    }
}
