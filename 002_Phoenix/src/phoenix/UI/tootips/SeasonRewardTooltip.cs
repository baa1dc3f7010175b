/*
 * Fills a season reward tooltip from a DataComposition. On the first updateTooltip after each
 * enable, it clones the data into the root provider and reads the reward table and the
 * draft-master flag from the LeagueProvider. It then builds a rewards composition for the current
 * tier and, for leagues that have one, for the next tier. Later calls do nothing until the
 * component is enabled again, so setting new TooltipData while enabled does not rebuild the
 * display.
 */
using UnityEngine;
using phoenix.UI.tooltips;
using phoenix.leaderboards.composition;
using solnerex.core.data.composition;
using phoenix.data.league;
using solnerex.core.data.providers;
using phoenix.enums;
using System;
using phoenix.leaderboards.messages.outgoing;
using UnityEngine.UI;
using solnerex.core;
using phoenix.data.league.messages;

namespace phoenix.UI.tootips
{
    public class SeasonRewardTooltip : TooltipItem
    {

        private bool rebuildData = true;

        [SerializeField]
        SubscriptionProvider rootProvider;

        [SerializeField]
        SubscriptionProvider currentRewardDisplay;

        [SerializeField]
        SubscriptionProvider nextRewardDisplay;

        /// <summary>
        /// This tier key is the fallback for draft reward lookup while the provider reports the
        /// draft master league.
        /// </summary>
        const string MasterTierNameString = "Master";

        bool inMasterDraft;
        LeagueProvider leagueProvider;
        LeagueRankRewardConfigurationData rewardConfigData;
        LeagueStatusData statusData;

        protected override void onEnable()
        {
            rebuildData = true;
        }
        protected override void updateTooltip()
        {
            if (rebuildData)
            {
                setupDataToUse();
                setupDisplayForRewards();
                rebuildData = false;
            }
        }

        private void setupDataToUse()
        {
            // Expects TooltipData to be a DataComposition that carries LeagueStatusData.
            var dataComposition = TooltipData as DataComposition;
            rootProvider.Data = dataComposition.Clone();
            leagueProvider = Finder.FindOrThrow<LeagueProvider>();
            // The reward table is read from the provider's league dates, even though
            // SeasonRewardTooltipSource also packs a clone of it into the tooltip data.
            rewardConfigData = leagueProvider.LeagueDates.TryGetOne<LeagueRankRewardConfigurationData>();
            statusData = rootProvider.Data.GetOne<LeagueStatusData>();
            inMasterDraft = leagueProvider.InDraftMasterLeague;
        }

        private void setupDisplayForRewards()
        {
           setupCurrentRewardDisplay();
            // Master, InPlacement and Unranked show no next tier. The next-tier display is hidden
            // for those leagues and shown for all others.
            bool showNextRewardDisplay = statusData.Tier.League != League.Master && statusData.Tier.League != League.InPlacement && statusData.Tier.League != League.Unranked;
            if (showNextRewardDisplay)
            {
                setupNextTierRewardDisplay();
            }
            nextRewardDisplay.gameObject.SetActive(showNextRewardDisplay);
        }
        private void setupCurrentRewardDisplay()
        {
            setupRewardsDisplay(currentRewardDisplay, statusData.Tier.League.ToString(), statusData);
        }

        private void setupNextTierRewardDisplay()
        {
            // The next tier is the League value one above the current one, so this depends on the
            // enum's order matching tier order.
            var nextTierName = (League)((int)statusData.Tier.League + 1);
            string tierName = nextTierName.ToString();
            // Builds a tier from that name and the fixed value 3, with league info that matches
            // the current status's league type.
            var tierData = new LeagueTier(new Tuple<string, int>(tierName, 3));
            var leagueInfo = statusData.League == PhoenixLeagues.Constructed ? leagueProvider.Constructed : leagueProvider.Draft;
            var nextStatusData = new LeagueStatusData(tierData, leagueInfo, statusData.League);
            setupRewardsDisplay(nextRewardDisplay, tierName, nextStatusData);
        }

        private void setupRewardsDisplay(SubscriptionProvider provider, string tierString, LeagueStatusData statusData)
        {
            RankRewardConfiguration configs = null;
            var leagueModeData = rootProvider.Data.TryGetOne<LeagueModeData>() ;
            // Lookup order: the exact tier name first. Then, for draft while inMasterDraft is
            // true, the Master entry, so an unlisted draft tier shows Master rewards. Otherwise
            // the build throws.
            if (rewardConfigData.RewardConfig.TryGetValue(tierString, out configs))
            {
                // statusData here is the parameter, which shadows the field. This is how the
                // next-tier display receives the synthetic status. Each display gets its own
                // composition with cloned status and LeagueModeData.
                provider.Data = new DataComposition(new SeasonRewardTooltipRewardsData(configs.Rarities, configs.Packs), statusData.Clone(), leagueModeData.Clone());
            }
            else if (statusData.League == PhoenixLeagues.Draft && inMasterDraft && rewardConfigData.RewardConfig.TryGetValue(MasterTierNameString, out configs))
            {
                provider.Data = new DataComposition(new SeasonRewardTooltipRewardsData(configs.Rarities, configs.Packs), statusData.Clone(), leagueModeData.Clone());
            }
            else
            {
                // The exception leaves updateTooltip before rebuildData is cleared, so the build
                // is tried again on every following update.
                throw new Exception("Couldn't find the tier " + tierString + " in the reward config from server!");
            }
        }
    }
}
