/*
 * Invokes one of two UnityEvents according to the bound CardTypeData's premium state. modelChanged
 * always fires for the new model and records the state. dirtyUpdate fires only when IsPremium
 * differs from that record, so repeated updates with no change fire nothing.
 */
using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.cards.renderComponents {
	/// <summary>
	/// Fires events for premium state found in the CardTypeData.
	/// </summary>
	public class FireEventsForPremiumState : VersionedSubscriber<CardTypeData> {
		protected override void modelChanged() {
			base.modelChanged();
			fireEvents( Model.IsPremium );
			cachedIsPremium = Model.IsPremium;
		}

		protected override void dirtyUpdate() {
			if( Model.IsPremium != cachedIsPremium ) {
				fireEvents( Model.IsPremium );
				cachedIsPremium = Model.IsPremium;
			}
		}

		private void fireEvents( bool isPremium ) {
			if( isPremium ) {
				eventForPremium.Invoke();
			}
			else {
				eventForNonPremium.Invoke();
			}
		}

		[SerializeField, Tooltip("Event to fire if the archetype or entity is non-premium.")]
		private UnityEvent eventForNonPremium;

		[SerializeField, Tooltip("Event to fire if the archetype or entity is premium.")]
		private UnityEvent eventForPremium;

		/// <summary>
		/// Premium state that the events were last fired for.
		/// </summary>
		private bool cachedIsPremium;
	}
}
