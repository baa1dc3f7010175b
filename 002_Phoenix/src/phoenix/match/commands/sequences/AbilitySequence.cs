/*
 * Runs an ability's commands side by side instead of one after another. executeSequence starts
 * every command through CommandUtil.Execute. It then waits a frame at a time until each command in
 * list order reports Completed. The sequence completes only when all of its commands have
 * completed.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;
using UnityEngine;

namespace phoenix.match.commands.sequences
{
    public sealed class AbilitySequence : ContextSequenceCommand
    {
		[SequenceCommandConstructor("AbilitySequence")]
        public AbilitySequence(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
        {
        }

		protected override IEnumerator executeSequence()
        {
            if(sequence.Count > 0)
            {
                for(var i = 0; i < sequence.Count; i++)
                    CommandUtil.Execute(sequence[i]);
                for(var i = 0; i < sequence.Count; i++)
                {
                    var sequenceCommand = sequence[i];
                    while(!sequenceCommand.Completed)
                    {
                        if(!sequenceCommand.Started)
                        {
                            // The loop re-reads Count, so a command appended after the start loop
                            // is reached here. Without starting it, the wait for Completed would
                            // never end.
                            Debug.LogErrorFormat("Command {0} was added to AbilitySequence after the fact. Starting!", sequenceCommand.GetType().Name);
                            CommandUtil.Execute(sequenceCommand);
                        }
                        yield return null;
                    }
                }
            }
        }
    }
}
