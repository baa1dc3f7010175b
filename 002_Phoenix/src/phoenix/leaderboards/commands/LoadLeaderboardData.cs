/*
 * Gathers the data the leaderboards scene needs by running four child commands: friend
 * leaderboards, league dates, universal rankings and the current user's rank. execute creates them
 * and drives the combined command built by ThenParallel, forwarding each yielded value. It then
 * stores the league dates on the LeagueProvider and re-sorts the friend list for each tab. The
 * public fields expose the finished child commands to callers such as GoToLeaderboards.
 */
using System.Collections;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.data.league;
using UnityEngine;

namespace phoenix.leaderboards.commands
{
    public class LoadLeaderboardData : Command
    {
        /// <summary>
        /// These must match the keys GetFriendLeaderboards writes, which are the PhoenixLeagues
        /// names "Constructed" and "Draft".
        /// </summary>
        private string[] tabs = new string[]{"Constructed", "Draft"};

        public LoadLeaderboardData()
        {
        }

        /// <summary>
        /// Server board names; their ToString values are sent and used as keys in
        /// GetUniversalRankings.
        /// </summary>
        public enum BoardNames
        {
            LimitedLeaderboard,
            RankedLeaderboard
        }

        public GetFriendLeaderboards FriendLeaderboards;
        public GetLeagueDates LeagueDates;
        public GetUniversalRankings LeaderboardRankings;
        public GetCurrentUserRank CurrentUserRank;
        protected override IEnumerator execute()
        {
            FriendLeaderboards = new GetFriendLeaderboards();
            LeagueDates = new GetLeagueDates();
            LeaderboardRankings = new GetUniversalRankings();
            CurrentUserRank = new GetCurrentUserRank();

            Command c = LeagueDates.ThenParallel(LeaderboardRankings, CurrentUserRank, LeagueDates, FriendLeaderboards);
            // The combined command is stepped by hand, so its yields pass through this coroutine.
            while (c.MoveNext())
            {
                yield return c.Current;
            }
            // Read only after the loop, once the league-dates command has run.
            Finder.FindOrThrow<LeagueProvider>().LeagueDates = LeagueDates.LeagueDates;

            foreach (string t in tabs)
            {
                if (FriendLeaderboards.friendData.ContainsKey(t))
                {
                    // Passing the stored list back re-sorts it and updates its existing rank
                    // components in place.
                    FriendLeaderboards.SetAndOrderFriendData(t, FriendLeaderboards.friendData[t]);
                }
                else
                {
                    Debug.LogErrorFormat("Friend data does not contain data for the {0} tab!", t);
                }
            }
        }
    }
}
