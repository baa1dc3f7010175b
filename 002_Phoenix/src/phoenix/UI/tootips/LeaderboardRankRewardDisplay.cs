/*
 * Fills a reward tooltip for the single league set in the inspector. It picks Constructed or Draft
 * mode from the leaderboard scene's tab name and reads that league's reward configuration from the
 * LeagueProvider. It then pushes one DataComposition into rootProvider, made of the rewards, a
 * league status built for the displayed league, and the mode. The header is localized with the
 * league's lower-cased name.
 */
using solnerex.core;
using solnerex.core.data.composition;
using phoenix.data.league;
using phoenix.data.league.messages;
using phoenix.enums;
using phoenix.leaderboards.composition;
using phoenix.leaderboards.messages.outgoing;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.UI.tootips
{
    public class LeaderboardRankRewardDisplay : VersionedSubscriber<LeaderboardSceneData>
    {
        [SerializeField]
        private SubscriptionProvider rootProvider = null;
        
        [SerializeField]
        private Text rewardHeader = null;

        [SerializeField]
        private League leagueToDisplay = League.Bronze;

        private const string constructedTabName = "Constructed";

        protected override void onEnable()
        {
            // Refreshes only when a model is already present, because updateDisplay reads
            // model.Tab and would fail on null.
            if (model != null)
            {
                updateDisplay();
            }
        }

        protected override void dirtyUpdate()
        {
            updateDisplay();
        }

        private void updateDisplay()
        {
            // Any tab name other than exactly "Constructed" falls back to Draft.
            PhoenixLeagues modeToDisplay = model.Tab == constructedTabName ? PhoenixLeagues.Constructed : PhoenixLeagues.Draft;
            var leagueRewards = Finder.FindOrThrow<LeagueProvider>().LeagueDates.GetOne<LeagueRankRewardConfigurationData>().RewardConfig;
            // The reward configuration is keyed by the enum's name string, for example
            // League.Bronze becomes "Bronze".
            var leagueConfig = leagueRewards[leagueToDisplay.ToString()];
            // The status is built for the displayed league at a fixed tier value of 3, not from
            // the player's own tier.
            var tier = new LeagueTier(new System.Tuple<string, int>(leagueToDisplay.ToString(), 3));
            var league = new LeagueStatusData(tier, new LeagueInfo(), modeToDisplay);
            var mode = new LeagueModeData(modeToDisplay);
            rewardHeader.text = L.LT("leaderboard.rewardsfor.label", L.LT("phoenix.league." + leagueToDisplay.ToString().ToLower()));
            rootProvider.Data = new DataComposition(new SeasonRewardTooltipRewardsData(leagueConfig.Rarities, leagueConfig.Packs), league, mode);
        }
    }
}
