/*
 * Shows the landing screen's daily quests and weekly card for alice through PhoenixDailyQuests,
 * which her login loads. questList builds an inactive list with AllQuestsProvider and a
 * QuestInstantiator and sets the given prefab field through UiTest.Set. It then activates the
 * list, so the instantiator starts with its prefab in place. One test rerolls the single shown
 * quest through its button, then checks that the quest is replaced and that no second reroll is
 * offered. The other test checks the weekly card's progress, its animator flags and its grayscale.
 */
using System.Collections.Generic;
using System.Linq;
using phoenix.dailyQuests;
using phoenix.dailyQuests.questProviders;
using phoenix.dailyQuests.weeklyQuests;
using Phoenix.Tests.UI;
using solnerex.core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Quests
{
    /// The daily quests and the weekly card as the landing screen shows them: PhoenixDailyQuests over the account's
    /// quests, the WeeklyCardProvider, the quest list (QuestInstantiator) with a quest's reroll button (RerollSelectedQuest).
    public class DailyQuestTests : Phoenix.Tests.Server.ServerTest
    {
        readonly PhoenixDailyQuests quests;
        readonly EventSystem events;

        public DailyQuestTests()
        {
            LogIn("alice", "wonderland"); // the quests and the weekly card load with the account's data
            quests = Finder.FindOrThrow<PhoenixDailyQuests>();
            // An EventSystem, so the reroll button can be the selected object when it is clicked.
            events = Create<EventSystem>();
        }

        /// <summary>
        /// field names the QuestInstantiator prefab field to fill; the prefab is deactivated first
        /// so that only the list's instances run.
        /// </summary>
        GameObject questList(string field, SubscriptionProvider prefab)
        {
            prefab.gameObject.SetActive(false);
            var list = new GameObject("quests");
            list.SetActive(false);
            list.AddComponent<AllQuestsProvider>();
            UiTest.Set(list.AddComponent<QuestInstantiator>(), field, prefab);
            list.SetActive(true);
            return list;
        }

        [Fact]
        public void TheLandingListShowsTheDailyQuestsAndARerollReplacesOneOnlyOnce()
        {
            // the quest prefab: its reroll button two levels under the quest's renderer
            var prefab = new GameObject("quest").AddComponent<SubscriptionProvider>();
            // The renderer sits on the prefab's root, and the reroll button lies two levels below
            // it, under panel.
            prefab.gameObject.AddComponent<RerollButtonQuestRenderer>();
            var panel = new GameObject("panel");
            panel.transform.SetParent(prefab.transform);
            var button = new GameObject("reroll").AddComponent<Button>();
            button.transform.SetParent(panel.transform);
            button.gameObject.AddComponent<RerollSelectedQuest>();

            var list = questList("QuestRendererPrefab", prefab);
            // Rerolling is offered only once the server's reroll time has come, so the test waits
            // for CanReroll before reading the list.
            Assert.True(EngineLoop.RunUntil(() => quests.CanReroll, 5f), "the reroll time did not come");
            Assert.Equal("quest.win3", Assert.Single(rendered(list)));

            // the button's click, as the scene wires it to the RerollSelectedQuest beside it
            var shownButton = list.GetComponentsInChildren<Button>(true).Single();
            // The click listener is added by hand, and the button is selected before the click
            // because the reroll acts on the selected quest.
            shownButton.onClick.AddListener(shownButton.GetComponent<RerollSelectedQuest>().RerollQuest);
            events.SetSelectedGameObject(shownButton.gameObject);
            shownButton.onClick.Invoke();
            // quest.play5 takes the place of quest.win3 in the list; CanReroll then turning false
            // shows that only one reroll is allowed.
            Assert.True(EngineLoop.RunUntil(() => rendered(list).SequenceEqual(new[] { "quest.play5" }), 5f), "the rerolled quest was not replaced");
            Assert.True(EngineLoop.RunUntil(() => !quests.CanReroll, 5f), "a second reroll is still offered");
            Assert.Equal(new[] { "quest.play5" }, quests.All.Keys.Select(k => k.ToString()));
        }

        static IEnumerable<string> rendered(GameObject list)
        {
            // Renderers without a model are skipped, so only instances showing a quest count; each
            // yields its model's id.
            return list.GetComponentsInChildren<RerollButtonQuestRenderer>(true).Where(r => r.Model != null).Select(r => r.Model.ID.ToString());
        }

        [Fact]
        public void TheWeeklyCardTheServerGivesIsShownInProgressAndInColour()
        {
            var prefab = new GameObject("weekly").AddComponent<SubscriptionProvider>();
            var animator = new GameObject("root").AddComponent<Animator>();
            animator.transform.SetParent(prefab.transform);
            UiTest.Set(prefab.gameObject.AddComponent<WeeklyCardRenderer>(), "weeklyCardRootAnim", animator);
            // Starts half gray, so a value of 0 later shows that the renderer put the card in full
            // colour.
            prefab.gameObject.AddComponent<AnimateGrayscale>().Gray = 0.5f;

            var list = questList("WeeklyCardRendererPrefab", prefab);
            EngineLoop.Frame();
            var shown = Assert.Single(list.GetComponentsInChildren<WeeklyCardRenderer>(true));
            // After activating the instance, two frames let it bind its model and set its
            // animator.
            shown.gameObject.SetActive(true); // an instance of the (active) prefab asset
            EngineLoop.Frame();
            EngineLoop.Frame();
            animator = shown.GetComponentInChildren<Animator>();
            // The card's BasicProgress reports a Current value of 1.
            Assert.Equal(1f, shown.Model.GetOne<phoenix.data.basic.BasicProgress>().Current);
            Assert.True(animator.GetBool("InProgress"));
            // Locked-1 false together with InProgress true: the card is unlocked and being worked
            // on.
            Assert.False(animator.GetBool("Locked-1"));
            Assert.Equal(0f, shown.GetComponent<AnimateGrayscale>().Gray);
        }
    }
}
