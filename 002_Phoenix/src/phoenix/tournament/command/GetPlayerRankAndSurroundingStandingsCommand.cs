/*
 * Asks the server for the player's leaderboard rank plus the given number of standings above and
 * below it. execute subscribes to the reply type, writes the request, and yields each frame until
 * the handler stores the reply and sets the received flag. The handler unsubscribes itself, so it
 * handles one reply per run.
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
	public class GetPlayerRankAndSurroundingStandingsCommand : Command
	{
		/// <summary>
		/// Null until the reply arrives; valid once the command has completed.
		/// </summary>
		public AsyncTournamentLeaderboardPlayerRankAndSurroundingStandings TournamentStandings;
		
		private bool standingsReceived;
		private const string messageToSendName = "GetAsyncTournamentStandings";
		private TournamentID tournamentID;
        private int above;
        private int below;
        /// <summary>
        /// Kept as a field so the handler can unsubscribe from the same provider it subscribed to.
        /// </summary>
        private SessionProvider session;

        public GetPlayerRankAndSurroundingStandingsCommand(TournamentID tournamentID, int above, int below)
        {
            this.tournamentID = tournamentID;
            this.above = above;
            this.below = below;
        }

		protected override IEnumerator execute()
		{
            session = Finder.FindOrThrow<SessionProvider>();
            // Subscribing before Write ensures a fast reply is not missed.
            session.AddListener<AsyncTournamentLeaderboardPlayerRankAndSurroundingStandings>(handleTournamentStandingsReceived);

            var toSend = new GetPlayerRankAndSurroundingStandings(tournamentID, above, below);

            session.Write(toSend);

			// There is no timeout, so without a reply this command never completes.
			while (!standingsReceived)
			{
				yield return null;
			}
		}

		void handleTournamentStandingsReceived(AsyncTournamentLeaderboardPlayerRankAndSurroundingStandings msg)
		{
            // Unsubscribing first means a later message of this type does not overwrite the result
            // or call back a finished command.
            session.RemoveListener<AsyncTournamentLeaderboardPlayerRankAndSurroundingStandings>(handleTournamentStandingsReceived);
            
            TournamentStandings = msg;
            standingsReceived = true;
		}
	}
}
