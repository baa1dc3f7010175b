/*
 * Runs its child commands one after another. Before each child runs, it pushes SourceOverride into
 * that child if it is a MoveEntity, or into the Move of a PhoenixMoveSequence child. As a result,
 * the moves in the sequence use the overridden source.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.sequence;
using phoenix.match.commands.message.entities;

namespace phoenix.match.commands.sequences
{
    public sealed class ComeIntoPlay : ContextSequenceCommand
    {
        public EntityID SourceOverride { get; set; }

        [SequenceCommandConstructor("ComeIntoPlay")]
        public ComeIntoPlay(SequenceID id, string name, IList<Command> commands) : base(id, name, commands) {}

        protected override IEnumerator executeSequence()
        {
            // The override is assigned just before each child starts, so any value set before
            // execution applies; a PhoenixMoveSequence with a null Move is skipped.
            for(var i = 0; i < sequence.Count; i ++) {

                var set = sequence[i] as MoveEntity;
                if (set != null)
                {
                    set.SourceOverride = SourceOverride;
                } else {
                    var moveSequence = sequence[i] as PhoenixMoveSequence;
                    if (moveSequence != null && moveSequence.Move != null) {
                        moveSequence.Move.SourceOverride = SourceOverride;
                    }
                }

                var sequenceCommand = sequence[i];
                // Each child is driven inline, and its yielded values pass straight through.
                while (sequenceCommand.MoveNext())
                {
                    yield return sequenceCommand.Current;
                }
            }
        }
    }
}
