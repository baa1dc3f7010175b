using solnerex.core;
using solnerex.core.data.composition;
using phoenix.data.league.messages;
using phoenix.leaderboards.composition;

namespace phoenix.data.league
{
    /// Builds the composition a league display binds to: the status (tier reached) in a league, its mode, a name and an optional leaderboard rank.
    public static class LeagueStatusDataFactory
    {
        public static DataComposition Get(LeagueRank rank, LeagueInfo info, PhoenixLeagues league, LeaderboardRankData rankData = null)
        {
            // A given rank decides the tier. Otherwise the score in info does (Default while in
            // placement), and a LeagueProvider must exist or FindOrThrow throws.
            LeagueTier tier = rank != null
                ? rank.CurrentTier()
                : Finder.FindOrThrow<LeagueProvider>().GetTiers(league).TierForLeagueInfo(info);
            // The name starts empty. The leaderboard rank is added only when supplied.
            var composition = new DataComposition(new LeagueStatusData(tier, info, league), new LeagueModeData(league), new BasicName(string.Empty));
            if (rankData != null)
            {
                composition.Add(rankData);
            }
            return composition;
        }
    }
}
