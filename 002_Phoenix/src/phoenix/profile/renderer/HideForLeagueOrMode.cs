/*
 * Shows or hides this GameObject from a LeagueStatusData. It is hidden when the model's mode is in
 * modesToHideFor. Otherwise it is hidden when the effective league is in leaguesToHideFor.
 */
using UnityEngine;
using phoenix.data.league;
using solnerex.core;

namespace phoenix.profile.renderer
{
    public class HideForLeagueOrMode : Subscriber<LeagueStatusData>
    {
        [SerializeField]
        private enums.League[] leaguesToHideFor = null;

        [SerializeField]
        PhoenixLeagues[] modesToHideFor = null;

        protected override void modelChanged()
        {
            bool show = true;
            foreach(var mode in modesToHideFor)
            {
                if(model.League == mode)
                {
                    show = false;
                    break;
                }
            }
            // The league check runs only when no mode match has already hidden the object.
            if (show) {
                var league = model.Tier.League;
                // A Draft player in the draft master league is matched as Unranked. Listing
                // Unranked in leaguesToHideFor therefore hides the object for them, while their
                // real tier league is ignored.
                if(model.League == PhoenixLeagues.Draft && Finder.FindOrThrow<LeagueProvider>().InDraftMasterLeague)
                {
                    league = enums.League.Unranked;
                }
                foreach (var hiddenLeague in leaguesToHideFor)
                {
                    if (hiddenLeague == league)
                    {
                        show = false;
                        break;
                    }
                }
            }
            gameObject.SetActive(show);
        }
    }
}
