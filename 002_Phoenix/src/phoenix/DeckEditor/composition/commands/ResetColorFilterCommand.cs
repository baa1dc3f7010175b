/*
 * Resets the color filter, the ColorFilterData case of ResetFilterCommand.
 */
using deckeditor.data;

namespace phoenix.DeckEditor.composition.commands
{
	public class ResetColorFilterCommand : ResetFilterCommand<ColorFilterData>
	{
	}
}
