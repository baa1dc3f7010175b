/*
 * Built for the FatetwinSequence name, it plays its commands one at a time in list order. Each
 * command is stepped as an enumerator with every yielded value passed through, so one command
 * finishes before the next begins.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;
using UnityEngine;

namespace phoenix.match.commands.sequences.effects
{
	public sealed class FatetwinSequence : ContextSequenceCommand
	{
		[SequenceCommandConstructor("FatetwinSequence")]
		public FatetwinSequence(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
		{
		}

		protected override IEnumerator executeSequence()
		{
			for (int i = 0; i < sequence.Count; i++)
			{
				var sequenceCommand = sequence[i];
				var enumerator = sequenceCommand;
				while (enumerator.MoveNext())
					yield return enumerator.Current;
			}
		}
	}
}
