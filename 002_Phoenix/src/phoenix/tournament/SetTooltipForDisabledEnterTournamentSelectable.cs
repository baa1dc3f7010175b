/*
 * Keeps the tooltip of a tournament-entry selectable explaining why it is disabled. Each frame,
 * once a model is set, update compares the selectable's interactable flag, the provider's
 * tournament state and the affordability validator's result with cached copies and rebuilds the
 * tooltip only when one changed; a model change rebuilds it directly. getTooltipText reads the
 * sibling validator components, any of which may be absent, to pick one message.
 */
using solnerex.core.asynctournament;
using solnerex.core.ui.ugui.tooltips;
using phoenix.tournament.data;
using phoenix.tournament.subscribers;
using UnityEngine.UI;

namespace phoenix.tournament
{
    public class SetTooltipForDisabledEnterTournamentSelectable : Subscriber<TournamentIDData>
    {
        /// <summary>
        /// Optional sibling components fetched in start; a null validator is simply skipped when
        /// choosing a message.
        /// </summary>
        private TournamentAvailableValidator tournamentAvailableValidator;
        private AffordableTournamentValidator affordableValidator;
        private TournamentHaveGamesRemainingValidator gamesRemainingValidator;
        private Selectable selectable;
        private StringTooltipSource tooltip;
        private States cachedTournamentState;
        private bool cachedSelectableStatus;
        private AsyncTournamentsProvider tournamentProvider;
        /// <summary>
        /// Reset each frame; true when any tracked value differed from its cache this frame.
        /// </summary>
        private bool updateTooltip;
        private bool cachedAffordableState;
        
        private const string unavailableTooltip = "tournament.error.not_available";
        private const string unaffordableTooltip = "tournament.error.insufficient_funds";
        private const string noGamesRemainingTooltip = "tournament.error.max_runs";

        protected override void start()
        {
            base.start();
            tournamentProvider = solnerex.core.Finder.FindOrThrow<AsyncTournamentsProvider>();
            affordableValidator = GetComponent<AffordableTournamentValidator>();
            gamesRemainingValidator = GetComponent<TournamentHaveGamesRemainingValidator>();
            tournamentAvailableValidator = GetComponent<TournamentAvailableValidator>();
            selectable = GetComponent<Selectable>();
            tooltip = GetComponent<StringTooltipSource>();
        }

        protected override void update()
        {
            base.update();
            if (model != null)
            {
                updateTooltip = false;
                // Tournament state only serves as a change trigger here; getTooltipText does not
                // read it, but a change still makes the validators be read again.
                States currentTournamentState = tournamentProvider.GetTournamentState(model.ID);
                if (cachedSelectableStatus != selectable.interactable)
                {
                    cachedSelectableStatus = selectable.interactable;
                    updateTooltip = true;
                }
                if (cachedTournamentState != currentTournamentState)
                {
                    cachedTournamentState = currentTournamentState;
                    updateTooltip = true;
                }

                // Affordability is polled because a wallet change can flip it without altering
                // interactable or tournament state.
                if (affordableValidator != null
                    && cachedAffordableState != affordableValidator.Validate())
                {
                    cachedAffordableState = affordableValidator.Validate();
                    updateTooltip = true;
                }

                if (updateTooltip)
                {
                    setTooltipFromTournamentStatus();
                }
            }
        }

        protected override void modelChanged()
        {
            base.modelChanged();
            setTooltipFromTournamentStatus();
        }

        private void setTooltipFromTournamentStatus()
        {
            tooltip.TooltipString = getTooltipText();
        }

        /// <summary>
        /// Returns empty while the control is interactable. Otherwise the first failing check wins
        /// in the order available, games remaining, affordable: for example an unavailable
        /// tournament the player also cannot afford shows only unavailableTooltip. If no present
        /// validator fails, the tooltip is empty too.
        /// </summary>
        private string getTooltipText()
        {
            string tooltipText = string.Empty;
            if (!selectable.interactable)
            {
                if (tournamentAvailableValidator != null
                    && !tournamentAvailableValidator.Validate())
                {
                    tooltipText = unavailableTooltip;
                }
                else if (gamesRemainingValidator != null
                    && !gamesRemainingValidator.Validate())
                {
                    tooltipText = noGamesRemainingTooltip;
                }
                else if (affordableValidator != null
                    && !affordableValidator.Validate())
                {
                    tooltipText = unaffordableTooltip;
                }
            }
            return tooltipText;
        }
    }
}
