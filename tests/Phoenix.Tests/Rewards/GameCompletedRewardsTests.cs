/*
 * Feeds a hand-written PendingNotifications message into an AsyncWargSession and checks how the
 * notification store and the reward checks read it. Both tests attach Notifications to a
 * SessionProvider over that session through a WargNotificationsSource with the auto-acknowledge
 * handler. They take one outgoing message before receiving, so a later TryTakeOutgoing sees only
 * what the test itself causes.
 */
using System.Linq;
using phoenix.command;
using phoenix.data.context;
using phoenix.data.rewards;
using phoenix.match.notifications;
using phoenix.network;
using phoenix.rewards;
using solnerex.core.notifications;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Rewards
{
    /// A finished game's rewards, as they wait among the pending notifications until the player has seen them.
    public class GameCompletedRewardsTests : TestEngine
    {
        /// <summary>
        /// Two completed ranked games: "won" has one SilverChest reward with one arch ID, "lost"
        /// has an empty reward list. The tests rely on this order, reading the first game as the
        /// chest one and the last notification as the empty one.
        /// </summary>
        const string Pending = "{\"type\":\"PendingNotifications\",\"notifications\":[" +
            "{\"id\":\"won\",\"payload\":{\"type\":\"PhoenixGameCompleted\",\"gameType\":\"Ranked\",\"rewards\":[" +
                "{\"type\":\"PhoenixChestReward\",\"rewardType\":\"SilverChest\",\"rewardAmount\":1,\"archIDs\":[\"6f1c2a7e-0000-4000-8000-000000000900\"]}]}}," +
            "{\"id\":\"lost\",\"payload\":{\"type\":\"PhoenixGameCompleted\",\"gameType\":\"Ranked\",\"rewards\":[]}}]}";

        [Fact]
        public void AGameWithAChestIsPresentedAndOneWithoutIsNot()
        {
            var session = Create<SessionProvider>();
            var wargSession = new AsyncWargSession();
            session.Initialize(wargSession);
            var notifications = Create<Notifications>();
            notifications.SetSource(new WargNotificationsSource(session, PhoenixNotificationHandler.AutoAcknowledge));
            string json;
            // Whatever the source sent on attaching, if anything, is discarded; the return value
            // is ignored.
            wargSession.TryTakeOutgoing(out json);

            wargSession.Receive(Pending);
            // One engine frame lets the source process the received message.
            EngineLoop.Frame();

            var games = notifications.All.Select(n => n.Payload).OfType<PhoenixGameCompleted>().ToList();
            Assert.Equal(2, games.Count);
            var chest = Assert.IsType<PhoenixChestReward>(Assert.Single(games[0].Rewards));
            Assert.Equal("SilverChest", chest.RewardType);
            Assert.Equal("6f1c2a7e-0000-4000-8000-000000000900", chest.ArchIDs.Single().ToString());
            // A game with the chest counts as presentable; the empty reward list does not.
            Assert.True(games[0].HasNormalPresentableRewards());
            Assert.False(games[1].HasNormalPresentableRewards());
        }

        [Fact]
        public void DismissingThePresentedOfferAcknowledgesItsNotification()
        {
            var session = Create<SessionProvider>();
            var wargSession = new AsyncWargSession();
            session.Initialize(wargSession);
            var notifications = Create<Notifications>();
            notifications.SetSource(new WargNotificationsSource(session, PhoenixNotificationHandler.AutoAcknowledge));
            string json;
            wargSession.TryTakeOutgoing(out json);
            wargSession.Receive(Pending);
            EngineLoop.Frame();

            var context = ContextObjectUtil.CreateContextObject("GoToRewardsContext");
            try
            {
                // The rewards context is given the last notification's game, "lost", so dismissing
                // it concerns that notification.
                context.Add(new RewardsContainerContext()).iCanHasRewards = (PhoenixGameCompleted)notifications.All.Last().Payload;
                DismissContextNotification.DismissRewardsToPlayerContextNotification();
            }
            finally
            {
                // Cleanup runs in finally, so the named context object is removed even when
                // dismissal throws.
                ContextObjectUtil.CleanupContextObject("GoToRewardsContext");
            }

            // Only "won" stays pending, and the next outgoing message is exactly the
            // acknowledgement for "lost".
            Assert.Equal("won", Assert.Single(notifications.All).NotificationID);
            Assert.True(wargSession.TryTakeOutgoing(out json));
            Assert.Equal("{\"type\":\"AcknowledgeNotification\",\"id\":\"lost\"}", json);
        }
    }
}
