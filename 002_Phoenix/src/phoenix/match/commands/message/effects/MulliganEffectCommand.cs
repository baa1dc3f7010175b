/*
 * Command built from a MulliganEffect that copies whether the mulligan is skipped and which player
 * entity it applies to; running it yields break, so it ends at once with no effect.
 */
using solnerex.core.match;
using phoenix.match.messages.effects;
using System.Collections;
using System.Collections.Generic;

namespace phoenix.match.commands.message.effects
{
    public class MulliganEffectCommand : solnerex.core.commands.Command
    {
        /// <summary>
        /// Copied from the effect's SkipMulligan flag.
        /// </summary>
        public readonly bool Skip;
        public readonly EntityID PlayerEntityId;

        [solnerex.core.match.commands.MessageCommandConstructor]
        public MulliganEffectCommand(MulliganEffect effect)
        {
            this.Skip = effect.SkipMulligan;
            this.PlayerEntityId = effect.PlayerEntityId;
        }

        protected override IEnumerator execute()
        {
            yield break;
        }
    }
}
