/*
 * Shows how many copies of the bound card the player owns. The label refreshes when the model
 * changes or when Collection's version changes, which is checked every update. prevOwned skips
 * rewriting identical text. Non-purchasable card types get blank text and a hidden backer.
 */
using solnerex.core;
using solnerex.core.collection;
using phoenix.data;
using UnityEngine;
using UnityEngine.UI;

namespace phoenix.commerce.renderers
{
	[RequireComponent (typeof(Text))]
	public sealed class OwnedCountText : Subscriber<PhoenixCardArchetype> 
	{
		[SerializeField]
		private string format = "profile.cardsowned.label.withCount";

		[SerializeField]
		private Image textBacker;

		private Collection collection;
		private Text textComponent;

		private int prevOwned = 0;
		private ulong collectionVersion = 0;

		protected override void start()
		{
			base.start();

			collection = Finder.FindOrThrow<Collection>();
			textComponent = GetComponent<Text>();
		}

		protected override void update()
		{
			base.update();

			// The collection version is polled here because this subscriber is not versioned on
			// the collection itself.
			if (collectionVersion != collection.Version)
			{
				collectionVersion = collection.Version;
				updateLabel();
			}
		}

		protected override void modelChanged()
		{
			base.modelChanged();

			// Resetting to -1 forces the next updateLabel to rewrite the text, even when the new
			// card's count equals the old one's.
			prevOwned = -1;
			updateLabel();
		}

		private void updateLabel()
		{
			int owned = 0;
			if (collection.CardCounts.TryGetValue(model.ArchetypeID, out CardCount count))
				owned = count.Total;

			if (prevOwned != owned)
			{
				prevOwned = owned;
				if (model.CommerceData.IsPurchasableType)
				{
					textComponent.text = L.LT(format, owned);
				}
				else
				{
					textComponent.text = string.Empty;
				}
				if (textBacker != null)
				{
					textBacker.enabled = model.CommerceData.IsPurchasableType;
				}
			}
		}
	}
}
