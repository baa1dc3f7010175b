/*
 * Writes the deck's total mana card count into the attached Text each time the deck and sideboard
 * data change.
 */
using UnityEngine;
using UnityEngine.UI;
using solnerex.core.archetypes;

namespace phoenix.DeckEditor.render
{
	[RequireComponent(typeof(Text))]
	public sealed class SetManaCountLabel : VersionedSubscriber<global::deckeditor.data.DeckAndSideboardCards>
	{
		protected override void dirtyUpdate()
		{
			var total = Model.SingleSourceTotalManaCardCount(ArchetypeSourceData.Sources.Deck, true);
			var text = GetComponent<Text>();
			text.text = total.ToString();
		}
	}
}
