/*
 * Wraps a damage effect message in a command that finishes immediately, leaving Effect readable by
 * other code.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.match.commands;
using phoenix.enums;
using phoenix.match.messages.effects;

namespace phoenix.match.commands.message
{
    public class DamageEffectCommand : Command
    {
        public readonly DamageEffect Effect;

        [MessageCommandConstructor]
        public DamageEffectCommand(DamageEffect effect)
        {
            Effect = effect;
        }

        protected override IEnumerator execute()
        {
            yield break;
        }
    }
}
