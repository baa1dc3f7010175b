/*
 * Sequence command that runs its child commands in order and, when any child is a
 * CreateEffectCommand, makes every ComeIntoPlay child use that effect's source. Each child is
 * driven as an enumerator with its yielded values passed through, so each child finishes before
 * the next one starts.
 */
using solnerex.core.commands;
using solnerex.core.match.sequence;
using System.Collections;
using System.Collections.Generic;
using phoenix.enums;
using solnerex.core.match.commands;
using solnerex.core.util;

using phoenix.match;
using solnerex.core.archetypes;
using phoenix.data;
using phoenix.match.commands.message;

namespace phoenix.match.commands.sequences
{
    public sealed class CreateArchetype : ContextSequenceCommand
    {
        [solnerex.core.match.commands.SequenceCommandConstructor("CreateArchetype")]
        public CreateArchetype(SequenceID id, string name, IList<Command> commands) : base(id, name, commands)
        {
        }

        protected override IEnumerator executeSequence()
        {
            // Look for a CreateEffectCommand and use the source, if present, for the comeintoplay
            CreateEffectCommand effectCreateCmd = null;
            // Only the first CreateEffectCommand is used, and any later ones are ignored.
            for (int i = 0; i < sequence.Count; i++)
            {
                effectCreateCmd = sequence[i] as CreateEffectCommand;
                if (effectCreateCmd != null)
                {
                    break;
                }
            }

            for (int i = 0; i < sequence.Count; i++)
            {
                if (effectCreateCmd != null)
                {
                    ComeIntoPlay comeIntoPlayCommand = sequence[i] as ComeIntoPlay;
                    if (comeIntoPlayCommand != null)
                    {
                        // The override is set just before the child runs, so it applies even to
                        // ComeIntoPlay commands that come before the effect command in the
                        // sequence.
                        comeIntoPlayCommand.SourceOverride = effectCreateCmd.Create.Source;
                    }
                }

                Command c = sequence[i];
                while (c.MoveNext())
                {
                    yield return c.Current;
                }
            }
        }
    }
}
