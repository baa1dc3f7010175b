/*
 * Builds per-league friend leaderboards from a friend-attributes reply sent by the server. execute
 * finds the account, league, session and social providers, registers handleFriendInfo, sends the
 * request, and then yields once per frame until the handler sets complete. The handler turns each
 * friend entry into a DataComposition per league, holding name, league status, mode and master
 * sort index. It hands each list to SetAndOrderFriendData, which sorts it, assigns ranks and
 * stores it in friendData under the league's enum name. SetAndOrderFriendData is public, so
 * callers can re-sort and re-rank the stored lists after the command finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.ids;
using solnerex.core.session;
using phoenix;
using phoenix.enums;
using phoenix.attributes;
using phoenix.data.league;
using phoenix.data.league.messages;
using phoenix.data.social;
using phoenix.leaderboards.composition;
using phoenix.leaderboards.messages.incoming;
using phoenix.projects.phoenix.data.social;
using UnityEngine;

namespace phoenix.leaderboards.commands
{
    public class GetFriendLeaderboards : Command
    {
        private AccountProvider accountProvider;
        private LeagueProvider leagueProvider;
        private PhoenixSocialProvider socialProvider;
        private SessionProvider sessionProvider;
        /// <summary>
        /// Set only by handleFriendInfo, after both leagues are stored; execute polls it to know
        /// when to stop waiting.
        /// </summary>
        private bool complete = false;
        /// <summary>
        /// Only these two leagues are built; each maps to the attribute that holds that league's
        /// score in a friend's attribute set.
        /// </summary>
        private readonly Dictionary<PhoenixLeagues, AttributeDefinition<int?>> modes = new Dictionary<PhoenixLeagues, AttributeDefinition<int?>>(PhoenixLeaguesComparer.Default)
        {
            { PhoenixLeagues.Draft, PhoenixAttributes.DraftLeagueScore},
            { PhoenixLeagues.Constructed, PhoenixAttributes.ConstructedLeagueScore}
        };
        /// <summary>
        /// Keyed by PhoenixLeagues ToString, so "Draft" and "Constructed"; each list is already
        /// ordered and ranked.
        /// </summary>
        public Dictionary<string, List<DataComposition>> friendData = new Dictionary<string, List<DataComposition>>();

        public GetFriendLeaderboards()
        {
        }

        protected override System.Collections.IEnumerator execute()
        {
            accountProvider = Finder.FindOrThrow<AccountProvider>();
            leagueProvider = Finder.FindOrThrow<LeagueProvider>();
            sessionProvider = Finder.FindOrThrow<SessionProvider>();
            socialProvider = Finder.FindOrThrow<PhoenixSocialProvider>();

            // The listener is registered before the request is written, so the reply cannot arrive
            // unhandled.
            sessionProvider.AddListener<PhoenixFriendAttributes>(handleFriendInfo);
            sessionProvider.WriteSimpleMessage("PhoenixRequestFriendAttributes");

            while (!complete)
            {
                yield return null;
            }
            // Removing the listener after completion keeps later replies from rebuilding
            // friendData on a finished command.
            sessionProvider.RemoveListener<PhoenixFriendAttributes>(handleFriendInfo);
        }

        private void handleFriendInfo(PhoenixFriendAttributes msg)
        {
            AccountID localAccountID = Finder.FindOrThrow<AccountProvider>().Account.AccountID;

            // Every friend entry is processed once per league, so each league list holds the same
            // players in its own order.
            foreach (PhoenixLeagues mode in modes.Keys)
            {
                List<DataComposition> thisModeFriendInfo = new List<DataComposition>();
                bool draftMode = mode == PhoenixLeagues.Draft;
                foreach (FriendAttributes friend in msg.friendAttributes)
                {
                    // Stays empty when the account is neither the local player nor found in the
                    // social friend list, so that row gets an empty name.
                    string screenname = string.Empty;
                    if ((TypedID<AccountID>)friend.AccountID == (TypedID<AccountID>)accountProvider.Account.AccountID)
                    {
                        screenname = accountProvider.Account.GetOne<ScreenNameData>().ScreenName;
                    }
                    else
                    {
                        Friend nonLocalFriend;
                        if (FriendUtil.TryGetFriend(socialProvider.Friends, friend.AccountID, out nonLocalFriend))
                        {
                            screenname = nonLocalFriend.Screenname;
                        }
                    }
                    ReadOnlyAttributes friend_attributes = new ReadOnlyAttributes(friend.friendAttributes);
                    LeagueTiers tier_info = draftMode ? leagueProvider.DraftTiers : leagueProvider.ConstructedTiers;
                    // First throws if the tier table has no Master entry; that score is the
                    // fallback for friends with no score attribute.
                    int master_score = tier_info.Tiers.First(a => a.League == League.Master).Score;
                    // A null score attribute falls back to the Master threshold, so such a friend
                    // is placed in whatever tier TierForScore gives for that score.
                    int score = friend_attributes.GetAttribute<int?>(modes[mode]).Value ?? master_score;
                    LeagueInfo leagueInfo = new LeagueInfo();
                    // New and previous score are set equal, so the status shows no change.
                    leagueInfo.NewScore = leagueInfo.PreviousScore = score;
                    AttributeDefinition<int?> masterIndexType =  draftMode ? PhoenixAttributes.DraftFriendMasterIndex : PhoenixAttributes.ConstructedFriendMasterIndex;
                    // A missing master index becomes Int32.MaxValue, which sorts the friend after
                    // every friend that has an index.
                    int masterIndex = friend_attributes.GetAttribute<int?>(masterIndexType).Value ?? Int32.MaxValue;

                    var leagueStatus = new LeagueStatusData(tier_info.TierForScore(leagueInfo.NewScore), leagueInfo, mode);
                    // A local player still in placement is shown with the default tier instead of
                    // the tier their score would map to.
                    if ((TypedID<AccountID>)friend.AccountID == (TypedID<AccountID>)localAccountID && getLeagueFromProvider(mode) == League.InPlacement)
                    {
                        leagueStatus = new LeagueStatusData(LeagueTier.Default, leagueInfo, mode);
                    }
                    thisModeFriendInfo.Add(new DataComposition(new DataComponent[]
                        {
                            new BasicName(screenname),
                            leagueStatus,
                            new LeagueModeData(mode),
                            new FriendMasterSortOrderData(masterIndex),
                        }));
                }
                // mode.ToString() gives the key, e.g. "Draft", which matches the tab names
                // LoadLeaderboardData looks up.
                SetAndOrderFriendData(mode.ToString(), thisModeFriendInfo);
            }
            complete = true;
        }
        
        /// <summary>
        /// Sorts ascending by master sort index, then by descending new score, and numbers the
        /// result from 1. Example: A (index 2, score 500), B (no index, 1200) and C (no index, 900)
        /// become A=1, B=2, C=3, because A's index beats the Int32.MaxValue of the other two.
        /// </summary>
        public void SetAndOrderFriendData(string mode, List<DataComposition> unorderedFriends)
        {
            List<DataComposition> orderedFriends = unorderedFriends
                .OrderBy(f => f.GetOne<FriendMasterSortOrderData>().MasterSortOrder)
                .ThenByDescending(f => f.GetOne<LeagueStatusData>().Status.NewScore).ToList();
            int rank = 1;
            foreach (DataComposition friend in orderedFriends)
            {
                // A list that is re-sorted a second time already carries rank components, so those
                // are updated in place rather than added again.
                if (friend.Has<LeaderboardRankData>())
                {
                    friend.GetOne<LeaderboardRankData>().Rank = rank++;
                }
                else
                {
                friend.Add(new LeaderboardRankData(rank++));
                }
            }
            // Replaces an existing list for the mode or adds a new one, so repeat calls do not
            // throw on a duplicate key.
            if (friendData.Keys.Contains(mode))
            {
                friendData[mode] = orderedFriends;
            }
            else
            friendData.Add(mode, orderedFriends);
        }

        /// <summary>
        /// Returns the local player's current league for a mode; an unlisted mode logs an error and
        /// falls back to the Constructed league.
        /// </summary>
        private League getLeagueFromProvider(PhoenixLeagues mode)
        {
            switch (mode)
            {
                case PhoenixLeagues.Gauntlet:
                    return leagueProvider.GauntletLeague.League;
                case PhoenixLeagues.Forge:
                    return leagueProvider.ForgeLeague.League;
                case PhoenixLeagues.Draft:
                    return leagueProvider.DraftLeague.League;
                case PhoenixLeagues.Constructed:
                    return leagueProvider.ConstructedLeague.League;
                default:
                    Debug.LogErrorFormat("Unhandled league type in {0}.", GetType().Name);
                    return leagueProvider.ConstructedLeague.League;
            }
        }

        /// <summary>
        /// True when the score in friendLeagueInfo falls in the Master tier of the given league's
        /// tier table.
        /// </summary>
        private bool isMasterRank(LeagueInfo friendLeagueInfo, PhoenixLeagues league)
        {
            return leagueProvider.GetTiers(league).TierForScore(friendLeagueInfo.NewScore).League == League.Master;
        }
    }
}
