/*
 * Logs carol in and runs frames, acknowledging each rewards presentation, until the landing is
 * reached. The test then claims the finished draft run's rewards through the events screen's mode
 * data. It checks the presentation shown, the scenes loaded, the collection and the reset run.
 * presenting is the shared frame loop: it dismisses every unacknowledged presentation and hands
 * back the last one for inspection.
 */
using System.Linq;
using phoenix;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.events;
using phoenix.data.rewards;
using phoenix.Draft;
using phoenix.Draft.messages.incoming;
using phoenix.enums;
using phoenix.rewards;
using phoenix.rewards.commands;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using solnerex.core.data.composition;
using solnerex.core.products;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// Carol's draft run is over (its lives used up after a win), its chest waiting to be claimed on the servers' stand-in.
    public class DraftClaimTests : Server.ServerTest
    {
        /// <summary>
        /// This is compared as text with the chest reward's single archetype ID, and used as the
        /// collection key for the claimed copy.
        /// </summary>
        const string BronzeChest = "6c4e0000-0000-4000-8000-00000000c000";

        /// Runs frames until done, the player seeing each reward presented meanwhile (the last one given).
        internal static bool presenting(System.Func<bool> done, ref IHasRewards shown)
        {
            IHasRewards last = null;
            bool ended = EngineLoop.RunUntil(() =>
            {
                // The acknowledgement state lives in the rewards presentation context. Null means
                // no presentation is open.
                var seen = ContextObjectUtil.GetContextObjectByComponent<PlayerAcknowledgementState>(PresentRewardsToPlayer.ContextName);
                if (seen != null && !seen.Acknowledged)
                {
                    // The rewards are read before the notification is dismissed. Each later
                    // presentation overwrites last, so only the final one is reported.
                    last = ContextObjectUtil.GetContextObjectByComponent<RewardsContainerContext>(PresentRewardsToPlayer.ContextName).iCanHasRewards;
                    DismissContextNotification.DismissRewardsToPlayerContextNotification();
                    // Marking it acknowledged stops the same presentation from being captured
                    // again on the next frame.
                    seen.Acknowledged = true;
                }
                // The loop ends only when no presentation is open and the caller's condition
                // holds, so a presentation still showing delays the end.
                return seen == null && done();
            }, 15f);
            // shown is written even when the 15f limit runs out, and it stays null if nothing was
            // presented.
            shown = last;
            return ended;
        }

        [Fact]
        public void ClaimingAFinishedRunPresentsItsChestEndsTheRunAndGoesToTheLanding()
        {
            var scenes = new System.Collections.Generic.List<string>();
            // Records every scene loaded from here on, so the test can see which scenes the claim
            // passed through.
            SceneManager.sceneLoaded += (scene, how) => scenes.Add(scene.name);
            IHasRewards shown = null;
            LogIn("carol", "singer");
            Assert.True(presenting(() => !Finder.FindOrThrow<TransitionMutex>().Transitioning && PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Landing, ref shown),
                "the login did not end on the landing"); // her pending achievement first; her avatar and free totem chosen before
            var modes = Finder.FindOrThrow<GameModeProvider>();
            EngineLoop.Frame();
            var draft = (DraftEvent)modes.GetStateForMode(GameModes.Draft);
            // The draft run state must settle on CompletedDefeat within 5f after the providers
            // load.
            Assert.True(EngineLoop.RunUntil(() => draft.State == EventState.EventStatus.CompletedDefeat, 5f));
            var screen = Create<SubscriptionProvider>("events");
            screen.Data = new DataComposition(new GameModeData(GameModes.Draft));
            var mode = screen.gameObject.AddComponent<EventData>().GetModeData(GameModes.Draft);
            Assert.True(mode.HasRewards);

            // Scene names from the login are cleared, so only scenes loaded by the claim are
            // checked.
            scenes.Clear();
            mode.ClaimRewards();
            Assert.True(presenting(() => scenes.Contains(PhxScenes.Landing.GetSceneNameForPhxScene()), ref shown), "no landing");
            Assert.Contains(PhxScenes.Rewards.GetSceneNameForPhxScene(), scenes);
            // The last presentation must be a PhoenixDraftEnded holding exactly one
            // PhoenixChestReward.
            var chest = Assert.IsType<PhoenixChestReward>(Assert.IsType<PhoenixDraftEnded>(shown).Rewards.Single());
            Assert.Equal(BronzeChest, chest.ArchIDs.Single().ToString());
            // The claimed chest enters the collection as one copy under the same archetype ID.
            Assert.Equal(1, Finder.FindOrThrow<Collection>().CardCounts[new ArchetypeID(BronzeChest)].Total);
            // After the claim the run is reset: it has no draft id, its state is Initial, and no
            // rewards are left available.
            Assert.Null(draft.DraftId);
            Assert.Equal(EventState.EventStatus.Initial, draft.State);
            Assert.Empty(AvailableRewards.Get(false));
        }
    }
}
