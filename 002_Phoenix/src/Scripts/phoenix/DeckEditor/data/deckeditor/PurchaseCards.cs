using deckeditor.data;
using phoenix.enums;
using solnerex.core.archetypes;
using solnerex.core.match.entity;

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
