/*
 * Resets the cost filter, the CostFilterData case of ResetFilterCommand.
 */
using deckeditor.data;

namespace phoenix.DeckEditor.composition.commands
{
	public class ResetCostFilterCommand : ResetFilterCommand<CostFilterData>
	{
	}
}
