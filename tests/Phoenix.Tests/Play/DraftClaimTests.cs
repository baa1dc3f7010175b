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
    /// Dave's forge run is over (its lives used up after a win), its chest waiting to be claimed on the servers' stand-in.
    public class DraftClaimTests : Server.ServerTest
    {
        const string ForgeChest = "6c4e0000-0000-4000-8000-00000000c004";

        [Fact]
        public void ClaimingAFinishedRunPresentsItsChestEndsTheRunAndGoesToTheLanding()
        {
            LogIn("dave", "diver");
            var modes = Create<GameModeProvider>();
            var manifest = Create<DraftManifest>();
            EngineLoop.Frame();
            Run(new solnerex.core.data.async.LoadAsyncData(manifest));
            var forge = (DraftEvent)modes.GetStateForMode(GameModes.Forge);
            Assert.True(EngineLoop.RunUntil(() => forge.State == EventState.EventStatus.CompletedDefeat, 5f));
            var screen = Create<SubscriptionProvider>("events");
            screen.Data = new DataComposition(new GameModeData(GameModes.Forge));
            var mode = screen.gameObject.AddComponent<EventData>().GetModeData(GameModes.Forge);
            Assert.True(mode.HasRewards);

            var scenes = new System.Collections.Generic.List<string>();
            SceneManager.sceneLoaded += (scene, how) => scenes.Add(scene.name);
            IHasRewards shown = null;
            mode.ClaimRewards();
            Assert.True(EngineLoop.RunUntil(() =>
            {
                var seen = ContextObjectUtil.GetContextObjectByComponent<PlayerAcknowledgementState>(PresentRewardsToPlayer.ContextName);
                if (seen != null && !seen.Acknowledged)
                {
                    shown = ContextObjectUtil.GetContextObjectByComponent<RewardsContainerContext>(PresentRewardsToPlayer.ContextName).iCanHasRewards;
                    DismissContextNotification.DismissRewardsToPlayerContextNotification();
                    seen.Acknowledged = true;
                }
                return scenes.Contains(PhxScenes.Landing.GetSceneNameForPhxScene());
            }, 15f), "no landing");

            Assert.Contains(PhxScenes.Rewards.GetSceneNameForPhxScene(), scenes);
            var chest = Assert.IsType<PhoenixChestReward>(Assert.IsType<PhoenixDraftEnded>(shown).Rewards.Single());
            Assert.Equal(ForgeChest, chest.ArchIDs.Single().ToString());
            Assert.Equal(1, Finder.FindOrThrow<Collection>().CardCounts[new ArchetypeID(ForgeChest)].Total);
            Assert.Null(forge.DraftId);
            Assert.Equal(EventState.EventStatus.Initial, forge.State);
            Assert.Empty(AvailableRewards.Get(false));
        }
    }
}
