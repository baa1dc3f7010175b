/*
 * Requests the top standingsCount entries of a tournament's leaderboard and waits until the reply
 * arrives. execute subscribes, sends GetTopRankedStandings, and polls a flag each frame. The
 * handler unsubscribes itself, stores the reply in TournamentStandings and sets the flag.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.asynctournament.commands;
using solnerex.core.asynctournament.messages;
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.tournament;

namespace phoenix.tournament.command
{
	public class GetTopStandingsForTournamentCommand : Command
	{
		public AsyncTournamentLeaderboardTopRankedStandings TournamentStandings;

		private bool standingsReceived;
		private const string messageToSendName = "GetAsyncTournamentStandings";
		private TournamentID tournamentID;
        /// <summary>
        /// Passed straight to the request as the number of top entries; no range check is done
        /// here.
        /// </summary>
        private int standingsCount;
        private SessionProvider session;

        public GetTopStandingsForTournamentCommand(TournamentID tournamentID, int standingsCount)
        {
            this.tournamentID = tournamentID;
            this.standingsCount = standingsCount;
        }

		protected override IEnumerator execute()
		{
            session = Finder.FindOrThrow<SessionProvider>();
            // Subscribing before Write prevents losing a reply that comes back before the next
            // frame.
            session.AddListener<AsyncTournamentLeaderboardTopRankedStandings>(handleTournamentStandingsReceived);

            var toSend = new GetTopRankedStandings(tournamentID, standingsCount);

			session.Write(toSend);

			while (!standingsReceived)
			{
				// No timeout: the command stays running until the reply is handled.
				yield return null;
			}
		}

		void handleTournamentStandingsReceived(AsyncTournamentLeaderboardTopRankedStandings msg)
		{
            // Removing the listener on the first reply limits the result to one message per run.
            session.RemoveListener<AsyncTournamentLeaderboardTopRankedStandings>(handleTournamentStandingsReceived);
            
            TournamentStandings = msg;
            standingsReceived = true;
		}
	}
}
