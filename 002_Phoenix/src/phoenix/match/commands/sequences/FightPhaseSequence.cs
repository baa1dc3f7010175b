/*
 * Runs a fight phase. It turns on the phase button's combat text, then goes through the children
 * in order. Each fight sequence is started on the executor, and the loop waits only while it is
 * blocking. Other commands are stepped inline. When the children are done, it waits for every
 * started fight to complete and then turns the combat text off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;

namespace phoenix.match.commands.sequences
{
	public sealed class FightPhaseSequence : ContextSequenceCommand
	{
		[SequenceCommandConstructor("FightPhase")]
		public FightPhaseSequence(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
		{
		}

		protected override IEnumerator executeSequence()
		{
			PhaseButton phase = PlaymatUIController.Find().PhaseButton;
			phase.CombatTextOverride = true;
			CommandExecutor commandExecutor = Finder.FindOrThrow<CommandExecutor>();
			List<Command> fights = new List<Command>();
			int index;
			for (index = 0; index < sequence.Count; index++)
			{
				FightSequence fight = sequence[index] as FightSequence;
				if (fight != null)
				{
					fights.Add(fight);
					commandExecutor.Execute(fight);
					// A fight stops blocking once its attack damage has landed (unless the
					// attacker is multiblocked), so the next child can begin while that fight's
					// move-out animation is still playing.
					while (fight.Blocking)
					{
						yield return null;
					}
				}
				else
				{
					Command sequenceCommand = sequence[index];
					while(sequenceCommand.MoveNext())
					{
						yield return sequenceCommand.Current;
					}
				}
			}

			index = 0;
			// The fights were only partly awaited above, so the combat text stays on until each
			// one reports Completed.
			while (index < fights.Count)
			{
				Command fight = fights[index];
				while (!fight.Completed)
				{
					yield return null;
				}
				index++;
			}

			phase.CombatTextOverride = false;
		}
	}
}
