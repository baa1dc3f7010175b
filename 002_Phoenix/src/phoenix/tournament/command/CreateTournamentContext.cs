/*
 * Creates the "TournamentContext" context object holding the tournament ID, then keeps it alive
 * while the player is in tournament-related scenes. After that it deletes the object. The command
 * runs until that cleanup, so it lives across several scene changes.
 */
using System.Collections;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.tournament;
using phoenix.command;
using phoenix.data.context;

namespace phoenix.tournament.command
{
	public class CreateTournamentContext : Command
	{
		public const string ContextName = "TournamentContext";
		private TournamentID tournamentID;

		public CreateTournamentContext(TournamentID tournamentID)
		{
			this.tournamentID = tournamentID;
		}

		protected override IEnumerator execute()
		{
			var tournamentContext = ContextObjectUtil.CreateContextObject(ContextName);
			// The context exists from the first frame of execute, before any waiting, so scenes
			// loaded next can read it.
			tournamentContext.Add(new TournamentContext(tournamentID));
			
            var activeScene = PhxScenesUtil.GetCurrentPhxScene();
            // First wait until the player has left Landing. Without this, the second loop could
            // end at once if the scene is briefly outside the listed set.
            while (activeScene == PhxScenes.Landing)
            {
			    yield return null;
                activeScene = PhxScenesUtil.GetCurrentPhxScene();
			}

            activeScene = PhxScenesUtil.GetCurrentPhxScene();
			// Keeps the context while any listed scene is active. Moving to any other scene ends
			// the wait.
			while (activeScene == PhxScenes.Tournaments ||				
                    activeScene == PhxScenes.GameDeckSelect ||
                    activeScene == PhxScenes.Playmat ||
                    activeScene == PhxScenes.Rewards ||
                    activeScene == PhxScenes.DeckBuilder ||
                    activeScene == PhxScenes.AvatarChoice ||
                    activeScene == PhxScenes.Landing ||
                    activeScene == PhxScenes.Curtain)
			{
				yield return null;
				activeScene = PhxScenesUtil.GetCurrentPhxScene();
			}

            // Removes the context once the player has left the tournament flow.
            ContextObjectUtil.CleanupContextObject(ContextName, true);
		}
	}
}
