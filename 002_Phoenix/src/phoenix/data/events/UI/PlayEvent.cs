/*
 * Starts the next game of the parent event, passing the event avatar's player deck as a
 * serializable deck, or null when the event has none.
 */
using UnityEngine;
using solnerex.core;
using phoenix.input;

namespace phoenix.data.events.UI
{
	class PlayEvent : MonoBehaviour
	{
		public void Play()
		{
			var eventData = GetComponentInParent<EventData>();
			solnerex.core.deck.SerializableDeck deck = null;
			var eventDeck = eventData.Data.GetOne<EventAvatarData>().PlayerDeck;
			if (eventDeck != null)
			{
				deck = eventDeck.GetOne<solnerex.core.deck.DeckComponent>().ToSerializableDeck();
			}

			GetComponentInParent<EventData>().StartNextGame(deck);
		}
	}
}
