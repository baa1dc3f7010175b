using phoenix.achievements;
using phoenix.achievements.data;
using phoenix.attributes;
using solnerex.core.achievements;
using solnerex.core.achievements.serialization;
using solnerex.core.achievements.status;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.session;
using solnerex.core.wargServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Start
{
    /// The achievements as GameInit joins them: Achievements and AchievementStatuses filled by a WargAchievementsSource,
    /// shown by TotalAchievementPoints.
    public class AchievementsTests : TestEngine
    {
        const string List = "{\"type\":\"AchievementList\",\"achievements\":[" +
            "{\"achievementID\":\"a.first\",\"name\":\"a.first.name\",\"attributes\":[{\"name\":102,\"value\":10}]}," +
            "{\"achievementID\":\"a.collector\",\"name\":\"a.collector.name\",\"attributes\":[{\"name\":102,\"value\":25}]}," +
            "{\"achievementID\":\"a.quest\",\"name\":\"a.quest.name\",\"attributes\":[{\"name\":102,\"value\":5}]}]," +
            "\"statuses\":[{\"achievementID\":\"a.first\",\"current\":1,\"max\":1},{\"achievementID\":\"a.collector\",\"current\":40,\"max\":100}]}";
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
            achievements.SetSource(new WargAchievementsSource(statuses, session, new Factory()));
        }

        class Factory : IAchievementFactory
        {
            public AchievementComponent Create(SerializableAchievement achievement)
            {
                return new DataComposition(
                    new AchievementComponent(achievement.AchievementID, achievement.Name, achievement.Attributes),
                    new AchievementPointsData(achievement.Attributes.GetAttribute<int?>(PhoenixAttributes.AchievementPoints))
                ).GetOne<AchievementComponent>();
            }
        }

        [Fact]
        public void TheAchievementsAndTheirProgressComeFromTheSessionAndTotalTheCompletedPoints()
        {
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
            Assert.Equal("10", text.text);
        }

        [Fact]
        public void AnAchievementTheServerGaveNoProgressForIsNotBegunAndANewCountKeepsTheOldOneAsPrevious()
        {
            session.Initialize(wargSession);
            wargSession.Receive(List);
            EngineLoop.Frame();
            var quest = statuses.All[new AchievementID("a.quest")];
            Assert.False(quest.IsCompleted());
            Assert.Equal(0, quest.Current);

            var collector = statuses.All[new AchievementID("a.collector")];
            var version = statuses.Version;
            statuses.Request();
            wargSession.Receive(List.Replace("\"current\":40", "\"current\":100"));
            EngineLoop.Frame();
            Assert.Same(collector, statuses.All[new AchievementID("a.collector")]);
            Assert.Equal(40, collector.Previous);
            Assert.True(collector.IsCompleted());
            Assert.NotEqual(version, statuses.Version);
        }
    }
}
