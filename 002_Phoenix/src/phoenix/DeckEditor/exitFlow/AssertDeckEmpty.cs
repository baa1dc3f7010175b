/*
 * Sets Empty only when the deck holds no cards besides free mana and the deck name is still
 * unnamed, so an unnamed deck of only free mana cards counts as empty.
 */
using solnerex.core;
using solnerex.core.commands;
using phoenix.deckEditor;
using System.Collections;
using System.Linq;

namespace phoenix.DeckEditor.exitFlow
{
	public class AssertDeckEmpty : Command
	{
		public bool Empty { get; private set; }
		protected override IEnumerator execute()
		{
			var deckeditorScene = Finder.FindOrThrow<DeckEditScene>();
			var deck = deckeditorScene.Model.Deck.Items;
			int deckRealCount = deck.Count(x => !x.Archetype.CardTypeData.IsFreeMana);
			Empty = deckRealCount == 0 && deckeditorScene.Model.Composition.GetOne<deckeditor.data.DeckName>().IsUnnamed();
			yield break;
		}
	}
}
