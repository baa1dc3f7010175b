/*
 * Writes the toggle straight into the collection view's OwnershipData, then starts TurnOnCrafting
 * with that same data object without waiting for it to finish.
 */
using phoenix.CardView;
using solnerex.core;
using solnerex.core.commands;
using deckeditor.data;

namespace phoenix.DeckEditor.composition.commands
{
	public class ToggleHideUnownedFilter : Command
	{
		private bool toggleValue;
		
		public ToggleHideUnownedFilter(bool toggleValue)
		{
			this.toggleValue = toggleValue;
		}
		protected override System.Collections.IEnumerator execute()
		{
			CollectionViewProvider collectionViewProviider;
			Finder.FindOrThrow<CollectionViewProvider>(out collectionViewProviider);
			OwnershipData ownershipData = collectionViewProviider.GetComponent<SubscriptionProvider>().Data.GetOne<OwnershipData>();
			// True here means unowned cards are shown, whatever the class name suggests.
			ownershipData.DoShowUnowned = toggleValue;
			
			CommandUtil.Execute(new TurnOnCrafting(ownershipData));
			yield break;
		}
	}
}
