/*
 * Command built from an AIInfoMessage that only copies the message text; running it does nothing
 * and ends at once.
 */
using phoenix.match.messages.effects;
using System.Collections;
using System.Collections.Generic;

namespace phoenix.match.commands.message.effects
{
    public class AIInfoMessageCommand : solnerex.core.commands.Command
    {
        /// <summary>
        /// Set once in the constructor and read-only afterward.
        /// </summary>
        public readonly string Message;

        [solnerex.core.match.commands.MessageCommandConstructor]
        public AIInfoMessageCommand (AIInfoMessage message)
        {
            this.Message = message.Message;
        }
        

        protected override IEnumerator execute()
        {
            yield break;
        }
    }
}
