/*
 * Builds the league progress panel after a match. The command waits for notifications to be
 * parsed, then picks the LeagueRank notification for this game. It works out a tier and a list of
 * thresholds and hands the resulting DataComposition to the RankUpProvider once that provider
 * exists. Afterwards, every LeagueRank notification whose HasRankedUp is false is acknowledged,
 * whether or not one was shown.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using solnerex.core.match;
using solnerex.core.notifications;
using phoenix.data;
using phoenix.data.league;
using phoenix.data.league.messages;
using phoenix.match;
using phoenix.UI;

namespace phoenix.league.commands
{
    class ShowRankUp : Command
    {
        const string rankedStringName = "Versus";
        const string draftStringName = "Draft";

        GameID idForGameJustFinished;

        public ShowRankUp(GameID idForGameJustFinished)
        {
            this.idForGameJustFinished = idForGameJustFinished;
        }

        protected override IEnumerator execute()
        {
            LeagueProvider leagues = Finder.FindOrThrow<LeagueProvider>();
            Notifications notifications = Finder.FindOrThrow<Notifications>();
            
            // if this command execute is called from Main Menu even before notification matching game file is parsed
            // the DB won't know about it and we won't be able to load rank up UI; wait for parsing to complete
            while (!notifications.Initialized)
            {
                yield return null;
            }

            IEnumerable<LeagueRank> allRanks = from x in notifications.All select x.Payload into x where x is LeagueRank select x as LeagueRank;
            LeagueRank progress = getLeagueRank(notifications, allRanks);

            if (progress != null)
            {
                LeagueInfo leagueInfo = leagues.All[progress.LeagueName];
                float newScore = progress.LeagueInfo.NewScore;
                float prevScore = progress.LeagueInfo.PreviousScore;
                float scoreDelta = newScore - prevScore;
                // The placement branch is taken whenever GamesPlayed is above zero. That branch
                // uses placement texts, the default tier, and GamesPlayed as both the current
                // value and the first threshold.
                bool inPlacement = leagueInfo.GamesPlayed > 0;

                LeagueTiers tiers = leagues.GetTiers(progress.GetLeague());
                LeagueTier tier = inPlacement ? LeagueTier.Default : tiers.TierForScore(leagueInfo.NewScore);

                string name = inPlacement ? L.LT("league.placement.title") : L.LT("league.toast.progress", scoreDelta);
                string body = inPlacement ? L.LT("league.placement.body") : L.LT("league." + progress.LeagueName);
                // Outside placement, the score is truncated to an integer, so a NewScore of 47.8
                // is shown as 47.
                float current = inPlacement ? leagueInfo.GamesPlayed : (int)leagueInfo.NewScore;
                List<float> thresholds = new List<float>();

                if (inPlacement)
                {
                    thresholds.Add(leagueInfo.GamesPlayed);
                    thresholds.Add(leagueInfo.GamesToPlay);
                }
                else
                {
                    LeagueTier nextTier = tiers.NextTierForScore(leagueInfo.NewScore);
                    LeagueTier prevTier = tiers.TierForScore(leagueInfo.PreviousScore);
                    // && binds tighter than ||, so this is true when there is no next tier, or the
                    // next tier differs from the tier of the previous score. Example: previous
                    // score in tier A, new score with next tier C. Then prevTier A and nextTier C
                    // differ, and only A's score is used as the threshold.
                    if (nextTier != null && nextTier.Tier != prevTier.Tier || nextTier == null)
                    {
                        // just left the tier in which you got your progress, use the leaving tier
                        thresholds.Add(prevTier.Score);
                        tier = prevTier;
                    }
                    else
                    {
                        // progress inside our current tier
                        thresholds.Add(tier.Score);
                        thresholds.Add(nextTier.Score);
                    }
                }

                RankUpProvider rankUp;
                // The provider may belong to a scene that is still loading, so the search repeats
                // every frame.
                while (!Finder.TryFind(out rankUp))
                {
                    yield return null;
                }

                PhoenixLeagues league = progress.GetLeague();
                DataComposition result = TieredProgressUtil.Get(name, body, current, thresholds, null, !inPlacement, prevScore, new LeagueStatusData(tier, leagueInfo, league), new LeagueModeData(league)).Composition;
                rankUp.SetData(result);

                // Rank-up notifications are left unacknowledged here. Plain progress notifications
                // are acknowledged straight away.
                if (!progress.LeagueInfo.HasRankedUp(progress.GetLeague()))
                {
                    notifications.Acknowledge(progress);
                }
            }

            acknowledgePendingRankNotifications(notifications);
        }

        LeagueRank getLeagueRank(Notifications notifications, IEnumerable<LeagueRank> allRanks)
        {
            // The latest LeagueRank is kept only if it belongs to the current match. Otherwise,
            // null is returned and no panel is built.
            LeagueRank rank = allRanks.LastOrDefault();

            if (rank != null)
            {
                CurrentMatch match = Finder.FindOrThrow<CurrentMatch>();

                if (rank.GameIDOption != match.GameID)
                {
                    rank = null;
                }
                else
                {
                    string clientGameMode;

                    // In Versus or Draft modes, the choice is narrowed to the last rank whose game
                    // id is the one passed to the constructor. The result is null if none matches.
                    if (match.Options.TryGetValue("ClientGameMode", out clientGameMode))
                    {
                        if (clientGameMode == rankedStringName || clientGameMode == draftStringName)
                        {
                            rank = allRanks.LastOrDefault(x => x.GameIDOption == idForGameJustFinished);
                        }
                    }
                }
            }

            return rank;
        }

        /// <summary>
        /// Any NetWorkMessageEvents we didn't show the player yet should be acked now, so
        /// players don't see anything unexpected the next time they open the
        /// league scene. This can happen when a player goes to HQ during a match, for example.
        /// </summary>        
        void acknowledgePendingRankNotifications(Notifications notifications)
        {
            // The query is copied into a list first so the loop does not enumerate
            // notifications.All while Acknowledge is being called.
            List<LeagueRank> rankEventsToAck = (from x in notifications.All
                                               select x.Payload into x
                                               where x is LeagueRank
                                               select x as LeagueRank into rankEvent
                                               where !rankEvent.LeagueInfo.HasRankedUp(rankEvent.GetLeague()) 
                                               select rankEvent).ToList();

            foreach (LeagueRank rankEvent in rankEventsToAck)
            {
                notifications.Acknowledge(rankEvent);
            }
        }
    }
}
