/*
 * Message command: the constructor marked MessageCommandConstructor takes an InfiniteLoopDetected
 * message, and execute logs an error naming that message's game ID, then ends without yielding.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.commands;

namespace phoenix.match.commands.message
{
    public class InfiniteLoopCommand : Command
    {
        private readonly InfiniteLoopDetected msg;

        [MessageCommandConstructor]
        public InfiniteLoopCommand(InfiniteLoopDetected msg)
        {
            this.msg = msg;
        }

        protected override IEnumerator execute()
        {
            UnityEngine.Debug.LogError(string.Format("Gameplay detected an infinite logic loop for game {0}.", msg.GameID));
            yield break;
        }

    }
}
