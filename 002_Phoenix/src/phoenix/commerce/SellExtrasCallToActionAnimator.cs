/*
 * Sets an Animator bool when the total number of cards selected for sale, across every rarity,
 * reaches activeAtLimit, and clears it otherwise. The check reruns on each dirtyUpdate of the
 * subscribed SellAllCardsData.
 */
using System.Linq;
using solnerex.core;
using solnerex.core.attributes;
using solnerex.core.data.composition;
using solnerex.core.data.providers;
using phoenix.commerce.renderers;
using phoenix.data.DeckEditor.dialogs;
using UnityEngine;

namespace phoenix.commerce
{
	[RequireComponent(typeof (Animator))]
	internal sealed class SellExtrasCallToActionAnimator : VersionedSubscriber<SellAllCardsData>
	{
		[SerializeField] private string boolParam = "CallToAction";
		[SerializeField] private int activeAtLimit = 200;

		protected override void dirtyUpdate()
		{
			// Example: 150 commons plus 60 uncommons gives 210, which meets the default limit of
			// 200.
			int toSell = Model.SellCards.Values.Sum(cards => cards.CardsToSell.Sum(x => x.Value));
			bool active = toSell >= activeAtLimit;
			
			GetComponent<Animator>().SetBool(boolParam, active);
		}
	}
}
