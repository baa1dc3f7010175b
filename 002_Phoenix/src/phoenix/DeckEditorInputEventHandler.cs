/*
 * Routes select, submit and cancel input on deck editor cards into the deck edit model. Selecting
 * a card records the collection's total owned count for that archetype as the count the player has
 * seen. Submit and cancel read whether the deck or the sideboard is active from the shared
 * subscription data, then move the card into or out of that list. Any other source leaves the
 * model untouched. References are resolved in Start, so the handlers depend on Start having run.
 */
using deckeditor;
using deckeditor.data;
using solnerex.core;
using solnerex.core.archetypes;
using solnerex.core.input;
using phoenix.input;
using phoenix.UI;
using phoenix.UI.itemlist;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using phoenix.data;
using solnerex.core.collection;

namespace phoenix
{
	/// <summary>
	/// The attribute ensures both components exist on this object, so the GetComponent calls in
	/// Start find them.
	/// </summary>
	[RequireComponent(typeof(DeckEditScene), typeof(SubscriptionProvider))]
	public class DeckEditorInputEventHandler : MonoBehaviour, IDetailedCardInputEventHandler<ArchetypeComponent>
	{
		private Collection collection;
		private DeckEditScene scene;
		private SubscriptionProvider subscriptionProvider;

		void Start()
		{
			collection = Finder.FindOrThrow<Collection> ();
			scene = GetComponent<DeckEditScene> ();
			subscriptionProvider = GetComponent<SubscriptionProvider> ();
		}

		public void HandleSelectOnCard(ArchetypeComponent archetype, BaseEventData eventData)
		{
			LocalCollectionViewState.Instance.SetOwnedCountSeenByPlayer (archetype.ArchetypeID, collection.GetTotalCount (archetype.ArchetypeID));
		}

		public void HandleSubmitOnCard (ArchetypeComponent archetype, UnityEngine.EventSystems.BaseEventData eventData)
		{
			// The active source is read again on every submit instead of being cached. A switch
			// between deck and sideboard therefore applies to the next input.
			ArchetypeSourceData.Sources archetypeSource = subscriptionProvider.Data.GetOne<DeckAndSideboardCards> ().ArchetypeSource;
			if (archetypeSource == ArchetypeSourceData.Sources.Deck) {
				scene.Model.MoveToDeck (archetype.ArchetypeID);
			} else if (archetypeSource == ArchetypeSourceData.Sources.Sideboard) {
				scene.Model.MoveToSideboard (archetype.ArchetypeID);
			}
		}
		public void HandleCancelOnCard (ArchetypeComponent archetype, UnityEngine.EventSystems.BaseEventData eventData)
		{
			ArchetypeSourceData.Sources archetypeSource = subscriptionProvider.Data.GetOne<DeckAndSideboardCards> ().ArchetypeSource;
			if (archetypeSource == ArchetypeSourceData.Sources.Deck) {
				scene.Model.MoveFromDeck(archetype.ArchetypeID);
			} else if (archetypeSource == ArchetypeSourceData.Sources.Sideboard) {
				scene.Model.MoveFromSideboard(archetype.ArchetypeID);
			}
		}
	}
}
