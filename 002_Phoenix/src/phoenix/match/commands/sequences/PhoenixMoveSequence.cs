/*
 * Runs a Move sequence: its commands play one after another, each enumerator drained fully before
 * the next starts. Move exposes the first MoveEntity among them, or null if there is none, so
 * callers can set its SourceOverride or SuppressAnimation before it runs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using phoenix.match.commands.message.entities;
using solnerex.core.commands;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;

namespace phoenix.match.commands.sequences
{
    /// The server's move of a card, with what goes with it: its commands in order; Move is the move itself.
    public sealed class PhoenixMoveSequence : ContextSequenceCommand
    {
        [SequenceCommandConstructor("Move")]
        public PhoenixMoveSequence(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
        {
            Move = sequence.OfType<MoveEntity>().FirstOrDefault();
        }

        public MoveEntity Move { get; private set; }

        protected override IEnumerator executeSequence()
        {
            for (var i = 0; i < sequence.Count; i++)
            {
                var sequenceCommand = sequence[i];
                // Each command's yields pass straight out, so the sequence ends only when its last
                // command does.
                while (sequenceCommand.MoveNext())
                {
                    yield return sequenceCommand.Current;
                }
            }
        }
    }
}
