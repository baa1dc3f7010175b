/*
 * Enables a selectable only when the bound tournament run has run prizes or leaderboard rewards
 * waiting to be claimed.
 */
using solnerex.core.ui;
using phoenix.tournament.data;

namespace phoenix.tournament.subscribers
{
	public class TournamentRewardsToClaimValidator : Subscriber<TournamentRunData>, ISelectableValidator
	{
		/// <summary>
		/// Recomputed on each model change. Validate returns this cached value, which is false
		/// until the first change.
		/// </summary>
		private bool haveRewardsToClaim;

		protected override void modelChanged()
		{
			base.modelChanged();

			// Both data components must be present in the run's composition. The leaderboard check
			// is skipped when run prizes are already available.
			this.haveRewardsToClaim = this.model.Composition.GetOne<TournamentProgressData>().RunPrizesAvailable ||
				this.model.Composition.GetOne<TournamentLeaderboardData>().HaveLeaderboardRewardsAvailable;
		}

		public bool Validate()
		{
			return this.haveRewardsToClaim;
		}
	}
}
