/*
 * Writes one chosen field of the tournament run, such as max wins, max losses, max games or the
 * deck-switching rule, into a sibling Text each time the run data changes.
 */
using phoenix.tournament.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.tournament.subscribers
{
	[RequireComponent(typeof(Text))]
	public class TournamentRunInfoLabel : Subscriber<TournamentRunData>
	{
		public enum RunInfoType
		{
			MaxWins,
			MaxLosses,
			MaxGames,
			DeckSwitching,
			None
		}

		[SerializeField]
		private RunInfoType infoType = RunInfoType.None;

		protected override void modelChanged()
		{
			base.modelChanged();

			// Stays empty for None, for any value without a case, and for a MaxGames of -1.
			string infoText = string.Empty;

			switch (this.infoType)
			{
				case RunInfoType.MaxWins:
					infoText = this.model.MaxWins.ToString();
					break;

				case RunInfoType.MaxLosses:
					infoText = this.model.MaxLosses.ToString();
					break;

				case RunInfoType.MaxGames:
					// A value of -1 leaves the label blank instead of showing "-1".
					if (this.model.MaxGames != -1)
					{
						infoText = this.model.MaxGames.ToString();
					}
					break;

				case RunInfoType.DeckSwitching:
					// The deck-switching label is localized, while the counts above are shown as
					// plain numbers.
					infoText = this.model.AllowDeckSwitching ? L.LT("event.deckswitching.allowed.label") : L.LT("event.deckswitching.notallowed.label");
					break;
			}

			this.GetComponent<Text>().text = infoText;
		}
	}
}
