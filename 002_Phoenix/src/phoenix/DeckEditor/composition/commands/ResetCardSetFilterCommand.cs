/*
 * Resets the card set filter, the SetFilterData case of ResetFilterCommand.
 */
using deckeditor.data;
using phoenix.CardView;
using UnityEngine.SceneManagement;

namespace phoenix.DeckEditor.composition.commands
{
	public class ResetCardSetFilterCommand : ResetFilterCommand<SetFilterData>
	{
	}
}
