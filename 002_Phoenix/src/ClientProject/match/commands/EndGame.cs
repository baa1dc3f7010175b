using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match.messages;
using phoenix.data;

namespace phoenix.match.commands
{
    /// Ends the game the player was observing when the server stops the observation: the match is over for them.
    public class EndGame : Command
    {
        private readonly StoppedObserving message;

        public EndGame(StoppedObserving message)
        {
            this.message = message;
        }

        protected override IEnumerator execute()
        {
            Finder.FindOrThrow<CurrentMatch>().MatchAnimationEnded(message.GameID);
            yield break;
        }
    }
}
