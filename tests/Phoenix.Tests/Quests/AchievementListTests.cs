/*
 * Loads the server's achievements and the player's statuses through LoadAsyncData, then builds an
 * AchievementDisplay with a complete and an incomplete row prefab, plus a TotalAchievementPoints
 * text. The list object stays inactive while its private prefab fields are set, so the display
 * starts only once it has them. The rows it creates are checked for their order, the prefab each
 * came from and the points each shows. The total is checked to count only the completed points.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.achievements;
using solnerex.core.achievements;
using solnerex.core.achievements.status;
using solnerex.core.commands;
using solnerex.core.data.async;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Quests
{
    /// The achievements screen with the server's achievements and the player's progress in them: AchievementDisplay
    /// lists those worth points (completed first, a hidden one only once completed, a sub-achievement under its parent),
    /// each row showing its points, and TotalAchievementPoints adds up the completed ones.
    public class AchievementListTests : ServerTest
    {
        [Fact]
        public void TheListShowsCompletedAchievementsFirstAndSubAchievementsUnderTheirParentAndTotalsTheCompletedPoints()
        {
            var session = Login();
            var achievements = Create<Achievements>();
            var statuses = achievements.gameObject.AddComponent<AchievementStatuses>();
            achievements.SetSource(new WargAchievementsSource(statuses, session, new PhoenixAchievements()));
            // Both sources load in one command; the achievements source is built on the statuses,
            // so completion is known before the list is built.
            var load = new LoadAsyncData(new List<IAsyncData> { achievements, statuses });
            CommandUtil.Execute(load);
            Assert.True(EngineLoop.RunUntil(() => load.Completed, 5f), "the achievements did not load");

            var list = new GameObject("list");
            // Kept inactive so the display starts only after its prefab fields are set.
            list.SetActive(false);
            var display = list.AddComponent<AchievementDisplay>();
            Set(display, "completePrefab", row("complete"));
            Set(display, "incompletePrefab", row("incomplete"));
            var total = Create<Text>();
            total.gameObject.AddComponent<TotalAchievementPoints>();
            list.SetActive(true);
            EngineLoop.Frame();
            EngineLoop.Frame();

            var rows = Enumerable.Range(0, list.transform.childCount).Select(i => list.transform.GetChild(i)).ToList();
            // Order: the completed firstDeck first, then collector followed directly by its silver
            // sub-achievement.
            Assert.Equal(new[] { "achievement.firstDeck", "achievement.collector", "achievement.collector.silver" },
                rows.Select(r => r.GetComponent<SubscriptionProvider>().Data.GetOne<AchievementComponent>().AchievementID.ToString()));
            Assert.Equal(new[] { "complete(Clone)", "incomplete(Clone)", "incomplete(Clone)" }, rows.Select(r => r.name));
            Assert.Equal(new[] { "10", "25", "50" }, rows.Select(r => r.GetComponentInChildren<Text>().text));
            // Only firstDeck is completed, so the total is its 10 points, not 10 + 25 + 50 = 85.
            Assert.Equal("10", total.text);
        }

        /// <summary>
        /// Builds a row prefab: a SubscriptionProvider with a child text named Points that
        /// AchievementPointRenderer fills; the clone's name tells which prefab a row came from.
        /// </summary>
        static SubscriptionProvider row(string name)
        {
            var row = new GameObject(name).AddComponent<SubscriptionProvider>();
            Child<Text>(row.gameObject, "Points").gameObject.AddComponent<AchievementPointRenderer>();
            return row;
        }
    }
}
