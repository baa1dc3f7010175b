using solnerex.core;
using solnerex.core.account;

using phoenix.tournament.data;

using UnityEngine;

namespace phoenix.tournament.subscribers
{
	/// <summary>
	/// Determines whether to display certain items based on if the account ID
	/// is the same as that of the logged in player.
	/// </summary>
	internal class SetActiveFromAccountIDData : Subscriber<TournamentLeaderboardAccountIDData>
	{
		private AccountProvider accountProvider;

        [SerializeField]
        private UnityEventBool onAccountIDMatch = new UnityEventBool();

		protected override void start()
		{
			base.start();
			accountProvider = Finder.FindOrThrow<AccountProvider>();
		}

		protected override void modelChanged()
		{
			base.modelChanged();
            // Passes true when the leaderboard entry belongs to the logged-in account and false
            // otherwise. Runs on every model change.
            onAccountIDMatch.Invoke(model.AccountID == accountProvider.Account.AccountID);
        }
	}
}
