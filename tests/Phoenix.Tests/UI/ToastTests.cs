/*
 * Exercises the toaster's message and quest toasts and the streak toaster against prefabs built in
 * code. The constructor creates a Toaster and a parent transform and gives the toaster two
 * inactive prefabs, each with a transparent canvas group and a NameLookupText title. Tests run
 * toast commands, then wait with EngineLoop.RunUntil on alpha, progress or completion where timing
 * varies, and use fixed frame counts only for spawning and cleanup.
 */
using System.Linq;
using phoenix.data.basic;
using phoenix.UI;
using phoenix.UI.globalNav;
using solnerex.core.commands;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.UI
{
    /// Toasts: a message that fades in, stays and goes, and a quest's progress that counts up until it is put away.
    public class ToastTests : UiTest
    {
        readonly Toaster toaster;
        readonly Transform parent;

        public ToastTests()
        {
            toaster = Create<Toaster>();
            parent = new GameObject("toasts").transform;
            toaster.ToastMessagePrefab = toastPrefab("ToastMessage");
            toaster.ToastPrefab = toastPrefab("ToastQuest");
        }

        /// <summary>
        /// The prefab stays inactive so it never runs as a live object, and it starts at alpha 0 so
        /// the fade-in can be observed.
        /// </summary>
        static SubscriptionProvider toastPrefab(string name)
        {
            var prefab = new GameObject(name);
            prefab.SetActive(false);
            var provider = prefab.AddComponent<SubscriptionProvider>();
            prefab.AddComponent<CanvasGroup>().alpha = 0f;
            Child<NameLookupText>(prefab, "Title");
            return provider;
        }

        [Fact]
        public void AMessageToastFadesInStaysAndGoes()
        {
            // The last argument, 1f, is the stay time. The later range check expects the toast to
            // complete between one and two seconds after it is fully visible.
            var toast = new ToastMessage(toaster.ToastMessagePrefab, "Deck saved", parent, 1f);
            CommandUtil.Execute(toast);
            Frames(2);
            Assert.Equal(1, parent.childCount);
            var shown = parent.GetChild(0);
            Assert.Equal("Deck saved", shown.GetComponentInChildren<Text>().text);

            // Timing starts once alpha reaches 1, so the measured span covers the stay plus the
            // fade-out.
            Assert.True(EngineLoop.RunUntil(() => shown.GetComponent<CanvasGroup>().alpha == 1f));
            float visibleFrom = Time.time;
            Assert.True(EngineLoop.RunUntil(() => toast.Completed));
            Assert.InRange(Time.time - visibleFrom, 1f, 2f);
            // One frame after completion the shown toast has been removed from the parent.
            Frames(1);
            Assert.Equal(0, parent.childCount);
        }

        [Fact]
        public void AQuestToastCountsItsProgressUpAndStaysUntilStopped()
        {
            // The toast starts at 4 and counts up to 8 out of 10, so Progress should end at 8 / 10
            // = 0.8.
            var toast = new ToastQuest(toaster.ToastPrefab, parent, "quests/win", "Win games", "Win 10 games", 4, 8, 10);
            CommandUtil.Execute(toast);
            Frames(1);
            var shown = parent.GetChild(0).GetComponent<SubscriptionProvider>();
            var progress = shown.Data.GetOne<BasicTieredProgress>();
            Assert.Equal("Win games", shown.GetComponentInChildren<Text>().text);
            // Right after spawning, the counter has left 4 but not yet reached 8.
            Assert.InRange(progress.Current, 4f, 7.9f);

            Assert.True(EngineLoop.RunUntil(() => progress.Current == 8f));
            Assert.Equal(0.8f, progress.Progress, 3);
            // Extra frames after reaching the target show that a quest toast does not complete on
            // its own.
            Frames(3);
            Assert.False(toast.Completed);

            // Only Stop lets the toast complete and remove itself from the parent.
            toast.Stop();
            Assert.True(EngineLoop.RunUntil(() => toast.Completed));
            Assert.Equal(0, parent.childCount);
        }

        [Fact]
        public void AWinStreakToastShowsTheStreaksChestsAndChecksTheWinsSoFar()
        {
            // Same inactive-holder pattern as an asset prefab: the prefab stays active itself but
            // does not run in the scene.
            var assets = new GameObject("assets");
            assets.SetActive(false);
            var prefab = new GameObject("StreakToast");
            prefab.transform.SetParent(assets.transform, false);
            var provider = prefab.AddComponent<SubscriptionProvider>();
            var renderer = prefab.AddComponent<phoenix.StreakRenderer>();
            var chests = new SubscriptionProvider[3];
            var checks = new Animator[3];
            // Three chest and check slots, one for each entry in the streak configuration sent
            // below.
            for (int i = 0; i < 3; i++)
            {
                chests[i] = Child<SubscriptionProvider>(prefab, "Chest" + i);
                checks[i] = Child<Animator>(prefab, "Check" + i);
            }
            Set(renderer, "winRenderers", chests);
            Set(renderer, "checkAnimator", checks);
            var streaks = Create<phoenix.StreakToaster>();
            Set(streaks, "prefab", provider);

            // CurrentProgress 2 over a three-entry streak configuration.
            streaks.Show(new phoenix.match.notifications.PhoenixGameCompleted
            {
                GameType = "Versus",
                StreakData = new phoenix.match.messages.RankedModeStreakData { CurrentProgress = 2, StreakConfiguration = new System.Collections.Generic.List<string> { "Bronze", "Silver", "PhoenixBux" } },
            });
            Frames(2);

            var toast = streaks.transform.GetChild(0);
            // The toast's title is the localized "toaster.rankedwin.title" text.
            Assert.Equal(new solnerex.core.localization.LocalizableText("toaster.rankedwin.title").DisplayText, toast.GetComponent<SubscriptionProvider>().Data.GetOne<LocalizedDescription>().Description);
            // Skip(1) drops the toast's own root provider, leaving the three chest providers in
            // hierarchy order.
            var shown = toast.GetComponentsInChildren<SubscriptionProvider>().Skip(1).Select(c => c.Data.GetOne<BasicImage>().ImageName).ToArray();
            // Bronze and Silver map to their own chest images, and the third configuration entry
            // maps to the entitlement chest.
            Assert.Equal(new[] { "reward-chest-bronze", "reward-chest-silver", "reward-chest-entitlement" }, shown);
            var marks = toast.GetComponentsInChildren<Animator>();
            // With CurrentProgress 2, only the second check mark is expected on.
            Assert.False(marks[0].GetBool("CheckMarkOn"));
            Assert.True(marks[1].GetBool("CheckMarkOn"));
            Assert.False(marks[2].GetBool("CheckMarkOn"));
        }
    }
}
