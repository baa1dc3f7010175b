/*
 * Tells a selectable whether its pager may be used, checking one direction chosen by isIncrement
 * (true means right).
 */
using solnerex.core.ui;
using UnityEngine;

namespace phoenix.tournament
{
    class TournamentBuyinCanPageValidator : MonoBehaviour, ISelectableValidator
    {
        [SerializeField]
        private bool isIncrement = false;

        [SerializeField]
        private UpdateTournamentBuyInDataFromSelected handleDisplayedTournamentData;

        public bool Validate()
        {
            // Lets the pagers in the TournamentBuyInCanPagePrompt know if they can page or not
            if (isIncrement)
            {
                // Returns false whenever a page change is in progress, whichever direction is
                // being checked.
                return handleDisplayedTournamentData.CanPageRight() && !handleDisplayedTournamentData.IsPaging();
            }
            else
            {
                return handleDisplayedTournamentData.CanPageLeft() && !handleDisplayedTournamentData.IsPaging();
            }
        }
    }
}
