/*
 * Command that asks the RevealDialogInstantiator to open the dialog for a custom choice and
 * completes at once, without waiting for the dialog to open or close.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.selection;

public class OpenCustomChoiceRequired : Command
{
    private readonly ICustomChoice choice;
	
    public OpenCustomChoiceRequired(ICustomChoice choice) {
        this.choice = choice;
    }

    protected override IEnumerator execute()
    {
		var instantiator = Finder.FindOrThrow<RevealDialogInstantiator>();
		instantiator.OpenCustomChoiceDialog(choice);
		yield break;
	}
}
