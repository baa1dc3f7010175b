/*
 * Starts the platform and a gateway with only the rewards and player-data answers registered, then
 * connects and authenticates the way ServerTest.Login does. It loads notifications, achievements
 * and achievement statuses together while requesting the account. It then checks that the
 * account's single daily quest has its progress and currency reward, and that a quest provider
 * reading the account produces a separate composition for display. It also checks that the one
 * pending notification is a completed game carrying a 50 reward. The servers and shared
 * preferences are torn down in finally, so a failing assertion still stops them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServer;
using phoenix.achievements;
using phoenix.attributes;
using phoenix.commerce;
using phoenix.dailyQuests;
using phoenix.data;
using phoenix.data.rewards;
using phoenix.match.notifications;
using phoenix.network;
using phoenix.preferences;
using solnerex.core.platform.providers;
using phoenix.login.commands;
using phoenix.rewards;
using solnerex.core.account;
using solnerex.core.achievements;
using solnerex.core.achievements.dailyQuests;
using solnerex.core.achievements.status;
using solnerex.core.attributes;
using solnerex.core.commands;
using solnerex.core.data.async;
using solnerex.core.data.composition;
using solnerex.core.notifications;
using solnerex.core.session;
using solnerex.core.wargServer;
using solnerex.core.wargServer.connectors;
using solnerex.core.networking.wargServer;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Rewards
{
    /// After login, from the gateway: the player's daily quests (an account attribute, with their progress among the
    /// achievement statuses) and the rewards of a game finished while away, waiting among the notifications.
    public class PendingRewardsAndQuestsTests : TestEngine
    {
        [Fact]
        public void AfterLoginTheDailyQuestsAndTheRewardsOfAFinishedGameLoad()
        {
            var data = Path.Combine(AppContext.BaseDirectory, "data.json");
            var accounts = Accounts.Load(data);
            var platform = new Platform(accounts);
            // Port 0 picks a free port, read back through platform.Url; Wait blocks until the
            // service is up.
            platform.Start("http://127.0.0.1:0").Wait();
            var gateway = new Gateway(accounts, data);
            // Only these two answer sets are registered here, not the full set ServerTest
            // registers.
            GameServer.Rewards.Answer(gateway);
            PlayerData.Answer(gateway);
            gateway.Start(0);
            try
            {
                Prefs.Reset();
                Prefs.Instance.PlatformAuthURL.Get().Change(platform.Url);
                // The auth URL points at this test's platform and the token is cleared before
                // PlatformProvider is created.
                PlatformProvider.ClearToken();
                Create<PlatformProvider>();
                // Definitions are initialized before the account factory builds the account.
                AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
                var session = Create<SessionProvider>();
                session.gameObject.AddComponent<SessionOptions>();
                var systemInfo = new SOLNEREXSystemInfo(new Dictionary<string, string> { { "Layout", "Desktop" } });
                // LogType is fully qualified because UnityEngine, also imported, has its own
                // LogType.
                var connector = new GatewayConnector("127.0.0.1", gateway.Port, true, "1.23.3.3313", systemInfo, new WargSocketLogConfiguration(false, solnerex.core.wargServer.LogType.Error));
                var connection = new AsyncConnection(connector);
                Run(new Connect(connection, connector));
                var auth = new Authenticate(connection, "alice", "wonderland");
                Run(auth);
                Assert.Null(auth.Error);
                // The session is initialized only after authentication succeeds, and every source
                // below reads through it.
                session.Initialize(connection.Session);

                var notifications = Create<Notifications>();
                notifications.SetSource(new WargNotificationsSource(session, PhoenixNotificationHandler.AutoAcknowledge));
                var account = Create<AccountProvider>();
                account.SetFactory(new PhoenixAccount());
                account.SetSource(new WargAccountSource(account, session));
                var achievements = Create<Achievements>();
                // The statuses component sits on the achievements' GameObject, and one
                // WargAchievementsSource feeds both.
                var statuses = achievements.gameObject.AddComponent<AchievementStatuses>();
                achievements.SetSource(new WargAchievementsSource(statuses, session, new PhoenixAchievements()));

                // The three stores load as one command while the account request runs alongside;
                // the wait below needs both, within 5 seconds.
                var load = new LoadAsyncData(new List<IAsyncData> { notifications, achievements, statuses });
                CommandUtil.Execute(load);
                account.Request();
                Assert.True(EngineLoop.RunUntil(() => load.Completed && account.Initialized, 5f), "the player's data did not load");

                // Exactly one daily quest, quest.win3, at progress 1 of 3.
                var quest = Assert.Single(account.Account.GetOne<DailyQuests>().All);
                Assert.Equal("quest.win3", quest.Key.ToString());
                Assert.Equal(1, quest.Value.Current);
                Assert.Equal(3, quest.Value.Max);
                // The quest's reward comes from its achievement's QuestData: a single reward of
                // 250 PhoenixBux.
                var questReward = Assert.IsType<PhoenixCurrencyReward>(Assert.Single(quest.Value.Achievement.GetOne<QuestData>().Rewards));
                Assert.Equal(CurrencyTypes.PhoenixBux, questReward.rewardCurrency);
                Assert.Equal(250, questReward.RewardAmount);

                // The quest list's provider turns each daily quest into what its renderer shows.
                var provider = Create<AccountQuests>();
                // Get reads the quests through getStatuses below. It must return one entry with
                // the same quest ID, built as a composition other than the achievement's own.
                var shown = Assert.Single(provider.Get());
                Assert.Equal(quest.Key, shown.Value.GetOne<QuestData>().ID);
                Assert.False(shown.Value.GetOne<phoenix.achievements.data.DeckRewardData>().HasThemeDeckReward);
                Assert.NotSame(quest.Value.Achievement.Composition, shown.Value);

                // The game finished while away is the only pending notification, and its single
                // reward is currency.
                var game = Assert.IsType<PhoenixGameCompleted>(Assert.Single(notifications.All).Payload);
                var gold = Assert.IsType<PhoenixCurrencyReward>(Assert.Single(game.Rewards));
                Assert.Equal(50, gold.RewardAmount);
                Assert.True(game.HasNormalPresentableRewards());
            }
            finally
            {
                gateway.Stop();
                platform.Stop().Wait();
                PlatformProvider.ClearToken();
                Prefs.Reset();
            }
        }

        /// A quest list's provider over the account's daily quests.
        class AccountQuests : phoenix.dailyQuests.questProviders.DefaultQuestProvider
        {
            protected override IDictionary<AchievementID, AchievementStatus> getStatuses()
            {
                // FindOrThrow throws when no AccountProvider exists, so Get works only after the
                // account provider has been created and loaded.
                return solnerex.core.Finder.FindOrThrow<AccountProvider>().Account.GetOne<DailyQuests>().All;
            }
        }
    }
}
