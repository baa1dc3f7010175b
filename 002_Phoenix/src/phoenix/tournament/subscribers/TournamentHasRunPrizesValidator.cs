/*
 * Lets a selectable be used only when the prize table has run prizes.
 */
using solnerex.core.ui;

namespace phoenix.tournament.subscribers
{
	public class TournamentHasRunPrizesValidator : Subscriber<TournamentPrizeTableData>, ISelectableValidator
	{
		public bool Validate()
		{
			return this.model.HaveRunPrizes;
		}
	}
}
