using phoenix.data.Cards;
using phoenix.enums;
using UnityEngine;
using UnityEngine.Events;

namespace phoenix.cards.renderComponents {
	/** Given one or more rarity/unity event pairs, evaluates the CardTypeData and fires the
	 * unity event(s) associated with the rarity.
	 */
	public class FireEventsForRarity : VersionedSubscriber<CardTypeData> {
		protected override void dirtyUpdate() {
			// Fires on every dirty update, not only when the rarity changes. Every matching entry
			// fires, so duplicate rarities fire several events.
			foreach( var rarityEvent in rarityEvents ) {
				if( rarityEvent.Rarity == Model.Rarity ) {
					rarityEvent.Event.Invoke();
				}
			}
		}

		[SerializeField, Tooltip("The list of rarity events for the object.")]
		private RarityEvent[] rarityEvents = new RarityEvent[0];

		[System.Serializable]
		public class RarityEvent {
			[SerializeField]
			public Rarities Rarity;

			[SerializeField]
			public UnityEvent Event;
		}
	}
}
