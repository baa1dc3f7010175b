/*
 * Resets the card type filter, the TypeFilterData case of ResetFilterCommand.
 */
using deckeditor.data;

namespace phoenix.DeckEditor.composition.commands
{
	public class ResetCardTypeFilterCommand : ResetFilterCommand<TypeFilterData>
	{
	}
}
