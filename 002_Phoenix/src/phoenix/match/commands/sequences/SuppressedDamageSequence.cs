/*
 * Runs its child commands in order. Any child implementing ISuppressableCommand is marked
 * Suppressed before it starts; other children run unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.match.commands;

namespace phoenix.match.commands.sequences
{
    /// <summary>
    /// Commands that expose a flag a sequence can set to suppress them.
    /// </summary>
    public interface ISuppressableCommand {
        bool Suppressed { get; set; }
    }

    public sealed class SuppressedDamageSequence : ContextSequenceCommand
    {
        [SequenceCommandConstructor("SuppressDamageSequence")]
        public SuppressedDamageSequence(solnerex.core.match.sequence.SequenceID id, string name, IList<Command> commands)
            : base(id, name, commands) {}

        protected override IEnumerator executeSequence()
        {
            for(var i = 0; i < sequence.Count; i ++) {
                var sequenceCommand = sequence[i];

                var asSuppressable = sequenceCommand as ISuppressableCommand;
                if (asSuppressable != null) {
                    // Set before the first MoveNext, so the child's first step already sees it.
                    asSuppressable.Suppressed = true;
                }
                while(sequenceCommand.MoveNext()) {
                    yield return sequenceCommand.Current;
                }
            }
        }
    }
}
