/*
 * Puts a LeagueBadgeRenderer under a panel whose DataForLeague is set, by reflection, to the
 * constructed league. The test waits for the LeagueProvider and the panel's data, then gives the
 * badge one more frame to render. With a score of 650, only the gold badge object may be active.
 */
using phoenix;
using phoenix.data.league;
using phoenix.enums;
using phoenix.profile;
using solnerex.core;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Social
{
    /// The profile's league badge shows the league alice's constructed score reaches on the servers' stand-in.
    public class LeagueBadgeTests : Server.ServerTest
    {
        [Fact]
        public void TheBadgeOfTheLeagueReachedIsTheOneShown()
        {
            LogIn("alice", "wonderland");
            var panel = Create<SubscriptionProvider>("league");
            typeof(DataForLeague).GetField("leagueName", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .SetValue(panel.gameObject.AddComponent<DataForLeague>(), PhoenixLeagues.Constructed);
            var badge = new GameObject("badge").AddComponent<LeagueBadgeRenderer>();
            badge.transform.SetParent(panel.transform, false);
            badge.Bronze = new GameObject("bronze");
            badge.Silver = new GameObject("silver");
            badge.Gold = new GameObject("gold");
            badge.Diamond = new GameObject("diamond");
            badge.Master = new GameObject("master");
            // Both conditions are needed because the provider's scores and the panel's data arrive
            // separately. The extra frame after them lets the renderer react.
            Assert.True(EngineLoop.RunUntil(() => Finder.FindOrThrow<LeagueProvider>().Initialized && panel.Data != null, 5f));
            EngineLoop.Frame();

            Assert.Equal(650, Finder.FindOrThrow<LeagueProvider>().All["Constructed"].NewScore); // Gold from 600
            Assert.True(badge.Gold.activeSelf);
            Assert.False(badge.Silver.activeSelf || badge.Bronze.activeSelf || badge.Diamond.activeSelf || badge.Master.activeSelf);
        }
    }
}
