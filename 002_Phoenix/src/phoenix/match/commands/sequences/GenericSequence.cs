/*
 * Runs a sequence's commands strictly in order. Each command is stepped in place as an enumerator,
 * and every value it yields is passed on before the next command begins. ToString returns the
 * sequence name.
 */
using System.Collections;
using System.Collections.Generic;
using phoenix.animation.commands;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;
using Command = solnerex.core.commands.Command;

namespace phoenix.match.commands.sequences
{
    public sealed class GenericSequence : ContextSequenceCommand
    {
        public GenericSequence(SequenceID id, string name, IList<Command> sequence) : base(id, name, sequence)
		{
		}

        protected override IEnumerator executeSequence()
        {
            for(var i = 0; i < sequence.Count; i++)
            {
                var sequenceCommand = sequence[i];
                var enumerator = sequenceCommand;
                while(enumerator.MoveNext())
                    yield return enumerator.Current;
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
