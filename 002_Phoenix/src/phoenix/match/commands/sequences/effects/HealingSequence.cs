/*
 * Built for both LifestealSequence and Heal sequences, it runs its commands in order and passes
 * its own Suppressed flag down to them.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;

namespace phoenix.match.commands.sequences.effects
{
	public sealed class HealingSequence : ContextSequenceCommand, ISuppressableCommand
	{
		[SequenceCommandConstructor("LifestealSequence")]
		[SequenceCommandConstructor("Heal")]
		public HealingSequence(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
		{

		}

		public bool Suppressed { get; set; }

		protected override IEnumerator executeSequence()
		{
			for (int i = 0; i < sequence.Count; i++)
			{
				var sequenceCommand = sequence[i];

				var asSuppressable = sequenceCommand as ISuppressableCommand;
				if (asSuppressable != null)
				{
					// Copied just before each suppressable child runs, so a change to Suppressed
					// mid-sequence affects only the children not yet started.
					asSuppressable.Suppressed = Suppressed;
				}

				var enumerator = sequenceCommand;
				while (enumerator.MoveNext())
					yield return enumerator.Current;
			}
		}
	}
}
