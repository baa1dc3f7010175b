/*
 * Fetches global rankings for the limited and ranked boards and converts each into a list of
 * DataCompositions stored in RankingLeaderboards. execute finds the session, social and account
 * providers, registers handleLeaderboardRankings, and sends one request naming both boards with a
 * count of 100. It then yields each frame until the handler sets Complete. The handler reads each
 * board's entries by name and passes them to parseLeaderboard, which sorts them by rank and
 * attaches league status, mode and rank, plus friend and local account data where they apply.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.data.leaderboards;
using solnerex.core.session;
using phoenix;
using phoenix.enums;
using phoenix.data.league;
using phoenix.data.league.messages;
using phoenix.data.social;
using phoenix.leaderboards.composition;
using phoenix.projects.phoenix.data.social;
using solnerex.core.ids;

namespace phoenix.leaderboards.commands
{
    public class GetUniversalRankings : Command
    {
        private SessionProvider session;
        private PhoenixSocialProvider social;
        private AccountProvider account;
        private bool Complete = false;
        /// <summary>
        /// Maps each league to the server board holding its rankings: Draft reads the limited board
        /// and Constructed reads the ranked board.
        /// </summary>
        private readonly Dictionary<PhoenixLeagues, LoadLeaderboardData.BoardNames> modes = new Dictionary<PhoenixLeagues, LoadLeaderboardData.BoardNames>(PhoenixLeaguesComparer.Default)
        {
            { PhoenixLeagues.Draft, LoadLeaderboardData.BoardNames.LimitedLeaderboard},
            { PhoenixLeagues.Constructed, LoadLeaderboardData.BoardNames.RankedLeaderboard}
        };
        /// <summary>
        /// Keyed by the league enum name, e.g. "Draft"; filled once per reply.
        /// </summary>
        public Dictionary<string, List<DataComposition>> RankingLeaderboards = new Dictionary<string, List<DataComposition>>();

        public GetUniversalRankings()
        {
        }
        protected override IEnumerator execute()
        {
            session = SessionProvider.Find();
            social = Finder.FindOrThrow<PhoenixSocialProvider>();
            account = Finder.FindOrThrow<AccountProvider>();
            session.AddListener<LeaderBoardRankings>(handleLeaderboardRankings);
            // The board names sent here must match the keys read from msg.Entries in the handler;
            // both come from BoardNames ToString.
            session.Write(new GetLeaderBoardRankings()
            {
                BoardNames = new List<string>(){LoadLeaderboardData.BoardNames.LimitedLeaderboard.ToString(),
                    LoadLeaderboardData.BoardNames.RankedLeaderboard.ToString()},
                Count = 100,
            });
            while (!Complete)
            {
                yield return null;
            }
            session.RemoveListener<LeaderBoardRankings>(handleLeaderboardRankings);
        }

        private void handleLeaderboardRankings(LeaderBoardRankings msg)
        {
            LeagueProvider lpr = Finder.FindOrThrow<LeagueProvider>();
            foreach (PhoenixLeagues mode in modes.Keys)
            {
                string modeName = mode.ToString();
                // The indexer throws if the reply has no entry list under that board name.
                LeaderBoardEntry[] boardRankings = msg.Entries[modes[mode].ToString()];
                LeagueInfo li = lpr.All[modeName];
                List<DataComposition> leaderboardData = new List<DataComposition>();
                parseLeaderboard(li, boardRankings, leaderboardData, mode);
                // Each league key is added once per reply; Dictionary.Add throws on a key that is
                // already present.
                RankingLeaderboards.Add(modeName, leaderboardData);
            }
            Complete = true;
        }

        private void parseLeaderboard(LeagueInfo info, LeaderBoardEntry[] rankedItems, List<DataComposition> targetComposition, PhoenixLeagues league)
        {
            LeagueProvider lpr = Finder.FindOrThrow<LeagueProvider>();
            // Negative ranks map to int.MaxValue, so those entries go to the end; OrderBy is
            // stable, so entries with equal rank keep the server's order.
            var orderedItems = rankedItems.OrderBy(i => getSortRank(i.Rank));

            foreach (var masterLadderInfo in orderedItems)
            {
                var MasterLevelLeagueInfo = new LeagueInfo();
                // New and previous score are equal, so the status shows no change.
                MasterLevelLeagueInfo.NewScore = MasterLevelLeagueInfo.PreviousScore = masterLadderInfo.Score;

                bool isDraft = league == PhoenixLeagues.Draft;
                var tiers = isDraft ? lpr.DraftTiers : lpr.ConstructedTiers;
                // The entry's score picks its tier from that league's tier table.
                var leagueStatus = new LeagueStatusData(tiers.TierForScore(MasterLevelLeagueInfo.NewScore),
                    MasterLevelLeagueInfo, league);

                var compo = new DataComposition(new DataComponent[]
                {
                    new BasicName(masterLadderInfo.Username),
                    leagueStatus,
                    new LeagueModeData(league),
                    new LeaderboardRankData(masterLadderInfo.Rank),
                });
                Friend socialFriend;
                // A listed friend gets a Friend component built from the social list's screen name
                // and ID, with presence fixed to Offline.
                if (FriendUtil.TryGetFriend(social.Friends, masterLadderInfo.AccountID, out socialFriend))
                {
                    compo.Add(new Friend(socialFriend.Screenname, socialFriend.AccountID, Presence.Offline));
                }
                // The local player's entry also carries a clone of their account, so that row
                // holds the player's own account data.
                if ((TypedID<AccountID>)masterLadderInfo.AccountID == (TypedID<AccountID>)account.Account.AccountID)
                {
                    compo.Add(account.Account.Clone());
                }
                targetComposition.Add(compo);
            }
        }

        /// <summary>
        /// Example: rank 3 stays 3, while rank -1 becomes int.MaxValue and sorts last.
        /// </summary>
        private int getSortRank(int rank)
        {
            if (rank < 0)
            {
                return int.MaxValue;
            }
            return rank;
        }
    }

}
