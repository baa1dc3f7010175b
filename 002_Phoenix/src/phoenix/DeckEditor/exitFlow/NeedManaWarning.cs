/*
 * Asks the player about adding power when the advanced deck builder is not disabled in preferences
 * and the deck needs mana. Yes runs the mana wizard before finishing, Cancel sets Cancelled for
 * the caller to deny the exit, and No does neither.
 */
using solnerex.core;
using solnerex.core.commands;
using phoenix.DeckEditor.exitFlow.dialogs;
using phoenix.DeckEditor.wizard;
using phoenix.preferences;
using phoenix.deckEditor;
using System.Collections;

namespace phoenix.DeckEditor.exitFlow
{
	public class NeedManaWarning : Command
	{
		public bool Cancelled { get; private set; }
		protected override IEnumerator execute()
		{
			bool enableAdvancedDeckBuilding = !Prefs.Instance.DisableAdvancedDeckBuilder.Get();
			var deckeditorScene = Finder.FindOrThrow<DeckEditScene>();
			if (enableAdvancedDeckBuilding && needsMana(deckeditorScene.Model))
			{
				var showDialog = new ShowDeckBuilderDialog(
				L.LT("deckbuilder.draft.addpowerdialog.title"),
				L.LT("deckbuilder.draft.addpowerdialog.body"),
				DeckBuilderDialog.Result.Cancel, DeckBuilderDialog.Result.No, DeckBuilderDialog.Result.Yes);
				yield return CommandUtil.Execute(showDialog);
				if (showDialog.Result == DeckBuilderDialog.Result.Yes)
				{
					yield return CommandUtil.Execute(new RunManaWizard(true));
				}
				Cancelled = showDialog.Result == DeckBuilderDialog.Result.Cancel;
			}
		}

		/// <summary>
		/// True when the deck source counts no mana cards while deck and sideboard together hold at
		/// least one card, so a wholly empty deck never triggers the prompt.
		/// </summary>
		private static bool needsMana(IDeckEditorModel model)
		{
			var cardSources = model.Composition.GetOne<global::deckeditor.data.DeckAndSideboardCards>();
			int deckManaCount = cardSources.SingleSourceTotalManaCardCount(ArchetypeSourceData.Sources.Deck, false);
			int deckAndSideboardCount = model.Deck.Items.Count + model.Sideboard.Items.Count;
			return deckManaCount == 0 && deckAndSideboardCount > 0;
		}
	}
}
