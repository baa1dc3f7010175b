using phoenix;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.events;
using phoenix.enums;
using phoenix.events.data;
using phoenix.events.prompts;
using phoenix.events.renderers;
using phoenix.UI.prompt;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.League
{
    /// The landing's mode buttons: a mode without a run of alice's offers its buy-in; her draft run in progress opens again.
    public class BuyInModeSelectorTests : Server.ServerTest
    {
        abstract class Views : UI.UiTest
        {
            public static GenericPrompter ForgeBuyInPrompter() { return Prompter(new[] { PhoenixModalScope.LoggedInSession }, View("BuyInForgePrompt")); }
        }

        static BuyInModeSelector button(BuyInData.Mode mode)
        {
            var selector = new GameObject(mode.ToString()).AddComponent<BuyInModeSelector>();
            typeof(BuyInModeSelector).GetField("mode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(selector, mode);
            return selector;
        }

        [Fact]
        public void AModeWithoutARunOffersItsBuyInAndARunInProgressOpensAgain()
        {
            LogIn("alice", "wonderland");
            Create<phoenix.rank.PveStarsProvider>();
            var prompter = Views.ForgeBuyInPrompter();
            var modes = Create<GameModeProvider>();
            Assert.True(EngineLoop.RunUntil(() => modes.GetStateForMode(GameModes.Draft).State == EventState.EventStatus.Drafting, 5f));

            button(BuyInData.Mode.Forge).SetBuyIn();
            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is BuyInForgePrompt, 5f), "no forge buy-in");
            Assert.Equal(GameModes.Forge, ((BuyInForgePrompt)prompter.CurrentPrompt).PromptData.GetOne<GameModeData>().Mode);

            button(BuyInData.Mode.Draft).SetBuyIn();
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Draft, 5f), "the draft did not open");
            Assert.Equal(GameModes.Draft, ContextObjectUtil.GetContextObjectByComponent<GameMode>("DraftContext").Mode);
        }
    }
}
