/*
 * Supplies tooltip data for one league type. Each request builds a new DataComposition with a
 * LeagueStatusData from the provider's current constructed or draft tier, a LeagueModeData, and
 * clones of the league duration and rank reward configuration taken from the provider's league
 * dates.
 */
using phoenix.UI.tooltips;
using solnerex.core.ui.ugui;
using phoenix.data.league;
using UnityEngine;
using phoenix.util;
using phoenix.enums;
using phoenix.data;
using solnerex.core.ui.ugui.tooltips;
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.data.league.messages;
using phoenix.leaderboards.composition;

namespace phoenix.UI.tootips
{
    [RequireComponent(typeof(UGUITooltipReporter))]
    [RequireComponent(typeof(RectTransformBounds))]
    public class SeasonRewardTooltipSource : TooltipSource
    {
        /// <summary>
        /// SetRewardTooltipLeagueFromStatusData sets this at runtime. Any value other than
        /// Constructed uses the draft tier and info.
        /// </summary>
        public PhoenixLeagues LeagueType = PhoenixLeagues.Draft;
        LeagueProvider leagueProvider;

        void Start()
        {
            // getData depends on this lookup, so it needs Start to have run first.
            leagueProvider = Finder.FindOrThrow<LeagueProvider>();
        }

        protected override object getData()
        {
            var leagueTier =  LeagueType == PhoenixLeagues.Constructed ? leagueProvider.ConstructedLeague : leagueProvider.DraftLeague;
            var leagueInfo = LeagueType == PhoenixLeagues.Constructed ? leagueProvider.Constructed : leagueProvider.Draft;
            var data = new DataComposition(new LeagueStatusData(leagueTier, leagueInfo, LeagueType), new LeagueModeData(LeagueType), 
                leagueProvider.LeagueDates.GetOne<LeagueDurationData>().Clone(),
                leagueProvider.LeagueDates.GetOne<LeagueRankRewardConfigurationData>().Clone());
            return data;
        }

    }
}
