/*
 * Opens the rewards scene for the one notification the server holds after login, then walks a
 * chest through opening, claiming and leaving. The notifications, the transition mutex and the
 * event system are kept across the scene load, and PresentRewardsToPlayer gets the notification's
 * payload as the offer. The scene's objects are built inactive, their private fields are wired
 * with Set, and then they are activated. InjectPresentedRewardData then puts the offer into the
 * SubscriptionProvider and the chest count into the animator. Opening the chest counts the gold
 * out on a CountdownSpinner, and LoadMoreRewards with RewardsTransitioningOut cleared ends the
 * presentation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using phoenix.match.notifications;
using phoenix.rewards;
using phoenix.rewards.commands;
using phoenix.network;
using phoenix.UI.widgits;
using solnerex.core.archetypes;
using solnerex.core.commands;
using solnerex.core.data.async;
using solnerex.core.notifications;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Phoenix.Tests.Quests
{
    /// The rewards scene: PresentRewardsToPlayer opens it with the pending offer the server gave; the scene's
    /// InjectPresentedRewardData, RewardItem, RewardAnimatorCount and a chest's SpecialChestOpener show and open it.
    public class RewardChestTests : ServerTest
    {
        [Fact]
        public void AFinishedGamesGoldIsCountedOutOfItsChestClaimedAndTheOfferAcknowledged()
        {
            var session = Login();
            var notifications = Create<Notifications>();
            notifications.SetSource(new WargNotificationsSource(session, PhoenixNotificationHandler.AutoAcknowledge));
            UnityEngine.Object.DontDestroyOnLoad(notifications.gameObject);
            var mutex = Create<TransitionMutex>();
            UnityEngine.Object.DontDestroyOnLoad(mutex.gameObject);
            var events = Create<EventSystem>();
            events.gameObject.AddComponent<solnerex.core.input.compositeModule.CompositeInputModule>();
            UnityEngine.Object.DontDestroyOnLoad(events.gameObject);
            var load = new LoadAsyncData(new List<IAsyncData> { notifications });
            CommandUtil.Execute(load);
            Assert.True(EngineLoop.RunUntil(() => load.Completed, 5f), "the notifications did not load");

            // The payload of the single notification is the offer presented; RewardData must later
            // hold this same object.
            var present = new PresentRewardsToPlayer((solnerex.core.products.IHasRewards)notifications.All.Single().Payload);
            CommandUtil.Execute(present);
            // Waits until the scene is active and the mutex reports no transition before the
            // scene's objects are built.
            Assert.True(EngineLoop.RunUntil(() => SceneManager.GetActiveScene().name == "Rewards" && !mutex.Transitioning, 5f), "the rewards scene did not open");

            // the scene: the rewards' animator and data, the chests, the chest count
            var scene = new GameObject("rewards");
            // Built inactive so that every private field is set before the components start.
            scene.SetActive(false);
            var animator = scene.AddComponent<Animator>();
            var provider = scene.AddComponent<SubscriptionProvider>();
            var chests = new GameObject("chests");
            chests.transform.SetParent(scene.transform);
            var item = chests.AddComponent<RewardItem>();
            var chest = new GameObject("chest");
            chest.transform.SetParent(item.transform);
            chest.AddComponent<Animator>();
            chest.AddComponent<ArchetypeObject>().ID = new ArchetypeID(Guid.Empty);
            var opener = chest.AddComponent<SpecialChestOpener>();
            var gold = new GameObject("gold").AddComponent<CountdownSpinner>();
            gold.transform.SetParent(chest.transform);
            var goldText = gold.gameObject.AddComponent<Text>();
            Set(gold, "text", goldText);
            // The spinner starts hidden until the chest is opened.
            gold.gameObject.SetActive(false);
            Set(opener, "gold", gold);
            var counter = new GameObject("count");
            counter.transform.SetParent(scene.transform);
            var count = counter.AddComponent<RewardAnimatorCount>();
            var inject = scene.AddComponent<InjectPresentedRewardData>();
            Set(inject, "rewardProvider", provider);
            Set(inject, "rewardItem", item);
            Set(inject, "rewardAnimator", count);
            scene.SetActive(true);
            EngineLoop.Frame();
            EngineLoop.Frame();

            var rewards = provider.Data.GetOne<RewardData>();
            Assert.Same(notifications.All.Single().Payload, rewards.CurrentOffer);
            // An offer with one reward gives a ChestCount of 1.
            Assert.Equal(1, animator.GetInteger("ChestCount"));
            // The chest is given the offer's first reward, the gold, before it starts opening.
            opener.SetCurrencyReward(rewards.GetRewardAtIndex(0));
            opener.BeginOpening();
            // The spinner counts until its text reads 50, the gold the finished game gave.
            Assert.True(EngineLoop.RunUntil(() => goldText.text == "50", 5f), "the gold was not counted out");
            Assert.Empty(notifications.All); // the opened offer is acknowledged
            opener.Claim();
            // Claiming adds one to ClaimedRewards in the scene's data.
            Assert.Equal(1, provider.Data.GetOne<ClaimedRewards>().Claimed);

            inject.LoadMoreRewards(); // the continue button; its outro animation then ends
            // Clearing RewardsTransitioningOut is the condition after which the presentation
            // completes.
            animator.SetBool("RewardsTransitioningOut", false);
            Assert.True(EngineLoop.RunUntil(() => present.Completed, 5f), "the rewards were not done with");
        }
    }
}
