/*
 * Lets a selectable be used only when the bound tournament prize table has leaderboard prizes.
 */
using solnerex.core.ui;

namespace phoenix.tournament.subscribers
{
	public class TournamentHasLeaderboardPrizesValidator : Subscriber<TournamentPrizeTableData>, ISelectableValidator
	{
		public bool Validate()
		{
			return this.model.HaveLeaderboardPrizes;
		}
	}
}
