/*
 * Shows the owned count of the model's card plus its pending purchase delta in a localized label.
 * The label updates every frame and on model change, except while an animation has set the waiting
 * flag through Event_SetWaitingForAnimToFinish; onEnable resets that flag. Non-purchasable types
 * get an empty label.
 */
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.collection;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.commerce.renderers
{
	public class UpdateOwnedCountFromAnim : Subscriber<PendingCommerceData>
	{
		[SerializeField] private Text labelToUpdate = null; 
		[SerializeField] private string format = "profile.cardsowned.label.withCount";
		private Collection collection = null;
		private bool waitingForAnimToFinish = false;
		private int displayCount = 0;

		public void Event_SetWaitingForAnimToFinish(bool waiting)
		{
			waitingForAnimToFinish = waiting;
		}

		protected override void start()
		{
			base.start();
			collection = Finder.FindOrThrow<Collection>();
			// Starting at -1 makes the first computed count differ, so the label is written.
			displayCount = -1;
		}

		protected override void onEnable()
		{
			base.onEnable();
			waitingForAnimToFinish = false;
		}

		protected override void update()
		{
			base.update();
			if (!waitingForAnimToFinish)
				UpdateLabel();
		}

		protected override void modelChanged()
		{
			base.modelChanged();
			if (!waitingForAnimToFinish)
				UpdateLabel();
		}

		public void UpdateLabel()
		{
			if (model != null)
			{
				int collectionTotal = 0;
				// A card missing from the collection counts as 0.
				CardCount cardCount; 
				if (collection.CardCounts.TryGetValue(model.ArchetypeID, out cardCount))
					collectionTotal = cardCount.Total;


				if (labelToUpdate != null)
				{
					if (model.IsPurchasableType)
					{
						// Example: 3 owned with a pending delta of 2 shows 5.
						int delta = collectionTotal + model.PendingDelta;
						// The text is rewritten only when the number changes, since this runs
						// every frame.
						if (displayCount != delta)
						{
							displayCount = delta;
							labelToUpdate.text = L.LT(format, delta);
						}
					}
					else
					{
						if (labelToUpdate.text != string.Empty)
						{
							labelToUpdate.text = string.Empty;
						}
					}
				}
			}
		}
	}
}
