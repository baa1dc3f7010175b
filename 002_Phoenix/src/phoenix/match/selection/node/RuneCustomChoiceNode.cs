/*
 * Node for a rune custom choice that adds nothing to CustomChoiceNode except requiring the
 * rune-specific message type.
 */
using solnerex.core.match.selection;

namespace phoenix.match.selection.node
{
	internal class RuneCustomChoiceNode : CustomChoiceNode
	{
		public RuneCustomChoiceNode(RuneCustomChoiceRequired message, ISelectionNodeFactory factory)
			: base(message, factory)
		{
		}
	}
}
