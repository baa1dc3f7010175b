/*
 * Extends the core node factory with phoenix node types. The constructor registers creator methods
 * keyed by message or target-info type, and the base class looks them up when it builds nodes.
 * Every multiple-target selection becomes a PhoenixMultipleTargetInfoNode. For single-target info,
 * the following infos are filtered before the base builds the node.
 */
using System.Linq;
using solnerex.core.match;
using solnerex.core.match.selection;
using solnerex.core.match.selection.messages;
using phoenix.match.messages;
using phoenix.selection.node;

namespace phoenix.match.selection.node
{
	internal class SelectionNodeFactory : solnerex.core.match.selection.SelectionNodeFactory
	{
		public SelectionNodeFactory()
		{
			// Add phoenix versions of the factory functions here
			SelectionMap.Add(typeof(RuneCustomChoiceRequired), createRuneCustomChoice);
			// Each key type matches the cast in its creator method below. Those casts hold only as
			// long as keys and methods stay paired.
			SelectionMap.Add(typeof(PhoenixSideboardSelectionRequired), createSideboardChoice);
			InfoMap.Add(typeof(RuneCustomChoiceTargetInformation), createRuneCustomChoiceInfo);
			InfoMap.Add(typeof(TopBottomCustomChoiceTargetInformation), createTopBottomCustomChoiceInfo);
			InfoMap.Add(typeof(TerminalEntityListTargetInformation), createTerminalEntityListInfo);
		}

		private RuneCustomChoiceNode createRuneCustomChoice(SelectionMessage message)
		{
			return new RuneCustomChoiceNode((RuneCustomChoiceRequired) message, this);
		}

		private PhoenixSideboardSelectionNode createSideboardChoice(SelectionMessage message)
		{
			return new PhoenixSideboardSelectionNode((PhoenixSideboardSelectionRequired) message, this);
		}

		private RuneCustomChoiceTargetInfoNode createRuneCustomChoiceInfo(TargetInformation info, bool mayCancel,
			ISelectionRoot root, ISelectionNode parent, System.Collections.Generic.IEnumerable<TargetInformation> subsequent)
		{
			return new RuneCustomChoiceTargetInfoNode(this, (RuneCustomChoiceTargetInformation) info, mayCancel, root, parent, subsequent);
		}

		private TopBottomCustomChoiceTargetInfoNode createTopBottomCustomChoiceInfo(TargetInformation info, bool mayCancel,
			ISelectionRoot root, ISelectionNode parent, System.Collections.Generic.IEnumerable<TargetInformation> subsequent)
		{
			return new TopBottomCustomChoiceTargetInfoNode(this, (TopBottomCustomChoiceTargetInformation) info,
				mayCancel, root, parent, subsequent);
		}

		private TerminalEntityListTargetNode createTerminalEntityListInfo(TargetInformation info, bool mayCancel,
			ISelectionRoot root, ISelectionNode parent, System.Collections.Generic.IEnumerable<TargetInformation> subsequent)
		{
			return new TerminalEntityListTargetNode(this, (TerminalEntityListTargetInformation) info, mayCancel, root,
				parent, subsequent);
		}
		// End of factory methods.

		/// <inheritdoc />
		public override MultipleTargetInformationNode GetSelection(MultipleTargetInformation info, EntityID source,
			ISelectionRoot root, ISelectionNode parent)
		{
			// Overrides the base result for every multiple-target selection, so phase-driven
			// attack and defend handling applies to all of them.
			return new PhoenixMultipleTargetInfoNode(this, root, parent, info, source);
		}

		/// <inheritdoc />
		public override TargetInfoNode GetSelection(TargetInformation info, bool mayCancel, ISelectionRoot root,
			ISelectionNode parent, System.Collections.Generic.IEnumerable<TargetInformation> subsequent)
		{
			// Where is lazy, so the base receives only infos whose Selected is true at the moment
			// it enumerates them. For example, if three infos follow and only the second is
			// selected, the base sees one item. If none are selected, it gets an empty sequence,
			// not null.
			subsequent = subsequent.Where(x => x.Selected);
			return base.GetSelection(info, mayCancel, root, parent, subsequent);
		}
	}
}
