using System;
using System.Collections;
using System.Collections.Generic;
using solnerex.core;
using solnerex.core.account;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using solnerex.core.data.providers;
using solnerex.core.localization;
using solnerex.core.session;
using solnerex.core.wargServer;
using phoenix.attributes;
using phoenix.data.league.messages;
using phoenix.enums;
using phoenix.leaderboards.commands;
using phoenix.leaderboards.composition;
using phoenix.notifications;
using UnityEngine;

namespace phoenix.data.league
{
    /// <summary>
    /// Holds one LeagueInfo per league name. Single-league updates come from LeagueRank messages,
    /// and the full set comes from LeagueRanks. A session disconnect empties it.
    /// </summary>
    public class LeagueProvider : MapProvider<string, LeagueInfo>, IAsyncData
    {
        private SessionProvider session = null;

        private const int draftMasterNumber = 6;

        public DataComposition LeagueDates;

        /// <summary>
        /// Name of the league touched by the most recent LeagueRank message. Stays "UNKNOWN" until
        /// the first one arrives.
        /// </summary>
        public string LastLeagueUpdated = "UNKNOWN";

        public LeagueTiers ConstructedTiers
        {
            get; private set;
        }

        public LeagueTiers DraftTiers
        {
            get; private set;
        }

        public LeagueTiers GauntletTiers
        {
            get; private set;
        }

        public LeagueTiers ForgeTiers
        {
            get; private set;
        }

        /// <summary>
        /// Returns a data struct that describes the Draft league info for owner of this profile.
        /// </summary>
        public LeagueInfo Draft { get { return All["Draft"]; } }
        /// <summary>
        /// Returns a data struct that describes the Constructed league info for owner of this profile.
        /// </summary>
        public LeagueInfo Constructed { get { return All["Constructed"]; } }
        /// <summary>
        /// Returns a data struct that describes the Gauntlet league info for owner of this profile.
        /// </summary>
        public LeagueInfo Gauntlet { get { return All["Gauntlet"]; } }
        /// <summary>
        /// Returns a data struct that describes the Forge league info for owner of this profile.
        /// </summary>
        public LeagueInfo Forge { get { return All["Forge"]; } }

        public bool InDraftMasterLeague
        {
            get
            {
                return DraftLeague.League == League.InPlacement;
            }
        }

        /// <summary>
        /// LeagueTier for current Constructed Ladder Division with Member Name.
        /// </summary>
        public LeagueTier ConstructedLeague
        {
            get
            {
                // Constructed and Draft tiers are resolved from the whole LeagueInfo. Forge and
                // Gauntlet below go by NewScore alone.
                return ConstructedTiers.TierForLeagueInfo(Constructed);
            }
        }

        /// <summary>
        /// LeagueTier for current Draft Ladder Division with Member Name.
        /// </summary>
        public LeagueTier DraftLeague
        {
            get
            {
                return DraftTiers.TierForLeagueInfo(Draft);
            }
        }

        /// <summary>
        /// LeagueTier for current Forge Ladder Division with Member Name..
        /// </summary>
        public LeagueTier ForgeLeague
        {
            get
            {
                // The tier sets stay null until a LeagueRanks message has carried data for that
                // league.
                return ForgeTiers.TierForScore(Forge.NewScore);
            }
        }

        /// <summary>
        /// LeagueTier for current Gauntlet Ladder Division with Member Name.
        /// </summary>
        public LeagueTier GauntletLeague
        {
            get
            {
                return GauntletTiers.TierForScore(Gauntlet.NewScore);
            }
        }

        public LeagueTiers GetTiers(PhoenixLeagues league)
        {
            // Any league value not listed here falls back to the Constructed tiers.
            switch (league)
            {
                case PhoenixLeagues.Draft:
                    return DraftTiers;
                case PhoenixLeagues.Forge:
                    return ForgeTiers;
                case PhoenixLeagues.Gauntlet:
                    return GauntletTiers;
                default:
                    return ConstructedTiers;

            }
        }

        public LeagueTier GetCurrentTier(PhoenixLeagues league)
        {
            switch (league)
            {
                case PhoenixLeagues.Draft:
                    return DraftLeague;
                case PhoenixLeagues.Forge:
                    return ForgeLeague;
                case PhoenixLeagues.Gauntlet:
                    return GauntletLeague;
                default:
                    return ConstructedLeague;

            }
        }

        /// <summary>
        /// Sends only while uninitialized. After the ranks reply, repeated calls send nothing until
        /// a disconnect resets the state.
        /// </summary>
        public void Request()
        {
            if (!Initialized)
            {
                session.Write(Outgoing.LeagueGetRanks());
            }
        }

