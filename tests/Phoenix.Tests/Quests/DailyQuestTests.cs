using System.Collections.Generic;
using System.Linq;
using phoenix.achievements;
using phoenix.advancedCampaign;
using phoenix.dailyQuests;
using phoenix.dailyQuests.questProviders;
using phoenix.dailyQuests.weeklyQuests;
using phoenix.notifications;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.async;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Quests
{
    /// The daily quests as the landing screen shows them: PhoenixDailyQuests over the account's quests, the quest list
    /// (QuestInstantiator), and a quest's reroll button (RerollSelectedQuest) asking the server for another quest.
    public class DailyQuestTests : ServerTest
    {
        [Fact]
        public void TheLandingListShowsTheDailyQuestsAndARerollReplacesOneOnlyOnce()
        {
            var session = Login();
            Create<PhoenixNotificationProvider>();
            Create<Archetypes>();
            Create<AdvancedCampaignProvider>();
            var achievements = Create<Achievements>();
            var statuses = achievements.gameObject.AddComponent<AchievementStatuses>();
            achievements.SetSource(new WargAchievementsSource(statuses, session, new PhoenixAchievements()));
            var quests = achievements.gameObject.AddComponent<PhoenixDailyQuests>();
            var weekly = Create<WeeklyCardProvider>();
            var events = Create<EventSystem>();
            EngineLoop.Frame();
            var load = new LoadAsyncData(new List<IAsyncData> { quests, weekly });
            CommandUtil.Execute(load);
            Assert.True(EngineLoop.RunUntil(() => load.Completed, 5f), "the quests did not load");

            // the quest prefab: its reroll button two levels under the quest's renderer
            var prefab = new GameObject("quest").AddComponent<SubscriptionProvider>();
            prefab.gameObject.AddComponent<RerollButtonQuestRenderer>();
            var panel = new GameObject("panel");
            panel.transform.SetParent(prefab.transform);
            var button = new GameObject("reroll").AddComponent<Button>();
            button.transform.SetParent(panel.transform);
            button.gameObject.AddComponent<RerollSelectedQuest>();
            prefab.gameObject.SetActive(false);

            var list = new GameObject("quests");
            list.SetActive(false);
            list.AddComponent<AllQuestsProvider>();
            Set(list.AddComponent<QuestInstantiator>(), "QuestRendererPrefab", prefab);
            list.SetActive(true);
            Assert.True(EngineLoop.RunUntil(() => quests.CanReroll, 5f), "the reroll time did not come");
            Assert.Equal("quest.win3", Assert.Single(rendered(list)));

            // the button's click, as the scene wires it to the RerollSelectedQuest beside it
            var shownButton = list.GetComponentsInChildren<Button>(true).Single();
            shownButton.onClick.AddListener(shownButton.GetComponent<RerollSelectedQuest>().RerollQuest);
            events.SetSelectedGameObject(shownButton.gameObject);
            shownButton.onClick.Invoke();
            Assert.True(EngineLoop.RunUntil(() => rendered(list).SequenceEqual(new[] { "quest.play5" }), 5f), "the rerolled quest was not replaced");
            Assert.True(EngineLoop.RunUntil(() => !quests.CanReroll, 5f), "a second reroll is still offered");
            Assert.Equal(new[] { "quest.play5" }, quests.All.Keys.Select(k => k.ToString()));
        }

        static IEnumerable<string> rendered(GameObject list)
        {
            return list.GetComponentsInChildren<RerollButtonQuestRenderer>(true).Where(r => r.Model != null).Select(r => r.Model.ID.ToString());
        }
    }
}
