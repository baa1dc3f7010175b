/*
 * Loads LeagueProvider from a scripted session, with the test answering the client's
 * LeagueGetRanks with both leagues' info and ladders. The tests check the tiers derived from
 * scores, the season info requested after the ranks, an update to a single league, and the
 * provider being cleared when the session ends.
 */
using phoenix.data.league;
using phoenix.enums;
using phoenix.leaderboards.composition;
using phoenix.notifications;
using Phoenix.Tests.Login;
using solnerex.core.data.composition;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.League
{
    /// The player's league standing, loaded from the session: ladders, ranks and the season's dates.
    public class LeagueProviderTests : SessionTest
    {
        /// <summary>
        /// Each pair is a tier name with its lowest score. 650 lies between Gold3 at 600 and Gold2
        /// at 700, so the constructed league is Gold with tier 3, and the next tier up is Gold2 at
        /// 700.
        /// </summary>
        const string Ladder = "[{\"Item1\":\"Bronze1\",\"Item2\":0},{\"Item1\":\"Gold3\",\"Item2\":600},{\"Item1\":\"Gold2\",\"Item2\":700},{\"Item1\":\"Master\",\"Item2\":1200}]";

        readonly LeagueProvider leagues;

        public LeagueProviderTests()
        {
            LogIn("Ada");
            Create<PhoenixNotificationProvider>();
            leagues = Create<LeagueProvider>();
            EngineLoop.Frame();
        }

        /// <summary>
        /// Builds one league info; gamesPlayed is fixed at 3, and toPlay is the number of games
        /// left to play.
        /// </summary>
        static string Info(int score, int previous, int toPlay)
        {
            return "{\"newScore\":" + score + ",\"oldScore\":" + previous + ",\"gamesPlayed\":3,\"gamesToPlay\":" + toPlay + "}";
        }

        void LoadRanks()
        {
            leagues.Request();
            AwaitSent("LeagueGetRanks");
            // Constructed goes from 590, below Gold3's 600, up to 650, which HasRankedUp then
            // reports. Draft has a score of 0 with 4 games still to play, and its league stays
            // LeagueTier.Default.
            Session.Receive("{\"type\":\"LeagueRanks\",\"leaguesInfo\":{\"Constructed\":" + Info(650, 590, 0) + ",\"Draft\":" + Info(0, 0, 4) +
                "},\"leaguesData\":{\"Constructed\":" + Ladder + ",\"Draft\":" + Ladder + "}}");
            EngineLoop.RunUntil(() => leagues.Initialized);
        }

        [Fact]
        public void RanksAndSeasonDatesLoadFromTheSession()
        {
            LoadRanks();
            Assert.Equal(650f, leagues.Constructed.NewScore);
            Assert.Equal(phoenix.enums.League.Gold, leagues.ConstructedLeague.League);
            Assert.Equal(3, leagues.ConstructedLeague.Tier);
            Assert.Equal(700, leagues.ConstructedTiers.NextTierForScore(650).Score);
            Assert.True(leagues.Constructed.HasRankedUp(phoenix.PhoenixLeagues.Constructed));
            Assert.Same(LeagueTier.Default, leagues.DraftLeague);
            Assert.True(leagues.InDraftMasterLeague);

            // Once the ranks have loaded, the provider asks for the season info, and the test
            // answers that request.
            AwaitSent("PhoenixRequestLeagueInfo");
            Session.Receive("{\"type\":\"PhoenixLeagueInfo\",\"season\":2,\"start\":1796083200000,\"end\":1798761600000,\"rewardConfiguration\":{}}");
            EngineLoop.RunUntil(() => leagues.LeagueDates != null);
            LeagueDurationData dates;
            Assert.True(leagues.LeagueDates.TryGetOne(out dates));
            // The end date is read back in the same milliseconds it was sent in, and season 2
            // becomes the name "Season 2".
            Assert.Equal(1798761600000, dates.EndDate.Milliseconds);
            Assert.Equal("Season 2", leagues.LeagueDates.GetOne<BasicName>().Name);
        }

        [Fact]
        public void ARankUpdatesItsLeagueAndADisconnectForgetsThemAll()
        {
            LoadRanks();
            // A single LeagueRank updates only Constructed: 1250 is at least Master's 1200, the
            // top of the ladder, so NextTierForScore has nothing above it and returns null.
            Session.Receive("{\"type\":\"LeagueRank\",\"league\":\"Constructed\",\"leagueInfo\":" + Info(1250, 1150, 0) + "}");
            EngineLoop.RunUntil(() => leagues.Constructed.NewScore == 1250f);
            Assert.Equal("Constructed", leagues.LastLeagueUpdated);
            Assert.Equal(phoenix.enums.League.Master, leagues.ConstructedLeague.League);
            Assert.Null(leagues.ConstructedTiers.NextTierForScore(1250));

            // Ending the session with a requested logout clears the provider's leagues and its
            // Initialized flag, and a later Request sends LeagueGetRanks again.
            Provider.Terminate(solnerex.core.wargServer.WargSession.DisconnectReasons.RequestedLogout);
            EngineLoop.RunUntil(() => !leagues.Initialized);
            Assert.Empty(leagues.All);
            leagues.Request();
            AwaitSent("LeagueGetRanks");
        }
    }
}
