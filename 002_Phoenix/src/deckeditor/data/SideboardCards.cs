/*
 * Deck edit list over a card source that also records, fixed at construction, whether removal is
 * allowed.
 */
using deckeditor.data;
using phoenix.data;
using phoenix.deckEditor;

namespace deckeditor.data
{
	public class SideboardCards : DeckEditList
	{
		public readonly bool CanRemove;
		public SideboardCards(ICardSource source, bool canRemove) : base(source)
		{
			CanRemove = canRemove;
		}
	}
}
