/*
 * Runs the draw sequence's children in order. After the IntroduceEntity command found anywhere in
 * the sequence completes, it plays that entity's draw sound once. When every child has finished,
 * it shuffles the children of player 2's hand.
 */
using System.Collections;
using System.Collections.Generic;
using solnerex.core.commands;
using solnerex.core.ids;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.data;
using solnerex.core.match.sequence;
using phoenix.match.commands.message.entities;
using phoenix.match.data;
using UnityEngine;

namespace phoenix.match.commands.sequences
{
    public sealed class DrawSequence : ContextSequenceCommand
    {
        [SequenceCommandConstructor("Draw")]
        public DrawSequence(SequenceID id, string name, IList<Command> commands)
            : base(id, name, commands) {}

        protected override IEnumerator executeSequence()
        {
            // since the DrawSequence has elaborate animations, play the sound as the effect arrives
            var hasPlayed = false;
            var matchData = solnerex.core.Finder.FindOrThrow<AnimationMatchData>();
            // When no IntroduceEntity exists in the sequence, no sound is played.
            var introduceEntity = PhoenixExtensions.FindCommandRecursive<IntroduceEntity>(Sequence);
            for (var i = 0; i < sequence.Count; i++)
            {
                var sequenceCommand = sequence[i];
                while (sequenceCommand.MoveNext())
                {
                    yield return sequenceCommand.Current;
                    // Checked after each yielded step, so the sound starts on the first step after
                    // introduction completes. hasPlayed is set before the lookup, so a missing
                    // entity or sound pack is not retried.
                    if (introduceEntity != null && introduceEntity.Completed && !hasPlayed)
                    {
                        hasPlayed = true;
                        EntityComponent player2Entity;
                        var matchEntities = matchData.Entities.All;
                        // TryGetValue leaves the variable null when the ID is absent.
                        matchEntities.TryGetValue(introduceEntity.EntityID, out player2Entity);
                        if (player2Entity != null)
                        {
                            var soundPack = player2Entity.Composition.TryGetOne<SoundPack>();
                            if (soundPack != null)
                            {
                                soundPack.PlayDrawSound();
                            }
                        }
                    }
                }
            }

            // Runs only after all children have finished.
            PhoenixExtensions.ShuffleChildren(matchData.Entities.Player2.Hand);
        }
    }
}
