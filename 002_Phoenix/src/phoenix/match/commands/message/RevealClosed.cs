/*
 * Message command that closes any open reveal dialog through RevealDialogInstantiator and finishes
 * immediately; it makes no use of the incoming message.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.commands;

namespace phoenix.match.commands.message
{
	public class RevealClosed : Command
    {
    	[MessageCommandConstructor]
    	public RevealClosed (global::RevealClosed message)
    	{
    	}

        protected override IEnumerator execute()
        {
			var instantiator = Finder.FindOrThrow<RevealDialogInstantiator>();
			instantiator.CloseDialog();
            yield break;
        }
	}
}
