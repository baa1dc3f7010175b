/*
 * Request finds the session, listens for run-count replies and sends the query. The reply for this
 * tournament stores Runs, sets Initialized and stops listening, so each Request takes one answer.
 */
using solnerex.core.asynctournament.commands;
using solnerex.core.asynctournament.messages;
using solnerex.core.session;
using solnerex.core.tournament;

namespace solnerex.core.asynctournament
{
    /// Loads how many runs the player has started in a tournament: Request() asks the server, Initialized once it answered.
    public class AsyncTournamentLoadNumberOfPlayerRuns
    {
        readonly TournamentID tournamentID;
        SessionProvider session;

        public AsyncTournamentLoadNumberOfPlayerRuns(TournamentID tournamentID)
        {
            this.tournamentID = tournamentID;
        }

        public bool Initialized { get; private set; }

        /// <summary>
        /// Stays 0 until Initialized is true.
        /// </summary>
        public int Runs { get; private set; }

        public void Request()
        {
            session = SessionProvider.Find();
            session.AddListener<AsyncTournamentNumberOfPlayerRuns>(received);
            session.Write(new GetAsyncTournamentNumberOfPlayerRuns(tournamentID));
        }

        void received(AsyncTournamentNumberOfPlayerRuns message)
        {
            // Replies naming another tournament are skipped, and the listener stays for the right
            // one.
            if (message.TournamentID != tournamentID) return;
            session.RemoveListener<AsyncTournamentNumberOfPlayerRuns>(received);
            Runs = message.Runs;
            Initialized = true;
        }
    }
}
