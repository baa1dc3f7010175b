/*
 * Feeds achievement data through a WargAchievementsSource into Achievements and
 * AchievementStatuses, then checks what the UI components make of it. Each test starts the session
 * and feeds List. From there the tests check the initial request, the points total, a progress
 * update, a quest's rendering, an achievement without rewards, and the staggered toasts.
 */
using phoenix.achievements;
using phoenix.achievements.data;
using phoenix.attributes;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using solnerex.core.attributes;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Phoenix.Tests.UI;
using phoenix.dailyQuests;
using phoenix.data.rewards;

namespace Phoenix.Tests.Start
{
    /// The achievements as GameInit joins them: Achievements and AchievementStatuses filled by a WargAchievementsSource,
    /// shown by TotalAchievementPoints.
    public class AchievementsTests : UiTest
    {
        /// <summary>
        /// Three achievements, but statuses for only two: a.first is complete at 1 of 1 and
        /// a.collector is at 40 of 100. a.quest has no status, and it is the only one with a
        /// description key and a reward list of 1500 PhoenixBux.
        /// </summary>
        const string List = "{\"type\":\"AchievementList\",\"achievements\":[" +
            "{\"achievementID\":\"a.first\",\"name\":\"a.first.name\",\"attributes\":[{\"name\":102,\"value\":10}]}," +
            "{\"achievementID\":\"a.collector\",\"name\":\"a.collector.name\",\"attributes\":[{\"name\":102,\"value\":25}]}," +
            "{\"achievementID\":\"a.quest\",\"name\":\"a.quest.name\",\"attributes\":[{\"name\":102,\"value\":5},{\"name\":136,\"value\":true}," +
            "{\"name\":143,\"value\":\"quest.win3.description\"},{\"name\":232,\"value\":[{\"type\":\"PhoenixCurrencyReward\",\"rewardType\":\"PhoenixBux\",\"rewardAmount\":1500}]}]}]," +
            "\"statuses\":[{\"achievementID\":\"a.first\",\"current\":1,\"max\":1},{\"achievementID\":\"a.collector\",\"current\":40,\"max\":100}]}";
        const string Quest = "a.quest";
        readonly SessionProvider session;
        readonly AsyncWargSession wargSession = new AsyncWargSession();
        readonly Achievements achievements;
        readonly AchievementStatuses statuses;

        public AchievementsTests()
        {
            AttributeDefinitions.Initialize(PhoenixAttributes.Definitions);
            session = Create<SessionProvider>();
            achievements = Create<Achievements>();
            statuses = achievements.gameObject.AddComponent<AchievementStatuses>();
            achievements.SetSource(new WargAchievementsSource(statuses, session, new PhoenixAchievements()));
        }

        [Fact]
        public void TheAchievementsAndTheirProgressComeFromTheSessionAndTotalTheCompletedPoints()
        {
            // Starting the session is enough for the source to send GetAchievements. Both
            // components stay uninitialized until the reply arrives.
            session.Initialize(wargSession);
            EngineLoop.Frame();
            string json;
            Assert.True(wargSession.TryTakeOutgoing(out json));
            Assert.Equal("{\"type\":\"GetAchievements\"}", json);
            Assert.False(achievements.Initialized || statuses.Initialized);

            wargSession.Receive(List);
            EngineLoop.Frame();
            Assert.True(achievements.Initialized && statuses.Initialized);
            Assert.Equal("a.first.name", achievements.All[new AchievementID("a.first")].Name.ID);

            var text = Create<Text>();
            text.gameObject.AddComponent<TotalAchievementPoints>();
            EngineLoop.Frame();
            // Only completed achievements count. a.first, at 1 of 1, adds its 10; a.collector at
            // 40 of 100 and the status-less a.quest add nothing.
            Assert.Equal("10", text.text);
        }

        [Fact]
        public void AnAchievementTheServerGaveNoProgressForIsNotBegunAndANewCountKeepsTheOldOneAsPrevious()
        {
            session.Initialize(wargSession);
            wargSession.Receive(List);
            EngineLoop.Frame();
            var quest = statuses.All[new AchievementID("a.quest")];
            // a.quest has no status in the message, yet an entry exists for it that is not
            // completed and has Current 0.
            Assert.False(quest.IsCompleted());
            Assert.Equal(0, quest.Current);

            var collector = statuses.All[new AchievementID("a.collector")];
            var version = statuses.Version;
            // The second request is answered with a.collector at 100 of 100. The same status
            // object is updated, keeps 40 as Previous, and the collection's version changes.
            statuses.Request();
            wargSession.Receive(List.Replace("\"current\":40", "\"current\":100"));
            EngineLoop.Frame();
            Assert.Same(collector, statuses.All[new AchievementID("a.collector")]);
            Assert.Equal(40, collector.Previous);
            Assert.True(collector.IsCompleted());
            Assert.NotEqual(version, statuses.Version);
        }
    