        private void Start()
        {
            Finder.TryFind(out session);
            // Two overloads of handleLeagueData, chosen by message type. OnDestroy removes exactly
            // these three listeners, so keep both lists in step.
            session.AddListener<LeagueRank>(handleLeagueData);
            session.AddListener<LeagueRanks>(handleLeagueData);
            session.AddListener<SessionProvider.Disconnected>(reset);

            //adding a fallback notification for season ending.  can be replaced easily if we get our own notification service
            Func<bool> checkEnabled = () =>
            {
                // Enabled only when ranked or draft PvP was last played inside the current league
                // dates. Both bounds count. It stays false while the dates or the account are not
                // loaded.
                bool enabled = false;

                if (LeagueDates != null)
                {
                    LeagueDurationData league;
                    if (LeagueDates.TryGetOne(out league))
                    {
                        var accountProvider = Finder.FindOrThrow<AccountProvider>();
                        if (accountProvider.Initialized)
                        {
                            //if the player has successfully played a match within the season, allow
                            WargTime? lastPlayed = accountProvider.Account.GetAttribute(PhoenixAttributes.RankedLastPlayedTime).Value;
                            enabled = (lastPlayed != null) && (lastPlayed >= league.StartDate && lastPlayed <= league.EndDate);

                            //check draft but if we got in the league because the season started dont display the notification
                            if (!enabled)
                            {
                                lastPlayed = accountProvider.Account.GetAttribute(PhoenixAttributes.DraftPvPLastPlayedTime).Value;
                                enabled = (lastPlayed != null) && (lastPlayed >= league.StartDate && lastPlayed <= league.EndDate);
                            }
                        }
                    }
                }

                return enabled;
            };

            // Registered before any league dates exist. The time factory below throws until
            // LeagueDates is set, so getLeagueDates asks for a recheck once the dates are in.
            var noti = new LazyLocalNotificationDefinition(NotificationID.SeasonEnd,
                                                        checkEnabled,
                                                        () =>
                                                        {
                                                            return null;
                                                        },
                                                        () =>
                                                        {
                                                            return (LocalizedString)"notifications.local.seasonrewards";
                                                        },
                                                        () =>
                                                        {
                                                            LeagueDurationData duration;

                                                            if (LeagueDates != null && LeagueDates.TryGetOne(out duration))
                                                            {
                                                                //Takes care of two potential problems
                                                                //1. We get the time before the league switches over.  This data says when it will for a certain period,
                                                                //not when it did.  We don't want the push notification to pop up before players can get the captured legends
                                                                //and see their position in a league
                                                                //2. We get this time prior to the server's push that says it's the end of the league.  Buffer by 24 hours so
                                                                //the push shows up first and doesnt show duplicates

                                                                return duration.EndDate.AsLocalTime.AddHours(24);
                                                            }
                                                            else
                                                            {
                                                                throw new InvalidOperationException("Unable to get LeagueDurationData");
                                                            }
                                                        });

            var provider = Finder.FindOrThrow<PhoenixNotificationProvider>();
            provider.AddLocalNotificationDefinition(noti);            
        }

        private void OnDestroy()
        {
            if (session != null)
            {
                session.RemoveListener<LeagueRank>(handleLeagueData);
                session.RemoveListener<LeagueRanks>(handleLeagueData);
                session.RemoveListener<SessionProvider.Disconnected>(reset);
            }
        }

        private void handleLeagueData(LeagueRank msg)
        {
            // Overwrites or adds one league's entry and leaves Initialized as it was.
            LastLeagueUpdated = msg.LeagueName;
            writableAll[msg.LeagueName] = msg.LeagueInfo;
        }

        private void handleLeagueData(LeagueRanks msg)
        {
           Tuple<string, int>[] leagues;
           // Tier keys are the enum names as strings. A league missing from the message keeps its
           // previous tiers, which can still be null.
           if(msg.LeaguesData.TryGetValue(PhoenixLeagues.Constructed.ToString(), out leagues))
           {
              ConstructedTiers = new LeagueTiers(leagues);
           }
           if (msg.LeaguesData.TryGetValue(PhoenixLeagues.Draft.ToString(), out leagues))
           {
              DraftTiers = new LeagueTiers(leagues);
           }
           if (msg.LeaguesData.TryGetValue(PhoenixLeagues.Gauntlet.ToString(), out leagues))
           {
              GauntletTiers = new LeagueTiers(leagues);
           }
           if (msg.LeaguesData.TryGetValue(PhoenixLeagues.Forge.ToString(), out leagues))
           {
              ForgeTiers = new LeagueTiers(leagues);
           }

           // The date fetch runs as a coroutine, so it finishes after Initialize. The notification
           // recheck happens at its end.
           StartCoroutine(getLeagueDates());
           Initialize(msg.LeaguesInfo);
        }

        private IEnumerator getLeagueDates()
        {
            var getDates = new GetLeagueDates();
            // Steps the nested enumerator by hand and yields each step, so Unity waits on whatever
            // it yields.
            while (getDates.MoveNext())
            {
                yield return getDates.Current;
            }

            LeagueDates = getDates.LeagueDates;
            // The season-end check and fire time both read LeagueDates, so scheduling is rechecked
            // only after the dates are assigned.
            Finder.FindOrThrow<PhoenixNotificationProvider>().CheckNotificationForScheduling(NotificationID.SeasonEnd);
        }

        private void reset()
        {
            // Clears the entries and Initialized so the next Request sends again. Tiers and
            // LeagueDates are kept.
            writableAll.Clear();
            Initialized = false;
        }
    }
}
