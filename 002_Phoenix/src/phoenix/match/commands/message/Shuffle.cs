/*
 * Handles Shuffled messages as a no-op: the message is ignored and execute finishes immediately.
 */
using System.Collections;
using phoenix.match.messages;
using solnerex.core.commands;
using solnerex.core.match.commands;
using Command = solnerex.core.commands.Command;

namespace phoenix.match.commands.message
{
    public sealed class Shuffle : Command
    {
		[MessageCommandConstructor]
		public Shuffle(Shuffled msg)
		{}
		protected override IEnumerator execute()
		{
			yield break;
		}
	}
}
