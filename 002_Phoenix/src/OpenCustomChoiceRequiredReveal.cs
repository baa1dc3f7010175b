/*
 * Command that hands its custom choice to RevealDialogInstantiator.OpenCustomChoiceDialog and ends
 * on its first step, so the caller does not wait on the dialog.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.selection;

public class OpenCustomChoiceRequiredReveal : Command
{
    readonly ICustomChoice choice;

    public OpenCustomChoiceRequiredReveal(ICustomChoice choice)
    {
        this.choice = choice;
    }

    protected override IEnumerator execute()
    {
		var instantiator = Finder.FindOrThrow<RevealDialogInstantiator>();
		instantiator.OpenCustomChoiceDialog(this.choice);
		yield break;
	}
}