        /// <summary>
        /// Adds an empty child with the given name under the reward image, to serve as one of its
        /// sprites.
        /// </summary>
        static GameObject sprite(RewardImage image, string name)
        {
            var sprite = new GameObject(name);
            sprite.transform.SetParent(image.transform, false);
            return sprite;
        }

        [Fact]
        public void AQuestShowsItsDescriptionAndItsRewardsAmountAndType()
        {
            session.Initialize(wargSession);
            wargSession.Receive(List);
            EngineLoop.Frame();
            var quest = achievements.All[new AchievementID(Quest)];
            Assert.True(quest.GetOne<QuestData>().IsDailyQuest);
            Assert.IsType<PhoenixCurrencyReward>(Assert.Single(quest.GetOne<QuestData>().Rewards));

            var view = Create<SubscriptionProvider>();
            view.Data = quest.Composition;
            var description = Child<Text>(view.gameObject);
            description.gameObject.AddComponent<QuestDescriptionRenderer>();
            var amount = Child<Text>(view.gameObject);
            amount.gameObject.AddComponent<RewardAmountLabel>();
            var image = Child<RewardImage>(view.gameObject);
            var bux = sprite(image, "PhoenixBux");
            var gold = sprite(image, "Gold");
            // Gold comes first in the array, so an active bux sprite shows that the image picks
            // the sprite matching the reward type rather than the first one.
            Set(image, "sprites", new[] { gold, bux });
            EngineLoop.Frame();

            // The description key resolves through localization to this text.
            Assert.Equal("Win three games.", description.text);
            // The amount uses group separators of the current culture, so 1500 reads 1,500 in
            // English.
            Assert.Equal(1500.ToString("N0", TextLocalization.CurrentCultureInfo), amount.text);
            Assert.True(bux.activeSelf);
            Assert.False(gold.activeSelf);
        }

        [Fact]
        public void AnAchievementWithoutRewardsIsNoDailyQuestAndItsRewardImageShowsNothingNew()
        {
            session.Initialize(wargSession);
            wargSession.Receive(List);
            EngineLoop.Frame();
            var first = achievements.All[new AchievementID("a.first")];
            Assert.False(first.GetOne<QuestData>().IsDailyQuest);
            // With no reward list, the quest data is not a daily quest and has no reward type.
            Assert.Equal(string.Empty, first.GetOne<QuestData>().RewardType);

            var view = Create<SubscriptionProvider>();
            view.Data = first.Composition;
            var image = Child<RewardImage>(view.gameObject);
            var bux = sprite(image, "PhoenixBux");
            // The sprite starts inactive and must stay inactive; renderedReward staying null shows
            // that nothing was rendered.
            bux.SetActive(false);
            Set(image, "sprites", new[] { bux });
            EngineLoop.Frame();
            Assert.False(bux.activeSelf);
            Assert.Null(Get(image, "renderedReward"));
        }

        [Fact]
        public void EachCompletedAchievementOfAGameIsToastedOneAfterTheOther()
        {
            session.Initialize(wargSession);
            wargSession.Receive(List);
            EngineLoop.Frame();
            // The toast view is an inactive template that the StaggeredInstantiator clones under
            // the toaster.
            var toastView = new GameObject("AchievementToastView");
            toastView.AddComponent<SubscriptionProvider>();
            toastView.SetActive(false);
            var toaster = new GameObject("AchievementToast");
            var instantiator = toaster.AddComponent<core.util.instantiation.StaggeredInstantiator>();
            Set(instantiator, "prefab", toastView);
            toaster.AddComponent<AchievementToast>();

            // Only the two AchievementComplete deltas are expected as toasts; the
            // DailyQuestProgressed delta for a.quest is not among them.
            Run(new phoenix.rewards.commands.ShowAchievementToast(new System.Collections.Generic.List<phoenix.achievements.messages.AchievementDelta>
            {
                new phoenix.achievements.messages.AchievementDelta { achievementID = new AchievementID("a.first"), name = "AchievementComplete" },
                new phoenix.achievements.messages.AchievementDelta { achievementID = new AchievementID("a.quest"), name = "DailyQuestProgressed" },
                new phoenix.achievements.messages.AchievementDelta { achievementID = new AchievementID("a.collector"), name = "AchievementComplete" },
            }));
            EngineLoop.Frame();
            // After one frame only the first toast exists. The second comes later, so the test
            // waits up to two seconds for a second child.
            Assert.Equal(1, toaster.transform.childCount);
            Assert.Equal("a.first.name", toaster.transform.GetChild(0).GetComponent<SubscriptionProvider>().Data.GetOne<AchievementComponent>().Name.ID);
            EngineLoop.RunUntil(() => toaster.transform.childCount == 2, 2f);
            Assert.Equal("a.collector.name", toaster.transform.GetChild(1).GetComponent<SubscriptionProvider>().Data.GetOne<AchievementComponent>().Name.ID);
        }
    }
}
