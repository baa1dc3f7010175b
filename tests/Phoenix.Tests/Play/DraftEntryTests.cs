using phoenix;
using phoenix.command;
using phoenix.commerce.external;
using phoenix.commerce;
using phoenix.data;
using phoenix.data.context;
using System.Linq;
using phoenix.data.draft;
using phoenix.data.draft.forge;
using phoenix.data.events;
using phoenix.data.events.renderer;
using phoenix.Draft;
using phoenix.enums;
using solnerex.core;
using solnerex.core.commerce;
using solnerex.core.data.composition;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.Play
{
    /// Entering a forge run from its buy-in's join button: the entry bought from the wallet, the run the server
    /// starts on it, then the draft scene; a wallet short of the entry's price gets the gem suggestion instead.
    public class DraftEntryTests : Server.ServerTest
    {
        /// <summary>
        /// The avatar's archetype ID, set before the landing so no avatar choice comes first.
        /// </summary>
        const string EmberWarden = "4a7a0000-0000-4000-8000-000000000001";

        GameModeProvider modes;
        EnterEventsJoinEventButton join;
        EnterEventsData entering;

        /// <summary>
        /// Nested only to reach UiTest's Prompter and View from this ServerTest.
        /// </summary>
        abstract class Views : UI.UiTest
        {
            /// <summary>
            /// An ok prompt shown in the logged-in session's scope.
            /// </summary>
            public static GenericPrompter OkPrompter() { return Prompter(new[] { PhoenixModalScope.LoggedInSession }, View("OkPrompt")); }
        }

        void openForge(string username, string password)
        {
            LogIn(username, password);
            Run(new SetPlayerAccountAvatar(new solnerex.core.archetypes.ArchetypeID(EmberWarden))); // chosen before: no avatar choice first
            // the landing's objects: the player's runs, the modes' manifest, the gem suggestion, the purchases' lock, the forge's buy-in
            modes = Finder.FindOrThrow<GameModeProvider>();
            Create<GoToExternalProductSuggestion>();
            Create<TransactionMutex>();
            EngineLoop.Frame();
            var screen = Create<SubscriptionProvider>("buyIn");
            Create<phoenix.rank.PveStarsProvider>();
            screen.Data = new phoenix.events.prompts.BuyInForgePrompt().PromptData; // the forge's buy-in, as its prompt shows it
            entering = screen.Data.GetOne<EnterEventsData>();
            screen.gameObject.AddComponent<EventData>();
            join = new GameObject("join").AddComponent<EnterEventsJoinEventButton>();
            join.transform.SetParent(screen.transform, false);
            EngineLoop.Frame();
            EngineLoop.Frame();
        }

        /// <summary>
        /// The wallet's PhoenixBux balance, read afresh on each use.
        /// </summary>
        int gold { get { return Finder.FindOrThrow<WalletProvider>().Get((int)CurrencyTypes.PhoenixBux).GetValue(); } }

        [Fact]
        public void TheBoughtEntryStartsTheForgeRunAndOpensTheDraftScene()
        {
            openForge("alice", "wonderland");
            // 250 before the entry; the entry costs 120, so 130 is left after it.
            Assert.Equal(250, gold);
            // Buys the entry and asks the server to start the run.
            join.Click();

            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Draft, 10f), "the draft scene did not open");
            Assert.Equal(GameModes.Forge, ContextObjectUtil.GetContextObjectByComponent<GameMode>("DraftContext").Mode);
            var forge = (ForgeEventState)modes.GetStateForMode(GameModes.Forge);
            // The forge run is Drafting with a draft ID once the draft scene is open.
            Assert.Equal(EventState.EventStatus.Drafting, forge.State);
            Assert.NotNull(forge.DraftId);
            // The payment lands some frames later, so it is polled for.
            Assert.True(EngineLoop.RunUntil(() => gold == 130, 5f), "the entry's 120 gold were not paid");

            // the draft scene's provider loads the forge's first pack (ForgeProvider)
            Create<solnerex.core.tips.behaviours.TipProvider>();
            // This provider loads the run's first pack on its first frames.
            var pack = Create<SubscriptionProvider>("draft").gameObject.AddComponent<DraftModeProvider>();
            EngineLoop.Frame();
            EngineLoop.Frame();
            // The first pack offers 3 cards, with 2 picks left.
            Assert.Equal(3, pack.DraftData.GetItems(ArchetypeSourceData.Sources.Collection).Count());
            Assert.Equal(2, pack.DraftData.RemainingPicks);
        }

        [Fact]
        public void AWalletShortOfThePriceGetsTheGemSuggestionAndTheButtonBack()
        {
            openForge("carol", "singer");
            // Created before the click so the suggestion's prompt is caught.
            var prompter = Views.OkPrompter();
            join.Click();

            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is OkPrompt, 5f), "no suggestion");
            Assert.Equal("store.prompts.googleplayunavailable.message", ((OkPrompt)prompter.CurrentPrompt).ShownMessage.DisplayText); // no billing on this device
            // The button is back: no entry under way, and the forge run was never started.
            Assert.False(entering.EnteringEvent);
            Assert.Equal(EventState.EventStatus.Initial, modes.GetStateForMode(GameModes.Forge).State);
        }
    }
}
