/*
 * A custom choice info node built from a RuneCustomChoiceTargetInformation. It passes the info's
 * Name as the base node's last argument and adds nothing else.
 */
using solnerex.core.match.selection;

namespace phoenix.match.selection.node
{
	public class RuneCustomChoiceTargetInfoNode : CustomChoiceInfoNode
	{
		public RuneCustomChoiceTargetInfoNode(ISelectionNodeFactory factory, RuneCustomChoiceTargetInformation info, bool mayCancel,
			ISelectionRoot root, ISelectionNode parent, System.Collections.Generic.IEnumerable<TargetInformation> subsequent)
			: base(factory, info, mayCancel, root, parent, subsequent, info.Name)
		{}
	}
}
