/*
 * Whenever its LeagueStatusData model changes, copies the model's league type to the sibling
 * SeasonRewardTooltipSource so that later tooltip data is built for that league.
 */
using UnityEngine;
using solnerex.core.ui.ugui.tooltips;
using phoenix.data.league;
using solnerex.core.data.providers;

namespace phoenix.UI.tootips
{
    [RequireComponent(typeof(SeasonRewardTooltipSource))]
    public class SetRewardTooltipLeagueFromStatusData : Subscriber<LeagueStatusData>
    {
        protected override void modelChanged()
        {
            GetComponent<SeasonRewardTooltipSource>().LeagueType = model.League;
        }
    }
}
