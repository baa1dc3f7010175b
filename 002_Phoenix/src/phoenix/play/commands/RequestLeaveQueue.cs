/*
 * A command that cancels the current matchmaking request, but only when one exists and its status
 * is InQueue; otherwise it does nothing.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.ids;
using solnerex.core.matchmaking;
using solnerex.core.matchmaking.messages.outgoing;
using solnerex.core.session;
using System.Collections;
using System.Collections.Generic;

namespace phoenix.play.commands
{
    public class RequestLeaveQueue : Command
    {
        public RequestLeaveQueue()
        : base()
        {
        }

        protected override IEnumerator execute()
        {
            var matchmakingProvider = MatchmakingProvider.Find();
            if (matchmakingProvider.Current != null &&
                matchmakingProvider.Current.Status == Statuses.InQueue)
            {
                matchmakingProvider.CancelRequest();
            }

            // Yields no steps, so the command finishes on its first run.
            yield break;
        }
    }
}
