/*
 * Runs a sequence marked "PlayMana" command by command, fully stepping each enumerator and passing
 * on what it yields before starting the next; an empty sequence completes without yielding.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;

namespace phoenix.match.commands.sequences
{
	public sealed class PlayManaSequence : ContextSequenceCommand
	{
		[SequenceCommandConstructor("PlayMana")]
		public PlayManaSequence(SequenceID id, string name, IList<Command> commands) : base(id, name, commands) { }


		protected override IEnumerator executeSequence()
		{
			for (var i = 0; i < sequence.Count; ++i)
			{
				var sequenceCommand = sequence[i];
				// Yielding Current here makes any wait inside a command delay the commands after
				// it.
				while (sequenceCommand.MoveNext())
				{
					yield return sequenceCommand.Current;
				}
			}
		}
	}
}
