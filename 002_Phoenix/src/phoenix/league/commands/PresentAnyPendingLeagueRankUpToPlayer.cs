using solnerex.core;
using solnerex.core.achievements.messages;
using solnerex.core.achievements.status;
using solnerex.core.account;
using solnerex.core.commands;
using solnerex.core.notifications;
using solnerex.core.notifications.messages.incoming;
using phoenix.command;
using UnityEngine;
using phoenix.data.league.messages;
using solnerex.core.session;
using System.Collections.Generic;
using System.Linq;

namespace phoenix.league.commands
{
    /// <summary>
    /// Ask if the player has rank up. If they have, we will
    /// - Update the player's last seen league
    /// - Present them with a rank up animation
    /// </summary>
    public class PresentAnyPendingLeagueRankUpToPlayer : Command
    {
        /// <summary>
        /// This is in seconds of unscaled time.
        /// </summary>
        private const float TIMEOUT = 5f;

        override protected System.Collections.IEnumerator execute()
        {
            Notifications notifications = Finder.FindOrThrow<Notifications>();
            // Unscaled time keeps pauses and time scale from stretching the wait.
            float timeout = Time.unscaledTime + TIMEOUT;
            while (!notifications.Initialized && Time.unscaledTime < timeout)
            {
                yield return null;
            }
            // After the timeout the latency is logged and nothing is presented or acknowledged.
            if (!notifications.Initialized)
            {
                SessionProvider sessionProvider = Finder.FindOrThrow<SessionProvider>();
                Debug.LogErrorFormat("Notifications were not initialized after PresentAnyPendingLeagueRankUpToPlayer waited {0} second(s). "
                    + "Average latency: {1}", TIMEOUT, sessionProvider.Session.LatencyAverage);
                yield break;
            }

            bool acknowledgeAllRankUpNotifications = false;
            // All season resets happen at the same time, but SRs will declare a reset every time, even if the
            // seasons are identical. If we see any SRs, present the player with a season reset.
            // Don't flood them with a bunch of rankups immediately afterwards.
            IEnumerable<LeagueSeasonReset> leagueSeasonResetEvents = getSeasonResetEvents(notifications);
            // Both lists are built in full here, before any prompt opens. Notifications that
            // arrive while prompts are showing are not included.
            IEnumerable<LeagueRank> leagueRankUpEvents = getRankUpEvents(notifications);
            foreach (LeagueSeasonReset rankReset in leagueSeasonResetEvents)
            {
                // Each reset is presented in turn. The next one waits until the previous
                // presentation command ends.
                yield return new PresentLeagueResetToPlayer(rankReset);
                // A single reset is enough to make every rank-up below acknowledged only.
                if (!acknowledgeAllRankUpNotifications)
                {
                    acknowledgeAllRankUpNotifications = true;
                }
            }

            if (acknowledgeAllRankUpNotifications)
            {
                // Acknowledge any LeagueRank notifications without presenting. Players were
                // acknowledging these after closing the season reset notification, and we'd flood
                // them with a bunch of LRs. Avoid that.
                foreach (LeagueRank rankup in leagueRankUpEvents)
                {
                    notifications.Acknowledge(rankup);
                }
            }
            else
            {
                // This branch runs only when there were no resets. Each rank-up is then presented
                // one after another.
                foreach (LeagueRank rankupEvent in leagueRankUpEvents)
                {
                    yield return new PresentLeagueRankUpToPlayer(rankupEvent);
                }
            }
        }

        private IEnumerable<LeagueSeasonReset> getSeasonResetEvents(Notifications notifications)
        {
            List<LeagueSeasonReset> rankResetEvents = new List<LeagueSeasonReset>();
            foreach (Notification notification in notifications.All)
            {
                LeagueSeasonReset rankup = notification.Payload as LeagueSeasonReset;
                if (rankup != null)
                {
                    rankResetEvents.Add(rankup);
                }
            }
            return rankResetEvents;
        }

        private IEnumerable<LeagueRank> getRankUpEvents(Notifications notifications)
        {
            List<LeagueRank> rankUpEvents = new List<LeagueRank>();
            foreach (Notification notification in notifications.All)
            {
                // Payloads of any other type come back as null and are skipped.
                LeagueRank rankup = notification.Payload as LeagueRank;
                // For some reason, sometimes these LeagueRank messages don't have a LeagueInfo.
                // Only care about the messages that have a LeagueInfo - we will use that data to both:
                // [A] ignore notifications where the load failed, and
                // [B] ignore notifications where the player has already seen the rank.
                if (rankup != null
                    && rankup.LeagueInfo != null
                    && rankup.LeagueInfo.HasRankedUp(rankup.GetLeague()))
                {
                    rankUpEvents.Add(rankup);
                }
            }
            return rankUpEvents;
        }
    }
}
