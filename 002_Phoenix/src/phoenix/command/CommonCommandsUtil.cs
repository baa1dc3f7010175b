/*
 * Maps a game mode and its current event state to the command that opens it. Draft and Forge go
 * straight to drafting while a draft is in progress, Gauntlet goes to deck selection while
 * registering, and other states open the events screen for that mode. For Gauntlet, the deck
 * selection is paired with a coroutine that shows a spinner, begins the run, requests a game and
 * starts the match, or returns to deck selection if beginning fails.
 */
using UnityEngine;
using solnerex.core.commands;
using phoenix.Draft.command;
using phoenix.UI.prompt;
using phoenix.UI.prompt.commands;
using System.Collections;
using solnerex.core.match.messages.incoming;
using solnerex.core.matchmaking;
using phoenix.data.basic;
using phoenix.data.events;
using phoenix.data.survival;
using phoenix.match.commands;
using phoenix.matchmaking;
using phoenix.time;
using phoenix.enums;
using phoenix.play;
using phoenix.play.commands;
using phoenix.UI.globalNav;

namespace phoenix.command {
    public static class CommonCommandsUtil {
        public static Command GenerateCommandForLaunchingGameMode(GameModes mode, EventState modeCurrentState) {
            switch (mode) {
                case GameModes.Draft:
                    return GenerateCommandForLaunchingDraft(modeCurrentState);

                case GameModes.Forge:
                    return GenerateCommandForLaunchingForge(modeCurrentState);

                case GameModes.Gauntlet:
                    return GenerateCommandForLaunchingGauntlet(modeCurrentState);
                case GameModes.Event:
                    return GenerateCommandForLaunchingEvent(modeCurrentState);
            }

            // Modes other than the four handled ones end up here, and callers receive null and
            // must check for it.
            Debug.LogWarning("Mode " + mode + " is not handled by this method.");

            return null;
        }

        public static Command GenerateCommandForLaunchingDraft(EventState modeCurrentState) {
            if (modeCurrentState.State == EventState.EventStatus.Drafting) {
                return new GoToDraft(GameModes.Draft);
            }

            return new GoToEvents(GameModes.Draft, false);
        }

        public static Command GenerateCommandForLaunchingForge(EventState modeCurrentState) {
            if (modeCurrentState.State == EventState.EventStatus.Drafting) {
                return new GoToDraft(GameModes.Forge);
            }

            return new GoToEvents(GameModes.Forge, false);
        }

        public static Command GenerateCommandForLaunchingGauntlet(EventState modeCurrentState) {

            Command launchCommand;

            switch (modeCurrentState.State) {
                case EventState.EventStatus.Registering:
                    // SelectDeck receives beginGauntletMatch, which takes that SelectDeck instance
                    // as its argument.
                    launchCommand = new SelectDeck(GameModes.Gauntlet, beginGauntletMatch);
                    break;

                default:
                    launchCommand = new GoToEvents(GameModes.Gauntlet, false);
                    break;
            }

            return launchCommand;
        }

        public static Command GenerateCommandForLaunchingEvent(EventState modeCurrentState)
        {
            return new GoToEvents(GameModes.Event, false);
        }

        private static IEnumerator beginGauntletMatch(SelectDeck select) {
            float spinnerStartDisplayTime = Time.time;
            var spinner = new Spinner(null, null); // Activates the spinner with default text.
            CommandUtil.Execute(new DisplayPhoenixPrompt(global::phoenix.UI.prompt.PhoenixModalScope.LoggedInSession, spinner));

            var begin = new BeginSurvival(select);
            yield return begin.WithBlockingInputContext();

            // On success the survival game is requested, then PlayMatch runs after the spinner
            // stops; on failure the spinner stops first and deck selection opens again from the
            // same selection.
            if (begin.Status().Succeeded) {
                yield return new RequestSurvivalGame().WithBlockingInputContext();

                // For example, if the request finishes 0.4 s after the start, this waits about 0.6
                // s more; if it took over 1 s it passes at once.
                yield return new While(() => Time.time < spinnerStartDisplayTime + 1);	// display for a minimum
                                                                                // amount of time

                spinner.Stop();
                yield return new PlayMatch();
            } else {
                spinner.Stop();
                yield return new SelectDeck(select);
            }
        }
    }
}
