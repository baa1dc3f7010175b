using solnerex.core.match;
using solnerex.core.match.selection;
using System.Collections.Generic;
using System.Linq;

namespace phoenix.match.selection.node
{
	public class TerminalEntityListTargetNode : EntityListTargetNode
	{
		public TerminalEntityListTargetNode(ISelectionNodeFactory factory, EntityListTargetInformation targetInfo, bool mayCancel, ISelectionRoot root, ISelectionNode parent, IEnumerable<TargetInformation> subsequent)
			: base(factory, targetInfo, mayCancel, root, parent, subsequent)
		{}

		/// <summary>
		/// Returns null when nothing has been chosen yet or there are no children, so there is
		/// nowhere to advance to.
		/// </summary>
		public override ISelectionNode NodeToAdvanceTo()
		{
			// If we've got at least one valid choice. Return, it will step back to choosing that one
			return PreviousSelections.Count > 0 && Children.Any() ? Children.First() : null;
		}
	} 
}
