using solnerex.core.match.selection;
using phoenix.match.messages;

namespace phoenix.match.selection.node
{
	/// The offer to sideboard between the games of a match; the sideboarding screen (StartingSideboard) reads its message
	/// and sends the deck the player keeps.
	internal class PhoenixSideboardSelectionNode : ISelectionRoot
	{
		public PhoenixSideboardSelectionNode(PhoenixSideboardSelectionRequired message, ISelectionNodeFactory factory)
		{
			Message = message;
		}

		public PhoenixSideboardSelectionRequired Message { get; private set; }

		public ISelectionNode Parent { get { return null; } }

		public bool MayCancel { get { return false; } }

		public ISelectionNode Current { get { return this; } }

		public void Advance()
		{
		}

		public void Cancel()
		{
		}
	}
}
