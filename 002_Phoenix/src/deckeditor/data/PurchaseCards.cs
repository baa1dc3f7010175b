/*
 * Deck edit list over a card source that also records, fixed at construction, whether removal is
 * allowed.
 */
using deckeditor.data;
using phoenix.enums;
using solnerex.core.archetypes;

namespace deckeditor.data
{
	public class PurchaseCards : DeckEditList
	{
		public readonly bool CanRemove;
		public PurchaseCards(ICardSource source, bool canRemove) : base(source)
		{
			CanRemove = canRemove;
		}
	}
}
