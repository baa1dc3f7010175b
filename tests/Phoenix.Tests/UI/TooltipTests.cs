/*
 * Logs in a session, loads league ranks and the season's reward configuration from canned server
 * messages, then checks the season-reward tooltip that an ItemTooltipArea shows when a tier source
 * is hovered. The constructor's order matters: the ranks must arrive and the provider must
 * initialize before it sends its league-info request, and league dates must be set before the
 * tooltip objects are built. The tooltip prefab has Current and Next displays, each with a
 * Legendary count label. Tests hover through the tier's UGUITooltipReporter and read reward data
 * back off the spawned tooltip's children.
 */
using phoenix;
using phoenix.data.league;
using phoenix.enums;
using phoenix.notifications;
using phoenix.UI.tooltips;
using phoenix.UI.tootips;
using Phoenix.Tests.Login;
using solnerex.core.data.composition;
using solnerex.core.ui.ugui.tooltips;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// The season-reward tooltip of the landing's league tiers: hovering a tier shows the rewards of the player's tier and of the next.
    public class TooltipTests : SessionTest
    {
        /// <summary>
        /// One ladder used for both leagues: Bronze1 from 0, Gold3 from 600, Diamond3 from 900,
        /// Master from 1200.
        /// </summary>
        const string Ladder = "[{\"Item1\":\"Bronze1\",\"Item2\":0},{\"Item1\":\"Gold3\",\"Item2\":600},{\"Item1\":\"Diamond3\",\"Item2\":900},{\"Item1\":\"Master\",\"Item2\":1200}]";

        readonly LeagueProvider leagues;
        readonly ItemTooltipArea area;
        readonly SeasonRewardTooltipSource tier;

        public TooltipTests()
        {
            LogIn("Ada");
            Create<PhoenixNotificationProvider>();
            leagues = Create<LeagueProvider>();
            EngineLoop.Frame();
            // Draft's score of 650 falls in Gold3 (600 ≤ 650 < 900); Constructed's 1250 is above
            // 1200, so it is Master.
            leagues.Request();
            AwaitSent("LeagueGetRanks");
            Session.Receive("{\"type\":\"LeagueRanks\",\"leaguesInfo\":{\"Constructed\":{\"newScore\":1250,\"oldScore\":0,\"gamesPlayed\":3,\"gamesToPlay\":0}," +
                "\"Draft\":{\"newScore\":650,\"oldScore\":600,\"gamesPlayed\":3,\"gamesToPlay\":0}},\"leaguesData\":{\"Constructed\":" + Ladder + ",\"Draft\":" + Ladder + "}}");
            EngineLoop.RunUntil(() => leagues.Initialized);
            // Only Gold (1 pack), Diamond (3 packs) and Master (5 packs) have rewards configured.
            AwaitSent("PhoenixRequestLeagueInfo");
            Session.Receive("{\"type\":\"PhoenixLeagueInfo\",\"season\":2,\"start\":1796083200000,\"end\":1798761600000,\"rewardConfiguration\":{" +
                "\"Gold\":{\"packs\":1,\"rarities\":[\"Rare\"]},\"Diamond\":{\"packs\":3,\"rarities\":[\"Legendary\",\"Legendary\",\"Rare\"]}," +
                "\"Master\":{\"packs\":5,\"rarities\":[\"Legendary\"]}}}");
            EngineLoop.RunUntil(() => leagues.LeagueDates != null);

            // With no status data, the tier source resolves to the draft league, as the first test
            // expects.
            area = new GameObject("tooltips", typeof(RectTransform)).AddComponent<ItemTooltipArea>();
            Set(area, "seasonRewardTooltipPrefab", prefab());
            tier = new GameObject("tier", typeof(RectTransform)).AddComponent<SeasonRewardTooltipSource>();
            EngineLoop.Frame();
        }

        /// <summary>
        /// The root is kept inactive as a prefab; the area instantiates copies under its own
        /// transform.
        /// </summary>
        static SeasonRewardTooltip prefab()
        {
            var root = new GameObject("SeasonRewardTooltip", typeof(RectTransform));
            root.SetActive(false);
            var tooltip = root.AddComponent<SeasonRewardTooltip>();
            Set(tooltip, "rootProvider", root.AddComponent<SubscriptionProvider>());
            Set(tooltip, "currentRewardDisplay", display(root, "Current"));
            Set(tooltip, "nextRewardDisplay", display(root, "Next"));
            return tooltip;
        }

        /// <summary>
        /// Each display counts only Legendary rarities and has a label that the counter shows or
        /// hides.
        /// </summary>
        static SubscriptionProvider display(GameObject root, string name)
        {
            var provider = Child<SubscriptionProvider>(root, name);
            var count = Child<SeasonRewardTooltipRarityCount>(provider.gameObject, "Legendaries");
            Set(count, "rarityToDisplay", Rarities.Legendary);
            Set(count, "rarityCountLabel", Child<Text>(count.gameObject, "Label"));
            return provider;
        }

        /// <summary>
        /// The tooltip area's first child is the shown tooltip; null means nothing is shown.
        /// </summary>
        GameObject shown()
        {
            return area.transform.childCount > 0 ? area.transform.GetChild(0).gameObject : null;
        }

        static SeasonRewardTooltipRewardsData rewards(GameObject tooltip, string name)
        {
            return tooltip.transform.Find(name).GetComponent<SubscriptionProvider>().Data.GetOne<SeasonRewardTooltipRewardsData>();
        }

        [Fact]
        public void HoveringADraftTierShowsItsRewardsAndTheNextTiersAndLeavingHidesThem()
        {
            // Two frames let the area spawn the tooltip and the displays receive their data.
            tier.GetComponent<UGUITooltipReporter>().OnPointerEnter(null);
            EngineLoop.Frame();
            EngineLoop.Frame();

            var tooltip = shown();
            Assert.NotNull(tooltip);
            // The draft tier is Gold3, so the current reward is Gold's single pack.
            Assert.Equal(1, rewards(tooltip, "Current").PacksCount);
            var next = rewards(tooltip, "Next");
            Assert.True(tooltip.transform.Find("Next").gameObject.activeSelf);
            // The next tier above Gold is Diamond, with 3 packs and the listed rarities.
            Assert.Equal(3, next.PacksCount);
            Assert.Equal(new[] { "Legendary", "Legendary", "Rare" }, next.Rarities);
            Assert.Equal(phoenix.enums.League.Diamond, tooltip.transform.Find("Next").GetComponent<SubscriptionProvider>().Data.GetOne<LeagueStatusData>().Tier.League);
            // Gold's only rarity is Rare, so the Legendary label is hidden; Diamond has two
            // Legendaries, so Next shows it.
            Assert.False(tooltip.transform.Find("Current/Legendaries/Label").gameObject.activeSelf);
            Assert.True(tooltip.transform.Find("Next/Legendaries/Label").gameObject.activeSelf);

            // Leaving the tier removes the tooltip from the area after two frames.
            tier.GetComponent<UGUITooltipReporter>().OnPointerExit(null);
            EngineLoop.Frame();
            EngineLoop.Frame();
            Assert.Null(shown());
        }

        [Fact]
        public void AMasterTierHasNoNextTierAndTheTiersLeagueComesFromItsStatus()
        {
            // SetRewardTooltipLeagueFromStatusData copies the league from the status data into the
            // tier source, switching it from draft to constructed.
            var status = tier.gameObject.AddComponent<SubscriptionProvider>();
            tier.gameObject.AddComponent<SetRewardTooltipLeagueFromStatusData>();
            status.Data = new DataComposition(new LeagueStatusData(leagues.ConstructedLeague, leagues.Constructed, PhoenixLeagues.Constructed));
            EngineLoop.Frame();
            Assert.Equal(PhoenixLeagues.Constructed, tier.LeagueType);

            tier.GetComponent<UGUITooltipReporter>().OnPointerEnter(null);
            EngineLoop.Frame();
            EngineLoop.Frame();
            var tooltip = shown();
            // Constructed is Master, worth 5 packs; no tier lies above it, so the Next display is
            // hidden.
            Assert.Equal(5, rewards(tooltip, "Current").PacksCount);
            Assert.False(tooltip.transform.Find("Next").gameObject.activeSelf);
        }
    }
}
