using System.Collections;
using solnerex.core.match.selection;

/// The dialog of a rune (sigil) choice: its buttons (SigilCustomChoiceRenderer) answer the choice it shows.
public class SigilSelectDialog : AnimatedDialogRenderer
{
	public ICustomChoice Choice { get; private set; }

	public IEnumerator OpenDialog(ICustomChoice choice)
	{
		// Choice is set before the dialog shows, so its buttons can read it while it opens.
		Choice = choice;
		yield return ShowDialog();
	}
}
