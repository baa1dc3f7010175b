using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.matchmaking.messages.incoming;
using phoenix.data;

namespace phoenix.play.commands
{
    /// The server found the player a game: the current match takes it up from the message's options.
    public class MatchFoundCommand : Command
    {
        private readonly MatchFound message;

        private MatchFoundCommand(MatchFound message)
        {
            this.message = message;
        }

        /// <summary>
        /// This is the only way to build one; the message is kept and handed over when the command
        /// runs.
        /// </summary>
        public static MatchFoundCommand FromMessage(MatchFound message)
        {
            return new MatchFoundCommand(message);
        }

        protected override IEnumerator execute()
        {
            // Finishes in a single step, with no waiting on the match.
            Finder.FindOrThrow<CurrentMatch>().MatchFound(message);
            yield break;
        }
    }
}
