using System.Collections;
using solnerex.core.match.selection;

namespace phoenix.match.data
{
	/// The dialog of a choice between fixed options (the top or the bottom of a deck), laid out in the dialog itself.
	public class CustomChoiceStaticSelectDialog : AnimatedDialogRenderer
	{
		public ICustomChoice Choice { get; private set; }

		public IEnumerator OpenDialog(ICustomChoice choice)
		{
			Choice = choice;
			yield return ShowDialog();
		}
	}
}
