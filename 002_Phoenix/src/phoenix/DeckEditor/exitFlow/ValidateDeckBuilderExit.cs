/*
 * Decides whether leaving the deck editor may go ahead, denying the scene change request when the
 * player backs out. An empty unnamed deck is deleted. Otherwise changes are saved unless the
 * player declines, and the optional mana warning and validation warnings can still deny the exit.
 */
using solnerex.core;
using solnerex.core.commands;
using solnerex.core.data.composition;
using phoenix.command;
using phoenix.DeckEditor.exitFlow.dialogs;
using phoenix.scenes;
using System.Collections;
using UnityEngine;


namespace phoenix.DeckEditor.exitFlow
{
	public class ValidateDeckBuilderExit : Command
	{
		private readonly SceneChangeRequest request;
		private readonly bool showManaWarning;
		public ValidateDeckBuilderExit(SceneChangeRequest request, bool showManaWarning = false)
		{
			this.request = request;
			this.showManaWarning = showManaWarning;
		}

		protected override IEnumerator execute()
		{
			DeckEditContext deckEditContext = ContextObjectUtil.GetContextObjectByComponent<DeckEditContext>("DeckEditContext");
			AssertDeckEmpty assertEmpty = new AssertDeckEmpty();
			yield return assertEmpty;

			if (assertEmpty.Empty)
			{
				yield return new DeleteCurrentDeck();
			}
			else
			{
				bool doSave = true;
				// Complete(true) on the context skips the unsaved changes dialog and saves
				// directly.
				bool savePressed = deckEditContext.ForceSkipSceneChangeEndorsement;
				if (!savePressed)
				{
					var confirmDialog = new ShowDeckBuilderDialog(
						L.LT("deckbuilder.decksave.unsavedchanges.header"),
						L.LT("deckbuilder.decksave.unsavedchanges.body"),
						DeckBuilderDialog.Result.Yes,
						DeckBuilderDialog.Result.No,
						DeckBuilderDialog.Result.Cancel);
					yield return confirmDialog;
					if (confirmDialog.Result == DeckBuilderDialog.Result.Cancel)
					{
						request.Deny();
					}
					// No leaves without saving and without denial; Cancel both denies and, not
					// being Yes, skips saving.
					doSave = confirmDialog.Result == DeckBuilderDialog.Result.Yes;
				}

				if (doSave && showManaWarning)
				{
					var needMana = new NeedManaWarning();
					yield return needMana;
					if (needMana.Cancelled)
					{
						Debug.Log("Need mana cancelled, request denied.");
						request.Deny();
						doSave = false;
					}
				}

				if (doSave)
				{
					// A non-null Validation result is shown as warnings, and cancelling those also
					// denies the exit.
					var save = new SaveDeck();
					yield return save;
					if (save.Cancelled)
					{
						request.Deny();
					}
					else if (save.Validation != null)
					{
						var warnings = new ShowDeckWarnings(save.Validation, true);
						yield return warnings;
						if (warnings.Cancelled)
						{
							request.Deny();
						}
					}
				}
			}

			// Resetting the context on denial makes the next exit attempt ask again.
			if (request.Denied)
			{
				deckEditContext.Reset();
			}
		}
	}
}
