/*
 * Keeps a win count per account and notifies subscribers after each batch of winners.
 */
using System.Collections.Generic;
using solnerex.core.account;
using solnerex.core.data.composition;

namespace phoenix.data {
	internal class WinLossData:VersionedDataComponent {
		private readonly Dictionary<AccountID, int> winnerMap = new Dictionary<AccountID, int>();

		public ReadOnlyDictionary<AccountID, int> WinnerMap {
			get { return new ReadOnlyDictionary<AccountID, int>(this.winnerMap); }
		}

		public void UpdateWinners(IEnumerable<AccountID> winnerList) {
			foreach (AccountID winner in winnerList) {
				if (!this.winnerMap.ContainsKey(winner)) {
					this.winnerMap.Add(winner, 0);
				}
				// An account listed twice in one call gets two wins. The data is marked dirty even
				// when the list is empty.
				this.winnerMap[winner]++;
			}
			this.markDirty();
		}
	}
}
