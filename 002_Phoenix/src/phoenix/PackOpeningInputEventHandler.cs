/*
 * Passes a submit in pack opening to the controller only when the card is the archetype of the
 * first presented item. Any other card, and all select or cancel input, is ignored.
 */
using System.Linq;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.input;
using phoenix.data;
using phoenix.input;
using UnityEngine;
using UnityEngine.EventSystems;

namespace phoenix {
	public class PackOpeningInputEventHandler : MonoBehaviour, IDetailedCardInputEventHandler<ArchetypeComponent>
	{
		OpenPacksController controller;

		void Start()
		{
			controller = this.GetComponentOrThrow<OpenPacksController> ();
		}

		public void HandleSelectOnCard(ArchetypeComponent archetype, BaseEventData eventData)
		{
		}

		public void HandleSubmitOnCard (ArchetypeComponent archetype, UnityEngine.EventSystems.BaseEventData eventData)
		{
			// This is a reference comparison. First throws when no items are presented.
			if (archetype != controller.Model.PresentedItems.First ().GetOne<ArchetypeComponent> ()) {
				return;
			}
			controller.ClickedCard ();
		}
		public void HandleCancelOnCard (ArchetypeComponent archetype, UnityEngine.EventSystems.BaseEventData eventData)
		{
		}
	}
}
