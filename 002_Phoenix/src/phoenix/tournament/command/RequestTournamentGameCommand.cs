/*
 * Starts the next game of a tournament entry, routing through deck selection when no deck was
 * given. execute either presents any pending avatar choice and launches deck selection, or sends a
 * RequestTournamentGame for the deck at once. In both paths the match request is chained with
 * ThenMaybe to getPlayMatch and with OrElse to getNonPlayMatchCommand, and a listener on the
 * session provider records StartAsyncTournamentGameError messages while the request is pending.
 * getNonPlayMatchCommand turns a failure into a prompt and, where needed, returns the player to
 * deck selection.
 */
using System;
using System.Collections;
using solnerex.core.commands;
using solnerex.core.deck;
using solnerex.core.session;
using phoenix.avatarChoice.commands;
using phoenix.data.context;
using phoenix.enums;
using phoenix.matchmaking;
using phoenix.match.commands;
using phoenix.play.commands;
using phoenix.tournament;
using phoenix.UI.prompt;
using phoenix.UI.prompt.prompts;
using UnityEngine;

namespace phoenix.tournament.command
{
    public class RequestTournamentGameCommand : solnerex.core.commands.Command
    {
        private readonly solnerex.core.tournament.TournamentEntryID entryID;
        private readonly SerializableDeck deck;
        private solnerex.core.session.SessionProvider sessionProvider;
        /// <summary>
        /// Last error message received while a request was pending; read by getNonPlayMatchCommand
        /// to pick the prompt text.
        /// </summary>
        private StartAsyncTournamentGameError startGameError;

        public RequestTournamentGameCommand(solnerex.core.tournament.TournamentEntryID entryID, SerializableDeck deck = null)
        {
            this.entryID = entryID;
            this.deck = deck;
        }

        protected override IEnumerator execute()
        {
            sessionProvider = solnerex.core.Finder.FindOrThrow<solnerex.core.session.SessionProvider>();

            // ask the user for a deck only if they didn't select one, this branch is a prereuiste at the caller level.
            if (deck == null)
            {
                yield return new PresentPendingAvatarChoice();
                solnerex.core.commands.CommandUtil.Execute(getSelectDeck());
                // Deck selection runs as its own command, so this command ends here without
                // waiting for it.
                yield break;
            }

            // No totem is passed on this path; only the deck ID of the given deck is sent.
            var matchCommand = new RequestTournamentGame(entryID, deck.DeckID);
            sessionProvider.AddListener<StartAsyncTournamentGameError>(handleStartGameError);
            solnerex.core.commands.CommandUtil.Execute(
                matchCommand
                    .ThenMaybe(_ => getPlayMatch())
                    .OrElse(_ => getNonPlayMatchCommand(matchCommand)));
        }

        private IEnumerator getSelectDeck()
        {
            // Cleared so an error recorded by an earlier attempt is not shown for the new one.
            startGameError = null;
            // This command title is translated to Choose a Deck on list of decks.
            yield return new SelectDeck(GameModes.Event, select =>
            {
                var matchCommand = new RequestTournamentGame(entryID, select.GetSerializedDeck().DeckID, select.SelectedTotem);
                sessionProvider.AddListener<StartAsyncTournamentGameError>(handleStartGameError);
                return matchCommand
                    .ThenMaybe(_ => getPlayMatch())
                    .OrElse(_ => getNonPlayMatchCommand(matchCommand));
            });
        }

        private IEnumerator getPlayMatch()
        {
            // Both continuations remove the listener first, so it stays registered only for the
            // lifetime of one request.
            sessionProvider.RemoveListener<StartAsyncTournamentGameError>(handleStartGameError);
            yield return new PlayMatch();
        }

        private void handleStartGameError(StartAsyncTournamentGameError error)
        {
            startGameError = error;
        }

        private IEnumerator getNonPlayMatchCommand(MatchRequest matchCommand)
        {
            sessionProvider.RemoveListener<StartAsyncTournamentGameError>(handleStartGameError);

            // A failed request while the deck select scene is current goes straight back to
            // choosing a deck, with no prompt.
            if (matchCommand.RequestState.Status == solnerex.core.matchmaking.Statuses.Error && PhxScenesUtil.GetCurrentPhxScene() == PhxScenes.GameDeckSelect)
            {
                yield return getSelectDeck();
                yield break;
            }

            // Error text priority: the message from StartAsyncTournamentGameError first, then a
            // prompt for a known ErrorInfo code; any other code leaves the Noop and shows nothing.
            solnerex.core.commands.Command displayError = new solnerex.core.commands.Noop();
            if (startGameError != null)
            {
                displayError = new phoenix.UI.prompt.commands.DisplayPhoenixPrompt(
                        PhoenixModalScope.LoggedInSession,
                        new OkPrompt(L.LT(
                            "event.startgame.error.label",
                            startGameError.Error)
                        )
                    );
            }
            else if (!matchCommand.RequestState.Error.Equals(solnerex.core.ErrorInfo.NONE))
            {
                solnerex.core.localization.LocalizedString alertText = getAlertTextForError(matchCommand.RequestState.Error);
                if (alertText != null)
                {
                    displayError = new phoenix.UI.prompt.commands.DisplayPhoenixPrompt(
                        PhoenixModalScope.LoggedInSession,
                        new OkPrompt(alertText.DisplayText));
                }
            }

            // After the prompt, a command created without a deck reopens deck selection; one
            // created with a deck just ends.
            yield return displayError.Then(deck == null ? getSelectDeck() : new solnerex.core.commands.Noop());
        }

        /// <summary>
        /// Maps two known error codes to localized text and returns null for every other code.
        /// </summary>
        private static solnerex.core.localization.LocalizedString getAlertTextForError(solnerex.core.ErrorInfo error)
        {
            switch (error.Code)
            {
                case 2520011:
                    return new solnerex.core.localization.LocalizedString("dialog.joinqueuefailed.invaliddeck.body");
                case 2520000:
                    return new solnerex.core.localization.LocalizedString("dialog.joinqueuefailed.reasonunknown.body");
                default:
                    return null;
            }
        }
    }
}
