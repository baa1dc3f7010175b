/*
 * Sends the edited deck as the sideboard choice and waits for the session's reply. Start
 * subscribes to the SideboardSaved and SideboardSaveFailed messages, and OnDestroy unsubscribes
 * from them. Solicit selects the deck on the current ISideboardChoice, then polls each frame until
 * one of the handlers sets sideDeckSaved. On failure it yields the failure dialog, unreadies the
 * choice and sets Cancelled. The caller reads Active, Success and Cancelled to follow progress.
 */
using System.Collections;
using System.Text;
using solnerex.core;
using solnerex.core.deck;
using solnerex.core.match.selection;
using solnerex.core.session;
using phoenix.data.DeckEditor.message;
using phoenix.selection.node;
using phoenix.DeckEditor.exitFlow.dialogs;
using UnityEngine;

namespace phoenix.DeckEditor.exitFlow
{
    class SideDeckSaver : MonoBehaviour
    {
        public bool Success { get; private set; }

        public bool Cancelled { get; private set; }

        public bool Active { get; private set; }

        /// <summary>
        /// Null until a reply arrives, then true for saved or false for failed.
        /// </summary>
        private bool? sideDeckSaved;
        /// <summary>
        /// Built only for validation failures; a consistency failure leaves it unset.
        /// </summary>
        private ShowDeckBuilderDialog failedDialog;

        private void Start()
        {
            var sessionProvider = Finder.FindOrThrow<SessionProvider>();
            sessionProvider.AddListener<SideboardSaveFailed>(handleSideboardSaveFailed);
            sessionProvider.AddListener<SideboardSaved>(handleSideboardSaved);
        }

        private void OnDestroy()
        {
            SessionProvider sessionProvider;
            // TryFind is used so that nothing throws if the session provider is already gone.
            if (Finder.TryFind(out sessionProvider))
            {
                sessionProvider.RemoveListener<SideboardSaveFailed>(handleSideboardSaveFailed);
                sessionProvider.RemoveListener<SideboardSaved>(handleSideboardSaved);
            }
        }

        public IEnumerator Solicit()
        {
            Active = true;
            var editScene = Finder.FindOrThrow<DeckEditScene>();
            ((ISideboardChoice)Finder.FindOrThrow<Selection>().CurrentChoice).SelectDeck(editScene.Model.AsSerializableDeck());

            // Waits one frame per loop until a handler sets the flag.
            while (!sideDeckSaved.HasValue)
            {
                yield return null;
            }

            if (!sideDeckSaved.Value)
            {
                // Hands the dialog to whatever runs this coroutine before the choice is unreadied.
                yield return failedDialog;

                ((ISideboardChoice) Finder.FindOrThrow<Selection>().CurrentChoice).Unready();
                Cancelled = true;
            }

            Success = sideDeckSaved.Value;
            Active = false;
        }

        private void handleSideboardSaved(SideboardSaved msg)
        {
            ((ISideboardChoice) Finder.FindOrThrow<Selection>().CurrentChoice).Ready();
            sideDeckSaved = true;
            Success = true;
        }

        private void handleSideboardSaveFailed(SideboardSaveFailed msg)
        {
            sideDeckSaved = false;

            if (msg.ConsistencyFailed)
            {
                Debug.LogError("Sidedeck save failed with a consistency check failure! We likely didn't send up the right sidedeck contents.");
            }
            else
            {
                // A localized header line, followed by one line for each validation explanation.
                var builder = new StringBuilder(L.LT("deckbuilder.sidedeck.savefailed.reasons")).AppendLine();
                foreach (DeckValidationDetail result in msg.Validation.Results)
                {
                    builder.AppendLine(result.Explanation);
                }

                failedDialog = new ShowDeckBuilderDialog(L.LT("deckbuilder.decksave.failed.header"), builder.ToString(), DeckBuilderDialog.Result.Cancel);
            }
        }
    }
}
