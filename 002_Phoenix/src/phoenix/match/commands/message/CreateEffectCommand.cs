using System.Collections;
using solnerex.core.commands;
using solnerex.core.match.commands;
using phoenix.match.messages.effects;

namespace phoenix.match.commands.message
{
    /// A card was created by another: nothing to show by itself; the sequence that holds it (CreateArchetype) has the
    /// created card come into play from its source.
    public class CreateEffectCommand : Command
    {
        /// <summary>
        /// Public so the sequence holding this command can read the created card's data; running it
        /// changes nothing.
        /// </summary>
        public readonly CreateEffect Create;

        [MessageCommandConstructor]
        public CreateEffectCommand(CreateEffect create)
        {
            Create = create;
        }

        protected override IEnumerator execute()
        {
            yield break;
        }
    }
}
