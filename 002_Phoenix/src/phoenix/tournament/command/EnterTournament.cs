/*
 * Opens a tournament: it makes sure a tournament context exists, then goes to the Tournaments
 * scene or back to Landing. The choice depends on the tournament's state from
 * AsyncTournamentsProvider.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.commands;
using solnerex.core.tournament;
using phoenix.command;
using phoenix.UI.globalNav;
using phoenix.events.data;

namespace phoenix.tournament.command
{
	public class EnterTournament : Command
	{
		private readonly TournamentID tournamentID;

		public EnterTournament(TournamentID tournamentID)
		{
			this.tournamentID = tournamentID;
		}

	    protected override IEnumerator execute()
	    {
	        // This literal must equal CreateTournamentContext.ContextName. An existing context is
	        // reused, even if it holds a different tournament ID.
	        if (!ContextObjectUtil.HasContextObject("TournamentContext"))
	        {
	            // Not yielded: that command waits through scene changes, so it runs on its own
	            // instead of blocking this one.
	            CommandUtil.Execute(new CreateTournamentContext(tournamentID));
	        }

	        var asyncTournamentsProvider = Finder.FindOrThrow<AsyncTournamentsProvider>();
	        var tournamentState = asyncTournamentsProvider.GetTournamentState(tournamentID);

            // Only a Cancelled state sends the player to Landing; every other state opens the
            // Tournaments scene.
            if (tournamentState == States.Cancelled)
            {
                yield return CommandUtil.Execute(new GoToLanding());
            }
            else
            {
                yield return CommandUtil.Execute(new SceneTransition(PhxScenes.Tournaments, string.Empty, string.Empty));
            }
        }
	}
}
