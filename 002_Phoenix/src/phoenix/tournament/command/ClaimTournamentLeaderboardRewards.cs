/*
 * Claims leaderboard rewards for a tournament by sending a ClaimAsyncTournamentLeaderboardReward
 * keyed by TournamentID. All sending and error handling is inherited from ClaimTournamentRewards.
 */
using solnerex.core.asynctournament.commands;
using solnerex.core.tournament;

namespace phoenix.tournament.command
{
	public class ClaimTournamentLeaderboardRewards : ClaimTournamentRewards<ClaimAsyncTournamentLeaderboardReward, AsyncTournamentLeaderboardRewards, ClaimAsyncTournamentRewardError>
	{
	    private readonly TournamentID tournamentID;

	    public ClaimTournamentLeaderboardRewards(TournamentID tournamentID)
	    {
	        this.tournamentID = tournamentID;
	    }

	    /// <summary>
	    /// Called once, inside the base execute, to build the message sent to the session.
	    /// </summary>
	    protected override ClaimAsyncTournamentLeaderboardReward getClaimRequest()
	    {
	        return new ClaimAsyncTournamentLeaderboardReward(tournamentID);
	    }
    }
}
