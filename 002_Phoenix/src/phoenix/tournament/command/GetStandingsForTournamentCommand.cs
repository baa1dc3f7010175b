/*
 * Requests a tournament's full standings and waits until an AsyncTournamentStandings message
 * arrives on the session. The reply is stored in TournamentStandings.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.asynctournament.commands;
using solnerex.core.commands;
using solnerex.core.session;
using solnerex.core.tournament;

namespace phoenix.tournament.command
{
	public class GetStandingsForTournamentCommand : Command
	{
		public AsyncTournamentStandings TournamentStandings;
		
		private bool standingsReceived;
		private const string messageToSendName = "GetAsyncTournamentStandings";
		private TournamentID tournamentID;
		
		public GetStandingsForTournamentCommand(TournamentID tournamentID)
		{
			this.tournamentID = tournamentID;
		}

		protected override IEnumerator execute()
		{
			SessionProvider session = Finder.FindOrThrow<SessionProvider>();
			// Registered before the request is written so the reply cannot arrive unheard; it is
			// never removed in this class.
			session.AddListener<AsyncTournamentStandings>(handleTournamentStandingsReceived);

			var toSend = new GetAsyncTournamentStandings(tournamentID);

			session.Write(toSend);

			// Yields every frame with no timeout; completion depends only on the handler firing.
			while (!standingsReceived)
			{
				yield return null;
			}
		}

		void handleTournamentStandingsReceived(AsyncTournamentStandings msg)
		{
			// Every AsyncTournamentStandings message received while subscribed overwrites this
			// field.
			TournamentStandings = msg;
			standingsReceived = true;
		}
	}
}
