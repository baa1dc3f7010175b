/*
 * Claims rewards for one tournament run by sending a ClaimAsyncTournamentReward keyed by
 * TournamentEntryID, not TournamentID. The request and its result handling come from
 * ClaimTournamentRewards.
 */
using solnerex.core.asynctournament.commands;
using solnerex.core.tournament;

namespace phoenix.tournament.command
{
	public class ClaimTournamentRunRewards : ClaimTournamentRewards<ClaimAsyncTournamentReward, AsyncTournamentRewards, ClaimAsyncTournamentRewardError>
	{
		private readonly TournamentEntryID tournamentEntryID;

		public ClaimTournamentRunRewards(TournamentEntryID tournamentEntryID)
		{
			this.tournamentEntryID = tournamentEntryID;
		}

        protected override ClaimAsyncTournamentReward getClaimRequest()
		{
			return new ClaimAsyncTournamentReward(tournamentEntryID);
		}
	}
}
