/*
 * Hides this GameObject when the player's effective league is in a list supplied by a subclass.
 * One subclass hides for Master, the other for Master and InPlacement.
 */
using UnityEngine;
using phoenix.data.league;
using solnerex.core;

namespace phoenix.profile.renderer
{
    public abstract class HideForPlayerInLeagues : Subscriber<LeagueStatusData>
    {
        protected abstract phoenix.enums.League[] getLeaguesToHideFor();

        protected override void modelChanged()
        {
            // Lets the base class react to the change first, before visibility is decided.
            base.modelChanged();
            bool show = true;
            var league = model.Tier.League;
            // A Draft player in the draft master league counts as Unranked here. Since neither
            // subclass lists Unranked, such a player is never hidden by them, even if their tier
            // league is Master.
            if (model.League == PhoenixLeagues.Draft && Finder.FindOrThrow<LeagueProvider>().InDraftMasterLeague)
            {
                league = phoenix.enums.League.Unranked;
            }
            var leagues = getLeaguesToHideFor();
            foreach (var hiddenLeague in leagues)
            {
                if (hiddenLeague == league)
                {
                    show = false;
                    break;
                }
            }
            gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Hides only for Master.
    /// </summary>
    class HideForMasterLeague : HideForPlayerInLeagues
    {
        protected override enums.League[] getLeaguesToHideFor()
        {
            return new enums.League[] { phoenix.enums.League.Master };
        }
    }

    /// <summary>
    /// Hides for Master and also while placement is still in progress.
    /// </summary>
    class HideForMasterOrPlacementLeague : HideForPlayerInLeagues
    {
        protected override enums.League[] getLeaguesToHideFor()
        {
            return new enums.League[] { phoenix.enums.League.Master, phoenix.enums.League.InPlacement };
        }
    }
}
