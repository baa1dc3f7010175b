/*
 * Checks the landing's BuyInModeSelector buttons against a running test server. Each button is
 * made on a bare GameObject, its private mode field is set by reflection, and then SetBuyIn is
 * called. A prompter built from the UI test's views catches the buy-in prompts for modes without a
 * run, while a mode with a run under way leads to its scene or to deck select. Every step waits on
 * engine frames with a time limit and fails with a message when the limit passes.
 */
using System.Linq;
using phoenix;
using phoenix.command;
using phoenix.data;
using phoenix.data.context;
using phoenix.data.events;
using phoenix.enums;
using phoenix.events.data;
using phoenix.events.prompts;
using phoenix.events.renderers;
using phoenix.matchmaking;
using phoenix.UI.prompt;
using solnerex.core;
using solnerex.core.deck;
using UnityEngine;
using Xunit;

namespace Phoenix.Tests.League
{
    /// The landing's mode buttons: a mode without a run of alice's offers its buy-in (after bob's login with his forge run,
    /// then his logout); her draft run in progress opens again.
    public class BuyInModeSelectorTests : Server.ServerTest
    {
        /// <summary>
        /// Abstract so that it is not instantiated as a test class; it derives from UiTest only to
        /// reach that class's static View and Prompter helpers.
        /// </summary>
        abstract class Views : UI.UiTest
        {
            /// <summary>
            /// The prompter belongs to the logged-in session's modal scope and has one view for
            /// each prompt the tests expect, forge and events.
            /// </summary>
            public static GenericPrompter BuyInPrompter() { return Prompter(new[] { PhoenixModalScope.LoggedInSession }, View("BuyInForgePrompt"), View("BuyInEventsPrompt")); }
        }

        /// <summary>
        /// mode is a private instance field, so it is written by reflection; if that field is
        /// renamed, GetField returns null and the SetValue call throws.
        /// </summary>
        static BuyInModeSelector button(BuyInData.Mode mode)
        {
            var selector = new GameObject(mode.ToString()).AddComponent<BuyInModeSelector>();
            typeof(BuyInModeSelector).GetField("mode", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(selector, mode);
            return selector;
        }

        /// Alice logged in, once the login's scenes have loaded.
        void logIn()
        {
            LogIn("alice", "wonderland");
            Assert.True(EngineLoop.RunUntil(() => !Finder.FindOrThrow<TransitionMutex>().Transitioning, 5f));
        }

        [Fact]
        public void AModeWithoutARunOffersItsBuyInAndARunInProgressOpensAgain()
        {
            // bob logs in first and the test waits until his forge run reads InProgress. alice
            // then takes his place, and her forge state has no run, so the forge button should
            // offer its buy-in.
            LogIn("bob", "builder");
            Assert.True(EngineLoop.RunUntil(() => Finder.FindOrThrow<GameModeProvider>().GetStateForMode(GameModes.Forge).State == EventState.EventStatus.InProgress, 5f));
            LogOutAndIn("alice", "wonderland");
            Assert.True(EngineLoop.RunUntil(() => !Finder.FindOrThrow<TransitionMutex>().Transitioning, 5f));
            var modes = Finder.FindOrThrow<GameModeProvider>();
            Create<phoenix.rank.PveStarsProvider>();
            var prompter = Views.BuyInPrompter();
            // Drafting is alice's draft run in progress; it has to be loaded before the Draft
            // button is pressed, because that button is expected to reopen the run instead of
            // prompting.
            Assert.True(EngineLoop.RunUntil(() => modes.GetStateForMode(GameModes.Draft).State == EventState.EventStatus.Drafting, 5f));

            button(BuyInData.Mode.Forge).SetBuyIn();
            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is BuyInForgePrompt, 5f), "no forge buy-in");
            // The prompt's data carries GameModeData, which shows which mode the forge buy-in was
            // raised for.
            Assert.Equal(GameModes.Forge, ((BuyInForgePrompt)prompter.CurrentPrompt).PromptData.GetOne<GameModeData>().Mode);

            button(BuyInData.Mode.Draft).SetBuyIn();
            Assert.True(EngineLoop.RunUntil(() => PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.Draft, 5f), "the draft did not open");
            // The draft scene publishes its mode in the context named DraftContext.
            Assert.Equal(GameModes.Draft, ContextObjectUtil.GetContextObjectByComponent<GameMode>("DraftContext").Mode);
        }

        /// The event offers its buy-in; alice has no gauntlet run: the deck she picks begins one, and its game starts.
        [Fact]
        public void TheEventOffersItsBuyInAndTheGauntletBeginsARunWithThePickedDeck()
        {
            logIn();
            var prompter = Views.BuyInPrompter();
            button(BuyInData.Mode.Event).SetBuyIn();
            Assert.True(EngineLoop.RunUntil(() => prompter.CurrentPrompt is BuyInEventsPrompt, 5f), "no event buy-in");

            // Gauntlet raises no prompt here: with no run, its button leads straight to deck
            // select, whose context carries the Gauntlet mode.
            button(BuyInData.Mode.Gauntlet).SetBuyIn();
            Assert.True(EngineLoop.RunUntil(() => ContextObjectUtil.HasContextObject(SelectDeck.ContextName), 5f), "no deck select");
            Assert.Equal(GameModes.Gauntlet, ContextObjectUtil.GetContextObjectByComponent<GameMode>(SelectDeck.ContextName).Mode);
            var picked = ContextObjectUtil.GetContextObjectByComponent<SelectedDeck>(SelectDeck.ContextName);
            picked.Deck = Decks.Find().All.Values.First(d => d.Name == "Tide");
            picked.SelectionMade = true;
            // State is read from this object after the game has started, so the test expects
            // GameModeProvider to update it in place.
            var gauntlet = Finder.FindOrThrow<GameModeProvider>().GetStateForMode(GameModes.Gauntlet);
            Assert.True(EngineLoop.RunUntil(() => CurrentMatch.Find().InMatch, 10f), "the run's game did not start");
            Assert.Equal(EventState.EventStatus.InProgress, gauntlet.State);
            Assert.Equal(GameModes.Gauntlet, CurrentMatch.Find().Mode);
        }
    }
}
