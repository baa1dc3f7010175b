/*
 * Runs the deck builder's exit flow as a coroutine command: if the edited deck is empty it is
 * deleted, otherwise the user may be asked whether to save, may see a mana warning, and then the
 * deck is saved and any validation warnings are shown. Each dialog or step is a nested command
 * that is yielded in turn, and a cancel at any point calls Deny on the shared SceneChangeRequest.
 * At the end the DeckEditContext is reset if the request was denied, or completed otherwise.
 */
using phoenix.command;
using phoenix.DeckEditor.exitFlow.dialogs;
using phoenix.scenes;
using System.Collections;
using UnityEngine;

namespace phoenix.DeckEditor.exitFlow
{
    public class ExitDeckBuilder : solnerex.core.commands.Command
    {
        private readonly SceneChangeRequest request;
        private bool showManaWarning;

        public ExitDeckBuilder(SceneChangeRequest request, bool showManaWarning = false)
        {
            this.request = request;
            this.showManaWarning = showManaWarning;
        }

        protected override IEnumerator execute()
        {
            // Passed both to ShowDeckWarnings and to Complete, so the warnings prompt and the
            // final completion use the same overwrite setting.
            const bool overwriteSavedDeck = true;
            DeckEditContext deckEditContext;

            deckEditContext = phoenix.command.ContextObjectUtil.GetContextObjectByComponent<DeckEditContext>( "DeckEditContext" );

            // The yield waits for the nested check to finish before Empty is read.
            var assertWholeDeck = new AssertDeckEmpty();
            yield return assertWholeDeck;

            if (assertWholeDeck.Empty)
            {
                yield return new DeleteCurrentDeck();
            }
            else
            {
                // Defaults to true so that when ForceSkipSceneChangeEndorsement skips the dialog,
                // the deck is still saved without asking.
                bool saveExistingDeck = true;
                bool forceSkipSceneChangeEndorsement = deckEditContext.ForceSkipSceneChangeEndorsement;
                if (!forceSkipSceneChangeEndorsement)
                {
                    var wholeDialog = new phoenix.DeckEditor.exitFlow.dialogs.ShowDeckBuilderDialog(L.LT("deckbuilder.decksave.unsavedchanges.header"), L
                        .LT("deckbuilder.decksave.unsavedchanges.body"), phoenix.DeckEditor.exitFlow.dialogs.DeckBuilderDialog.Result.Yes, phoenix.DeckEditor.exitFlow.dialogs.DeckBuilderDialog.Result.No, phoenix.DeckEditor.exitFlow.dialogs.DeckBuilderDialog.Result.Cancel);
                    yield return wholeDialog;

                    // Cancel denies the change, and because Cancel is not Yes, the next line also
                    // clears saveExistingDeck, so nothing is saved. No leaves the request undenied
                    // and exits without saving.
                    if (wholeDialog.Result == phoenix.DeckEditor.exitFlow.dialogs.DeckBuilderDialog.Result.Cancel)
                    {
                        request.Deny();
                    }

                    saveExistingDeck = wholeDialog.Result == phoenix.DeckEditor.exitFlow.dialogs.DeckBuilderDialog.Result.Yes;
                }

                // The mana warning appears only when the deck is about to be saved; cancelling it
                // denies the request and skips the save.
                if (saveExistingDeck && showManaWarning)
                {
                    var manaWarning = new NeedManaWarning();
                    yield return manaWarning;

                    if (manaWarning.Cancelled)
                    {
                        Debug.Log("Need mana cancelled, request denied.");
                        request.Deny();
                        saveExistingDeck = false;
                    }
                }

                if (saveExistingDeck)
                {
                    var saveDeckCommand = new SaveDeck();
                    yield return saveDeckCommand;
                    if (saveDeckCommand.Cancelled)
                    {
                        request.Deny();
                    } 
                    else if (saveDeckCommand.Validation != null)
                    {
                        var warningsPrompt = new ShowDeckWarnings(saveDeckCommand.Validation, overwriteSavedDeck);
                        yield return warningsPrompt;

                        if (warningsPrompt.Cancelled)
                        {
                            request.Deny();
                        }
                    }
                }
            }

            // Deny can be reached from several branches above, and this single check settles the
            // context's final state for all of them.
            if (request.Denied)
            {
                deckEditContext.Reset();
            }
            else
            {
                deckEditContext.Complete(overwriteSavedDeck);
            }
        }
    }
}
