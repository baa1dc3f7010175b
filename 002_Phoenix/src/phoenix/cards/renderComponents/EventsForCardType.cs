using System.Collections.Generic;
using System.Linq;
using phoenix.data;
using phoenix.data.Cards;
using phoenix.data.context;
using phoenix.enums;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.cards.renderComponents {
	/// <summary>
	/// Fires events based on an entity's card type. Useful for building the small hand card view, since that
	/// card type can't be switched via materials or texture.
	/// </summary>
	public class EventsForCardType : Subscriber<PhoenixCardArchetype> {
		/// <summary>
		/// Fires on every enable as well as on model change, so a re-enabled view replays the event
		/// for its current type.
		/// </summary>
		protected override void onEnable() {
			base.onEnable();
			fireEvents();
		}

		protected override void modelChanged() {
			base.modelChanged();
			fireEvents();
		}

		private void fireEvents() {
			CardTypes cardType;
			if( Model != null ) {
				// The advanced mana check comes first, so such cards fire the Power event whatever
				// card type they carry.
				if ( treatAdvancedManaCardsAsPowerType && Model.CardTypeData.IsAdvancedMana ) {
					cardType = CardTypes.Power;
				} else if (Model.CardTypeData.CardType != null ) {
					cardType = (CardTypes)Model.CardTypeData.CardType;
				} else {
					// No model and no card type both map to Invalid, which can have its own event
					// entry.
					cardType = CardTypes.Invalid;
				}
			} else {
				cardType = CardTypes.Invalid;
			}
			
			// SingleOrDefault throws if two entries share a card type, so list each type once. No
			// matching entry fires nothing.
			var typeToEvent = eventsByType.SingleOrDefault( ebt => ebt.CardType == cardType );

			if( typeToEvent != null ) {
				typeToEvent.Event.Invoke();
			}
		}

		[SerializeField]
		private List<TypeToEvent> eventsByType;

		[SerializeField]
		private bool treatAdvancedManaCardsAsPowerType = true;

		[System.Serializable]
		public class TypeToEvent {
			public CardTypes CardType = CardTypes.Invalid;
			public UnityEvent Event;
		}
	}
}
