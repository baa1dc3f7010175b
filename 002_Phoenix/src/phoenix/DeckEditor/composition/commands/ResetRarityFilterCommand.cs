/*
 * Resets the rarity filter, the RarityFilterData case of ResetFilterCommand.
 */
using deckeditor.data;

namespace phoenix.DeckEditor.composition.commands
{
	class ResetRarityFilterCommand : ResetFilterCommand<RarityFilterData>
	{
	}
}
