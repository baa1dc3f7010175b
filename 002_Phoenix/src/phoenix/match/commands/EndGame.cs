using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.match;
using solnerex.core.match.commands;
using solnerex.core.match.messages;
using phoenix.data;

namespace phoenix.match.commands
{
    /// Ends the match for the player: once a played game's end (GameEnded) is animated, or when the server stops the
    /// observation of the game the player was watching.
    public class EndGame : Command
    {
        private readonly GameID gameID;

        /// <summary>
        /// Only the GameEnded constructor carries MessageCommandConstructor. The StoppedObserving
        /// one must be called explicitly.
        /// </summary>
        [MessageCommandConstructor]
        public EndGame(GameEnded message)
        {
            gameID = message.GameID;
        }

        public EndGame(StoppedObserving message)
        {
            gameID = message.GameID;
        }

        /// <summary>
        /// Hands the game ID to CurrentMatch and finishes in one step.
        /// </summary>
        protected override IEnumerator execute()
        {
            Finder.FindOrThrow<CurrentMatch>().MatchAnimationEnded(gameID);
            yield break;
        }
    }
}
