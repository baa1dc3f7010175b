/*
 * Outgoing network message that carries a draft entry ID and a serializable deck, written under
 * the keys instanceID and deck. DraftDeckSaveToServer sends it through the session provider.
 */
using solnerex.core.data.JSON;
using solnerex.core.deck;
using solnerex.core.draft;
using phoenix.data.draft.messages.outgoing;

namespace phoenix.data.draft.messages.outgoing
{
	/// <summary>
	/// Creates a new deck with the current piles.
	/// </summary>
	[SolnerexJsonMessage(false)]
	public class SaveDraftDeck : NetworkMessageEvent
	{
		/// <summary>
		/// Readonly field, so the draft entry is fixed by the constructor.
		/// </summary>
		[JsonFx.Json.JsonName("instanceID")]
		public readonly DraftEntryID InstanceID;

		[JsonFx.Json.JsonName("deck")]
		public SerializableDeck Deck;

		public SaveDraftDeck(DraftEntryID instanceID, SerializableDeck deck)
		{
			InstanceID = instanceID;
			Deck = deck;
		}
	}
}
