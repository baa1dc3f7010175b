/*
 * Consumes WarcryEffect messages without acting on them. The constructor discards the message,
 * including its Amount. execute completes immediately, so a warcry produces no client-side work
 * through this command.
 */
using System.Collections;
using phoenix.animation.commands;
using phoenix.match.messages.effects;
using UnityEngine;
using solnerex.core.animation;
using solnerex.core.commands;
using solnerex.core.match.commands;
using phoenix.data;
using phoenix.match.data;
using Command = solnerex.core.commands.Command;

namespace phoenix.match.commands.message.effects
{
    public class WarcryEffectCommand : Command
    {
        [MessageCommandConstructor]
        public WarcryEffectCommand(WarcryEffect message)
        {
        }

        protected override IEnumerator execute()
        {
            yield break;
        }
    }
}
