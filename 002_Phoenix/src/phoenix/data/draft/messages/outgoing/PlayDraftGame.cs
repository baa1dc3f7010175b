using solnerex.core.data.JSON;
using solnerex.core.deck;
using solnerex.core.draft;
using solnerex.core.matchmaking;

namespace phoenix.data.draft.messages.outgoing
{
	/// <summary>
	/// Asks for the next game of a draft run (with the run's deck) or of a forge run (no deck).
	/// </summary>
	[SolnerexJsonMessage(false)]
	public class PlayDraftGame : NetworkMessageEvent, IWargRequest, IRequest
	{
		[JsonFx.Json.JsonName("instanceID")]
		public readonly DraftEntryID InstanceID;

		[JsonFx.Json.JsonName("deck")]
		public SerializableDeck Deck;

		/// <summary>
		/// Pass no deck for a forge run. InstanceID is fixed here; Deck can still be replaced
		/// before sending.
		/// </summary>
		public PlayDraftGame(DraftEntryID instanceID, SerializableDeck deck = null)
		{
			InstanceID = instanceID;
			Deck = deck;
		}
	}
}
