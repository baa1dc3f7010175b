/*
 * When the deck and sideboard data change, passes the deck's card stacks to every assigned pie
 * display; all the displays receive the same list instance.
 */
using solnerex.core.events;
using phoenix.data;
using phoenix.DeckEditor;
using phoenix.deckEditor;
using phoenix.enums;
using UnityEngine;
using UnityEngine.UI;
namespace phoenix.DeckEditor.dialogs
{
	public sealed class UpdateDeckPieDisplaysFromCards : VersionedSubscriber<global::deckeditor.data.DeckAndSideboardCards>
	{
		[SerializeField]
		PieDataDisplay[] pieDataDisplays;
		protected override void dirtyUpdate ()
		{
			var items = model.GetSourceItems(ArchetypeSourceData.Sources.Deck);
			foreach (var display in pieDataDisplays) {
				display.UpdateDisplay(items);
			}
		}
	}
}
