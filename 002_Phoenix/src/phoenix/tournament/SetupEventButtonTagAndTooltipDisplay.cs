/*
 * Sets up the event mode button once at Start: a new-event tag and a tooltip chosen from the
 * active tournaments and the eventFeature switch. The tag shows only when the feature is open and
 * at least one active tournament the player has not joined is in state eligibleFull or
 * eligibleNoCoupon.
 */
using solnerex.core;
using solnerex.core.asynctournament;
using solnerex.core.switchboard;
using solnerex.core.ui.ugui.tooltips;
using UnityEngine;

namespace phoenix.tournament
{
    public class SetupEventButtonTagAndTooltipDisplay : MonoBehaviour
    {
        [SerializeField]
        private GameObject newTag;

        [SerializeField]
        private StringTooltipSource tooltipSource;

        private AsyncTournamentsProvider tournamentProvider;

        private const string eventFeatureSwitchboardName = "eventFeature";
        
        private void Start()
        {
            tournamentProvider = solnerex.core.Finder.FindOrThrow<AsyncTournamentsProvider>();

            bool eventAvailable = false;
            // Stops at the first such tournament; tournaments the player already participates in
            // never count as new.
            foreach (AsyncTournamentDefinition def in tournamentProvider.ActiveTournaments)
            {
                bool isParticipating = tournamentProvider.IsParticipating(def.ID);
                if (!isParticipating)
                {
                    States state = tournamentProvider.GetTournamentState(def.ID);
                    if (state == States.eligibleFull || state == States.eligibleNoCoupon)
                    {
                        eventAvailable = true;
                        break;
                    }
                }
            }

            bool eventOpen = eventsAreOpen();
            bool newToNotify = eventOpen && eventAvailable;
            newTag.SetActive(newToNotify);

            if (newToNotify)
            {
                tooltipSource.TooltipString = L.LT("tooltips.mode.event.newavailable");
            }
            else
            {
                // Without a new event, the tooltip is the plain event text when the feature is
                // open and any tournament is active, and the disabled text otherwise; for example
                // a closed switch with three active tournaments still shows the disabled text.
                bool haveActiveTournaments = eventOpen && tournamentProvider.ActiveTournaments.Count > 0;
                tooltipSource.TooltipString = haveActiveTournaments ? L.LT("tooltips.mode.event") : L.LT("tooltips.mode.event.disabled");
            }
        }

        private bool eventsAreOpen()
        {
            FeatureSwitchboard featureSwitchboard = Finder.FindOrThrow<FeatureSwitchboard>();
            return featureSwitchboard.GetStatus(eventFeatureSwitchboardName).Open;
        }
    }
}
