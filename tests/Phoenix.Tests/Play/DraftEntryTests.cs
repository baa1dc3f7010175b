using phoenix;
using phoenix.command;
using phoenix.commerce.external;
using phoenix.commerce;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.draft.forge;
using phoenix.data.events;
using phoenix.data.events.renderer;
using phoenix.Draft;
using phoenix.enums;
using solnerex.core;
using solnerex.core.commerce;
using solnerex.core.data.composition;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// Entering a forge run from the events screen's join button: the entry bought from the wallet, the run the server
    /// starts on it, then the draft scene.
    public class DraftEntryTests : Server.ServerTest
    {
        const string EmberAvatar = "6a1c3e52-0b7e-4f43-9d0a-1f2b3c4d5e0a";

        readonly GameModeProvider modes;
        readonly EnterEventsJoinEventButton join;
        readonly EnterEventsData entering = new EnterEventsData();

        public DraftEntryTests()
        {
            LogIn("alice", "wonderland");
            Run(new SetPlayerAccountAvatar(new solnerex.core.archetypes.ArchetypeID(EmberAvatar))); // chosen before: no avatar choice first
            // the events scene's objects: the player's runs, the modes' manifest, the gem suggestion, the purchases' lock, the screen of the forge
            modes = Create<GameModeProvider>();
            var manifest = Create<DraftManifest>();
            Create<GoToExternalProductSuggestion>();
            Create<TransactionMutex>();
            EngineLoop.Frame();
            Run(new solnerex.core.data.async.LoadAsyncData(manifest));
            var screen = Create<SubscriptionProvider>("events");
            screen.Data = new DataComposition(new GameModeData(GameModes.Forge), entering, new phoenix.events.data.BuyInData());
            screen.gameObject.AddComponent<EventData>();
            join = new GameObject("join").AddComponent<EnterEventsJoinEventButton>();
            join.transform.SetParent(screen.transform, false);
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        int gold { get { return Finder.FindOrThrow<WalletProvider>().Get((int)CurrencyTypes.PhoenixBux).GetValue(); } }

        [Fact]
        public void TheBoughtEntryStartsTheForgeRunAndOpensTheDraftScene()
        {
            Assert.Equal(250, gold);
            join.Click();

            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Draft, 10f), "the draft scene did not open");
            Assert.Equal(GameModes.Forge, ContextObjectUtil.GetContextObjectByComponent<GameMode>("DraftContext").Mode);
            var forge = (ForgeEventState)modes.GetStateForMode(GameModes.Forge);
            Assert.Equal(EventState.EventStatus.Drafting, forge.State);
            Assert.NotNull(forge.DraftId);
            Assert.True(EngineLoop.RunUntil(() => gold == 130, 5f), "the entry's 120 gold were not paid");
        }
    }
}
