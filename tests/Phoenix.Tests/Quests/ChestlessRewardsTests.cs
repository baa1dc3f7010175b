/*
 * Sets up a ChestlessRewardHandler that maps an achievement name to a prefab. It then logs carol
 * in, loads her notifications, collection and archetypes, and runs
 * PresentAllPendingRewardsToPlayer. A sceneLoaded handler records every scene that loads. When
 * ChestlessRewards loads, it builds that scene's screen with a ChestlessRewards component and a
 * ContextAction that ends ChestlessRewardContext. The test checks that the achievement's prefab
 * was instantiated under that screen, that no other scene loaded and that the notification was
 * acknowledged. It then checks that performing the close action completes the presentation.
 */
using System;
using System.Collections.Generic;
using phoenix.context;
using phoenix.dailyQuests;
using phoenix.dailyQuests.chestless;
using phoenix.data;
using phoenix.network;
using phoenix.rewards.commands;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.commands;
using solnerex.core.data.async;
using solnerex.core.notifications;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Quests
{
    /// PresentAllPendingRewardsToPlayer after login, for a player whose pending reward is an achievement completed while
    /// away whose reward ChestlessRewardHandler presents without a chest: no chest is opened for it, its notification is
    /// acknowledged, and the ChestlessRewards scene shows the achievement's prefab until closed.
    public class ChestlessRewardsTests : ServerTest
    {
        [Fact]
        public void AnAchievementsChestlessRewardIsShownInItsOwnSceneNotInAChestAndAcknowledged()
        {
            // The prefab the handler shows for the achievement; the name of its clone identifies
            // it later.
            var unlocked = new GameObject("avatarUnlocked");
            var listener = Create<ChestlessRewardListener>();
            var handler = listener.gameObject.AddComponent<ChestlessRewardHandler>();
            // RewardAchievement is a private nested type, so the one-entry array is built by
            // reflection, pairing the achievement's name key with the prefab.
            var entryType = typeof(ChestlessRewardHandler).GetNestedType("RewardAchievement", System.Reflection.BindingFlags.NonPublic);
            var entries = Array.CreateInstance(entryType, 1);
            var entry = Activator.CreateInstance(entryType);
            entryType.GetField("AchievementName").SetValue(entry, "achievement.firstWin.name");
            entryType.GetField("Prefab").SetValue(entry, unlocked);
            entries.SetValue(entry, 0);
            // Replaces the handler's list of achievements it presents without a chest with this
            // single entry.
            Set(handler, "adhocPresented", entries);
            Create<ProgressedQuests>();

            var session = Login("carol", "singer");
            var notifications = Create<Notifications>();
            notifications.SetSource(new WargNotificationsSource(session, PhoenixNotificationHandler.AutoAcknowledge));
            var collection = Create<Collection>();
            collection.SetSource(new WargCollectionSource(session));
            var archetypes = Create<Archetypes>();
            archetypes.SetSource(new WargArchetypesSource(session, UnityEngine.Object.FindObjectOfType<CommandExecutor>(), new PhoenixArchetypes(), null, 2));
            var mutex = Create<TransitionMutex>();
            var events = Create<EventSystem>();
            events.gameObject.AddComponent<solnerex.core.input.compositeModule.CompositeInputModule>();
            // These objects survive the load of the ChestlessRewards scene.
            foreach (var kept in new Component[] { notifications, collection, archetypes, mutex, events }) UnityEngine.Object.DontDestroyOnLoad(kept.gameObject);
            var load = new LoadAsyncData(new List<IAsyncData> { notifications, collection });
            CommandUtil.Execute(load);
            // The archetypes are not part of the load command, so their initialization is awaited
            // separately.
            Assert.True(EngineLoop.RunUntil(() => load.Completed && archetypes.Initialized, 5f), "the player's data did not load");
            // Before presenting starts, the listener already holds the achievement completed while
            // the player was away.
            Assert.True(listener.HasPendingAchievements());

            GameObject screen = null;
            var loaded = new List<string>();
            UnityEngine.Events.UnityAction<Scene, LoadSceneMode> build = (scene, mode) =>
            {
                loaded.Add(scene.name);
                if (scene.name != "ChestlessRewards") return;
                screen = new GameObject("chestless");
                screen.AddComponent<ChestlessRewards>();
                var close = Set(screen.AddComponent<ContextAction>(), "contextName", "ChestlessRewardContext");
                Set(close, "action", ContextAction.ActionType.End);
            };
            // Subscribed before the command runs so the first scene load is seen; the finally
            // block removes the handler so later tests do not build this screen.
            SceneManager.sceneLoaded += build;
            try
            {
                var present = new PresentAllPendingRewardsToPlayer();
                CommandUtil.Execute(present);
                // A single child under the screen means the handler instantiated the prefab into
                // it.
                Assert.True(EngineLoop.RunUntil(() => screen != null && screen.transform.childCount == 1, 5f), "the chestless reward was not shown");
                Assert.Equal("avatarUnlocked(Clone)", screen.transform.GetChild(0).name);
                // Only the ChestlessRewards scene loaded, so no chest scene was opened.
                Assert.Equal(new[] { "ChestlessRewards" }, loaded); // no chest to open
                Assert.Empty(notifications.All);
                Assert.False(listener.HasPendingAchievements());

                // Ending the context is what lets the presentation command complete.
                screen.GetComponent<ContextAction>().PerformAction();
                Assert.True(EngineLoop.RunUntil(() => present.Completed, 5f), "closing did not end the presentation");
            }
            finally
            {
                SceneManager.sceneLoaded -= build;
            }
        }
    }
}
