/*
 * The request sent to the server for a sample hand, serialized as JSON with the deck and whether
 * this is a redraw.
 */
using solnerex.core.data.JSON;
using solnerex.core.deck;
using solnerex.core.events;
using solnerex.core.ids;
using solnerex.core.session;
using JsonFx.Json;
using phoenix.DeckEditor.sampleHand.messages.incoming;
using UnityEngine;

namespace phoenix.DeckEditor.sampleHand.messages.outgoing
{
	[SolnerexJsonMessage(false)]
	public class GetSampleHand
	{
		[JsonName("deck")]
		public SerializableDeck deck;

		[JsonName("isRedraw")]
		public bool isRedraw;

		public GetSampleHand(SerializableDeck deck, bool isRedraw)
		{
			this.deck = deck;
			this.isRedraw = isRedraw;
		}
	}
}
